/*
 * Shows a popup page whose XAML binds to this page, so it can display Description. A tap on the
 * top area sends the "IsPagePopuped" message and pops the popup with animation. The message is
 * also sent whenever the page disappears.
 */
using Rg.Plugins.Popup.Pages;
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Animations;

namespace ApplicantApp.Pages.ApplicationProcess
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DocumentDescriptionPopupPage : PopupPage
    {
        string description;
        public DocumentDescriptionPopupPage()
        {
            InitializeComponent();

            // Setting the page as its own binding context lets XAML bindings read Description
            // directly.
            BindingContext = this;

            TapGestureRecognizer click=new TapGestureRecognizer();
            click.Tapped += (sender,e) => {
                MessagingCenter.Send(this, "IsPagePopuped");
                Rg.Plugins.Popup.Extensions.NavigationExtension.PopPopupAsync(Navigation, true);
            };
                stack_TopBack.GestureRecognizers.Add(click);
        }

        protected override void OnDisappearing()
        {
            MessagingCenter.Send(this, "IsPagePopuped");
        }

        public string Description
        {
            get => description;
            set
            {
                // The ordinal comparison skips the change notification when the text is unchanged,
                // so bindings refresh only on a real change.
                if (string.Equals(description, value, StringComparison.Ordinal))
                    return;
                description = value;
                OnPropertyChanged(nameof(Description));
            }
        }

    }
}
