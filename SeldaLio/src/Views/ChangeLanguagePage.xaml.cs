/*
 * A popup page that shows the stored user name, forwards theme-switch toggles to its view model's
 * command, and opens further popups for notifications, support and dashboards. Closing pops every
 * popup on the stack. Logging out asks for confirmation first, then resets the stored user
 * settings and pops this page.
 */
using System;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using SeldaLio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SeldaLio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangeLanguagePage : Rg.Plugins.Popup.Pages.PopupPage
    {
        public ChangeLanguagePage()
        {
            InitializeComponent();
            UserName.Text = Helpers.Settings.UserName;
            // Attached after the autowired view model has put the stored theme on the switch, so only
            // the user's toggles run the command.
            ThemeSwitch.Toggled += OnThemeToggled;
        }

        /// <summary>
        /// Casts BindingContext directly, so this throws if the page is bound to anything other
        /// than ChangeLanguagePageViewModel. The command runs with no parameter.
        /// </summary>
        private void OnThemeToggled(object sender, ToggledEventArgs e)
        {
            ((ChangeLanguagePageViewModel)BindingContext).ChangeAppThemeCommand.Execute(null);
        }

        private void ClosePopUpCommand(object sender, EventArgs e)
        {
            CloseAllPopup();
        }
        /// <summary>
        /// Being async void lets the close handler start the animated pop without waiting for it.
        /// </summary>
        private async void CloseAllPopup()
        {
            await PopupNavigation.Instance.PopAllAsync(true);
        }


        /// <summary>
        /// Each tap pushes a new page instance on top of this popup, which stays open underneath.
        /// </summary>
        public void OnNotificationTappedCommand(object sender, EventArgs args)
        {
            Navigation.PushPopupAsync(new NotifictionPage(),true);
        }

        public void OnSupportRequestTappedCommand(object sender, EventArgs args)
        {
            Navigation.PushPopupAsync(new SupportPage(), true);
        }

        public void OnLocatorDashBoardTappedCommand(object sender, EventArgs args)
        {
            Navigation.PushPopupAsync(new LocatorDashBoard(), true);
        }

        public void OnTimeSheetsDashBoardTappedCommand(object sender, EventArgs args)
        {
            Navigation.PushPopupAsync(new TimeSheetDashBoard(), true);
        }

        public void OnWorkspaceDashBoardTappedCommand(object sender, EventArgs args)
        {
            Navigation.PushPopupAsync(new WorkspaceDashBoard(), true);
        }

        public void OnLogoutTappedCommand(object sender, EventArgs args)
        {
            // The handler returns at once, and the awaited dialog runs inside the main-thread
            // callback.
            Device.BeginInvokeOnMainThread(async () => 
            {
                if (await DisplayAlert("Are you sure you want to logout DigiOffice", " ", "Yes", "No"))
                {         
                    // Only a "Yes" answer gets here. The user fields are overwritten with 0 and
                    // the literal text "Null" rather than removed.
                    Helpers.Settings.UserID = 0;
                    Helpers.Settings.UserName = "Null";
                    Helpers.Settings.StoreUserPhoneNo = "Null";
                    Navigation.PopPopupAsync(true);
                   Helpers.Settings.StoreLogedOut = 0;
                }
            });
         

        }


    }
}
