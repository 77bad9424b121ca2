/*
 * Backs a popup with a dark-theme switch and links to notifications and logout. The constructor
 * loads the theme flag from Preferences under "appDarkTheme". The apply command writes the current
 * flag back to that key, broadcasts it through MessagingCenter as "changeAppTheme", and then
 * closes the popup. Navigation goes through the injected Prism service.
 */
using SeldaLio.Services;
using Prism.Navigation;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace SeldaLio.ViewModels
{
    public class ChangeLanguagePageViewModel: ViewModelBase
    {
        INavigationService _navigationService;

        private bool _appDarkTheme;
        string BaseURl = BaseURL.BaseAPIURL;

        public ChangeLanguagePageViewModel(INavigationService navigationService) : base()
        {
            _navigationService = navigationService;

            ClosePopUpCommand = new Command(async () => await ExecuteClosePopUpCommand());
            ChangeAppThemeCommand = new Command(async () => await ExecuteChangeAppThemeCommand());
            OnNotificationTappedCommand = new Command(async () => await OnNotificationTappedCommandCommand());
            OnLogoutTappedCommand = new Command(async () => await OnLogoutTappedCommandCommand());


            CheckAppTheme();
        }



        public Command ClosePopUpCommand { get; }
        public Command ChangeAppThemeCommand { get; }
        public Command OnNotificationTappedCommand { get; }
        public Command OnLogoutTappedCommand { get; }


        public bool AppDarkTheme { get => _appDarkTheme; set => SetProperty(ref _appDarkTheme, value); }

        private void CheckAppTheme()
        {

            // Falls back to false when nothing has been saved yet.
            AppDarkTheme = Preferences.Get("appDarkTheme", false);
        }

        #region Functions
        async Task ExecuteClosePopUpCommand()
        {
            await PopupNavigation.Instance.PopAsync(true);
        }

        async Task ExecuteChangeAppThemeCommand()
        {

            // Saving before sending means a subscriber that reads the preference while handling
            // the message sees the new value.
            Preferences.Set("appDarkTheme", AppDarkTheme);
            MessagingCenter.Send(this, "changeAppTheme", AppDarkTheme);
            await PopupNavigation.Instance.PopAsync(true);
        }

        async Task OnNotificationTappedCommandCommand()
        {
            // A relative URI pushes UserNotificationsPage onto the current navigation stack.
            _navigationService.NavigateAsync(new Uri("UserNotificationsPage", UriKind.Relative));
        }

        async Task OnLogoutTappedCommandCommand()
        {
            _navigationService.NavigateAsync(new Uri("app:///LoginPage", UriKind.Absolute));
        }

        #endregion


    }
}
