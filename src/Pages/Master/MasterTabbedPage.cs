using System;
using System.Collections.Generic;
using ApplicantApp.Constants;
using ApplicantApp.Resources;
using Xamarin.Forms;

namespace ApplicantApp.Pages.Master
{
    /// <summary>
    /// The signed-in main page: one tab per tab view. A tab view loads when its tab is shown and
    /// again whenever this page reappears, for example after a modal page it opened is closed.
    /// </summary>
    public class MasterTabbedPage : TabbedPage
    {
        /// <summary>
        /// The data of the notification that opened the app, if any.
        /// </summary>
        public IDictionary<string, object> PushNotificationData { get; set; }

        readonly Dictionary<Page, Action> tabAppearing = new Dictionary<Page, Action>();
        readonly Dictionary<MasterTabOptions, Page> tabs = new Dictionary<MasterTabOptions, Page>();

        public MasterTabbedPage() : this(MasterTabOptions.Profile)
        {
        }

        public MasterTabbedPage(MasterTabOptions currentTab)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            BarBackgroundColor = Color.White;
            SelectedTabColor = Statics.WelvetoRed;
            UnselectedTabColor = Statics.WelvetoFontGray;

            var jobsTabView = new JobsTabView();
            AddTab(MasterTabOptions.Jobs, AppResources.Jobs, jobsTabView, jobsTabView.OnAppearingView);
            var applicationsTabView = new ApplicationsTabView();
            AddTab(MasterTabOptions.Applications, AppResources.Applications, applicationsTabView, applicationsTabView.OnAppearingView);
            var messagesTabView = new MessagesTabView();
            AddTab(MasterTabOptions.Messages, AppResources.Messages, messagesTabView, messagesTabView.OnAppearingView);
            var profileTabView = new ProfileTabView();
            AddTab(MasterTabOptions.Profile, AppResources.Profile, profileTabView, profileTabView.OnAppearingView);

            // The tab is picked once the tabs are added.
            if (tabs.TryGetValue(currentTab, out Page page))
                CurrentPage = page;

            CurrentPageChanged += (s, e) => AppearCurrentTab();
        }

        void AddTab(MasterTabOptions option, string title, View view, Action onAppearingView)
        {
            var page = new ContentPage { Title = title, Content = view };
            NavigationPage.SetHasNavigationBar(page, false);
            tabs[option] = page;
            tabAppearing[page] = onAppearingView;
            Children.Add(page);
        }

        void AppearCurrentTab()
        {
            if (CurrentPage != null && tabAppearing.TryGetValue(CurrentPage, out Action onAppearingView))
                onAppearingView();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            AppearCurrentTab();
        }
    }
}
