/*
 * A popup that asks the REST API for the time sheets of Settings.UserID between sDate and eDate
 * and shows them in TimeSheetList as soon as it is built. Tapping an entry copies its fields into
 * Settings, closes this popup and opens EditTimeSheet. The delete button asks for confirmation,
 * deletes the entry by the ID on the button, and reloads the list when the API reports a nonzero
 * result.
 */
using System;
using SeldaLio.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using SeldaLio.Helpers;
using Refit;
using Acr.UserDialogs;
using SeldaLio.Models;
using Rg.Plugins.Popup.Extensions;
namespace SeldaLio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TimeSheetDashBoard : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Each request builds a new Refit client from this base address.
        /// </summary>
        string BaseURl = BaseURL.BaseAPIURL;
        /// <summary>
        /// Both dates start as today and nothing here changes them, so the first load asks for
        /// today to today.
        /// </summary>
        public DateTime _sDate = DateTime.Today;
        public DateTime _eDate = DateTime.Today;
        
        public TimeSheetDashBoard()
        {
            InitializeComponent();
            // The load is not awaited, so the page is built before any data arrives; its errors
            // are caught inside the method.
            this.GetTimeSheetsMobile();

        }

        public void ClosePopup(object sender, EventArgs e)
        {
           
            Navigation.PopPopupAsync();
        }
        public DateTime sDate
        {
            get => _sDate; set
            {
                SetProperty(ref _sDate, value);
            }
        }

        /// <summary>
        /// This plain assignment raises no change notice, so bindings to sDate or eDate are not
        /// told of new values.
        /// </summary>
        private void SetProperty(ref DateTime sDate, DateTime value)
        {
            sDate = value;
        }

        public DateTime eDate
        {
            get => _eDate; set
            {
                SetProperty(ref _eDate, value);
            }
        }
        public async Task GetTimeSheetsMobile()
        {
            try
            {
                
                var timeSheetList = await RestService.For<IAPIServices>(BaseURl).GetTimeSheetsMobile(Settings.UserID, this.sDate, this.eDate);
                // An empty result clears the list rather than leaving old entries shown, for
                // example after the last entry is deleted.
                if (timeSheetList.Count == 0)
                {
                    TimeSheetList.ItemsSource = null;
                    UserDialogs.Instance.Toast("No Time Sheets Uploaded");
                    UserDialogs.Instance.HideLoading();
                    return;
                }
                TimeSheetList.ItemsSource = timeSheetList;
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.HideLoading();
              
            }
            catch (Exception)
            {
                // Any failure, server errors and bad responses included, is reported as a
                // connection problem.
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.Alert("Please check your Internet connection");
            }
        }
        

        public void TapCliente(object sender, ItemTappedEventArgs e)
        {
            TimeSheetModel tappedEntry = e.Item as TimeSheetModel;
            TimeSheetModel timesheetModel = new TimeSheetModel
            {
                ID = tappedEntry.ID,
                Project = tappedEntry.Project,
                Task = tappedEntry.Task,
                Date1 = tappedEntry.Date1,
                NoOfHrs = tappedEntry.NoOfHrs
            };
            // The five copied fields are handed on only through Settings, since EditTimeSheet is
            // created with no arguments.
            Settings.StoreTimeSheetDate = timesheetModel.Date1;
            Settings.StoreProjectNameText = timesheetModel.Project;
            Settings.StoreAnyText = timesheetModel.Task;
            Settings.StoreAnnID = timesheetModel.ID;
            Settings.StoreNoOfHours = timesheetModel.NoOfHrs;
            // This popup is closed without animation before the edit popup is pushed with one.
            Navigation.PopPopupAsync(false);
            Navigation.PushPopupAsync(new EditTimeSheet(), true);
        }
        public void OnDeleteTappedCommand(Object Sender, EventArgs args)
        {
            // DisplayAlert and the toasts below are run on the main thread.
            Device.BeginInvokeOnMainThread(async () =>
            {
                var result = await DisplayAlert("", " Are you sure you want to delete TimeSheet", "Yes", "No");
                if (result)
                {
                    try
                    {
                        var idParam = ((Button)Sender).CommandParameter;
                        // The button's CommandParameter is bound to the entry's ID, so it is read back
                        // here as text and parsed; a value that does not parse throws and ends, as a
                        // failed request does, in the retry message below.
                        int ID = (int)Convert.ToInt64(idParam.ToString());
                        var deleteResult = await RestService.For<IAPIServices>(BaseURl).DeleteTimeSheet(ID);
                        // A zero result leaves the list unchanged and shows no message.
                        if (deleteResult != 0)
                        {
                            // The reload is not awaited, so the next line hides the loading
                            // indicator before new data arrives.
                            GetTimeSheetsMobile();
                        }
                        UserDialogs.Instance.HideLoading();
                    }
                    catch (Exception)
                    {
                        UserDialogs.Instance.Toast("Please Try Again");
                        UserDialogs.Instance.HideLoading();
                    }
                }
            });
        }
    }
}
