using Prism;
using Prism.Ioc;
using Prism.Unity;
using SeldaLio.Helpers;
using SeldaLio.Views;
using Xamarin.Forms;

namespace SeldaLio
{
    /// <summary>
    /// Registers the pages that are navigated to by name and opens the first one: the home page
    /// when a user is stored from an earlier login, else the login page.
    /// </summary>
    public partial class App : PrismApplication
    {
        public App(IPlatformInitializer initializer = null) : base(initializer)
        {
        }

        protected override async void OnInitialized()
        {
            InitializeComponent();

            await NavigationService.NavigateAsync(Settings.IsAuthenticated ? "NavigationPage/HomePage" : "NavigationPage/LoginPage");
        }

        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterForNavigation<NavigationPage>();
            containerRegistry.RegisterForNavigation<MainPage>();
            containerRegistry.RegisterForNavigation<LoginPage>();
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
