/*
 * Signs a user in. The bound UserName and Password go to the login endpoint through a Refit
 * client, and a non-null reply is copied into Settings. A welcome notification is then posted, and
 * GetUserData fetches the profile by the stored user ID, stores its type and staff ID, and calls
 * GoHome to open the home page. Each failure in the login method ends in an alert, and the alert
 * text depends on the exception type.
 */
using Acr.UserDialogs;
using SeldaLio.Helpers;
using SeldaLio.Models;
using SeldaLio.Services;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Refit;
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace SeldaLio.ViewModels
{
    public class LoginPageViewModel : BindableBase
    {
        INavigationService _navigationService;
        /// <summary>
        /// This value is read once, when the view model is built, and every Refit client in this
        /// class targets this base address.
        /// </summary>
        private string BaseURl = BaseURL.BaseAPIURL;
        /// <summary>
        /// Each login reply overwrites this field, including a null one.
        /// </summary>
        private LoginModel loginResult = new LoginModel();
        Services.INotificationManager notificationManager;

        public LoginPageViewModel(INavigationService navigationService)
        {
            this._navigationService = navigationService;
            // Gets the platform notification implementation registered with Xamarin.Forms'
            // DependencyService, which the login flow uses to post the welcome message.
            notificationManager = DependencyService.Get<INotificationManager>();
            // The handler only casts the event data, so a received notification changes no state
            // here.
            notificationManager.NotificationReceived += (sender, eventArgs) =>
            {
                var evtData = (NotificationEventArgs)eventArgs;
               
                
            };
        }

        #region Login

        public DelegateCommand LoginCommand
        {
            get
            {
                // A new command is built on each read, and since it has no CanExecute check the
                // command is always enabled.
                return new DelegateCommand(LoginCommandfunc);

            }
        }
        #endregion

        #region Properties
        public string _UserName;
        /// <summary>
        /// SetProperty raises PropertyChanged only when the new value differs from the stored one.
        /// </summary>
        public string UserName
        {
            get { return _UserName; }
            set { SetProperty(ref _UserName, value); }
        }

        public long _BuildingID;
        public long BuildingID
        {
            get { return _BuildingID; }
            set { SetProperty(ref _BuildingID, value); }
        }

        public string _Name;
        public string Name
        {
            get { return _Name; }
            set { SetProperty(ref _Name, value); }
        }

        public string _Password;
        public string Password
        {
            get { return _Password; }
            set { SetProperty(ref _Password, value); }
        }
        #endregion
        /// <summary>
        /// async void, so its outcome is not returned to the command; every failure ends in an
        /// alert below.
        /// </summary>
        public async void LoginCommandfunc()
        {
            LoginModel loginRequest = new LoginModel();
            try
            {
                UserDialogs.Instance.ShowLoading();

                // loginRequest is sent as the body of the login request, so the password stays out of
                // the address.
                loginRequest.UserName = UserName;
                loginRequest.Password = Password;



                // Each call builds a fresh Refit client, and Refit throws ApiException on a
                // non-success HTTP status, which is handled below.
                loginResult = await RestService.For<IAPIServices>(BaseURl).GetIDAUserDetails(loginRequest);
                if (loginResult != null)
                {
                    //in setting settings Variables are stored. Later,it is been called accross the app
                    Settings.IsAuthenticated = true;
                    // UserID must be stored before GetUserData runs, because that method reads
                    // Settings.UserID to request the profile.
                    Settings.UserID = loginResult.ID;
                    Settings.UserName = loginResult.Name;
                    Settings.StoreApproverNameText = loginResult.Approver;
                    Settings.StoreApproverID = loginResult.ApproverID;
                    Settings.StoreUserPhoneNo = loginResult.PhoneNo;
                    Settings.StoreBuildingText = loginResult.BuildingName;
                    Settings.StoreBuildingID = loginResult.Building;
                    Settings.StoreAnyText = loginResult.Attachment;
                    notificationManager.SendNotification($"digiOffice", "Welcome, Thank you for logging into digiOffice..");
                    await GetTokenForNotification();
                    // GetUserData is async void and is not awaited, so the HideLoading below can
                    // run while the profile request is still pending; GetUserData shows and hides
                    // its own indicator.
                    GetUserData();


                }
                else
                {
                    UserDialogs.Instance.HideLoading();
                    UserDialogs.Instance.Alert("Please Enter Proper Credentials");



                }
                UserDialogs.Instance.HideLoading();
            }

            catch (UnauthorizedAccessException ex)
            {
                // An UnauthorizedAccessException is reported as a connection problem rather than
                // as bad credentials.
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.Alert("Please check your Internet Connection");
            }

            catch (Exception ex) when (ex is WebException || ex is HttpRequestException)
            {
                // This filtered handler has to stay above the general catch, and it reports
                // WebException and HttpRequestException as bad credentials.
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.Alert("Please Enter Proper Credentials");
              
            }


            catch (ApiException ex)
            {
                // A non-success status from the login endpoint, such as 401, arrives here and is
                // shown as a credentials error.
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.Alert("Please Enter Proper Credentials");
            }

            catch (Exception ex)
            {
                // Any other exception, including one thrown while writing Settings or posting the
                // notification, ends here with the connection message.
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.Alert("Please check your Internet Connection");
            }
        }

        /// <summary>
        /// The body is empty, so the returned task completes at once and awaiting it adds no delay
        /// to login.
        /// </summary>
        public async Task GetTokenForNotification()
        {



        }

        /// <summary>
        /// Within this class it is called only after a successful login, and it catches its own
        /// exceptions because none would reach the caller of an async void method.
        /// </summary>
        public async void GetUserData()
        {
            try
            {

                UserDialogs.Instance.ShowLoading();

                var profile = await RestService.For<IAPIServices>(BaseURl).GetUserProfile(Settings.UserID);



                #region
                // When there is no profile, the user stays on the login page and only a toast is
                // shown.
                if (profile == null)
                {
                    UserDialogs.Instance.Toast($"No User Details yet");
                }
                else
                {
                    Name = profile.Name;
                    // TypeID and StoreStaffID are stored before navigating; StoreStaffID is the
                    // key the leave approval list is later fetched with.
                    Settings.TypeID = profile.Type;
                    Settings.StoreStaffID = profile.StaffID;
                    // GoHome is not awaited, so the HideLoading below runs as soon as navigation
                    // has started.
                    GoHome();


                }
                #endregion
                UserDialogs.Instance.HideLoading();
            }

            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.Alert("Please check your Internet Connection");
            }

        }

        private async Task GoHome()
        {

            UserDialogs.Instance.ShowLoading();
            //in await navigation services,we need to give the exact path,earlier i gave only single slash,
            ////so in **only forward**,it not gonna get the exact path,so i need to tell that it is from main page
            try
            {
                // The leading slash makes this Prism navigation absolute, which replaces the whole
                // stack so that Back does not return to the login page.
                await _navigationService.NavigateAsync("/NavigationPage/HomePage");
            }
            catch (Exception ex)
            {

            }

        }








    }
}
