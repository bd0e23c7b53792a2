/*
 * Holds app-wide values as public static fields: a version number, web addresses, the
 * LINKEDINCLIENTID value and the brand colours. APIURL is the only instance member, and it reads
 * the environment variable on each access, giving null when the variable is unset.
 */
using System;
using Xamarin.Forms;

namespace ApplicantApp.Constants
{
    /// <summary>
    /// The app's fixed values: its version, addresses and colours.
    /// </summary>
    public class Statics
    {
        /// <summary>
        /// The applicant API's root address, taken from the APIURL setting of the machine.
        /// </summary>
        public string APIURL => Environment.GetEnvironmentVariable("APIURL");

        /// <summary>
        /// These are mutable statics rather than constants, so an assignment anywhere changes the
        /// value for every later reader.
        /// </summary>
        public static double MOBILEVERSION = 1.0;

        public static string WEBURL = "https://careers.example";
        public static string LINKEDINCLIENTID = "applicantapp";
        public static string RALNEMEXURL = "https://careers.example/ralnemex";
        public static string CORPORATIONLISTURL = "https://careers.example/corporations";
        public static string AKSANDIKURL = "https://careers.example/aksandik";

        #region Colors

        /// <summary>
        /// Each colour is parsed from its hex string once, when the class's static fields are first
        /// initialised. Readers then share that single Color value.
        /// </summary>
        public static Color WelvetoRed = Color.FromHex("#ee3124");
        public static Color WelvetoFontGray = Color.FromHex("#6d6e71");
        public static Color WelvetoFontDarkGray = Color.FromHex("#414042");
        public static Color WelvetoEntryBGGray = Color.FromHex("#f4f4f4");
        public static Color WelvetoGray = Color.FromHex("#a7a9ac");
        public static Color WelvetoLookupBackgroundGray = Color.FromHex("#f1f1f2");
        public static Color WelvetoEntryPlaceHolderGray = Color.FromHex("#bcbec0");
        public static Color WelvetoWhite = Color.FromHex("#ffffff");
        public static Color WelvetoWrapItemBackgroundGray = Color.FromHex("#e6e7e8");
        public static Color WelvetoLigthGray = Color.FromHex("#d1d3d4");
        public static Color WelvetoCircleBackgroundGray = Color.FromHex("#dcddde");

        #endregion
    }
}
