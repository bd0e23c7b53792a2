/*
 * Static input checks for email addresses, passwords and TC numbers. The email and password
 * patterns are compiled once when the class is first used, while the character-class checks build
 * a new Regex on each call. IsTCValid first rejects input that is not 11 digits without a leading
 * zero, then applies several digit-sum rules that must all hold. Passing null to any of these
 * throws rather than returning false.
 */
using System;
using System.Text.RegularExpressions;

namespace ApplicantApp.Helpers
{
    public static class Validator
    {
        static Regex ValidEmailRegex = CreateValidEmailRegex();
        static Regex ValidPasswordRegex = CreateValidPasswordRegex();

        private static Regex CreateValidEmailRegex()
        {
            // IgnoreCase lets the lowercase-only classes accept capitals; \A and \Z anchor the
            // whole string, and the domain must contain at least one dot.
            string validEmailPattern = @"\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z";
            return new Regex(validEmailPattern, RegexOptions.IgnoreCase);
        }
        private static Regex CreateValidPasswordRegex()
        {
            // Needs at least one ASCII letter and one digit anywhere, so the shortest match is two
            // characters, such as "a1".
            string validEmailPattern = @"^(?=.*[a-zA-Z])(?=.*[0-9]).+$";
            return new Regex(validEmailPattern);
        }

        internal static bool IsEmailValid(string emailAddress)
        {
            return ValidEmailRegex.IsMatch(emailAddress);
        }

        internal static bool IsPasswordValid(string password)
        {
            return ValidPasswordRegex.IsMatch(password);
        }

        /// <summary>
        /// Checks only the length, not whether the characters are digits.
        /// </summary>
        internal static bool IsTCLengthValid(string password)
        {
            return password.Length == 11;
        }

        internal static bool HasAtLeastOneDigit(string password)
        {
            Regex r = new Regex("^.*\\d.*$", RegexOptions.IgnoreCase);
            return r.IsMatch(password);
        }

        internal static bool HasAtLeastOneCharacter(string password)
        {
            Regex r = new Regex("^.*[A-Za-zÖÇŞĞİÜöçşğiü].*$", RegexOptions.IgnoreCase);
            return r.IsMatch(password);
        }

        internal static bool HasAtLeastOneUpperCaseCharacter(string password)
        {
            Regex r = new Regex("^.*[A-ZÖÇŞĞİÜ].*$");
            return r.IsMatch(password);
        }

        internal static bool HasAtLeastOneLowerCaseCharacter(string password)
        {
            Regex r = new Regex("^.*[a-zöçşğiü].*$");
            return r.IsMatch(password);
        }

        /// <summary>
        /// Worked example with "10000000146": the digits at even indices 0 to 8 sum to 2, the odd
        /// indices 1 to 7 sum to 0, and indices 0 to 9 sum to 6. Then 2*7+0*9=14 gives 4, matching
        /// tcNo[9]; 6%10 and 2*8=16 both give 6, matching tcNo[10]; and 6 is even, so the result is
        /// true.
        /// </summary>
        internal static bool IsTCValid(string tcNo)
        {
            long ret;
            bool isValidLong = long.TryParse(tcNo, out ret);
            bool isValidLength = tcNo.Length == 11;
            bool isValidStartNumber = !tcNo.StartsWith("0");

            if (!isValidLong || !isValidLength || !isValidStartNumber)
            {
                return false;
            }

            bool result = false;

            int totalFirst10Digit = 0;
            int sumOddDigit = 0;
            int sumEvenDigit = 0;

            for (int i = 0; i < tcNo.Length; i++)
            {
                int digit = (int)char.GetNumericValue(tcNo[i]);

                if (i != 10) // totalFirst10Digit = sum of 1-10 digit
                {
                    totalFirst10Digit += digit;
                }

                if (i % 2 == 0 && i <= 8) // sumOddDigit = sum of odd 1-9
                {
                    sumOddDigit += digit;
                }

                if (i % 2 != 0 && i < 8)  // sumEvenDigit = sum of even 2-8
                {
                    sumEvenDigit += digit;
                }
            }

            // Despite their names, ninthNumber is the digit at index 9 (the tenth) and
            // tenethNumber is the one at index 10 (the last).
            int ninthNumber = (int)char.GetNumericValue(tcNo[9]);
            int tenethNumber = (int)char.GetNumericValue(tcNo[10]);

            //rule validations
            bool isTotalFirst10DigitValid = totalFirst10Digit % 10 == tenethNumber;
            bool isOddSumPlusEvenSumValid = (sumOddDigit * 7 + sumEvenDigit * 9) % 10 == ninthNumber;
            bool is4xFirst8DigitValid = sumOddDigit * 8 % 10 == tenethNumber;
            // Adding 10 before the second modulo keeps the result non-negative, because C# % keeps
            // the dividend's sign: with sums 1 and 20, 7-20=-13, -13%10=-3, +10=7, %10=7.
            bool is1xSum = ((sumOddDigit * 7 - sumEvenDigit) % 10 + 10) % 10 == ninthNumber;
            bool isLastDigitEven = tenethNumber % 2 == 0;

            if (isTotalFirst10DigitValid && is4xFirst8DigitValid && isOddSumPlusEvenSumValid && is1xSum && isLastDigitEven)
            {
                result = true;
            }
            
            return result;
        }
    }
}
