/*
 * Shows the signed-in user's leave requests in a popup and lets the user cancel one. The
 * constructor starts GetLeavesListMob, which fetches the list for Settings.UserID through a Refit
 * client on BaseURl. It sets each item's display flags from ApprovalStatus, LeaveNotes and
 * HalfDayBit, then binds the result to LeavesList. Tapping a row asks for confirmation, after
 * which CancelLeave sends the cancel call and reloads the list through the same method. Any
 * exception while loading or cancelling is reported to the user as a connection problem.
 */
using SeldaLio.Helpers;
using SeldaLio.Models;
using SeldaLio.Services;
using Refit;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SeldaLio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LeaveDashBoard : Rg.Plugins.Popup.Pages.PopupPage
    {        
        /// <summary>
        /// Read once when the page is created; every Refit client this page builds points at this
        /// address.
        /// </summary>
        string BaseURl = BaseURL.BaseAPIURL;
        public LeaveDashBoard()
        {            
            InitializeComponent();
            // Not awaited, so the popup shows at once and the list fills in when the request
            // finishes; errors are handled inside the method.
            GetLeavesListMob();
        }
        public void ClosePopup(object sender, EventArgs e)
        {
            // Not awaited; the popup is removed with animation while the handler returns
            // immediately.
            Navigation.PopPopupAsync(true);
        }
        /// <summary>
        /// Returns a Task but is called without await from the constructor and from CancelLeave, so
        /// it must absorb its own failures, which the catch below does by showing an alert instead
        /// of throwing.
        /// </summary>
        public async Task GetLeavesListMob()
        {
            try
            {
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                List<LeaveModel> newlist = new List<LeaveModel>();
                ObservableCollection<LeaveModel> leaves = await RestService.For<IAPIServices>(BaseURl).GetLeavesListMob(Settings.UserID);                
                // An empty result clears the list and shows a toast. A null result makes Count
                // throw, which the catch turns into the connection alert.
                if (leaves.Count <= 0)
                {
                    LeavesList.ItemsSource = null;
                    Acr.UserDialogs.UserDialogs.Instance.Toast("No Leaves Applied");
                    Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                    return;
                }
                // Each branch sets one colour flag (ApproveYellow for pending, ApproveGreen for
                // approved, ApproveRed for rejected), picks Halfbit or NoHalfbit from HalfDayBit,
                // and sets CancelImg. For example, Approved with LeaveNotes "Finished" gives
                // ApproveGreen true and CancelImg false, while Approved with "NA" gives
                // ApproveGreen true and CancelImg true. Items matching no branch, such as Approved
                // with other notes, keep their flags as received and are still added.
                foreach (LeaveModel item in leaves)
                {
                    if(item.ApprovalStatus == "Not Yet Approved")
                    {
                        if(item.HalfDayBit == true)
                        {
                            item.Halfbit = true;
                            item.NoHalfbit = false;
                            item.ApproveYellow = true;
                            item.Rejectbit = false;
                            item.ApproveGreen = false;
                            item.ApproveRed = false;
                            item.CancelImg = true;
                        }
                        else
                        {
                            item.Halfbit = false;
                            item.NoHalfbit = true;
                            item.ApproveYellow = true;
                            item.Rejectbit = false;
                            item.ApproveGreen = false;
                            item.ApproveRed = false;
                            item.CancelImg = true; 
                        }
                    }
                    else if (item.ApprovalStatus == "Approved" && item.LeaveNotes == "Finished")
                    {
                        if (item.HalfDayBit == true)
                        {
                            item.Halfbit = true;
                            item.NoHalfbit = false;
                            item.Rejectbit = false;
                            item.ApproveGreen = true;
                            item.ApproveYellow = false;
                            item.ApproveRed = false;
                            item.CancelImg = false;
                        }
                        else
                        {
                            item.Halfbit = false;
                            item.NoHalfbit = true;                            
                            item.Rejectbit = false;
                            item.ApproveGreen = true;
                            item.ApproveYellow = false;
                            item.ApproveRed = false;
                            item.CancelImg = false;
                        }
                    }
                    else if (item.ApprovalStatus == "Approved"  && item.LeaveNotes == "NA")
                    {
                        if (item.HalfDayBit == true)
                        {
                            item.Halfbit = true;
                            item.NoHalfbit = false;
                            item.Rejectbit = false;
                            item.ApproveGreen = true;
                            item.ApproveYellow = false;
                            item.ApproveRed = false;
                            item.CancelImg = true;
                        }
                        else
                        {
                            item.Halfbit = false;
                            item.NoHalfbit = true;
                            item.Rejectbit = false;
                            item.ApproveGreen = true;
                            item.ApproveYellow = false;
                            item.ApproveRed = false;
                            item.CancelImg = true;
                        }
                    }
                    else if (item.ApprovalStatus == "Rejected")
                    {
                        if(item.HalfDayBit == true)
                        {
                            item.Halfbit = true;
                            item.NoHalfbit = false;
                            item.Rejectbit = true;
                            item.ApproveGreen = false;
                            item.ApproveYellow = false;
                            item.ApproveRed = true;
                            item.CancelImg = false;
                        }
                        else
                        {
                            item.Halfbit = false;
                            item.NoHalfbit = true;
                            item.Rejectbit = true;
                            item.ApproveGreen = false;
                            item.ApproveYellow = false;
                            item.ApproveRed = true;
                            item.CancelImg = false;
                        }
                    }
                    newlist.Add(item);
                }
                // Replaces the whole source with a fresh collection rather than updating the old
                // one, so each reload rebinds the list.
                LeavesList.ItemsSource = new ObservableCollection<LeaveModel>(newlist);
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            }
            catch (Exception)
            {
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                Acr.UserDialogs.UserDialogs.Instance.Alert("Please check your Internet connection");
            }            
        }
        public void Onbuttonclicked(Object Sender,EventArgs args)
        {
            // CommandParameter must hold an absolute URI string; new Uri throws otherwise, and no
            // handler here catches it.
            Device.OpenUri(new Uri(((Button)Sender).CommandParameter.ToString()));
        }

        public void TapCliente(object sender, ItemTappedEventArgs e)
        {
            LeaveModel tappedLeave = (e.Item as LeaveModel);
            LeaveModel leavemodel = new LeaveModel();
            leavemodel.ID = tappedLeave.ID;
            leavemodel.NoOfDays = tappedLeave.NoOfDays;
            leavemodel.LeaveTypeID = tappedLeave.LeaveTypeID;
            leavemodel.Status = tappedLeave.Status;
            // DisplayAlert is shown on the main thread, and the cancel goes ahead only on Yes. The
            // prompt appears for every tapped row, whatever its status.
            Device.BeginInvokeOnMainThread(async () =>
            {
                var result = await DisplayAlert("Cancel Leave Request!", "Do you really want to cancel the Request you have applied ", "Yes", "No");
                if (result == true)
                {
                    // Passes the tapped item's own values; because CancelLeave is async void, this
                    // returns before the request finishes.
                    CancelLeave(tappedLeave.ID, tappedLeave.NoOfDays, tappedLeave.LeaveTypeID, tappedLeave.Status);
                }
            });
        }
        /// <summary>
        /// async void, so the caller cannot await it. A failing cancel call shows the connection
        /// alert, and the list is not reloaded.
        /// </summary>
        private async void CancelLeave(long ID, long NoOfDays, long LeaveTypeID,string Status)
        {
            try
            {
               await RestService.For<IAPIServices>(BaseURl).CancelLeave(ID, NoOfDays, Settings.UserID, LeaveTypeID,Status);
                // Reloads the list after a successful cancel so the new status and flags show; it
                // is not awaited, and its own catch reports any load failure.
                GetLeavesListMob();
            }
            catch (Exception)
            {
                Acr.UserDialogs.UserDialogs.Instance.Alert("Please check your Internet connection");
            }
        }
    }
}
