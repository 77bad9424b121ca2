/*
 * A popup page where the signed-in user raises a locator request. The constructor fills the name,
 * building and approver labels from Settings and starts two REST loads through Refit, one for the
 * project list and one for transport types. The user picks a project from an overlay list and a
 * transport type from a picker, which store their choices in Settings.StoreProjectNameText and
 * SelectedTransportType. SaveLocatorRequest reads those together with the form fields, validates
 * them and posts the request. On success it fires the approver and user notifications, then swaps
 * this popup for LocatorDashBoard.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using SeldaLio.Controls;
using SeldaLio.Helpers;
using SeldaLio.Models;
using SeldaLio.Services;
using Plugin.Connectivity;
using Refit;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SeldaLio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RaiseLocatorRequestPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Resolved once in the constructor through DependencyService; InsertNotification uses it
        /// to raise the on-device notification.
        /// </summary>
        private INotificationManager notificationManager;
        public bool _SearchList;
        String BaseURl = BaseURL.BaseAPIURL;
        string SearchKeyword;
        public bool _SearchBarVis;
        public string LeaveTypeID;
        public string SelectedTransportType;
        /// <summary>
        /// GetProjectMaster and GetTransportRequestType are started without being awaited. The page
        /// is built and shown while both loads run, and the two lists stay empty until their
        /// responses arrive.
        /// </summary>
        public RaiseLocatorRequestPage()
        {
            InitializeComponent();

            notificationManager = DependencyService.Get<INotificationManager>();
            notificationManager.NotificationReceived += (sender, eventArgs) =>
            {
                var evtData = (NotificationEventArgs)eventArgs;
            };

            UserName.Text = Settings.UserName;
            Building.Text = Settings.StoreBuildingText;
            Approver.Text = Settings.StoreApproverNameText;
            GetProjectMaster();
            GetTransportRequestType();
            // Keeps the project overlay hidden until FrameRequestCommand opens it. The label text
            // set next is the sentinel that SaveLocatorRequest compares against.
            ProjectListPopupVis.IsVisible = false;
            NameProject.Text = "Select Project";

        }

        /// <summary>
        /// Opens the project overlay; a tap on an item or CloseProjectListPopup hides it again.
        /// </summary>
        public void FrameRequestCommand(object sender, EventArgs e)
        {
            ProjectListPopupVis.IsVisible = true;
        }

        public bool SearchList
        {
            get { return _SearchList; }
            set { SetProperty(ref _SearchList, value); }
        }

        private void OnPropertyChanged(Func<string> p)
        {
        }
        /// <summary>
        /// Passes the search bar's new text to the async overload. The returned task is not
        /// awaited, so the handler returns before the search finishes.
        /// </summary>
        private void OnSearchTappedCommand(object sender, TextChangedEventArgs e)
        {
            OnSearchTappedCommand(e.NewTextValue);
        }

        public async Task OnSearchTappedCommand(string SearchString)
        {
            await SearchDetailsList(SearchString);
        }
        public bool SearchBarVis
        {
            get { return _SearchBarVis; }
            set { SetProperty(ref _SearchBarVis, value); }
        }


        void SetProperty(ref bool searchBarVis, bool value)
        {
        }
        /// <summary>
        /// Only ProjectName is copied from the tapped item. If the user never taps here, the label
        /// keeps "Select Project".
        /// </summary>
        public void onProjectTappedCommand(object sender, ItemTappedEventArgs e)
        {

            var request = e.Item as LocatorModel;
            var item = new LocatorModel
            {
                ProjectName = request.ProjectName
            };

            // The chosen project is kept in Settings, not in a field. The request and both
            // notifications read it from there; until a project is tapped here the label reads
            // "Select Project" and the submit check refuses the form.
            Settings.StoreProjectNameText = item.ProjectName;
            NameProject.Text = item.ProjectName;

            // The overlay closes only after both the stored name and the label have been updated.
            ProjectListPopupVis.IsVisible = false;

        }
        public void CloseProjectListPopup(object sender, EventArgs e)
        {
            ProjectListPopupVis.IsVisible = false;
        }
        public ObservableCollection<LocatorModel> ProjectsToSearch { get; private set; }
        public ObservableCollection<LocatorModel> AllProjects { get; private set; }

        public ObservableCollection<LocatorModel> TransportTypes { get; private set; }
        /// <summary>
        /// Loads the project list into ProjectList. When it is empty, the list is cleared and
        /// AllProjects and ProjectsToSearch keep whatever they held before, which is null on the
        /// first load. Any exception is swallowed after the loading dialog is hidden, so a failed
        /// call just leaves the list empty.
        /// </summary>
        public async Task GetProjectMaster()
        {
            try
            {

                List<LocatorModel> newlist = new List<LocatorModel>() { };
                UserDialogs.Instance.ShowLoading();

                var resukt = await RestService.For<IAPIServices>(BaseURl).GetProjectMasterList();

                if (resukt.Count() == 0)
                {
                    ProjectList.ItemsSource = null;
                    UserDialogs.Instance.HideLoading();
                }
                else
                {
                    // The same collection object is assigned to the list view and to both
                    // properties, so a change made through one is seen through all three.
                    ProjectList.ItemsSource = resukt;

                    AllProjects = resukt;
                    ProjectsToSearch = resukt;
                    UserDialogs.Instance.HideLoading();
                }

                UserDialogs.Instance.HideLoading();

            }
            catch (Exception ec)
            {
                UserDialogs.Instance.HideLoading();

                return;
            }
        }

        /// <summary>
        /// Closes this popup with animation; the navigation task is not awaited.
        /// </summary>
        public void ClosePopup(object sender, EventArgs e)
        {
            base.Navigation.PopPopupAsync(true);
        }
        public ObservableCollection<LocatorModel> List1 { get; private set; }

        /// <summary>
        /// Loads the transport types that back the TransportList picker and TransportTypes. It
        /// handles an empty result and a failure the same way GetProjectMaster does.
        /// </summary>
        public async Task GetTransportRequestType()
        {

            try
            {
                List<LocatorModel> transportTypes = new List<LocatorModel>() { };
                UserDialogs.Instance.ShowLoading();

                var resukt = await RestService.For<IAPIServices>(BaseURl).GetTransportRequestType();

                if (resukt.Count() == 0)
                {
                    TransportList.ItemsSource = null;

                    UserDialogs.Instance.HideLoading();
                }
                else
                {
                    // Each Picker built here is never added to the page. Only the local transportTypes
                    // list feeds both TransportList and TransportTypes, in service order.
                    foreach (LocatorModel item in resukt)
                    {
                        Picker picker = new Picker { Title = "Select ID", TitleColor = Color.Red };
                        picker.Items.Add(item.Name);

                        transportTypes.Add(item);
                    }
                    TransportList.ItemsSource = new ObservableCollection<LocatorModel>(transportTypes);

                    // SelectTransportTypeCommand looks up TransportTypes by the picker's SelectedIndex,
                    // so TransportTypes must keep the same order as TransportList.ItemsSource.
                    TransportTypes = new ObservableCollection<LocatorModel>(transportTypes);
                    UserDialogs.Instance.HideLoading();
                }


                UserDialogs.Instance.HideLoading();


            }
            catch (Exception ec)
            {
                UserDialogs.Instance.HideLoading();

                return;
            }


        }

        /// <summary>
        /// A SelectedIndex of -1 means nothing is selected, and LeaveTypeID is then left unchanged.
        /// Any other index reads the entry at the same position in List1.
        /// </summary>
        private void SelectLeaveCommand(object sender, EventArgs e)
        {
            var selectedIndex = (sender as Picker).SelectedIndex;

            if (selectedIndex != -1)
            {
                LeaveTypeID = List1[selectedIndex].ProjectName; ;
            }
        }
        private void SelectTransportTypeCommand(object sender, EventArgs e)
        {
            var selectedIndex = (sender as Picker).SelectedIndex;

            if (selectedIndex != -1)
            {
                // Sets the transport type sent with the request. Until the user picks one,
                // SelectedTransportType stays null and the submit check rejects the form.
                SelectedTransportType = TransportTypes[selectedIndex].Name; ;
            }
        }
        public void Onbuttonclicked(object sender, EventArgs e)
        {
            SaveLocatorRequest();
        }
        /// <summary>
        /// Runs only while a connection is reported. The order is: mandatory-field check, then date
        /// adjustment, then time-order check, then the insert call, then notifications and
        /// navigation. Each early exit alerts and hides the loading dialog.
        /// </summary>
        public async void SaveLocatorRequest()
        {
            if (CrossConnectivity.Current.IsConnected)
            {

                try
                {
                    // Each check here is a field the request cannot be sent without. DateTime is a
                    // value type, so Date1.Date is never null and that check never fails. A
                    // departure of 00:00 counts as not entered.
                    if (UserName.Text == null || SelectedTransportType == null || Date1.Date == null || NameProject.Text == "Select Project" || Destination.Text == null || Purpose.Text == null || TimeOfDeparture.Time == TimeSpan.Zero || Settings.StoreApproverNameText == null)
                    {
                        UserDialogs.Instance.Alert("Please Enter All Mandatory Fields", null, null);

                        return;

                    }

                    // A date of today is moved to tomorrow before sending. This also changes the
                    // date the DatePicker shows, and the notifications later read that same moved
                    // date.
                    if (Date1.Date == DateTime.Today)
                    {
                        Date1.Date = DateTime.Today.AddDays(1);
                    }

                    UserDialogs.Instance.ShowLoading();

                    // Contact person and phone are always sent as "NA". The project comes from
                    // Settings rather than from the label, though both hold the same tapped name.
                    var item = new LocatorModel
                    {
                        UserID = Settings.UserID,
                        Name = UserName.Text,
                        Date = Date1.Date,
                        Project = Settings.StoreProjectNameText,
                        Destination = Destination.Text,
                        Purpose = Purpose.Text,
                        TimeOfDeparture = TimeOfDeparture.Time,
                        TimeOfReturn = TimeOfReturn.Time,
                        Supervisor = Approver.Text,
                        TransportationType = SelectedTransportType,
                        ContactPerson = "NA",
                        ContactPhNo = "NA"

                    };

                    // TimeSpan comparison within one day: departure 09:30 with return 08:00 is
                    // rejected, while equal times pass.
                    if (item.TimeOfReturn < item.TimeOfDeparture)
                    {
                        UserDialogs.Instance.Alert("TIME OF RETURN Cannot Be Lessthan TIME OF DEPARTURE !!!!!", null, null);

                        UserDialogs.Instance.HideLoading();
                        return;
                    }

                    UserDialogs.Instance.ShowLoading();

                    // A result of 0 is treated as a clash with a request the user already raised
                    // for the same time. Any other value counts as success.
                    var result = await RestService.For<IAPIServices>(BaseURl).InsertLocatorTable(item);
                    if (result == 0)
                    {
                        UserDialogs.Instance.Alert("You Cannot Apply On the Same Time!!!.. As You Have Already Raised On The Same Time", null, null);

                        UserDialogs.Instance.HideLoading();
                        return;
                    }

                    UserDialogs.Instance.Alert("Your Locator Request has been raised successfully", null, null);
                    // Both notification methods are async void and are not awaited. Each builds
                    // its message synchronously before its first await, so they read Destination
                    // and Date1 before this popup is popped.
                    InsertApproverNotification();
                    InsertNotification();
                    // The pop is not animated and the dashboard is pushed right after it. Neither
                    // navigation task is awaited.
                    base.Navigation.PopPopupAsync(false);
                    base.Navigation.PushPopupAsync(new LocatorDashBoard());
                    UserDialogs.Instance.HideLoading();


                }
                catch (UnauthorizedAccessException)
                {
                    UserDialogs.Instance.HideLoading();
                    UserDialogs.Instance.Alert("Please check your Internet Connection", null, null);
                }
                catch (Exception ec)
                {
                    UserDialogs.Instance.Alert("Please check your Internet Connection", null, null);
                    UserDialogs.Instance.HideLoading();
                    return;
                }


            }
            else
            {
                UserDialogs.Instance.Alert("Please check your Internet Connection", null, null);
            }
        }


        /// <summary>
        /// Shows a device notification first and then stores the same text as a server notification
        /// addressed to the user. A result of 0 or an exception ends the method quietly with no
        /// alert, so the user still sees the earlier success message.
        /// </summary>
        public async void InsertNotification()
        {
            // The date is formatted as day-month-year, and TimeSpan.ToString gives hours, minutes
            // and seconds, for example "09:30:00".
            notificationManager.SendNotification("Locator Request", "Your Locator Request to " + Destination.Text + " for project :" + Settings.StoreProjectNameText + " On "+ Date1.Date.ToString("dd-MM-yyyy")+"," + TimeOfDeparture.Time.ToString()+" has been raised successfully");

            try
            {

                var nowDateTime = DateTime.Now.ToString("yyyyMMddHHmmss");

                // Sender is the fixed string "Admin", recipient is the current user name, and
                // Photo is sent as the text "Null".
                var item = new NotificationModel
                {
                    UserID = Settings.UserID,
                    VendorID = 0,
                    NotificationTypeID = 5,
                    Date = DateTime.Now,
                    Event = Destination.Text,
                    FromUser = "Admin",
                    ToUser = Settings.UserName,
                    Message = "Your Locator Request to " + Destination.Text + " for project :" + Settings.StoreProjectNameText + " On " + Date1.Date.ToString("dd-MM-yyyy") + "," + TimeOfDeparture.Time.ToString() + " has been raised successfully",
                    Photo = "Null",
                    Building = Settings.StoreBuildingText
                };
                UserDialogs.Instance.ShowLoading();

                var result = await RestService.For<IAPIServices>(BaseURl).InsertNotification(item);
                if (result == 0)
                {
                    UserDialogs.Instance.HideLoading();
                    return;
                }


                UserDialogs.Instance.HideLoading();

            }
            catch (Exception)
            {
                UserDialogs.Instance.HideLoading();
            }

        }

        /// <summary>
        /// Stores a server notification for the approver, keyed by Settings.StoreApproverID and
        /// addressed to the stored approver name. Unlike InsertNotification, it raises no device
        /// notification. Failures and a 0 result are ignored the same way.
        /// </summary>
        public async void InsertApproverNotification()
        {
            try
            {

                var nowDateTime = DateTime.Now.ToString("yyyyMMddHHmmss");

                var item = new NotificationModel
                {
                    UserID = Settings.StoreApproverID,
                    VendorID = 0,
                    NotificationTypeID = 5,
                    Date = DateTime.Now,
                    Event = Destination.Text,
                    FromUser = "Admin",
                    ToUser = Settings.StoreApproverNameText,
                    Message = "You Have Your Locator Request To Be Approved, Raised By " + Settings.UserName + "For Travelling To " + Destination.Text,
                    Photo = "Null",
                    Building = Settings.StoreBuildingText
                };
                // Each notification shows and hides the loading dialog on its own, independently
                // of SaveLocatorRequest.
                UserDialogs.Instance.ShowLoading();

                var result = await RestService.For<IAPIServices>(BaseURl).InsertNotification(item);
                if (result == 0)
                {
                    UserDialogs.Instance.HideLoading();
                    return;
                }


                UserDialogs.Instance.HideLoading();


            }
            catch (Exception)
            {
                UserDialogs.Instance.HideLoading();
            }



        }



    }
}
