/*
 * Popup page that, once constructed, fetches the current user's notifications through a Refit
 * client and binds them to NotificationList, showing a loader during the call and a toast when the
 * result is empty or the request fails.
 */
using Acr.UserDialogs;
using SeldaLio.Helpers;
using SeldaLio.Models;
using SeldaLio.Services;
using Refit;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Permissions = Xamarin.Essentials.Permissions;

namespace SeldaLio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotifictionPage : PopupPage
    {
        string BaseURl = BaseURL.BaseAPIURL;

        public NotifictionPage()
        {
            InitializeComponent();
            // The task is not awaited, so the page is returned while the request is still pending
            // and the list fills in later.
            GetNotificationMobile();
        }
        public void ClosePopup(object sender, EventArgs e)
        {
            Navigation.PopPopupAsync();

        }
        public async Task GetNotificationMobile()
        {

            try
            {

                UserDialogs.Instance.ShowLoading();

                var client = RestService.For<IAPIServices>(BaseURl);
                var notifications = await client.GetNotificationMobile(Settings.UserID);
                // An empty result clears the list and must hide the loader itself, since it
                // returns early.
                if (notifications.Count == 0)
                {
                    NotificationList.ItemsSource = null;
                    UserDialogs.Instance.Toast("No New Notifications");
                    UserDialogs.Instance.HideLoading();
                    return;
                }

                else
                {
                    // Written only when at least one notification was received and shown.
                    Settings.StoreNotiSeenID = 1;
                    NotificationList.ItemsSource = notifications;
                    UserDialogs.Instance.HideLoading();
                    UserDialogs.Instance.HideLoading();
                }
            }
            catch (Exception ex)
            {

                // Any failed request lands here, so the loader is hidden rather than left
                // spinning.
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.Toast("Unable to get Notification Details");
            }
        }
    }
}
