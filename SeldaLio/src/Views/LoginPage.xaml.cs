/*
 * Drives a login page with a panel that slides up from the bottom. A button click checks the
 * entered company value, shows the login content and grows the panel's HeightRequest. A tap hides
 * the content and shrinks the panel to zero. Each handler reads the display metrics when it runs.
 */
using System;

using Prism.Navigation;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Settings.Abstractions;
using Plugin.Settings;
using Acr.UserDialogs;
using Xamarin.Essentials;

namespace SeldaLio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        int SlidePosition = 0;
        INavigationService _navigationService;

        /// <summary>
        /// LoginVis starts hidden and is shown only after the company value passes the check.
        /// </summary>
        public LoginPage(INavigationService navigationService)
        {
            _navigationService = navigationService;
            InitializeComponent();

            LoginVis.IsVisible = false;
        }

        private void Button_Clicked(object sender, EventArgs e)
        {
            // Any text other than this exact string, including empty text, shows an alert and
            // leaves the panel as it is.
            if(RaisedBy.Text != "1002")
            {
                UserDialogs.Instance.Alert("CompanyID is invalid!!");
                return;
            }

            DisplayInfo mainDisplayInfo = DeviceDisplay.MainDisplayInfo;

            LoginVis.IsVisible = true;

            // Height is the laid-out size, so a panel collapsed by the tap handler reads 0 and
            // opens to a third of the screen: 1920 px at density 3 gives 640 units, so it ends
            // near 213.
            if (MyDraggableView.Height == 0)
            {
                Action<double> callback = input => MyDraggableView.HeightRequest = input;
                double startingHeight = 0;
                // MainDisplayInfo.Height is in physical pixels; dividing by Density gives the
                // device-independent units that HeightRequest takes.
                double endingHeight = mainDisplayInfo.Height/mainDisplayInfo.Density/3;
                uint rate = 32;
                uint length = 750;
                Easing easing = Easing.CubicOut;
                MyDraggableView.Animate("anim", callback, startingHeight, endingHeight, rate, length, easing);
            }
            else
            {
                // A panel that already has height restarts from 0 and grows to a fixed 1100 units,
                // not the one-third size.
                Action<double> callback = input => MyDraggableView.HeightRequest = input;
                double startingHeight = 0;
                double endingHeight = 1100;
                uint rate = 32;
                uint length = 550;
                Easing easing = Easing.SinInOut;
                MyDraggableView.Animate("anim", callback, startingHeight, endingHeight, rate, length, easing);
            }
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            LoginVis.IsVisible = false;

            DisplayInfo mainDisplayInfo = DeviceDisplay.MainDisplayInfo;

            Action<double> callback = input => MyDraggableView.HeightRequest = input;
            // The close always starts from the one-third size, whatever height the panel has at
            // that moment.
            double startingHeight = mainDisplayInfo.Height/mainDisplayInfo.Density/3;
            double endingHeight = 0;
            uint rate = 32;
            uint length = 550;
            Easing easing = Easing.SinOut;
            MyDraggableView.Animate("anim", callback, startingHeight, endingHeight, rate, length, easing);
        }

        public void onLoginTappedCommand(object sender, EventArgs e)
        {

        }
    }
}
