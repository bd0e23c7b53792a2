/*
 * Shows the applicant's message conversations as tappable rows, or an empty-state panel when there
 * are none. The host page must call OnAppearingView each time it appears. That call clears the tap
 * guard and runs BuildUI, which fetches messages through the view model and rebuilds the rows on
 * the main thread. Tapping a row opens a modal conversation page, and IsPagePopuped blocks further
 * pushes until the view appears again.
 */
using ApplicantApp.Resources;
using ApplicantApp.ViewModels.Master;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ApplicantApp.Pages.Master
{
    /// <summary>
    /// Uygulamada Mesajlar sayfasında izliyeceğimiz tablo'dur.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MessagesTabView : ContentView
    {
        #region Fields

        /// <summary>
        /// Set when a conversation page is pushed and cleared in OnAppearingView, so at most one
        /// modal is opened per appearance.
        /// </summary>
        private bool _isPagePopuped;

        /// <summary>
        /// Also serves as BindingContext, so XAML bindings and the fetch in BuildUI share one
        /// instance.
        /// </summary>
        private MessagesTabViewViewModel _viewModel;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Sayfanın açık olduğunu ve şu anda gözüktüğünü gösterir
        /// </summary>
        public bool IsPagePopuped
        {
            get { return _isPagePopuped; }
            set
            {
                // Skipping equal values avoids raising PropertyChanged when nothing changed.
                if (_isPagePopuped == value)
                    return;
                _isPagePopuped = value;
                OnPropertyChanged(nameof(IsPagePopuped));
            }
        }

        #endregion Properties

        #region Ctor

        /// <summary>
        /// Constructor
        /// </summary>
        public MessagesTabView()
        {
            InitializeComponent();

            _viewModel = new MessagesTabViewViewModel();
            BindingContext = _viewModel;

            // Starts unblocked so the first tap after the list loads can open a conversation.
            IsPagePopuped = false;
        }

        #endregion Ctor

        #region Methods


        /// <summary>
        /// Sayfaya geri donuldugunde cagir.
        /// </summary>
        public void OnAppearingView()
        {
            // Reset before rebuilding, since returning from the modal is the only point where the
            // guard is cleared.
            IsPagePopuped = false;
            BuildUI();
        }

        /// <summary>
        /// Sayfayı oluşturur.
        /// </summary>
        private void BuildUI()
        {
            lbl_PageTitle.Text = AppResources.Messages;
            // The await keeps the network call off the constructor path; the list is filled later,
            // when the result arrives.
            Device.BeginInvokeOnMainThread(async () =>
            {
                //sunucudan verileri alıyorum.
                var result = await _viewModel.Run(_viewModel.GetAllApplicantMessages());

                //Eğer hata oluşmamış ise ve backend bize veri dönmüş ise
                if (result != null && result.Any())
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        //uiyi çizebilmek için mesaj kutusunun olduğu alanı kapatıyorum.
                        stack_NoMessage.IsVisible = false;

                        //Mesajları getiriyorum.
                        scroll_Messages.IsVisible = true;
                        // Old rows are removed first, otherwise every reappearance would append
                        // duplicates.
                        stack_Messages.Children.Clear();

                        foreach (var item in result)
                        {
                            //Listedeki her mesaj için bir satır oluştur.
                            var messageListItemView = new Message.Partials.MessageListItemPartialView(
                                item.ApplicationId,
                                item.DateText,
                                item.HrBusinessPartnerFullName,
                                item.HrBusinessPartnerOrganization,
                                item.HrBusinessPartnerPicture,
                                item.JobName,
                                item.UnReadMessagesCount);

                            //Listedeki bir mesajın içeriği tıklandığında sayfasının açılması içni.
                            var tapped = new TapGestureRecognizer();
                            // Each handler captures its own item, so a tap opens the conversation
                            // for that row's application.
                            tapped.Tapped += (sender, e) =>
                            {
                                // Rapid double taps would otherwise push several conversation
                                // pages before the first one shows.
                                if (!IsPagePopuped)
                                {
                                    IsPagePopuped = true;
                                    // Sending is allowed only when the item's StageCategory is
                                    // greater than 20.
                                    Navigation.PushModalAsync(new Message.ConversationPage
                                    {
                                        HRPictureBase64 = item.HrBusinessPartnerPicture,
                                        ApplicationId = item.ApplicationId,
                                        HRFullName = item.HrBusinessPartnerFullName,
                                        CanSendMessage = item.StageCategory > 20
                                    });
                                }
                            };
                            messageListItemView.GestureRecognizers.Add(tapped);

                            stack_Messages.Children.Add(messageListItemView);
                        }
                    });
                }
                else
                {
                    // A null or empty result both lead here, so a failed fetch and an empty inbox
                    // look the same.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        //Mesaj olmadığını gösteren alanı açıyorum.
                        stack_NoMessage.Padding = new Thickness(0, (App.ScreenHeight / 2) - 100, 0, 0);
                        stack_NoMessage.IsVisible = true;

                        //Mesajların listelendiği alanı kapatıyorum.
                        scroll_Messages.IsVisible = false;
                    });
                }
            });
        }

        private void PrepareHeader()
        {
        }

        #endregion Methods
    }
}
