/*
 * Drives a home screen. On construction it checks the stored login, starts a two-second timer that
 * polls the notification count, and loads announcements, a short staff list and, for users with a
 * staff ID, a pending-leave count. It also begins resolving the device's street address. Punch in
 * and punch out build an attendance record from StartDate and Address, post it through a Refit
 * client built on BaseAPIURL, then re-read the attendance status to decide which button shows.
 * Typing into SearchString filters the staff list, and AllStaff keeps the unfiltered copy for
 * restoring it. A theme message from ChangeLanguagePageViewModel swaps the application resource
 * dictionary, and two popup commands share one IsTouched guard.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using SeldaLio.Views;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Refit;
using Xamarin.Essentials;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using SeldaLio.Models;
using SeldaLio.Services;
using static SeldaLio.Helpers.Settings;
using SeldaLio.Helpers;
using Rg.Plugins.Popup.Extensions;

namespace SeldaLio.ViewModels
{
    /// <summary>
    /// Bindable state is kept in public backing fields with SetProperty wrappers, so every property
    /// change raises a notification for the page.
    /// </summary>
    public class HomePageViewModel : ViewModelBase
    {
        private readonly INavigationService _navigationService;

        /// <summary>
        /// Resolved through DependencyService in the constructor and used to raise a local
        /// notification after a successful punch in or punch out.
        /// </summary>
        private INotificationManager notificationManager;
        public long _AppCount;
        public bool _ApproveSuperVis;
        public long _NotificationCount;
        public bool _NoAnnVis;
        public bool _AnnVis;
        public ObservableCollection<AnnouncementModel> _BulletinRes;
        public bool _SignUpNewUserPopupVis;
        public bool _punchinVis;
        public bool _POutVis;
        /// <summary>
        /// Holds the ID of the open attendance record and is set only when the server reports
        /// status 1; punch out sends it back, and it stays 0 until such a record has been loaded.
        /// </summary>
        public long _AttendenceID;
        public ObservableCollection<StaffModel> _ChatList;
        public ObservableCollection<StaffModel> _AllStaff;
        public ObservableCollection<StaffModel> _StaffToSearch;
        public bool _SearchBarVis;
        public bool _SearchList;
        string _SearchString;
        /// <summary>
        /// An upper-cased copy of SearchString; the filter lowers both sides again, so the match
        /// ignores case.
        /// </summary>
        string SearchKeyword;
        /// <summary>
        /// Sent as the sign-in or sign-out time, so it is reset when the punch popup opens and
        /// after a successful punch in.
        /// </summary>
        public DateTime _StartDate = DateTime.Now.ToLocalTime();


        /// <summary>
        /// Work runs in a fixed order: commands and subscriptions, the login check, the address
        /// lookup, the polling timer, then the data loads. None of the async loads are awaited, so
        /// they finish in any order after the constructor returns. When no staff ID is stored it
        /// returns early, which skips the leave count and hides the approvals entry.
        /// </summary>
        public HomePageViewModel(INavigationService navigationService) : base(navigationService)
        {
            _navigationService = navigationService;
             NavigateToCartPageCommand = new Command(async () => await ExecuteNavigateToCartPageCommand());
            onMenuTappedCommand = new Command(async () => await ExecuteShowChangeLanguagePagePopUpCommand());
            notificationManager = DependencyService.Get<INotificationManager>();
            notificationManager.NotificationReceived += (sender, eventArgs) =>
            {
                var evtData = (NotificationEventArgs)eventArgs;
            };
            SubscribeChangeAppTheme();

            // A missing user ID or name sends the app to the login page, but the constructor keeps
            // going, so the requests below still go out with the stored values.
            if (Settings.UserID == 0 || Settings.UserName == null)
            {
                NavigationService.NavigateAsync("NavigationPage/LoginPage");
            }

            // Not awaited, so Address stays null until the lookup completes, and a punch made
            // before then sends no location.
            onPickCurrentAddressTappedcommandFunc();

            // This runs every 2 seconds until the view model is destroyed, so a home page left
            // behind by a new login no longer polls or redirects. Each tick issues a notification
            // request and hides any loading dialog.
            Device.StartTimer(TimeSpan.FromSeconds(2), () =>
            {
                // Destroy sets this flag, and returning false ends the Device timer, so no new
                // request starts after teardown.
                if (destroyed)
                    return false;
                // Not awaited, so each tick starts its own request regardless of whether the
                // previous one has returned.
                GetNotificationMobile();

                /// Check if User is logged out - If not take to Login page to Sign In ///
                if (Settings.StoreLogedOut == 0 && Settings.UserID == 0)
                {
                    Settings.StoreLogedOut = 1;
                    _navigationService.NavigateAsync("LoginPage");
                }
                return true; // runs again, or false to stop
            });

            // Clearing the seen flag makes the next poll show the full notification count instead
            // of zero.
            Settings.StoreNotiSeenID = 0;
            GetChatListMobUsers();

            GetAnnouncementsByBuildingID();
            // A staff ID of 0 marks a user without approval duties, so the leave request is never
            // sent for them.
            if (Settings.StoreStaffID == 0)
            {
                ApproveSuperVis = false;
                return;
            }
            else
            {
                GetStaffLeaves();
                ApproveSuperVis = true;
            }
        }

        /// <summary>
        /// Each read of this property creates a new DelegateCommand, as do the other
        /// DelegateCommand properties below.
        /// </summary>
        public DelegateCommand onapprovalRequestsTappedCommand { get { return new DelegateCommand(onapprovalRequestsTappedCommandfunc); } }
        /// <summary>
        /// Number of leave requests returned for this staff member, shown next to the approvals
        /// entry.
        /// </summary>
        public long AppCount { get { return _AppCount; } set { SetProperty(ref _AppCount, value); } }
        public bool ApproveSuperVis { get { return _ApproveSuperVis; } set { SetProperty(ref _ApproveSuperVis, value); } }

        public void onapprovalRequestsTappedCommandfunc()
        {
            _navigationService.NavigateAsync(new Uri("RequestApprovalDetailsPage", UriKind.Relative));
        }

        /// <summary>
        /// Get the Staff Leaves from API
        /// </summary>
        public async Task GetStaffLeaves()
        {
            try
            {
                // The staff ID and the literal 1 are passed to the API as they stand. A failure is
                // caught silently and leaves AppCount at its last value.
                ObservableCollection<MasterModel> staffLeaves =
                 await RestService.For<IAPIServices>(BaseURl).GetStaffLeavesMobile(Settings.StoreStaffID, 1);

                // Both branches end up assigning the list's count. For example, an empty list
                // gives 0 and a list of four gives 4.
                if (staffLeaves.Count() == 0)
                {
                    AppCount = 0;
                }
                else
                {
                    AppCount = staffLeaves.Count();
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Copied once from BaseURL.BaseAPIURL. Every API method below builds a fresh Refit client
        /// on it with RestService.For.
        /// </summary>
        string BaseURl = BaseURL.BaseAPIURL;
        bool destroyed;

        /// <summary>
        /// Only marks the view model as torn down. The timer reads the flag on its next tick and
        /// stops itself.
        /// </summary>
        public override void Destroy()
        {
            destroyed = true;
        }


        /// <summary>
        /// Called by the timer every two seconds to refresh the notification badge for the stored
        /// user.
        /// </summary>
        public async Task GetNotificationMobile()
        {
            try
            {
                ObservableCollection<NotificationModel> notifications =
                 await RestService.For<IAPIServices>(BaseURl).GetNotificationMobile(Settings.UserID);

                // StoreNotiSeenID works as a switch: 1 forces the badge to 0 and 0 shows the
                // fetched count, so 5 notifications give 0 or 5. Any other value leaves the badge
                // unchanged.
                if (Settings.StoreNotiSeenID == 1)
                {
                    NotificationCount = 0;
                }
                else if (Settings.StoreNotiSeenID == 0)
                {
                    NotificationCount = notifications.Count();
                }

                // Because this runs on every poll, a loading dialog opened elsewhere on this page
                // is dismissed within about two seconds.
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
            }
        }

        public long NotificationCount { get { return _NotificationCount; } set { SetProperty(ref _NotificationCount, value); } }

        public bool NoAnnVis { get { return _NoAnnVis; } set { SetProperty(ref _NoAnnVis, value); } }
        public bool AnnVis { get { return _AnnVis; } set { SetProperty(ref _AnnVis, value); } }

        /// <summary>
        /// Loads the announcements for the stored building ID and toggles between the bulletin view
        /// and the empty-state view.
        /// </summary>
        public async Task GetAnnouncementsByBuildingID()
        {
            try
            {
                ObservableCollection<AnnouncementModel> announcements =
                 await RestService.For<IAPIServices>(BaseURl).GetAnnouncementsByBuildingID(Settings.StoreBuildingID);

                // The result is bound before the count check. An empty list then swaps it for
                // null, while a failed request keeps the previous list and visibility flags.
                BulletinRes = announcements;
                if (announcements.Count() == 0)
                {
                    NoAnnVis = true;
                    AnnVis = false;
                    BulletinRes = null;
                    UserDialogs.Instance.HideLoading();
                    return;
                }
                else
                {
                    NoAnnVis = false;
                    AnnVis = true;
                    BulletinRes = announcements;

                    UserDialogs.Instance.HideLoading();
                }

                UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
            }
        }

        /// <summary>
        /// Null whenever the last load returned no announcements; NoAnnVis is true in that case.
        /// </summary>
        public ObservableCollection<AnnouncementModel> BulletinRes { get { return _BulletinRes; } set { SetProperty(ref _BulletinRes, value); } }


        public DelegateCommand SignUpCommand { get { return new DelegateCommand(SignUpCommandFunc); } }
        public DelegateCommand viewtappedcommand { get { return new DelegateCommand(viewtappedcommandFunc); } }
        public DelegateCommand OnChatTappedCommand { get { return new DelegateCommand(OnChatTappedCommandFunc); } }
        public DelegateCommand OnNotificationTappedCommand { get { return new DelegateCommand(OnNotificationTappedCommandFunc); } }

        public DelegateCommand OnTestTappedCommandCommand { get { return new DelegateCommand(OnTestTappedCommandCommandFunc); } }

        /// <summary>
        /// Opens the punch popup. The attendance status and the address refresh in the background,
        /// so the buttons and location can update after the popup is already showing.
        /// </summary>
        public void SignUpCommandFunc()
        {
            GetAttendanceMobile();
            SignUpNewUserPopupVis = true;
            onPickCurrentAddressTappedcommandFunc();

            // The time at which the popup opens becomes the time sent with the punch.
            StartDate = DateTime.Now.ToLocalTime();
        }


        public void viewtappedcommandFunc()
        {
            _navigationService.NavigateAsync(new Uri("StaffContactsPage", UriKind.Relative));
        }

        public void OnChatTappedCommandFunc()
        {
            _navigationService.NavigateAsync(new Uri("GroupPage", UriKind.Relative));
        }


        public void OnNotificationTappedCommandFunc()
        {
            _navigationService.NavigateAsync(new Uri("UserNotificationsPage", UriKind.Relative));
        }


        /// <summary>
        /// Controls the punch popup. It is closed by the close command or by a successful punch
        /// out, but not by a punch in.
        /// </summary>
        public bool SignUpNewUserPopupVis { get { return _SignUpNewUserPopupVis; } set { SetProperty(ref _SignUpNewUserPopupVis, value); } }


        public DateTime StartDate { get { return _StartDate; } set { SetProperty(ref _StartDate, value); } }

        public bool punchinVis { get { return _punchinVis; } set { SetProperty(ref _punchinVis, value); } }
        public bool POutVis { get { return _POutVis; } set { SetProperty(ref _POutVis, value); } }


        public long AttendenceID { get { return _AttendenceID; } set { SetProperty(ref _AttendenceID, value); } }


        /// <summary>
        /// Maps the server's current attendance record to the two button flags. Null means nothing
        /// is recorded yet, so punch in shows. Status 1 is an open record: its ID is kept for punch
        /// out and the punch-out button shows. Status 2 shows punch in again. Any other status, or
        /// a failed request, leaves both flags as they were.
        /// </summary>
        public async Task GetAttendanceMobile()
        {
            try
            {
                HomeModel attendance =
                 await RestService.For<IAPIServices>(BaseURl).GetAttendanceMobile(Settings.UserID);

                if (attendance == null)
                {
                    punchinVis = true;
                    POutVis = false;
                    return;
                }
                else
                {
                    if (attendance.StatusID == 1)
                    {
                        AttendenceID = attendance.ID;
                        // The flags are written both to the bound properties and to the returned
                        // model.
                        punchinVis = attendance.punchinVis = false;
                        POutVis = attendance.POutVis = true;
                    }
                    else if (attendance.StatusID == 2)
                    {
                        punchinVis = attendance.punchinVis = true;
                        POutVis = attendance.POutVis = false;
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        public DelegateCommand openPunchinCommand { get { return new DelegateCommand(openPunchinCommandFunc); } }

        /// <summary>
        /// An async void command handler, so the try block is the only place its exceptions are
        /// handled; a failure only hides the loading dialog.
        /// </summary>
        public async void openPunchinCommandFunc()
        {
            try
            {
                // Status 1 marks the new record as open, which is the status GetAttendanceMobile
                // later reads to show punch out.
                HomeModel punchIn = new HomeModel
                {
                    UserID = Settings.UserID,
                    SigninDate = StartDate,
                    SigninLocation = Address,
                    StatusID = 1
                };


                long result = await RestService.For<IAPIServices>(BaseURl).InsertAttendance(punchIn);
                // The API returns 0 for a failed insert; any other value is treated as success.
                if (result == 0)
                {
                    UserDialogs.Instance.Alert("Cannot Save", null, null);
                    UserDialogs.Instance.HideLoading();
                }
                else
                {
                    // Re-reading the status is the only way AttendenceID gets the new record's ID,
                    // and punch out depends on that ID.
                    GetAttendanceMobile();

                    notificationManager.SendNotification("digiOffice", "Punch In Details Captured Successfully",
                                                            default(DateTime?));

                    UserDialogs.Instance.Alert("Punch In Details Captured Successfully", null, null);
                    UserDialogs.Instance.HideLoading();
                    StartDate = DateTime.Now.ToLocalTime();
                }
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
            }
        }

        public DelegateCommand closeSignUpNewUserPopupVis
        {
            get { return new DelegateCommand(closeSignUpNewUserPopupVisFunc); }
        }

        public void closeSignUpNewUserPopupVisFunc()
        {
            SignUpNewUserPopupVis = false;
        }

        public DelegateCommand openPunchoutCommand { get { return new DelegateCommand(openPunchoutCommandFunc); } }

        /// <summary>
        /// Closes the open record identified by AttendenceID, using the current StartDate and
        /// Address as the sign-out time and place.
        /// </summary>
        public async void openPunchoutCommandFunc()
        {
            try
            {
                HomeModel punchOut = new HomeModel();
                punchOut.ID = AttendenceID;
                punchOut.UserID = Settings.UserID;
                punchOut.SignoutDate = StartDate;
                punchOut.SignoutLocation = Address;


                long result = await RestService.For<IAPIServices>(BaseURl).UpdateAttendance(punchOut);
                // A result of 0 counts as a failed save: the popup stays open and no local
                // notification is sent.
                if (result == 0)
                {
                    UserDialogs.Instance.Alert("Cannot Save", null, null);
                    // The status is re-read even on failure, so the buttons reflect whatever the
                    // server actually holds.
                    GetAttendanceMobile();
                    UserDialogs.Instance.HideLoading();
                }
                else
                {
                    // Only a successful punch out closes the popup.
                    SignUpNewUserPopupVis = false;
                    GetAttendanceMobile();
                    UserDialogs.Instance.Alert("Punch Out Details Captured Successfully", null, null);
                    notificationManager.SendNotification("digiOffice", "Punch Out Details Captured Successfully",
                                                          default(DateTime?));

                    UserDialogs.Instance.HideLoading();
                }

            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
            }
        }




        /// <summary>
        /// Exposed as a plain Command but built as Command&lt;StaffModel&gt;, so the bound
        /// parameter must be a StaffModel.
        /// </summary>
        public Command openPhoneCommand { get { return new Command<StaffModel>(openPhoneCommandfunc); } }

        /// <summary>
        /// Saves the number to the StorePhoneNo setting and opens the dialer with a tel: URI. For
        /// example, PhoneNo 123 opens tel:123.
        /// </summary>
        public void openPhoneCommandfunc(StaffModel model)
        {
            StorePhoneNo = model.PhoneNo;
            Device.OpenUri(new Uri(string.Format("tel:{0}", StorePhoneNo)));
        }



        public ObservableCollection<StaffModel> ChatList { get { return _ChatList; } set { SetProperty(ref _ChatList, value); } }
        public ObservableCollection<StaffModel> AllStaff { get { return _AllStaff; } set { SetProperty(ref _AllStaff, value); } }
        public ObservableCollection<StaffModel> StaffToSearch { get { return _StaffToSearch; } set { SetProperty(ref _StaffToSearch, value); } }

        /// <summary>
        /// Loads staff for TypeID, sets the photo/placeholder flags on each entry, and keeps at
        /// most three entries sorted by ID as the list to display and to search.
        /// </summary>
        public async Task GetChatListMobUsers()
        {
            try
            {
                var newlist = new List<StaffModel>();
                ObservableCollection<StaffModel> staffMembers =
                 await RestService.For<IAPIServices>(BaseURl).GetChatListMobUsers(TypeID);

                // Bound before the count check, so an empty result ends as null while a failed
                // request keeps the old list and shows an alert.
                ChatList = staffMembers;
                if (staffMembers.Count() == 0)
                {
                    ChatList = null;
                    UserDialogs.Instance.HideLoading();
                }
                else
                {
                    foreach (var member in staffMembers)
                    {
                        // Exactly one of the two flags is true, so the view shows either the photo
                        // or a placeholder for each member.
                        if (member.PhotoURL == null)
                        {
                            member.StaffVis = false;
                            member.NoStaffVis = true;
                        }
                        else
                        {
                            member.StaffVis = true;
                            member.NoStaffVis = false;

                        }
                        newlist.Add(member);
                       
                    }

                    // This orders the list by ID and keeps only the first 3 entries. For example,
                    // IDs 9, 2, 5 and 4 give 2, 4, 5.
                    var staffById = from member in newlist orderby member.ID select member;

                    ChatList = new ObservableCollection<StaffModel>(staffById.Take(3));
                    // All three properties refer to the same collection. Search later replaces
                    // ChatList with a new collection, so AllStaff still holds the unfiltered
                    // 3 entries for restoring the list.
                    AllStaff = ChatList;
                    StaffToSearch = ChatList;
                }
            }
            catch (Exception ex)
            {

                UserDialogs.Instance.Alert("Unable to load Staff Lookup due to poor Internet connection", null, null);
                UserDialogs.Instance.HideLoading();
            }
        }


        // Search Tapped CommandFunction

        public DelegateCommand onSearchTappedCommand { get { return new DelegateCommand(onSearchTappedCommandFunc); } }

        /// <summary>
        /// Shows the search bar and the result list. Hiding the bar happens only when the search
        /// text becomes blank.
        /// </summary>
        public void onSearchTappedCommandFunc()
        {
            SearchBarVis = true;
            SearchList = true;
        }

        public bool SearchBarVis { get { return _SearchBarVis; } set { SetProperty(ref _SearchBarVis, value); } }
        public bool SearchList { get { return _SearchList; } set { SetProperty(ref _SearchList, value); } }
        /// <summary>
        /// Only a changed value triggers a search, and the search is not awaited, so each keystroke
        /// starts one filter pass.
        /// </summary>
        public string SearchString { get { return _SearchString; } set { if (_SearchString != value) { SetProperty(ref _SearchString, value); SearchStaffTypedWord(); } } }

        public async Task SearchStaffTypedWord()
        {
            try
            {
                // A null value skips filtering entirely, while an empty or whitespace value
                // restores the unfiltered list and hides the bar.
                if (SearchString != null)
                {
                    SearchKeyword = SearchString.ToUpper();

                    if (string.IsNullOrWhiteSpace(SearchKeyword))
                    {
                        ChatList = AllStaff;
                        SearchBarVis = false;
                    }
                    else
                    {
                        // This throws if StaffToSearch has not loaded yet or a Name is null.
                        // Either case shows the "Unable to Get Details" toast instead.
                        var matches = StaffToSearch.Where(member => member.Name.ToLower().Contains(SearchKeyword.ToLower())).ToList();

                        if (matches.Count() > 0)
                        {
                            ChatList = new ObservableCollection<StaffModel>(matches);
                        }
                        else
                        {
                            // With no match the list becomes null; StaffToSearch is untouched, so
                            // the next keystroke can still find entries.
                            UserDialogs.Instance.Toast("No result found");

                            ChatList = null;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.Toast("Unable to Get Details");
            }
        }
        #region Commands

        public Command ChangeCountryCommand { get; }
        public Command RefreshGlobalCommand { get; }
        public Command RefreshCountryCommand { get; }

        /// <summary>
        /// Assigned in the constructor; it opens the cart popup behind the IsTouched guard.
        /// </summary>
        public Command NavigateToCartPageCommand { get; }

        public Command NavigateToReadMorePageCommand { get; }

        /// <summary>
        /// Assigned in the constructor; it opens the language and theme popup behind the IsTouched
        /// guard.
        /// </summary>
        public Command onMenuTappedCommand { get; }

        public Command ChangeThemeAppCommand { get; }
        #endregion

        #region Properties
        /// <summary>
        /// Shared by both popup commands: while one popup push is in progress, a second tap on
        /// either command is ignored.
        /// </summary>
        public bool IsTouched { get; private set; }




        /// <summary>
        /// Read from and written to Preferences under "appDarkTheme" with a default of false. It
        /// does not raise a change notification.
        /// </summary>
        public bool AppDarkTheme
        {
            get { return Preferences.Get("appDarkTheme", false); }
            set { Preferences.Set("appDarkTheme", value); }


        }

        string _iconArrow;
        /// <summary>
        /// Holds the image name of the chevron that SetDarkTheme picks for the current theme.
        /// </summary>
        public string IconArrow
        {
            get { return _iconArrow; }
            set { SetProperty(ref _iconArrow, value); }
        }

        #endregion

       


        void ExecuteChangeThemeAppCommand()
        {
            SetDarkTheme(true);
        }

        /// <summary>
        /// Holds the last geocoded placemark. Both address methods write to it, and the later
        /// lookup wins.
        /// </summary>
        Placemark placemark;
        /// <summary>
        /// Resolves the location, logs the first placemark to the console, then runs
        /// GetCurrentAddress, which does its own second lookup and is the step that actually sets
        /// Address. Any failure, including a denied permission or an unsupported device, is caught
        /// silently and leaves Address as it was.
        /// </summary>
        public async Task onPickCurrentAddressTappedcommandFunc()
        {
            try
            {
                // Asks for best accuracy with a ten-second timeout; the same request is built
                // again in GetCurrentAddress.
                var request = new GeolocationRequest(GeolocationAccuracy.Best, TimeSpan.FromSeconds(10));
                var location = await Geolocation.GetLocationAsync(request);


                var placemarks = await Geocoding.GetPlacemarksAsync(location.Latitude, location.Longitude);
                placemark = placemarks?.FirstOrDefault();
                if (placemark != null)
                {
                    var adminArea = placemark.AdminArea;
                    var countryCode = placemark.CountryCode;
                    var countryName = placemark.CountryName;
                    var featureName = placemark.FeatureName;
                    var locality = placemark.Locality;
                    var postalCode = placemark.PostalCode;
                    var subAdminArea = placemark.SubAdminArea;
                    var subLocality = placemark.SubLocality;
                    var subThoroughfare = placemark.SubThoroughfare;
                    var thoroughfare = placemark.Thoroughfare;

                    Console.WriteLine($"AdminArea:       {placemark.AdminArea}\n" +
                                      $"CountryCode:     {placemark.CountryCode}\n" +
                                      $"CountryName:     {placemark.CountryName}\n" +
                                      $"FeatureName:     {placemark.FeatureName}\n" +
                                      $"Locality:        {placemark.Locality}\n" +
                                      $"PostalCode:      {placemark.PostalCode}\n" +
                                      $"SubAdminArea:    {placemark.SubAdminArea}\n" +
                                      $"SubLocality:     {placemark.SubLocality}\n" +
                                      $"SubThoroughfare: {placemark.SubThoroughfare}\n" +
                                      $"Thoroughfare:    {placemark.Thoroughfare}\n");
                }

                await GetCurrentAddress();
            }
            catch (FeatureNotSupportedException fnsEx)
            {
            }
            catch (PermissionException pEx)
            {
            }
            catch (Exception ex)
            {
            }
        }

        public ObservableCollection<HomeModel> _MainPageImagesList;
        public ObservableCollection<HomeModel> MainPageImagesList { get { return _MainPageImagesList; } set { SetProperty(ref _MainPageImagesList, value); } }
        /// <summary>
        /// A fixed one-item list; GetEnglishFavList binds it without any network call.
        /// </summary>
        ObservableCollection<HomeModel> Englishrrst = new ObservableCollection<HomeModel>()
        {
                 new HomeModel(){ID=1,PhotoUrl="logoida"}
        };
        public async Task GetEnglishFavList()
        {
            try
            {
                MainPageImagesList = Englishrrst;
            }
            catch (Exception ex)
            {
            }
        }

        string _Address;
        public string Address { get { return _Address; } set { SetProperty(ref _Address, value); } }
        /// <summary>
        /// Turns the first placemark for the current location into one address line, binds it, and
        /// stores it in Preferences. Failures leave the previous Address in place.
        /// </summary>
        public async Task GetCurrentAddress()
        {
            try
            {
                var request = new GeolocationRequest(GeolocationAccuracy.Best, TimeSpan.FromSeconds(10));
                var location = await Geolocation.GetLocationAsync(request);
                var placemarks = await Geocoding.GetPlacemarksAsync(location.Latitude, location.Longitude);
                placemark = placemarks?.FirstOrDefault();
                if (placemark != null)
                {
                    var adminArea = placemark.AdminArea;
                    var countryCode = placemark.CountryCode;
                    var countryName = placemark.CountryName;
                    var featureName = placemark.FeatureName;
                    var locality = placemark.Locality;
                    var postalCode = placemark.PostalCode;
                    var subAdminArea = placemark.SubAdminArea;
                    var subLocality = placemark.SubLocality;
                    var subThoroughfare = placemark.SubThoroughfare;
                    var thoroughfare = placemark.Thoroughfare;
                    // Parts are joined in a fixed order. For example, "12", "Main St", "Old Town",
                    // "Springfield", "IL", "62701" and "United States" give "12, Main St, Old
                    // Town, Springfield, IL 62701, United States"; a null part becomes an empty
                    // string between its commas.
                    Address = placemark.FeatureName + ", " + placemark.Thoroughfare + ", " + placemark.SubLocality + ", " + placemark.Locality + ", " + placemark.AdminArea + " " + placemark.PostalCode + ", " + placemark.CountryName;
                    // Saved under "CurrentAddress", so the last resolved address outlives this
                    // view model.
                    Preferences.Set("CurrentAddress", Address);

                }
            }
            catch (FeatureNotSupportedException fnsEx)
            {
            }
            catch (PermissionException pEx)
            {
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// On iOS the status bar text colour follows the theme. Dark always replaces the resource
        /// dictionary. Light is skipped when the current dictionary's Source already contains
        /// "light" in any case; a null Source fails that check, so the light theme is then loaded.
        /// </summary>
        private void SetDarkTheme(bool darkTheme)
        {
            if (Device.RuntimePlatform == "iOS")
                DependencyService.Get<IStatusBarStyle>().ChangeTextColor(darkTheme);

            if (darkTheme)
            {
                IconArrow = "ic_chevron_down_white";
                Application.Current.Resources = new ThemeResources.DarkTheme();
            }
            else
            {
                IconArrow = "ic_chevron_down";
                if (Application.Current.Resources.Source?.OriginalString.ToLower().Contains("light") == true)
                    return;
                Application.Current.Resources = new ThemeResources.LightTheme();
            }
        }

        /// <summary>
        /// Listens for "changeAppTheme" from ChangeLanguagePageViewModel, stores the chosen value
        /// in Preferences, then applies it.
        /// </summary>
        public void SubscribeChangeAppTheme()
        {
            MessagingCenter.Subscribe<ChangeLanguagePageViewModel, bool>(
             this, "changeAppTheme", (sender, darkTheme) =>
             {
                 AppDarkTheme = darkTheme;
                 SetDarkTheme(darkTheme);
             });
        }

        /// <summary>
        /// Navigates to the relative page name "TEST".
        /// </summary>
        async void OnTestTappedCommandCommandFunc()
        {
            _navigationService.NavigateAsync(new Uri("TEST", UriKind.Relative));
        }

        /// <summary>
        /// IsTouched is cleared only after the popup push completes, so rapid taps open at most one
        /// popup.
        /// </summary>
        async Task ExecuteShowChangeLanguagePagePopUpCommand()
        {
            if (IsTouched)
                return;
            IsTouched = true;
            await Navigation.PushPopupAsync(new SeldaLio.Views.ChangeLanguagePage());
            IsTouched = false;
        }

        /// <summary>
        /// Uses the same guard as the language popup, so the two popups cannot be pushed at the
        /// same time.
        /// </summary>
        async Task ExecuteNavigateToCartPageCommand()
        {
            if (IsTouched)
                return;
            IsTouched = true;
            await Navigation.PushPopupAsync(new SeldaLio.Views.CartPage());
            IsTouched = false;
        }
    }
}
