/*
 * A popup page where the signed-in user requests a workplace slot and sees existing bookings. The
 * constructor fills labels from Settings and starts two service loads: the workspace master list
 * goes into RoomList and Rooms, and the booking list goes into BookingList, with BookVis or
 * NoBookVis shown. A picker selection resolves an index against Rooms to set SelectedWorkStationID
 * and Settings.StoreFloor. The submit handler fetches that station's bookings for the chosen date
 * and checks each for overlap, and only when none clash calls SaveWorkplaceRequest.
 * SaveWorkplaceRequest validates the fields, posts a WorkModel and, on a nonzero result, closes
 * the popup and records notifications for the approver and the user.
 */
using Acr.UserDialogs;
using SeldaLio.Helpers;
using SeldaLio.Models;
using SeldaLio.Services;
using Plugin.Connectivity;
using Refit;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SeldaLio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RaiseWorkPlaceRequestPage : PopupPage
    {
        /// <summary>
        /// Resolved once in the constructor; InsertNotification uses it to raise the local
        /// notification.
        /// </summary>
        INotificationManager notificationManager;
        /// <summary>
        /// Holds 0 until SelectRoomCommand sets it; GetWorkplaceBookingsBit and
        /// SaveWorkplaceRequest both read it.
        /// </summary>
        public long SelectedWorkStationID;
        /// <summary>
        /// Each service method passes this address to RestService.For and builds a new client per
        /// call.
        /// </summary>
        string BaseURl = BaseURL.BaseAPIURL;


        public RaiseWorkPlaceRequestPage()
        {
            InitializeComponent();
            // Any later use of notificationManager relies on this resolution, because nothing else
            // assigns the field.
            notificationManager = DependencyService.Get<INotificationManager>();
            notificationManager.NotificationReceived += (sender, eventArgs) =>
            {
                var evtData = (NotificationEventArgs)eventArgs;
            };
            // Approver.Text is also sent back as the Supervisor value when the request is saved.
            UserName.Text = Settings.UserName;
            Building.Text = Settings.StoreBuildingText;
            Approver.Text = Settings.StoreApproverNameText;
            // Both booking panels start hidden; GetWorkSpaceBookingDetails decides which one
            // becomes visible.
            NoBookVis.IsVisible = false;
            BookVis.IsVisible = false;
            // Neither load is awaited, so the constructor returns before either finishes and
            // either may finish first. Each catches its own exceptions.
            GetWorkStationTypeMaster();
            GetWorkSpaceBookingDetails();
         }



        /// <summary>
        /// Shows the spinner and fetches bookings. An empty list shows NoBookVis, and a non-empty
        /// one is bound to BookingList with BookVis shown. If the call throws, or returns null so
        /// that Count throws, only the spinner is hidden and the panels keep their current
        /// visibility.
        /// </summary>
        public async Task GetWorkSpaceBookingDetails()
        {
            try
            {

                UserDialogs.Instance.ShowLoading();
                var apiService = RestService.For<IAPIServices>(BaseURl);
                var BookingDetails = await apiService.GetWorkSpaceBookingDetails();
                if (BookingDetails.Count == 0)
                {
                    BookVis.IsVisible = false;
                    NoBookVis.IsVisible = true;
                    UserDialogs.Instance.HideLoading();
                }
                else
                {
                    BookVis.IsVisible = true;
                    NoBookVis.IsVisible = false;
                    BookingList.ItemsSource = BookingDetails;
                    UserDialogs.Instance.HideLoading();
                }
                // Hides the spinner again after whichever branch ran, so the spinner ends up
                // hidden on every non-throwing path.
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception)
            {
                UserDialogs.Instance.HideLoading();
            }


        }

        /// <summary>
        /// The pop is started without being awaited, so the handler returns at once.
        /// </summary>
        public void ClosePopup(object sender, EventArgs e)
        {
            Navigation.PopPopupAsync();
        }


        /// <summary>
        /// Tap handler that reloads the booking list; it reuses the same visibility logic as the
        /// first load.
        /// </summary>
        public void viewtappedcommand(object sender, EventArgs e)
        {
            GetWorkSpaceBookingDetails();
        }
        /// <summary>
        /// Stays null until a non-empty master list is loaded. SelectRoomCommand indexes into it,
        /// so a selection needs that load to have finished first.
        /// </summary>
        public ObservableCollection<WorkplaceRequestModel> Rooms { get; private set; }
        /// <summary>
        /// Fetches the master list and copies each item into newlist in the order returned.
        /// RoomList and Rooms are then built from that list. On an empty result it clears RoomList
        /// and alerts, but leaves Rooms unchanged.
        /// </summary>
        public async Task GetWorkStationTypeMaster()
        {
            try
            {

                var newlist = new List<WorkplaceRequestModel>();

                var apiService = RestService.For<IAPIServices>(BaseURl);
                // The three zeros are passed straight to the service. The result fills RoomList
                // and Rooms, and SelectRoomCommand resolves picker indexes against Rooms.
                var rooms = await apiService.GetWorkspaceMasterMobile(0,0, 0);
                // LINQ Count() enumerates the result; a null result throws here and ends in the
                // catch block.
                if (rooms.Count() == 0)
                {
                    RoomList.ItemsSource = null;
                    UserDialogs.Instance.Alert("No New Requests Applied");
                    UserDialogs.Instance.HideLoading();
                }
                else
                {
                    foreach (var req in rooms)
                    {
                        Picker picker = new Picker();
                        picker.Title = "Select ID";
                        picker.TitleColor = Color.Red;
                        picker.Items.Add(req.WorkSpaceID);
                        newlist.Add(req);
                    }
                    // RoomList and Rooms get separate collections built from the same items, in
                    // the same order.
                    RoomList.ItemsSource = new ObservableCollection<WorkplaceRequestModel>(newlist);
                    Rooms = new ObservableCollection<WorkplaceRequestModel>(newlist);
                    UserDialogs.Instance.HideLoading();

                }
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception)
            {
                UserDialogs.Instance.HideLoading();
            }
        }

        /// <summary>
        /// Picker handler. A SelectedIndex of -1 means nothing is selected, and that case leaves
        /// the stored ID and floor unchanged.
        /// </summary>
        void SelectRoomCommand(object sender, EventArgs e)
        {
            int selectedIndex = ((Picker)sender).SelectedIndex;
            if (selectedIndex != -1)
            {
                // The index is taken as a position in Rooms, which holds the master list in the
                // order the service returned it. The picker's items must therefore follow the same
                // order for the ID to be correct.
                SelectedWorkStationID = Rooms[selectedIndex].ID;
                // Settings.StoreFloor is later copied into WorkModel.FloorID, so the selection
                // decides both the station and the floor that are submitted.
                Settings.StoreFloor = Rooms[selectedIndex].FloorID;

            }
        }

        /// <summary>
        /// Starts the clash check without awaiting it; the check handles its own exceptions.
        /// </summary>
        public void Onbuttonclicked(object sender, EventArgs e)
        {
            GetWorkplaceBookingsBit();
        }

        /// <summary>
        /// Gets bookings for the chosen date and station, then submits only when no booking
        /// overlaps the requested StartTime–EndTime.
        /// </summary>
        public async Task GetWorkplaceBookingsBit()
        {
            try
            {
                var newlist = new List<WorkplaceRequestModel>();

               
                var apiService = RestService.For<IAPIServices>(BaseURl);
                // SelectedWorkStationID stays 0 until a picker selection sets it, so this query and the
                // submitted WorkStationID use 0 when nothing was chosen.
                var bookings = await apiService.GetWorkplaceBookingsBit(StartDate.Date, SelectedWorkStationID);
                // No bookings that day means nothing can clash, so the request goes straight to
                // saving.
                if (bookings.Count() == 0)
                {
                    SaveWorkplaceRequest();
                }
                else
                {
                    // The flag is set to 1 only just before a return.
                    int clash = 0;

                    foreach (var item in bookings)
                    {

                        // Overlap test against each booking returned for the day: a clash is a
                        // start time strictly inside an existing slot (here), an end time strictly
                        // inside one, a start or end matching exactly, or a slot lying inside the
                        // requested time.
                        if (item.StartTime < StartTime.Time && StartTime.Time < (item.EndTime))
                        {
                            clash = 1;
                            UserDialogs.Instance.Alert("You Cannot Book Meeting Room on these selected days!!! As the room is already booked");
                            // The master list is reloaded. The return stops the loop at the first
                            // clash, so only one alert is shown.
                            GetWorkStationTypeMaster();
                             return;
                        }
                        else if (item.StartTime < EndTime.Time && EndTime.Time < (item.EndTime))
                        {
                            // Example: an existing slot of 10:00–11:00 and a request of
                            // 09:30–10:30. The first test fails because 10:00 < 09:30 is false.
                            // This test holds because 10:00 < 10:30 < 11:00.
                            clash = 1;
                            UserDialogs.Instance.Alert("You Cannot Book Meeting Room on these selected days!!! As the room is already booked");
                            GetWorkStationTypeMaster();
                            return;
                        }
                        else if (((item.StartTime == StartTime.Time) || (item.EndTime == EndTime.Time)) || (StartTime.Time < item.StartTime && item.EndTime < EndTime.Time))
                        {
                            // Example: a request of 09:00–12:00 around a 10:00–11:00 slot has
                            // neither endpoint strictly inside the slot, but 09:00 < 10:00 and
                            // 11:00 < 12:00, so it clashes here. A request of 11:00–12:00 passes
                            // every test, because 11:00 < 11:00 is false, so back-to-back slots
                            // are allowed.
                            clash = 1;
                            UserDialogs.Instance.Alert("You Cannot Book Meeting Room on these selected days!!! As the room is already booked");
                            GetWorkStationTypeMaster();
                            return;
                        }
                    }
                    // clash stays 0 only when no booking clashed, since every clash returns first.
                    // Submission then happens once, after the whole list has been checked.
                    if (clash == 0)
                    {
                        // SaveWorkplaceRequest is async void and is not awaited, so its errors are
                        // handled inside it and not by the catch below.
                        SaveWorkplaceRequest();
                    }
                }
            }
            catch (Exception)
            {
                // Any failure in the fetch or the comparisons ends here with the connectivity
                // message.
                UserDialogs.Instance.Alert("Please check your Internet Connection");
            }
        }

        /// <summary>
        /// Checks connectivity, validates the inputs, posts the request and reports the result.
        /// Every failure path ends in an alert, and the popup stays open unless the insert returns
        /// nonzero.
        /// </summary>
        public async void SaveWorkplaceRequest()
        {
            if (CrossConnectivity.Current.IsConnected)

            {


                try
                {
                    var StartingDate = StartDate.Date;

                    // An hour component of 0 counts as not entered, so a start or end such as
                    // 00:30 is rejected. Only a null Request.Text is rejected; an empty string
                    // passes.
                    if ((StartTime.Time.Hours == 0) || (EndTime.Time.Hours == 0) || (Request.Text == null))
                    {
                        UserDialogs.Instance.Alert("Please Enter All Mandatory Fields");
                    }
                    else
                    {
                        {
                                // Equal start and end times pass this check, because only a
                                // strictly earlier end is rejected.
                                if (EndTime.Time < StartTime.Time)
                                {
                                    UserDialogs.Instance.Alert("END TIME cannot be lesser than START TIME !!!");
                                }
                                else
                                {

                                    // TimeSpan.ToString() gives "hh:mm:ss" for times under a day,
                                    // so Substring(0, 5) turns 09:30:00 into "09:30". The date is
                                    // sent as yyyy-MM-dd.
                                    var Work_Space = new WorkModel
                                    {
                                        RaisedBy = Settings.UserID,
                                        WorkSpaceMasterID = 2,
                                        WorkStationID = SelectedWorkStationID,
                                        StartDate = StartDate.Date.ToString("yyyy-MM-dd"),
                                        StartTime = StartTime.Time.ToString().Substring(0, 5),
                                        EndTime = EndTime.Time.ToString().Substring(0, 5),
                                        Facilities = Facilities.Text,
                                        Request = Request.Text,
                                        BuildingID = Settings.StoreBuildingID,
                                        Unit = 0,
                                        FloorID = Settings.StoreFloor,
                                        Name = Settings.UserName,
                                        MobileNumber= Settings.StoreUserPhoneNo,
                                        Supervisor= Approver.Text

                                    };

                                    var apiService = RestService.For<IAPIServices>(BaseURl);
                                    // A result of 0 is treated as a rejected booking; any other
                                    // value counts as success.
                                    long insertResult = await apiService.InsertWorkplaceRequestTest(Work_Space);

                                    if (insertResult == 0)
                                    {
                                        UserDialogs.Instance.Alert("You Cannot Book Meeting Room on these selected days!!! As the room is already booked");

                                    }
                                    else
                                    {

                                        // The popup is closed without waiting. The two
                                        // notification calls are then started as async void and
                                        // run together, each showing and hiding the shared loading
                                        // spinner. They read Request.Text and the date and time
                                        // controls after the pop has begun.
                                        Navigation.PopPopupAsync(false);
                                        InsertApproverNotification();
                                        InsertNotification();
                                        UserDialogs.Instance.Alert("Your Workplace Request has been Booked Successfully");



                                    }






                                }
                        }
                    }
                }
                catch (UnauthorizedAccessException)
                {
                    // Both exception types show the same connectivity message as a lost connection
                    // does.
                    UserDialogs.Instance.Alert("Please check your Internet Connection");
                }
                catch (Exception)
                {
                    UserDialogs.Instance.Alert("Please check your Internet Connection");
                }
            }

            else
            {
                UserDialogs.Instance.Alert("Please check your Internet Connection");

            }


        }
        /// <summary>
        /// Raises a local notification, then stores a notification record for the current user. In
        /// both messages the date string is followed directly by the TimeSpan text, with no
        /// separator between them.
        /// </summary>
        public async void InsertNotification()
        {
            notificationManager.SendNotification(" Workplace Booking", "Your Workplace Request For " + Request.Text + " From " + StartDate.Date.ToString("dd-MM-yyyy") + (StartTime.Time.ToString()) + " To " + StartDate.Date.ToString("dd-MM-yyyy") + (EndTime.Time.ToString()) + " has been sent for Approval Successfully");

            try
            {
                var Createddate = DateTime.Now.ToString("yyyyMMddHHmmss");
                NotificationModel item = new NotificationModel
                {

                    UserID = Settings.UserID,
                    VendorID = 0,
                    NotificationTypeID = 4,
                    Date = DateTime.Now,
                    Event = Request.Text,
                    FromUser = "Admin",
                    ToUser = Settings.UserName,
                    Message = "Your Workplace Request For " + Request.Text + " From " + StartDate.Date.ToString("dd-MM-yyyy") + (StartTime.Time.ToString()) + " To " + StartDate.Date.ToString("dd-MM-yyyy") + (EndTime.Time.ToString()) + " has been sent for Approval Successfully",
                    Photo = "Null",
                    Building=Settings.StoreBuildingText,

                };
                UserDialogs.Instance.ShowLoading();
                var apiService = RestService.For<IAPIServices>(BaseURl);
                var Result = await apiService.InsertNotification(item);
                // Only a result of 0 alerts; any other value just hides the spinner.
                if (Result == 0)
                {
                    UserDialogs.Instance.Alert("Cannot Save");
                    UserDialogs.Instance.HideLoading();
                }

                else
                {

                    UserDialogs.Instance.HideLoading();
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a failed post, shows a toast instead of an alert, and
                // the spinner is hidden.
                UserDialogs.Instance.Toast("Please Try Again");
                UserDialogs.Instance.HideLoading();
            }
        }

        /// <summary>
        /// Same flow as InsertNotification, but addressed to the approver's ID and name from
        /// Settings, with a message naming the requesting user. No local notification is raised
        /// here.
        /// </summary>
        public async void InsertApproverNotification()
        {
            try
            {
                var Transactiondate = DateTime.Now.ToString("yyyyMMddHHmmss");
                NotificationModel item = new NotificationModel
                {

                    UserID = Settings.StoreApproverID,
                    VendorID = 0,
                    NotificationTypeID = 4,
                    Date = DateTime.Now,
                    Event = Request.Text,
                    FromUser = "Admin",
                    ToUser = Settings.StoreApproverNameText,
                    Message = "You have a new Workplace Request For " + Request.Text + " From " + StartDate.Date.ToString("dd-MM-yyyy") + (StartTime.Time.ToString()) + " To " + StartDate.Date.ToString("dd-MM-yyyy") + (EndTime.Time.ToString()) + " by " + Settings.UserName,
                    Photo = "Null",
                    Building = Settings.StoreBuildingText,

                };
                UserDialogs.Instance.ShowLoading();
                var apiService = RestService.For<IAPIServices>(BaseURl);
                var Result = await apiService.InsertNotification(item);
                // Follows the same rule as the user notification: 0 means the record was not
                // saved.
                if (Result == 0)
                {
                    UserDialogs.Instance.Alert("Cannot Save");
                    UserDialogs.Instance.HideLoading();
                }

                else
                {

                    UserDialogs.Instance.HideLoading();
                }
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.Toast("Please Try Again");
                UserDialogs.Instance.HideLoading();
            }
        }
    }
}
