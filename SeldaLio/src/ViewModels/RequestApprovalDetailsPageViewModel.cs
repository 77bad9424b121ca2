/*
 * Lists leave requests for the stored staff ID and lets the approver approve or reject each one.
 * GetStaffLeavesMobile fetches the requests through Refit, sets each item's four button flags from
 * its MobileStatus text and publishes the result in LeaveApprovalLists. ApproveCommand and Reject
 * receive the tapped item as their parameter and send its ID and dates with a new status to
 * UpdateStaffLeaves. On a nonzero reply they reload the list and confirm with an alert. The
 * constructor starts the first load without waiting for it.
 */
using Acr.UserDialogs;
using SeldaLio.Helpers;
using SeldaLio.Models;
using SeldaLio.Services;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using Refit;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace SeldaLio.ViewModels
{
    public class RequestApprovalDetailsPageViewModel : BindableBase
    {
        INavigationService _navigationService;
        IPageDialogService _pageDialogService;

        private string BaseURl = BaseURL.BaseAPIURL;

        /// <summary>
        /// A new command is built on each read, and the bound CommandParameter arrives as the
        /// object passed to ApproveCommandfunc.
        /// </summary>
        public Command<object> ApproveCommand
        {
            get
            {
                return new Command<object>(ApproveCommandfunc);
            }
        }
        public Command<object> Reject
        {
            get
            {
                return new Command<object>(Rejectfunc);
            }
        }
        /// <summary>
        /// This is a public backing field, so assigning it directly skips SetProperty and raises no
        /// change notification.
        /// </summary>
        public ObservableCollection<MasterModel> _LeaveApprovalLists;
        public ObservableCollection<MasterModel> LeaveApprovalLists
        {
            get
            {
                return _LeaveApprovalLists;
            }
            set
            {
                SetProperty(ref _LeaveApprovalLists, value);
            }
        }
        /// <summary>
        /// These page-level flags are separate from the per-item flags on each MasterModel, and the
        /// constructor starts with accept and reject shown and both hide flags off.
        /// </summary>
        public bool _showAccept;
        public bool _HideAccept;
        public bool _ShowReject;
        public bool _HideReject;

        public RequestApprovalDetailsPageViewModel(IPageDialogService pageDialogService,INavigationService navigationService)
        {

            this._pageDialogService = pageDialogService;
            this._navigationService = navigationService;

            // The load is not awaited: the method runs up to its first await and the constructor
            // then continues, so the list fills in later.
            GetStaffLeavesMobile();
            showAccept = true;
            ShowReject = true;
            HideAccept = false;
            HideReject = false;
        }

        public bool showAccept
        {
            get { return _showAccept; }
            set
            {
                SetProperty(ref _showAccept, value);
            }
        }
        public bool HideAccept
        {
            get { return _HideAccept; }
            set
            {
                SetProperty(ref _HideAccept, value);
            }
        }
        public bool ShowReject
        {
            get { return _ShowReject; }
            set
            {
                SetProperty(ref _ShowReject, value);
            }
        }
        public bool HideReject
        {
            get { return _HideReject; }
            set
            {
                SetProperty(ref _HideReject, value);
            }
        }
        public async Task GetStaffLeavesMobile()
        {
            try
            {
                // The dialog is queued on the main thread and closes after a fixed 5000 ms,
                // whatever the request takes: a reply in 1 s leaves it up 4 s longer, while a
                // reply after 8 s arrives 3 s after it has closed.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    using (UserDialogs.Instance.Loading("Loading..."))
                    await Task.Delay(5000);
                });

                var newlist = new List<MasterModel>();
                // Settings.StoreStaffID, stored from the profile at login, selects whose requests
                // are returned, and the value 1 is passed through as given.
                ObservableCollection<MasterModel> leaveRequests = await RestService.For<IAPIServices>(BaseURl).GetStaffLeavesMobile(Settings.StoreStaffID, 1);
                // A null reply throws here and is reported like a failed request; the list stays
                // unchanged.
                if (leaveRequests.Count == 0)
                {
                    // LeaveApprovalLists keeps its previous value, so after a reload that finds
                    // nothing the earlier items stay shown.
                    UserDialogs.Instance.Alert("No New Requests To Approve");

                }
                else
                {
                foreach (var item in leaveRequests)
                {
                    // Each recognised status turns on exactly one visible state: Rejected sets
                    // only HideReject, Approved sets only HideAccept, and Not Yet Approved sets
                    // showAccept and ShowReject. Any other text leaves the item's flags as
                    // received, and the comparisons are exact and case-sensitive.
                    if (item.MobileStatus == "Rejected")
                    {

                        item.HideAccept = false;
                        item.showAccept = false;
                        item.ShowReject = false;
                        item.HideReject = true;

                    }

                    else if (item.MobileStatus == "Approved")
                    {

                        item.HideAccept = true;
                        item.showAccept = false;
                        item.ShowReject = false;
                        item.HideReject = false;
                    }

                    else if (item.MobileStatus == "Not Yet Approved")
                    {

                        item.HideAccept = false;
                        item.showAccept = true;
                        item.ShowReject = true;
                        item.HideReject = false;

                    }
                    newlist.Add(item);

                    // The collection is rebuilt on every pass, so three items give three
                    // assignments and three change notifications, and the last one holds all three
                    // items.
                    LeaveApprovalLists = new ObservableCollection<MasterModel>(newlist);
                }
             }
            }
            catch (Exception ex)
            {
                // This hides any loading indicator still open, while the 5-second dialog closes on
                // its own timer.
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.Alert("Please check your Internet connection");
            }
        }

        /// <summary>
        /// Sends the leave's ID, keeping the original leave dates, with status Approved.
        /// </summary>
        public async void ApproveCommandfunc(object model)
        {
            
            try
            {
                // If the parameter is not a MasterModel, request is null and reading request.ID
                // throws, which the catch below reports as a connection problem.
                MasterModel request = model as MasterModel;
                // Besides the ID and dates, only the fixed reason text and Status1 are filled, and
                // every other MasterModel field is sent with its default value.
                MasterModel statusUpdate = new MasterModel()
                {
                    ID = request.ID,
                    LeaveReason = "Leave Approved",
                    Status1 = "Approved",
                    SDateOfLeave = request.SDateOfLeave,
                    EDateOfLeave = request.EDateOfLeave
                };

                var result = await RestService.For<IAPIServices>(BaseURl).UpdateStaffLeaves(statusUpdate);
                // A nonzero result counts as success. On zero no message is shown; a failed request
                // is reported by the catch below.
                if (result != 0)
                {
                     // The reload is not awaited, so the success alert is raised without waiting
                     // for the refreshed list.
                     GetStaffLeavesMobile();
                        UserDialogs.Instance.Alert("Leave Request Approved Successfully");
                }
            }
            catch (Exception)
            {
                UserDialogs.Instance.Alert("Please check your Internet connection");
            }
        }
        /// <summary>
        /// Mirrors ApproveCommandfunc with status Rejected and the reason "Leave Rejected": a zero
        /// result shows nothing, and a parameter that is not a MasterModel ends in the connection
        /// alert.
        /// </summary>
        public async void Rejectfunc(object model)
        {

            try
            {
                MasterModel request = model as MasterModel;
                MasterModel statusUpdate = new MasterModel()
                {
                    ID = request.ID,
                    LeaveReason = "Leave Rejected",
                    Status1 = "Rejected",
                    SDateOfLeave = request.SDateOfLeave,
                    EDateOfLeave = request.EDateOfLeave
                };

                var result = await RestService.For<IAPIServices>(BaseURl).UpdateStaffLeaves(statusUpdate);
                if (result != 0)
                {
                    // As in approval, the reload and the alert start together.
                    GetStaffLeavesMobile();                
                    UserDialogs.Instance.Alert("Leave Request Rejected Successfully");
                
                }
            }
            catch (Exception)
            {
                UserDialogs.Instance.Alert("Please check your Internet connection");
            }
        }
    }
}
