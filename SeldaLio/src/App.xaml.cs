/*
 * Starts the Prism app by registering the pages it can navigate to by name, then loading the XAML,
 * applying the saved theme and opening the first page chosen from stored login state. Prism runs
 * RegisterTypes before OnInitialized, so every name used in a navigation path must be registered
 * below.
 */
using Prism;
using Prism.Ioc;
using Prism.Unity;
using SeldaLio.Helpers;
using SeldaLio.Views;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace SeldaLio
{
    /// <summary>
    /// Registers the pages that are navigated to by name, applies the saved theme and opens the
    /// first one: the fingerprint unlock when a user is stored from an earlier login, else the
    /// login page.
    /// </summary>
    public partial class App : PrismApplication
    {
        public App(IPlatformInitializer initializer = null) : base(initializer)
        {
        }

        protected override async void OnInitialized()
        {
            InitializeComponent();
            // A fresh install reads false and keeps the resources loaded by InitializeComponent,
            // while true replaces the whole dictionary with the dark one.
            if (Preferences.Get("appDarkTheme", false))
                Resources = new ThemeResources.DarkTheme();

            // Both checks matter: after RemoveUserID, IsAuthenticated may still be true but UserID
            // reads 0, so the password login page opens.
            await NavigationService.NavigateAsync(Settings.IsAuthenticated && Settings.UserID != 0 ? "NavigationPage/LoginPageFinger" : "NavigationPage/LoginPage");
        }

        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // This registration lets the path prefix "NavigationPage/" wrap the first page in a
            // navigation stack.
            containerRegistry.RegisterForNavigation<NavigationPage>();
            containerRegistry.RegisterForNavigation<MainPage>();
            containerRegistry.RegisterForNavigation<LoginPage>();
            containerRegistry.RegisterForNavigation<LoginPageFinger>();
            containerRegistry.RegisterForNavigation<HomePage>();
            containerRegistry.RegisterForNavigation<TEST>();
            containerRegistry.RegisterForNavigation<GroupPage>();
            containerRegistry.RegisterForNavigation<SlackChatsPage>();
            containerRegistry.RegisterForNavigation<StaffContactsPage>();
            containerRegistry.RegisterForNavigation<VendorScheduledCompletePage>();
            containerRegistry.RegisterForNavigation<VendorScheduledCompletedPage>();
            containerRegistry.RegisterForNavigation<RequestApprovalDetailsPage>();
            containerRegistry.RegisterForNavigation<UserNotificationsPage>();
        }
    }
}
