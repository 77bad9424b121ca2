/*
 * Shows the signed-in user's expense reports in a popup and lets the user open linked documents or
 * cancel a request. The constructor starts a load that uses a Refit client built from the shared
 * base URL and the stored user ID. The load sets display flags on each returned item from which
 * URLs it carries, then binds the items to the list. Cancelling goes from a button through a
 * confirmation dialog to the API, and a nonzero reply reloads the list. Each path shows the
 * loading indicator and hides it on success, empty or failure.
 */
using Acr.UserDialogs;
using SeldaLio.Helpers;
using SeldaLio.Models;
using SeldaLio.Services;
using Refit;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SeldaLio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExpenseDashBoard : PopupPage
    {
        /// <summary>
        /// Base address for every Refit client created on this page.
        /// </summary>
        private string BaseURl = BaseURL.BaseAPIURL;

        public ExpenseDashBoard()
        {
            InitializeComponent();
            // The load is started but not awaited, so the page finishes constructing before the
            // list is filled.
            GetExpensesListMob();
        }

        public void ClosePopup(object sender, EventArgs e)
        {
            Navigation.PopPopupAsync(true);
        }

        public void Onbuttonclicked(object Sender, EventArgs args)
        {
            // The button's CommandParameter must hold an absolute URL string, since the Uri
            // constructor throws on anything else.
            Device.OpenUri(new Uri(((Button)Sender).CommandParameter.ToString()));
        }

        
        public void TapCliente(object sender, ItemTappedEventArgs e)
        {
            var tappedItem = e.Item as ExpenseModel;
            ExpenseModel expence = new ExpenseModel()
            {
                InvoiceURL = tappedItem.InvoiceURL,
            };
            // A tapped item with no invoice URL does nothing.
            if (expence.InvoiceURL == null)
            {
                return;
            }
            Device.OpenUri(new Uri(expence.InvoiceURL));
        }
        /// <summary>
        /// Fetches the user's expenses, sets layout and approval flags on each item, and replaces
        /// the list's ItemsSource.
        /// </summary>
        public async Task GetExpensesListMob()
        {
            try
            {
                UserDialogs.Instance.ShowLoading();

                var newlist = new List<ExpenseModel>();
                var client = RestService.For<IAPIServices>(BaseURl);
                
                var response = await client.GetExpensesListMob(Settings.UserID);
                if (response.Count >0)
                {
                    foreach (var item in response)
                    {
                        // With no invoice URL but an Excel URL, the item gets the Excel layout and
                        // the yellow approval mark instead of the green one.
                        if(item.InvoiceURL == null && item.ExcelURL != null)
                        {
                            item.ListVis = false;
                            item.NonExcelVis = false;
                            item.ExcelVis = true;
                            item.ApproveYellow = true;
                            item.ApproveGreen = false;
                           
                            // Notes stay hidden only when Mileage is exactly "NA"; any other
                            // value, including null, shows them.
                            if(item.Mileage == "NA")
                            {
                                item.NotesVis = false;
                            }
                            else
                            {
                                item.NotesVis = true;
                            }
                        }
                        else if(item.ExcelURL == null && item.InvoiceURL== null)
                        {
                            item.ListVis = false;
                            item.ExcelVis = false;
                            item.NonExcelVis = true;
                            item.ApproveYellow = true;
                            item.ApproveGreen = false;

                            if (item.Mileage == "NA")
                            {
                                item.NotesVis = false;
                            }
                            else
                            {
                                item.NotesVis = true;
                            }
                        }
                        else if (item.InvoiceURL != null && item.ExcelURL == null)
                        {
                            item.ListVis = true;
                            item.ExcelVis = false;
                            item.NonExcelVis = false;

                            if (item.Mileage == "NA")
                            {
                                item.NotesVis = false;
                            }
                            else
                            {
                                item.NotesVis = true;
                            }
                        }
                        // Every item is added, including one with both URLs set, which matches no
                        // branch above and keeps its flags as received.
                        newlist.Add(item);
                    }

                    ExpenseList.ItemsSource = new ObservableCollection<ExpenseModel>(newlist);
                    UserDialogs.Instance.HideLoading();
                }
                else
                {
                    // An empty result clears the list and shows a toast instead of leaving old
                    // rows.
                    ExpenseList.ItemsSource = null;
                    UserDialogs.Instance.Toast("No New Expences Reports");
                    UserDialogs.Instance.HideLoading();
                }
            }
            catch (Exception ex)
            {
                // Any failure in the fetch or binding is reported as a connection problem.
                UserDialogs.Instance.Alert("Please check your Internet connection");
                UserDialogs.Instance.HideLoading();

            }
        }

        public void OnbuttonclickedOnDel(object Sender, EventArgs args)
        {
            // Throws if CommandParameter is not a whole number, because the parse is outside any
            // try block.
            var expenseId = long.Parse(((Button)Sender).CommandParameter.ToString());
            var client = RestService.For<IAPIServices>(BaseURl);

            Device.BeginInvokeOnMainThread(async () =>
            {
                // The cancel call runs only if the user picks "Yes".
                if (await DisplayAlert("Cancel Expence Request!", "Do you really want to cancel the Request you have applied ", "Yes", "No"))
                {
                    await CancelExpenseRequest(expenseId);
                }
            });
        }

        public async Task CancelExpenseRequest(long ID)
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                var dbid = new LocatorModel();
                dbid.ID = ID;
                var client = RestService.For<IAPIServices>(BaseURl);
                var response = await client.CancelExpenseRequest(ID);
                // A nonzero response counts as success and triggers a reload, which shows and
                // hides its own loading indicator before this one is hidden.
                if (response != 0)
                { await GetExpensesListMob();
                }
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception)
            {
                // Any exception ends in a retry toast, and the list is left as it was.
                UserDialogs.Instance.Toast("Please Try Again");
                UserDialogs.Instance.HideLoading();
            }
        }

    }
}
