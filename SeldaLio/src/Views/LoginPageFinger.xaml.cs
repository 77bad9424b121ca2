/*
 * Gates entry behind device biometric authentication. The check runs once when the page is built
 * and again each time the button handler fires. On success it shows a toast and navigates to an
 * absolute home route, which in Prism resets the navigation stack; a failed check or an exception
 * leaves the user on this page.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Prism.Navigation;
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;
using Acr.UserDialogs;

namespace SeldaLio.Views
{
    public partial class LoginPageFinger : ContentPage
    {

        INavigationService _navigationService;
        public LoginPageFinger(INavigationService navigationService)
        {
            _navigationService = navigationService;
            InitializeComponent();
            // This async void call is not awaited, so the constructor returns before the biometric
            // prompt finishes.
            FingerPrint();
        }

        public void AuthButton_ClickedCommand(object sender, System.EventArgs e)
        {
            FingerPrint();
        }

        int SlidePosition;

        public async void FingerPrint()
        {
            try
            {
                var isAvailable = await CrossFingerprint.Current.IsAvailableAsync();
                // If no sensor or no enrolled biometrics are found, an alert is shown and the
                // button can retry.
                if (!isAvailable)
                {
                    await DisplayAlert("Error", "Biometric authentication is not available or is not configured.", "OK");
                    return;
                }

                var authRequestConfig = new AuthenticationRequestConfiguration("Authentication", "Authenticate access to your personal data");

                var authResult = await CrossFingerprint.Current.AuthenticateAsync(authRequestConfig);
                if (authResult.Authenticated)
                {
                    UserDialogs.Instance.ShowLoading();
                    UserDialogs.Instance.Toast("Verified Successfully");
                    await _navigationService.NavigateAsync("/NavigationPage/HomePage");
                    // The indicator is hidden only after navigation completes, so it covers the
                    // page transition.
                    UserDialogs.Instance.HideLoading();

                }
                else
                {
                    UserDialogs.Instance.HideLoading();
                }
            }
            catch (System.Exception)
            {
                // Exceptions are swallowed here, and hiding the indicator keeps it from staying
                // visible if navigation throws after ShowLoading.
                UserDialogs.Instance.HideLoading();
            }
        }
    }
}
