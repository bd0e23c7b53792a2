using System;
using ApplicantApp.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ApplicantApp.Pages.Message.Partials
{
    /// <summary>
    /// One row of the message list: the HR partner of an application, the job and the count of
    /// unread messages.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MessageListItemPartialView : ContentView
    {
        public Guid ApplicationId { get; }

        public MessageListItemPartialView(Guid applicationId, string dateText, string hrFullName, string hrOrganization, string hrPicture, string jobName, int unreadCount)
        {
            InitializeComponent();

            ApplicationId = applicationId;

            // With no picture the person icon shows, as in the message bubbles.
            if (string.IsNullOrEmpty(hrPicture))
                cimg_HRPicture.Source = FFImageLoading.Svg.Forms.SvgImageSource.FromFile("ic_person_white.svg");
            else
                cimg_HRPicture.Source = StringHelper.Base64ImagePrefix(hrPicture);

            lbl_DateText.Text = dateText;
            lbl_HRFullName.Text = hrFullName;
            lbl_HROrganization.Text = hrOrganization;
            lbl_JobName.Text = jobName;

            // The badge shows only while there are unread messages.
            frame_UnreadCount.IsVisible = unreadCount > 0;
            lbl_UnreadCount.Text = unreadCount.ToString();
        }
    }
}
