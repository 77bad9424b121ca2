/*
 * Shows the current user's workplace requests in a popup list and lets the user cancel one. The
 * constructor starts the load. Tapping a row asks for confirmation and then calls the cancel
 * endpoint. A successful cancel reloads the same list. Both server calls build a Refit client from
 * the shared base URL field.
 */
using System;
using System.Linq;
using System.Net.Http;
using Acr.UserDialogs;
using SeldaLio.Helpers;
using SeldaLio.Models;
using SeldaLio.Services;
using Refit;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SeldaLio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WorkspaceDashBoard : PopupPage
    {
        /// <summary>
        /// Copied from BaseURL.BaseAPIURL when the page is created; both API calls build their
        /// Refit client from it.
        /// </summary>
        string BaseURl = BaseURL.BaseAPIURL;

        public WorkspaceDashBoard()
        {
            InitializeComponent();

            // Starts the load without awaiting it, so the page can appear while the loading
            // indicator is up.
            GetWorkplaceRequestDashboard();


        }

        public void ClosePopup(object sender, EventArgs e)
        {
            Navigation.PopPopupAsync();

        }
        public async void GetWorkplaceRequestDashboard()
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
               
                // Refit builds the client from the IAPIServices interface; only requests for
                // Settings.UserID are fetched.
                var Items = await RestService.For<IAPIServices>(BaseURl).GetWorkplaceRequestDashboard(Settings.UserID);
               
                // An empty result clears the list, so after the last request is cancelled no old
                // rows stay visible.
                if (Items.Count() == 0)
                {
                   
                    WorkspaceRequestList.ItemsSource = null;
                    UserDialogs.Instance.Toast("No New Room Bookings Applied");
                    UserDialogs.Instance.HideLoading();
                }
                else
                {
                    WorkspaceRequestList.ItemsSource = Items;
                    UserDialogs.Instance.HideLoading();
                    UserDialogs.Instance.HideLoading();
                }
            }
            catch (Exception ex)
            {
                // Any failure hides the spinner and shows the connectivity alert, whatever the
                // actual cause.
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.Alert("Please check your Internet connection");
            }


        }
        public void TapCliente(object sender, ItemTappedEventArgs e)
        {
            
            var request = e.Item as WorkplaceRequestModel;
            WorkplaceRequestModel Data = new WorkplaceRequestModel();
            Data.ID = request.ID;
            Data.WorkStationID = request.WorkStationID;
            // The prompt runs on the main thread, and only a "Yes" answer sends the cancel.
            Device.BeginInvokeOnMainThread(async () => {
                var action = await DisplayAlert("Cancel Woprkplace Request!", "Do you really want to cancel the Request you have applied ", "Yes", "No");
                if (action == true)
                {
                    CancelWorkplaceRequest(request.ID, request.WorkStationID);
                }
            });




        }
        private async void CancelWorkplaceRequest(Int64 ID, Int64 WorkStationID)
        {
            try
            {
                await RestService.For<IAPIServices>(BaseURl).CancelWorkplaceRequest(ID, WorkStationID);

                // Reloads only after the cancel succeeds, so the list matches the server; a failed
                // cancel leaves it as it is.
                GetWorkplaceRequestDashboard();
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.Alert("Please check your Internet connection");
            }

        }
    }
}
