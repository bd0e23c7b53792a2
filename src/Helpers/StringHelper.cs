/*
 * Extension and static helpers for strings: random strings from a fixed alphabet, capitalising
 * words, shortening file names, adding or stripping base64 data-URI prefixes, animating a layout's
 * position, and looking up translations through TranslateExtension.
 */
using System;
using System.IO;
using System.Linq;
using Xamarin.Forms;

namespace ApplicantApp.Helpers
{
    public static class StringHelper
    {
        private static String source = "ABCDEFGHIJKLMNOPRSTUVYZabcdefghijklmnoprstyvyz1234567890";
        private static Random random = new Random();

        /// <summary>
        /// Each of the size positions takes a random character from source via the shared Random; a
        /// size of 0 gives an empty string, and a negative size makes Enumerable.Repeat throw.
        /// </summary>
        public static string GenerateString(int size)
        {
            return new string(Enumerable.Repeat(source, size)
              .Select(s => s[random.Next(s.Length)]).ToArray());
        }

        /// <summary>
        /// Only the first character and characters right after a plain space are raised, and only
        /// if they are lowercase: "ali  veli" becomes "Ali  Veli", while a letter after a tab is
        /// left as is.
        /// </summary>
        public static string UppercaseWords(this string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;
            char[] array = value.ToCharArray();

            // Handle the first letter in the string.
            if (array.Length >= 1)
            {
                if (char.IsLower(array[0]))
                {
                    array[0] = char.ToUpper(array[0]);
                }
            }

            // Scan through the letters, checking for spaces.
            // ... Uppercase the lowercase letters following spaces.
            for (int i = 1; i < array.Length; i++)
            {
                if (array[i - 1] == ' ')
                {
                    if (char.IsLower(array[i]))
                    {
                        array[i] = char.ToUpper(array[i]);
                    }
                }
            }
            return new string(array);
        }

        /// <summary>
        /// Example with maxChar 8: "my%20report.pdf" becomes "my report.pdf", the extension ".pdf"
        /// is 4 characters and the name "my report" is 9, and since 13 &gt; 8 the name is cut to 4
        /// characters, giving "my r.pdf".
        /// </summary>
        public static string TrimFileName(this string fileName, int maxChar)
        {
            if (string.IsNullOrWhiteSpace(fileName))
                return null;

            fileName = fileName.Replace("%20", " ");

            var fileExtension = Path.GetExtension(fileName);
            var file = Path.GetFileNameWithoutExtension(fileName).Trim();

            if (file.Length + fileExtension.Length <= maxChar)
                return file + fileExtension;

            file = file.Substring(0, maxChar - fileExtension.Length);

            return file + fileExtension;
        }

        public static string Base64ImagePrefix(this string value)
        {
            return "data:image/png;base64," + value;
        }

        public static string Base64ImagePrefixSVG(this string value)
        {
            return "data:image/svg+xml;base64," + value;
        }

        /// <summary>
        /// Takes the text after the first comma, so "data:image/png;base64,AAAA" decodes "AAAA"; a
        /// string with no comma is decoded as it stands.
        /// </summary>
        public static byte[] FromBase64String(this string value)
        {
            value = value.Split(',').Length > 1 ? value.Split(',')[1] : value;
            return Convert.FromBase64String(value);
        }

        /// <summary>
        /// Both branches start the same linear TranslateTo animation, and the returned task is not
        /// awaited, so the method returns before the move ends.
        /// </summary>
        public static void SetLayoutPosition(this Layout layout, bool onFocus, int x = 0, int y = 0, uint length = 50)
        {
            if (onFocus)
            {
                layout.TranslateTo(x, y, length, Easing.Linear);
            }
            else
            {
                layout.TranslateTo(x, y, length, Easing.Linear);
            }
        }

        /// <summary>
        /// The key's Turkish text from the app resources, as {i18n:Translate Key} gives it in XAML.
        /// </summary>
        public static string Translate(this string key)
        {
            // Passing null as the service provider works here because ProvideValue never reads it.
            return (string)new TranslateExtension { Text = key }.ProvideValue(null);
        }
    }
}
