/*
 * Displays one message's text, sender image and date in a Xamarin.Forms view that binds to itself.
 * The four-argument constructor assigns the three string properties, then sets BindingContext to
 * the view so XAML bindings read them. Each setter raises PropertyChanged only when the value
 * actually changes.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ApplicantApp.Pages.Message.Partials
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyMessagePartialView : ContentView
    {
        string messageText;
        string userImageBase64;
        string dateText;

        #region PUBLIC METHODS

        /// <summary>
        /// Leaves all three fields null and does not set BindingContext.
        /// </summary>
        public MyMessagePartialView()
        {
            InitializeComponent();
        }

        public MyMessagePartialView(Guid messageId, string messageText, string userImageBase64, string dateText)
        {
            InitializeComponent();

            this.MessageText = messageText;            

            // With no image string, an SVG file is set directly on the image control and
            // UserImageBase64 stays null.
            if (string.IsNullOrEmpty(userImageBase64))
            {
                img_ApplicantImage.Source = FFImageLoading.Svg.Forms.SvgImageSource.FromFile("ic_person_white.svg");
            }
            else
            {
                this.UserImageBase64 = userImageBase64;
            }

            this.DateText = dateText;            

            // Set after the properties are assigned, so bindings pick up the final values when
            // attached.
            this.BindingContext = this;
        }        

        #endregion

        #region PUBLIC PROPERTIES

        public string MessageText
        {
            get { return messageText; }

            set
            {
                // Ordinal equality skips notification for identical text; null equals null, so
                // assigning null to a fresh view raises nothing.
                if (string.Equals(this.messageText, value, StringComparison.Ordinal))
                    return;

                this.messageText = value;
                OnPropertyChanged("MessageText");
            }
        }

        public string UserImageBase64
        {
            get { return userImageBase64; }

            set
            {
                if (string.Equals(this.userImageBase64, value, StringComparison.Ordinal))
                    return;

                this.userImageBase64 = value;
                OnPropertyChanged("UserImageBase64");
            }
        }

        public string DateText
        {
            get { return dateText; }

            set
            {
                if (string.Equals(this.dateText, value, StringComparison.Ordinal))
                    return;

                this.dateText = value;
                OnPropertyChanged("DateText");
            }
        }

        #endregion
    }
}
