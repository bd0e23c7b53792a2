/*
 * A XAML markup extension that looks up Text in the embedded AppResources resources, always for
 * the "tr" culture, whatever the device culture is. If no entry exists, the key itself comes back.
 * One ResourceManager is built lazily on first use and shared by every instance.
 */
using System;
using System.Globalization;
using System.Resources;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ApplicantApp.Helpers
{
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {
        private const string ResourceId = "ApplicantApp.Resources.AppResources";
        private static readonly Lazy<ResourceManager> resmgr = new Lazy<ResourceManager>(() => new ResourceManager(ResourceId, typeof(TranslateExtension).GetTypeInfo().Assembly));

        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            // A null Text gives an empty string without a resource lookup.
            if (Text == null)
                return "";

            CultureInfo new_culture = CultureInfo.CreateSpecificCulture("tr");

            string translation = resmgr.Value.GetString(Text, new_culture);
            if (translation == null)
            {
                translation = Text; // se non ho traduzione
            }

            return translation;
        }
    }
}
