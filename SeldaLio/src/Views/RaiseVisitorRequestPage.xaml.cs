/*
 * Shows a popup form in which the signed-in user raises a visitor request, prefilled with the user
 * name, building and approver from Settings. Submitting runs SaveVisitorRequest, which checks
 * connectivity and the entered fields and then posts a VisitorModel through a Refit client built
 * on the base API URL. On a nonzero result it alerts the user, shows a local notification, starts
 * InsertNotification to store a notification record on the server, and closes the popup. The
 * Sending flag is shared by the click handler and the save method.
 */
using SeldaLio.Helpers;
using Prism.Navigation;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using System;
using System.CodeDom.Compiler;
using Acr.UserDialogs;
using SeldaLio.Models;
using SeldaLio.Services;
using Plugin.Connectivity;
using Refit;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Diagnostics;

namespace SeldaLio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RaiseVisitorRequestPage : PopupPage
    {
        /// <summary>
        /// Resolved from the Xamarin.Forms DependencyService in the constructor and used after a
        /// successful save to show the local confirmation.
        /// </summary>
        INotificationManager notificationManager;
        string BaseURl = BaseURL.BaseAPIURL;
        public RaiseVisitorRequestPage()
        {
            InitializeComponent();
            notificationManager = DependencyService.Get<INotificationManager>();
            notificationManager.NotificationReceived += (sender, eventArgs) =>
            {
                var evtData = (NotificationEventArgs)eventArgs;
            };
            // These read-only context fields show whatever values were last stored in Settings.
            UserName.Text = Settings.UserName;
            Building.Text = Settings.StoreBuildingText;
            Approver.Text = Settings.StoreApproverNameText;
        }
        public void ClosePopup(object sender, EventArgs e)
        {
           Navigation.PopPopupAsync();
        }
        /// <summary>
        /// Set just before the API call and cleared in the finally block. It stays false during
        /// validation and is reset whether the call succeeds, returns early or throws.
        /// </summary>
        bool Sending;
        /// <summary>
        /// The click handler starts the async void method without waiting for it; a tap while a
        /// request is being sent is ignored.
        /// </summary>
        public void Onbuttonclicked(object sender, EventArgs e)
        {
            if (!Sending)
                SaveVisitorRequest();
        }
        public async void SaveVisitorRequest()
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                try
                {
                    // Only today's date needs the time check. At 14:30, a chosen time of 14:00 or
                    // 14:30 is refused, while 14:31 passes; a later date accepts any time.
                    if (Date1.Date == DateTime.Today)
                    {
                        if (VisitTime.Time <= DateTime.Now.TimeOfDay)
                        {
                            UserDialogs.Instance.Alert("Visiting Time should be greater than current time");
                            return;
                        }

                    }
                    // A time of 00:00 counts as not entered. Reason is not checked here even
                    // though the form marks it as required.
                    if (Name.Text == null || NoPeople.Text==null || Date1.Date ==null || VisitTime.Time == TimeSpan.Zero)
                    {
                        UserDialogs.Instance.Alert("Please enter all the fields");
                        return;
                    }
                    // Convert.ToInt64 throws FormatException for non-numeric people text, which
                    // the catch below reports as missing fields. Time is stored as the TimeSpan
                    // string, such as 09:30:00.
                    VisitorModel visitormodel = new VisitorModel
                    {
                        Name = Name.Text,
                        Date = Date1.Date,
                        Time = VisitTime.Time.ToString(),
                        Reason = Reason.Text,
                        RequestBy = Settings.UserID,
                        NoOfPeople = (Convert.ToInt64(NoPeople.Text)),
                    };
                    // A new Refit client is created for each save from the IAPIServices interface
                    // and the URL in BaseURl.
                    var _ApiClient = RestService.For<IAPIServices>(BaseURl);
                    Sending = true;
                    var data = await _ApiClient.InsertVisitorRequest(visitormodel);

                    // A zero result is reported as missing fields; any other value counts as
                    // success.
                    if (data == 0)
                    {
                        UserDialogs.Instance.Alert("Please enter all the fields");
                        return;
                    }
                    
                   
                        UserDialogs.Instance.Alert("Your Visitor Request has been raised successfully ");
                        notificationManager.SendNotification("Visitor Request", "Your Visitor Request has been raised successfully");
                        // InsertNotification is async void, so it runs without being awaited while
                        // the popup closes, and it handles its own errors.
                        InsertNotification();
                        // Passing false closes the popup without the exit animation.
                        Navigation.PopPopupAsync(false);
                       
                    
                }
                catch (UnauthorizedAccessException)
                {
                    UserDialogs.Instance.Alert("Please check your Internet Connection");
                }
                catch (FormatException)
                {
                    UserDialogs.Instance.Alert("Please enter all the fields");
                }
                catch (Exception ex)
                {
                    // Any failure other than the two types above, including a failed API call,
                    // ends in the connection alert.
                    UserDialogs.Instance.Alert("Please check your Internet Connection");
                }
                finally
                {
                    Sending = false;
                }
            }
            else
            {
                UserDialogs.Instance.Alert("Please check your Internet Connection");
            }
        }
        /// <summary>
        /// Stores the request as notification type 13 for the current user and building, with the
        /// reason text as the event. The loading indicator is hidden on every path.
        /// </summary>
        public async void InsertNotification()
        {
            try
            {
                DateTime Date = DateTime.Now;
                var dateformat = Date.ToString("yyyyMMddHHmmss");
                var notificationModel = new NotificationModel
                {
                    UserID = Settings.UserID,
                    VendorID = 0,
                    NotificationTypeID = 13,
                    Date = DateTime.Now,
                    Event = Reason.Text,
                    FromUser = "Admin",
                    ToUser =Settings.UserName,
                    Message = "Your Visitor Request has been Raised, Thank You For Using This Service... ",
                    Photo = "Null",
                    Building= Settings.StoreBuildingText,
                };
                UserDialogs.Instance.ShowLoading();
                var _ApiClient = RestService.For<IAPIServices>(BaseURl);
                var data = await _ApiClient.InsertNotification(notificationModel);

                if (data == 0)
                {
                    UserDialogs.Instance.Alert("Cannot Save");
                    UserDialogs.Instance.HideLoading();
                    return;
                }
              
                UserDialogs.Instance.HideLoading();
                   
            }
            catch (Exception ex)
            {
                // A failure here only shows a short toast; the visitor request has already been
                // raised by this point.
                UserDialogs.Instance.Toast("Please Try Again");
                UserDialogs.Instance.HideLoading();
            }
        }
    }

}
