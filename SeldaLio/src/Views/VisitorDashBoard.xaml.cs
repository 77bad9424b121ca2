/*
 * Loads the signed-in user's visitor requests from a REST API into a list inside a popup and lets
 * the user cancel one of them. The constructor starts the load. Each row's button carries a
 * visitor ID in its CommandParameter. After the user confirms, the cancel call runs, and a nonzero
 * reply reloads the list.
 */
using Acr.UserDialogs;
using SeldaLio.Helpers;
using SeldaLio.Models;
using SeldaLio.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PancakeView;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Refit;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System;
using System.Linq;

namespace SeldaLio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VisitorDashBoard : PopupPage
    {
        /// <summary>
        /// Base address that every Refit client on this page is built from.
        /// </summary>
        private string BaseURl = BaseURL.BaseAPIURL;
        public VisitorDashBoard()
        {
            InitializeComponent();
            // The load is not awaited, so the popup shows before the list is filled.
            GetVistorLists();
        }
        public void ClosePopup(object sender, EventArgs e)
        {
            Navigation.PopPopupAsync(true);
        }

        public async Task GetVistorLists()
        {
            try
            {
                var api = RestService.For<IAPIServices>(BaseURl);
                UserDialogs.Instance.ShowLoading();
                ObservableCollection<VisitorModel> visitors = await api.GetVisitorRequest(Settings.UserID);

                // An empty reply clears any earlier rows and shows a toast instead of an empty
                // list.
                if (visitors.Count() == 0)
                {
                    VisitorRequests.ItemsSource = null;
                    UserDialogs.Instance.Toast("No New Visitors Applied");
                    UserDialogs.Instance.HideLoading();
                    return;
                }
                VisitorRequests.ItemsSource = visitors;
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                // Any exception, including a server error, is reported to the user as a connection
                // problem.
                UserDialogs.Instance.Alert("Please check your Internet connection");
            }
        }

        public void Onbuttonclicked(object Sender, EventArgs args)
        {
            // The parameter's text must parse as a long; for example, "42" becomes 42, and other
            // text throws here.
            long visitorId = long.Parse(((Button)Sender).CommandParameter.ToString());
            var api = RestService.For<IAPIServices>(BaseURl);
            Device.BeginInvokeOnMainThread(async () =>
            {
                // DisplayAlert returns true only when "Yes" is chosen.
                if (await DisplayAlert("Cancel Visitor Request!", "Do you really want to cancel the Request you have applied ", "Yes", "No"))
                {
                    await CancelVisitorRequest(visitorId);
                }
            });
        }

        public async Task CancelVisitorRequest(long ID)
        {
            try
            {
                var api = RestService.For<IAPIServices>(BaseURl);
                UserDialogs.Instance.ShowLoading();

                VisitorModel visitor = new VisitorModel();
                visitor.ID = ID;

                long result = await api.CancelVisitorRequest(ID);
                // A nonzero reply counts as success; zero leaves the shown list unchanged.
                if (result != 0)
                {
                    await GetVistorLists();
                }

                UserDialogs.Instance.HideLoading();
            }
            catch(Exception ex)
            {
                UserDialogs.Instance.Toast("Please Try Again");
                UserDialogs.Instance.HideLoading();
            }
        }
    }
}
