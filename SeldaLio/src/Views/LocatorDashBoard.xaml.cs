/*
 * Shows a popup that loads the current user's locator requests from the REST API, styles each one
 * by its approval status and lists them. Construction starts the load. Tapping a row saves that
 * request's details in settings and opens another page on the app's main navigation stack. A row
 * button asks for confirmation, then cancels the request and, on a nonzero reply, reloads the
 * list. A loading indicator covers each network call, and failures end in a toast or alert rather
 * than an exception.
 */
using Acr.UserDialogs;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using SeldaLio.Models;
using SeldaLio.Services;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using Refit;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Prism;
using Prism.Ioc;
using Prism.Navigation;
using SeldaLio.Views;
using SeldaLio.Helpers;

namespace SeldaLio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LocatorDashBoard : PopupPage
    {
        INavigationService _navigationService;
        /// <summary>
        /// Copied from BaseURL.BaseAPIURL when the page is built. Every Refit client here is
        /// created against this value.
        /// </summary>
        string BaseURl = BaseURL.BaseAPIURL;
        public LocatorDashBoard()
        {
            InitializeComponent();
            // The returned task is not awaited, so the constructor finishes before the data
            // arrives and the list fills in later.
            GetLocatorDashboardMob();


        }
        
        public void ClosePopup(Object sender, System.EventArgs e)
        {

            Navigation.PopPopupAsync(true);

        }

        /// <summary>
        /// Fetches the requests for Settings.UserID, sets each one's color and panel flags, and
        /// binds the result. Any exception, network or otherwise, ends in the same connection
        /// alert.
        /// </summary>
        public async Task GetLocatorDashboardMob()
        {

            try
            {
                UserDialogs.Instance.ShowLoading();
                List<LocatorModel> newlist = new List<LocatorModel>();
                ObservableCollection<LocatorModel> locators = await RestService.For<IAPIServices>(BaseURl).GetLocatorDashboardMob(Settings.UserID);
                // An empty reply clears the list and shows a toast instead of leaving an empty
                // view.
                if (locators.Count() == 0)
                {

                    LocatorList.ItemsSource = null;
                    UserDialogs.Instance.Toast("No New Locator Requests Applied");
                    UserDialogs.Instance.HideLoading();
                }
                else
                {

                    // Status matching is exact and case-sensitive. A status outside these five
                    // keeps whatever color and flags came from the server.
                    foreach (var locator in locators)
                    {

                        // "Not Yet Approved" and "Approved" show only the claim-notes panel,
                        // "Rejected" shows only notes, "Hold" shows all three, and "Closed" hides
                        // all three.
                        if (locator.ApproveStatus == "Not Yet Approved")
                        {

                            locator.color = "#fc8105";
                            locator.HoldVis = false;
                            locator.NotesVis = false;
                            locator.ClaimNotesVis = true;

                        }
                        else if (locator.ApproveStatus == "Approved")
                        {

                            locator.color = "#0e8c00";
                            locator.HoldVis = false;
                            locator.NotesVis = false;
                            locator.ClaimNotesVis = true;

                        }
                        else if (locator.ApproveStatus == "Rejected")
                        {

                            locator.color = "#fc0000";
                            locator.HoldVis = false;
                            locator.NotesVis = true;
                            locator.ClaimNotesVis = false;

                        }
                        else if (locator.ApproveStatus == "Hold")
                        {

                            locator.color = "#00d7fc";
                            locator.HoldVis = true;
                            locator.NotesVis = true;
                            locator.ClaimNotesVis = true;

                        }
                        else if (locator.ApproveStatus == "Closed")
                        {

                            // Shares the color used for "Rejected" but hides every panel.
                            locator.color = "#fc0000";
                            locator.HoldVis = false;
                            locator.NotesVis = false;
                            locator.ClaimNotesVis = false;

                        }

                        newlist.Add(locator);
                        UserDialogs.Instance.HideLoading();

                    }
                    // A fresh collection is bound on each load, so a reload replaces the whole
                    // list.
                    LocatorList.ItemsSource = new ObservableCollection<LocatorModel>(newlist);



                    UserDialogs.Instance.HideLoading();
                }
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.Alert("Please check your Internet connection");


            }
        }


        public void Onbuttonclicked(Object Sender, System.EventArgs args)
        {
            
            var button = Sender as Button;
            
            // The button's CommandParameter carries the request ID. Text that isn't a valid long
            // makes long.Parse throw here, outside any try block.
            var locatorId = long.Parse(button.CommandParameter.ToString());
            var api = RestService.For<IAPIServices>(BaseURl);


            // The handler returns at once, and the cancel only runs after the user picks "Yes".
            Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
            {

                bool answer = await this.DisplayAlert("Cancel Locator Request!", "Do you really want to cancel the Request you have applied ", "Yes", "No");
                if (answer == true)
                {
                    await CancelLocatorRequest(locatorId);

                }
            });

        }

        public void TapCliente(Object sender, ItemTappedEventArgs e)
        {

            LocatorModel tappedLocator = e.Item as LocatorModel;
            // Only these six fields are carried over from the tapped row.
            LocatorModel selectedLocator = new LocatorModel()
            {
                ID = tappedLocator.ID,
                Project = tappedLocator.Project,
                Destination = tappedLocator.Destination,
                Supervisor = tappedLocator.Supervisor,
                Date = tappedLocator.Date,
                ExpenseTypeText = tappedLocator.ExpenseTypeText



            };

            // These settings keep the last tapped request for its claim, which the claim page
            // reads when it is built. Each tap overwrites the previous values.
            Settings.StoreLocatorID = selectedLocator.ID;
            Settings.StoreAnyText = selectedLocator.ExpenseTypeText;
            // The date is saved as its ToString text, so the stored format depends on that type
            // and the current culture.
            Settings.StoreLocatorDateText = selectedLocator.Date.ToString();
            Settings.StoreLocatorPurposeText = selectedLocator.Supervisor;
            Settings.StoreLocatorDestinationText = selectedLocator.Destination;
            Settings.StoreProjectNameText = selectedLocator.Project;
            // Dismisses the popup without animation, then pushes the next page onto the main
            // page's stack. Neither call is awaited.
            Navigation.PopPopupAsync(false);
            Application.Current.MainPage.Navigation.PushAsync(new VendorScheduledCompletePage());



        }



        /// <summary>
        /// Asks the API to cancel the request with this ID. A nonzero reply triggers a full reload,
        /// and zero leaves the list as it is.
        /// </summary>
        public async Task CancelLocatorRequest(long ID)
        {

            try
            {
                UserDialogs.Instance.ShowLoading();
                LocatorModel locator = new LocatorModel();
                locator.ID = ID;


                var api = RestService.For<IAPIServices>(BaseURl);

                var returnvalue = await api.CancelLocatorRequest(ID);

                if (returnvalue != 0)
                {

                    // The reload shows and hides its own loading indicator before the hide call
                    // below runs.
                    await GetLocatorDashboardMob();
                }

                UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                // Any failure, including one during the reload, leaves the current list in place
                // and only shows a toast.
                UserDialogs.Instance.Toast("Please Try Again");
                UserDialogs.Instance.HideLoading();

            }
        }



    }
}
