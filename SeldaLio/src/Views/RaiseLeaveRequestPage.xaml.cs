/*
 * Runs a popup form where a staff member raises a leave request. It loads leave types from the API
 * into a picker, and loads AM/PM options when half day is switched on, keeping the chosen item's
 * ID or text in page fields. An optional photo from the camera or gallery is kept as bytes and
 * sent inside the request model. A document from the file picker is held as multipart content and
 * posted separately once the server returns the new request's ID. SaveLeaveRequest checks
 * connectivity and required fields, moves a start or end date of today to tomorrow, enforces date
 * order, inserts the leave and uploads any document, then fires local and server notifications and
 * replaces this popup with LeaveDashBoard.
 */
using Acr.UserDialogs;
using SeldaLio.Helpers;
using SeldaLio.Models;
using SeldaLio.Services;
using Plugin.FilePicker;
using Plugin.FilePicker.Abstractions;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Refit;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SeldaLio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RaiseLeaveRequestPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Resolved from DependencyService in the constructor and used by InsertNotification to
        /// raise the local notification.
        /// </summary>
        INotificationManager notificationManager;
        /// <summary>
        /// Zero until a leave type is picked; SaveLeaveRequest treats 0 as missing and refuses to
        /// save.
        /// </summary>
        public long LeaveTypeID=0;
        /// <summary>
        /// Holds the Short text of the chosen AM/PM option, not its ID. It stays null until
        /// SelectAMPMCommand runs, and it is sent as AMPMText even when half day is off.
        /// </summary>
        public string SelectedAMPM;

        public RaiseLeaveRequestPage()
        {
            InitializeComponent();

            notificationManager = DependencyService.Get<INotificationManager>();
            notificationManager.NotificationReceived += (sender, eventArgs) =>
            {
                var evtData = (NotificationEventArgs)eventArgs;
            };

            // Name, building and approver labels come from values already stored in Settings;
            // SupervisorName.Text is what the saved request carries as Supervisor.
            UserName.Text = Settings.UserName;
            Building.Text = Settings.StoreBuildingText;
            SupervisorName.Text = Settings.StoreApproverNameText;
            PaidBit.IsToggled = true;
            HalfBit.IsToggled = false;
            // Started without awaiting, so the constructor returns while the leave types load and
            // the loading dialog covers the wait.
            GetLeaveType();

            // Initial visibility: the photo button is shown, while the document preview, AM/PM
            // choice and photo source chooser stay hidden until the user acts.
            PicVis.IsVisible = true;
            PdfiiVis.IsVisible = false;
            AmPmVis.IsVisible = false;
            UploadSinglePhotoVis.IsVisible = false;
        }

        private long IDPDF = 0;
        /// <summary>
        /// Set from the insert result; UploadLeaveDocument sends it as the ID query value, so the
        /// upload has to run after the insert.
        /// </summary>
        private long LeaveRequestID = 0;
        /// <summary>
        /// Null until a photo is taken or picked; a later photo replaces the earlier bytes.
        /// </summary>
        private byte[] ImageByteCode = null;
        private byte[] filearray;
        Plugin.FilePicker.Abstractions.FileData filedata = new Plugin.FilePicker.Abstractions.FileData();
        
        public string _FileName;
        /// <summary>
        /// Captured when the page is built; every API call on this page goes to this base URL.
        /// </summary>
        string BaseURl = BaseURL.BaseAPIURL;
        public void ClosePopup(object sender, EventArgs e)
        {
            // Not awaited; the popup starts its animated close and the handler returns at once.
            Navigation.PopPopupAsync(true);
        }
        string FileFormat, NewFile;
        private void OnToggled(object sender, ToggledEventArgs e)
        {
            // Mirrors the switch state onto PaidBit, whose IsToggled value the saved request reads
            // as its paid flag.
            if (e.Value)
            {
                PaidBit.IsToggled = true;
            }
            else
            {
                PaidBit.IsToggled = false;
            }
        }


        private void OnToggledHalf(object sender, ToggledEventArgs e)
        {
            if (e.Value)
            {
                HalfBit.IsToggled = true;
                AmPmVis.IsVisible = true;
                // Not awaited; every switch-on fetches the AM/PM options again and rebinds the
                // list.
                GetAMPM();
            }
            else
            {
                HalfBit.IsToggled = false;
                // Switching half day off hides the AM/PM choice but keeps the last SelectedAMPM, which
                // is still sent with the request.
                AmPmVis.IsVisible = false;
            }
        }

        public ObservableCollection<LeaveModel> LeaveTypes { get; private set; }
        public ObservableCollection<LeaveModel> AMPMOptions { get; private set; }

       
        /// <summary>
        /// Fetches leave types through IAPIServices with Refit and binds them to LeaveTypeList. An
        /// empty result clears the picker and shows an alert. Any exception only hides the loading
        /// dialog and leaves the list unbound.
        /// </summary>
        public async Task GetLeaveType()
        {
            try
            {
                List<LeaveModel> newlist = new List<LeaveModel>();
                UserDialogs.Instance.ShowLoading();

                var list = await RestService.For<IAPIServices>(BaseURl).GetLeaveType();
                if (list.Count() == 0)
                {
                    LeaveTypeList.ItemsSource = null;
                    UserDialogs.Instance.Alert("No New Requests Applied", null, null);
                    UserDialogs.Instance.HideLoading();
                }
                else
                {
                    // Copies each returned model into newlist, so the picker source and LeaveTypes
                    // are built from one ordered list.
                    foreach (var model in list)
                    {
                        Picker picker = new Picker();

                        picker.Title = "Select ID";
                        picker.TitleColor = Color.Red;
                        picker.Items.Add(model.Short);
                      
                        newlist.Add(model);
                    }

                    LeaveTypeList.ItemsSource = new ObservableCollection<LeaveModel>(newlist);
                    // LeaveTypes must hold the same items in the same order as the picker, because
                    // SelectLeaveCommand reads it by index.
                    LeaveTypes = new ObservableCollection<LeaveModel>(newlist);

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
        /// Same flow as GetLeaveType, applied to the AM/PM options. Results go to AMPMList and
        /// AMPMOptions, an empty result clears the list with an alert, and an exception only hides
        /// the loading dialog.
        /// </summary>
        public async Task GetAMPM()
        {
           
            try
            {
                List<LeaveModel> newlist = new List<LeaveModel>();
                UserDialogs.Instance.ShowLoading();

                var list = await RestService.For<IAPIServices>(BaseURl).GetAMPM();
                if (list.Count() == 0)
                {
                    AMPMList.ItemsSource = null;
                    UserDialogs.Instance.Alert("No New Requests Applied", null, null);
                    UserDialogs.Instance.HideLoading();
                }
                else
                {
                    foreach (var model in list)
                    {
                        Picker picker = new Picker();

                        picker.Title = "Select ID";
                        picker.TitleColor = Color.Red;
                        picker.Items.Add(model.Short);

                        newlist.Add(model);
                    }
                    AMPMList.ItemsSource = new ObservableCollection<LeaveModel>(newlist);
                    // Built from the same newlist as AMPMList, so SelectAMPMCommand can index it
                    // with the picker's SelectedIndex.
                    AMPMOptions = new ObservableCollection<LeaveModel>(newlist);
                    UserDialogs.Instance.HideLoading();
                }
                UserDialogs.Instance.HideLoading();
            }

            catch (Exception)
            {
                UserDialogs.Instance.HideLoading();

            }
        }

        
        void SelectLeaveCommand(object sender, EventArgs e)
        {
            // A SelectedIndex of -1 means nothing is selected. Otherwise the index matches LeaveTypes,
            // because both the picker items and LeaveTypes were built from the same list in the same
            // order.
            var selectedIndex = ((Picker)sender).SelectedIndex;
            if (selectedIndex != -1)
            {
                
                // For example, picking the third item gives index 2 and copies LeaveTypes[2].ID
                // into LeaveTypeID.
                LeaveTypeID = LeaveTypes[selectedIndex].ID;
                if (LeaveTypeID == 5)
                {
                    PicVis.IsVisible = true;
                }
                else
                {
                    PicVis.IsVisible = true;
                }
            }
        }
        /// <summary>
        /// Same index rule as SelectLeaveCommand, applied to AMPMOptions; an index of -1 leaves
        /// SelectedAMPM unchanged.
        /// </summary>
        void SelectAMPMCommand(object sender, EventArgs e)
        {
            var selectedIndex = ((Picker)sender).SelectedIndex;
            if (selectedIndex != -1)
            {
                SelectedAMPM = AMPMOptions[selectedIndex].Short;
            }
        }

        /// <summary>
        /// Only shows the camera-or-gallery chooser; the chooser's own handlers do the capture.
        /// </summary>
        public void OnPicbuttonclicked(Object Sender, EventArgs args)
        {
            UploadSinglePhotoVis.IsVisible = true;
        }
        public void Onbuttonclicked(object sender, EventArgs e)
        {
            // Not awaited, so the tap handler returns at once and SaveLeaveRequest reports its own
            // outcome through dialogs.
            SaveLeaveRequest();
        }
       
        /// <summary>
        /// Runs the whole submit path, and nothing is sent while offline. After the field checks,
        /// dates are shifted, a half-day request must start and end on the same day, and no request
        /// may end before it starts. A positive insert result is the new request's ID; zero or less
        /// is reported as an overlap with leave already applied.
        /// </summary>
        public async Task SaveLeaveRequest()
        {

            if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                try
                {
                    // Blocks saving when no leave type was picked, the reason text is null or no
                    // approver name is stored in Settings.
                    if (LeaveTypeID == 0 || SDateOfLeave.Date == null || EDateOfLeave.Date == null || Reason.Text == null|| Settings.StoreApproverNameText== null)
                    {

                        UserDialogs.Instance.Alert("Please Enter All Mandatory Fields");
                    }
                    else
                    {
                        // Dates of today are pushed to tomorrow before anything else. With today
                        // as day 10: start 10 and end 10 become 11 and 11; start 8 and end 10
                        // become 8 and 11; start 10 and end 14 become 11 and 14. The pickers
                        // themselves are updated, so the user sees the shifted dates and the
                        // checks below use them.
                        if (SDateOfLeave.Date == DateTime.Today && EDateOfLeave.Date == DateTime.Today)
                        {
                            SDateOfLeave.Date = DateTime.Today.AddDays(1);
                            EDateOfLeave.Date = DateTime.Today.AddDays(1);

                        }
                        else if (SDateOfLeave.Date != DateTime.Today && EDateOfLeave.Date == DateTime.Today)
                        {
                            EDateOfLeave.Date = DateTime.Today.AddDays(1);
                        }

                        else if (SDateOfLeave.Date == DateTime.Today && EDateOfLeave.Date != DateTime.Today)
                        {
                            SDateOfLeave.Date = DateTime.Today.AddDays(1);
                        }

                        // StaffName carries Settings.UserID and Building carries the stored
                        // building ID, while the form's Building label shows the building text.
                        // NoOfDays is sent as 0.
                        LeaveModel model = new LeaveModel
                        {
                            StaffName = Settings.UserID,
                            LeaveType = LeaveTypeID,
                            SDateOfLeave = SDateOfLeave.Date,
                            EDateOfLeave = EDateOfLeave.Date,
                            Building = Settings.StoreBuildingID,
                            NoOfDays = 0,
                            HalfDayBit = HalfBit.IsToggled,
                            AMPMText = SelectedAMPM,
                            LeaveReason = Reason.Text,
                            PaidBit = PaidBit.IsToggled,
                            CoveringStaff = CoveringStaff.Text,
                            Supervisor = SupervisorName.Text,

                        };
                        model.ImageByteCode = ImageByteCode == null ? null : ImageByteCode;
                        // A 14-digit local timestamp from year to seconds, sent as the request's
                        // file name; it is separate from the FileName property used for the
                        // document upload.
                        model.FileName = DateTime.Now.ToString("yyyyMMddHHmmss");

                        // Half-day path: after the date shift, start and end must be equal. Start
                        // 11 with end 11 goes on, while start 11 with end 12 is refused.
                        if (model.HalfDayBit == true)
                        {
                            if (EDateOfLeave.Date < SDateOfLeave.Date)
                            {
                                UserDialogs.Instance.Alert("END DATE cannot be Less than START DATE !!!!!");
                            }
                            else if (EDateOfLeave.Date > SDateOfLeave.Date)
                            {
                                UserDialogs.Instance.Alert("Half Day Leave END DATE should be same as START DATE!!!!!");
                            }

                            else
                            {
                                UserDialogs.Instance.ShowLoading();
                                var result = await RestService.For<IAPIServices>(BaseURl).InsertStaffLeaves(model);
                                LeaveRequestID = result;
                                // Stored in Settings before the result is checked, so a refused
                                // insert also overwrites the stored value with zero or less.
                                Settings.StoreAnnID = LeaveRequestID;

                                // The loading dialog is hidden here only for a refused insert; on
                                // success it stays up until a notification call hides it.
                                if (LeaveRequestID <= 0)
                                {
                                    UserDialogs.Instance.Alert("You Cannot apply leaves on these selected days!!! As You have already applied leave", null, null);
                                    UserDialogs.Instance.HideLoading();                                   
                                }
                                else
                                {
                                    // FileName is set only by the document picker, so a photo
                                    // alone skips this upload; the photo bytes already went with
                                    // the insert.
                                    if ((FileName!=null)&& (result!=0) && !await UploadLeaveDocument())
                                    {
                                        // The upload is awaited so it finishes before the popup
                                        // closes. A failed upload leaves the leave without its
                                        // document, and the user is told so instead of the
                                        // success messages.
                                        UserDialogs.Instance.Alert("Please check your Internet Connection", null, null);
                                    }
                                    else
                                    {
                                        UserDialogs.Instance.Alert("Your leave request has been sent for approval successfully", null, null);
                                        UserDialogs.Instance.Alert("Saved successfully", null, null);
                                    }
                                    // Both notification methods are async void and start without
                                    // being awaited. They read Reason and the date pickers while
                                    // the popup is being replaced, and each hides the loading
                                    // dialog when its call ends.
                                    InsertNotification();
                                    InsertApproverNotification();
                                    // Closes this popup without animation and opens
                                    // LeaveDashBoard; neither call is awaited.
                                    Navigation.PopPopupAsync(false);
                                    Navigation.PushPopupAsync(new LeaveDashBoard(), true);
                                }
                            }
                        }
                        else
                        {
                            // Full-day path: only the order is checked, so a range of any length
                            // is sent, for example start 11 and end 11, or start 11 and end 15.
                            if (EDateOfLeave.Date < SDateOfLeave.Date)
                            {
                                UserDialogs.Instance.Alert("END DATE cannot be Less than START DATE !!!!!");
                            }
                            else
                            {
                                UserDialogs.Instance.ShowLoading();
                                var result = await RestService.For<IAPIServices>(BaseURl).InsertStaffLeaves(model);
               
                                LeaveRequestID = result;
                                Settings.StoreAnnID = LeaveRequestID;

                                if (LeaveRequestID <= 0)
                                {
                                    UserDialogs.Instance.Alert("You Cannot apply leaves on these selected days!!! As You have already applied leave", null, null);
                                    UserDialogs.Instance.HideLoading();

                                   
                                }
                                else
                                {
                                    // Same upload rule as the half-day path: the upload runs only
                                    // when a document was picked, and a false result replaces the
                                    // success alerts with the connection alert.
                                    if ((FileName != null) && (result != 0) && !await UploadLeaveDocument())
                                    {
                                        UserDialogs.Instance.Alert("Please check your Internet Connection", null, null);
                                    }
                                    else
                                    {
                                        UserDialogs.Instance.Alert("Your leave request has been sent for Approval Successfully", null, null);
                                        UserDialogs.Instance.Alert("Saved successfully", null, null);
                                    }
                                   
                                    InsertNotification();
                                    InsertApproverNotification();
                                    Navigation.PopPopupAsync(false);
                                    Navigation.PushPopupAsync(new LeaveDashBoard(),true);
                                }
                            }
                        }
                    }
                }
                catch (UnauthorizedAccessException)
                {
                    // An UnauthorizedAccessException is reported as a connection problem. Any
                    // other failure, including a failed insert call, lands in the next handler and
                    // is shown as missing fields.
                    UserDialogs.Instance.HideLoading();
                    UserDialogs.Instance.Alert("Please check your Internet Connection");
                }
                catch (Exception)
                {
                    UserDialogs.Instance.Alert("Please Enter All Mandatory Fields");
                    UserDialogs.Instance.HideLoading();
                }
            }
            else
            {
                // Offline, nothing is validated or sent.
                UserDialogs.Instance.Alert("Please check your Internet Connection");
            }
        }
        public void takeSIngleAPhotoFromCameraTappedCommand(Object Sender, EventArgs args)
        {
            takeSIngleAPhotoFromCameraTappedCommandFunc();
        }

        public void pickASinglePhotoFromGalleryTappedCommand(Object Sender, EventArgs args)
        {
            pickASinglePhotoFromGalleryTappedCommandFunc();
        }
        /// <summary>
        /// Set only from PickAndShow. OnPropertyChanged with a null name signals bindings that any
        /// property on the page may have changed.
        /// </summary>
        public string FileName
        {
            get => _FileName;
            set
            {
                _FileName = value;
                OnPropertyChanged(null);
            }
        }

        /// <summary>
        /// Image shown in ShareSinglePhoto; its stream factory reopens the media file each time the
        /// image loads.
        /// </summary>
        public ImageSource ShareSinglePhotoNew { get; private set; }

        /// <summary>
        /// Takes a photo with the camera at compression quality 92 and medium size, shows it, and
        /// copies its bytes into ImageByteCode for SaveLeaveRequest. It is async void, so callers
        /// cannot await it. Every exception is swallowed, leaving any earlier photo in place.
        /// </summary>
        public async void takeSIngleAPhotoFromCameraTappedCommandFunc()
        {
            try
            {
                if (!CrossMedia.Current.IsCameraAvailable)
                {
                    UserDialogs.Instance.Alert("No Camera", ":( No camera avaialble.", "OK");
                    return;
                }

                MediaFile file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions()
                {
                    CompressionQuality = 92,
                    PhotoSize = PhotoSize.Medium
                });

                // Null means the user cancelled, and the earlier photo, if any, stays.
                if (file == null)
                {
                    UserDialogs.Instance.HideLoading();
                    return;
                }
                ShareSinglePhotoNew = ImageSource.FromStream(() =>
                {
                    return file.GetStream();
                });
                ShareSinglePhoto.Source = ShareSinglePhotoNew;
                // A fresh stream is copied into memory, so the bytes outlive the using blocks that
                // dispose both streams.
                using (var memoryStream = new MemoryStream())
                using (var photoStream = file.GetStream())
                {
                    photoStream.CopyTo(memoryStream);
                    ImageByteCode = memoryStream.ToArray();
                }

                // Hides the chooser and the document preview once a photo is set; any picked
                // document content is kept and still uploaded.
                UploadSinglePhotoVis.IsVisible = false;
                PdfiiVis.IsVisible = false;
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Gallery version of the camera flow, with the same preview, byte copy and silent failure.
        /// It returns silently when the device cannot pick photos.
        /// </summary>
        public async void pickASinglePhotoFromGalleryTappedCommandFunc()
        {
            try
            {
                if (!CrossMedia.Current.IsPickPhotoSupported)
                {
                    return;
                }

                MediaFile file = await CrossMedia.Current.PickPhotoAsync(new Plugin.Media.Abstractions.PickMediaOptions
                {
                    PhotoSize = PhotoSize.Medium
                });


                if (file == null)
                {
                    UserDialogs.Instance.HideLoading();
                    return;
                }

                ShareSinglePhotoNew = ImageSource.FromStream(() => { return file.GetStream(); });

                ShareSinglePhoto.Source = ShareSinglePhotoNew;
                using (var memoryStream = new MemoryStream())
                using (var photoStream = file.GetStream())
                {
                    photoStream.CopyTo(memoryStream);
                    ImageByteCode = memoryStream.ToArray();
                }
                UploadSinglePhotoVis.IsVisible = false;
                PdfiiVis.IsVisible = false;
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Hides the chooser without touching any photo already taken.
        /// </summary>
        public void CloseCommandPic(Object Sender, EventArgs args)
        {
            UploadSinglePhotoVis.IsVisible = false;
        }

        /// <summary>
        /// Raises a local notification, then records the same message on the server for the
        /// requesting user. The text is built from Reason and the date pickers at call time, with
        /// dates formatted dd-MM-yyyy. A server failure shows a toast; otherwise the result only
        /// leads to hiding the loading dialog.
        /// </summary>
        public async void InsertNotification()
        {
            notificationManager.SendNotification("Leave Request", "Your leave request For " + Reason.Text + " From " + SDateOfLeave.Date.ToString("dd-MM-yyyy") + " To " + EDateOfLeave.Date.ToString("dd-MM-yyyy") + " has been sent for Approval Successfully", null);

            try
            {
                string TimeandDate = DateTime.Now.ToString("yyyyMMddHHmmss");
                NotificationModel notification = new NotificationModel
                {
                    UserID = Settings.UserID,
                    VendorID=0,
                    NotificationTypeID = 3,
                    Date = System.DateTime.Now,
                    Event = Reason.Text,
                    FromUser = "Admin",
                    ToUser = Settings.UserName,
                    Message = "Your leave request For " + Reason.Text + " From " + SDateOfLeave.Date.ToString("dd-MM-yyyy") + " To " + EDateOfLeave.Date.ToString("dd-MM-yyyy") + " has been sent for Approval Successfully",
                    Photo = "Null",

                    Building = Settings.StoreBuildingText
                };
                UserDialogs.Instance.ShowLoading();
                var result = await RestService.For<IAPIServices>(BaseURl).InsertNotification(notification);
                if (result == 0)
                {
                    UserDialogs.Instance.HideLoading();
                }
                else
                {
                    UserDialogs.Instance.HideLoading();
                }
            }
            catch (Exception)
            {
                UserDialogs.Instance.Toast("Please Try Again");
                UserDialogs.Instance.HideLoading();
            }
        }

        /// <summary>
        /// Server-only counterpart for the approver. It is addressed to Settings.StoreApproverID
        /// and StoreApproverNameText, and the requester's name is appended to the message. No local
        /// notification is raised here.
        /// </summary>
        public async void InsertApproverNotification()
        {
            try
            {
                string TimeandDate = DateTime.Now.ToString("yyyyMMddHHmmss");
                NotificationModel notification = new NotificationModel
                {
                    UserID = Settings.StoreApproverID,
                    VendorID = 0,
                    NotificationTypeID = 3,
                    Date = System.DateTime.Now,
                    Event = Reason.Text,
                    FromUser = "Admin",
                    ToUser = Settings.StoreApproverNameText,
                    Message = "You have a new leave request For " + Reason.Text + " From " + SDateOfLeave.Date.ToString("dd-MM-yyyy") + " To " + EDateOfLeave.Date.ToString("dd-MM-yyyy") + " by " + Settings.UserName,
                    Photo = "Null",

                    Building = Settings.StoreBuildingText
                };
                UserDialogs.Instance.ShowLoading();
                var result = await RestService.For<IAPIServices>(BaseURl).InsertNotification(notification);
                if (result == 0)
                {
                    UserDialogs.Instance.HideLoading();
                }
                else
                {
                    UserDialogs.Instance.HideLoading();
                }
            }
            catch (Exception)
            {
                UserDialogs.Instance.Toast("Please Try Again");
                UserDialogs.Instance.HideLoading();
            }
        }

        /// <summary>
        /// Status text from PickAndShow: the file name with its size, a cancel note, or the
        /// exception text.
        /// </summary>
        public string Text;

        /// <summary>
        /// Shared state: PickAndShow fills it and UploadLeaveDocument posts it. It stays empty if
        /// no document is picked.
        /// </summary>
        MultipartFormDataContent content = new MultipartFormDataContent();
        /// <summary>
        /// Opens the platform file picker and records the name and size. For accepted extensions it
        /// loads the file as a multipart part. Returns the FileResult, or null on cancel, and null
        /// on any failure with the exception text stored in Text.
        /// </summary>
        private async Task<FileResult> PickAndShow(PickOptions options)
        {
            try
            {
                var result = await FilePicker.PickAsync(options);
                if (result != null)
                {
                    // Opens a separate stream only for measuring; 2048 bytes shows as 2.00 KB in
                    // Text.
                    var sizeKb = await GetStreamSizeAsync(result);
                    Text = $"File Name: {result.FileName} ({sizeKb:0.00} KB)";

                    var fn = result.FullPath;
                    FileName = result.FileName;
                    // Compared in lower case, so "Scan.PDF" is accepted as ".pdf".
                    var ext = Path.GetExtension(result.FileName).ToLowerInvariant();
                    if (ext == ".pdf" || ext == ".jpeg" || ext == ".png" || ext == ".gif")
                    {
                        UploadSinglePhotoVis.IsVisible = false;
                        PdfiiVis.IsVisible = true;
                        // Every accepted pick replaces the content, so only the last picked file
                        // is uploaded. FileName is set for any picked file, but a part is added
                        // only for the four listed extensions.
                        content.Dispose();
                        content = new MultipartFormDataContent();
                        // The stream opened here stays open inside the content until the next
                        // accepted pick disposes it. The part is named "dkdk" and carries the
                        // original file name.
                        content.Add(new StreamContent(await result.OpenReadAsync()), "dkdk", result.FileName);
                    }
                }
                else
                {
                    Text = "Pick cancelled.";
                }
                return result;
            }
            catch (Exception ex)
            {
                Text = ex.ToString();
                return null;
            }
        }

        /// <summary>
        /// Posts the held content to UpdateLeavesPDF with the new request's ID and the escaped file
        /// name. Returns true only for a success status and false on any exception, which
        /// SaveLeaveRequest turns into the connection alert.
        /// </summary>
        private async Task<bool> UploadLeaveDocument()
        {
            try
            {
                var url = BaseURl;
                var client = new HttpClient();

                // Escaping keeps spaces and symbols from breaking the query; "sick note.pdf"
                // becomes "sick%20note.pdf".
                var response = await client.PostAsync(
                    url + "/MobileUser/UpdateLeavesPDF?ID=" + LeaveRequestID + "&FileName=" + Uri.EscapeDataString(FileName),
                    content);
                return response.IsSuccessStatusCode;
            }
            catch (Exception) { return false; }
        }

        /// <summary>
        /// Returns the size in KB from the stream length. Any failure, such as a stream that cannot
        /// report its length, gives 0, so the status text is still written.
        /// </summary>
        private async Task<double> GetStreamSizeAsync(FileResult result)
        {
            try
            {
                using (var stream = await result.OpenReadAsync())
                {
                    return stream.Length / 1024d;
                }
            }
            catch
            {
                return 0;
            }
        }
        /// <summary>
        /// Starts the document pick; GetFile returns before the picker finishes.
        /// </summary>
        public void PDFRecordTappedCommand(Object Sender, EventArgs args)
        {

            try
            {
                GetFile();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Limits the picker to PDF files and starts PickAndShow without awaiting it; the result
        /// reaches the page only through FileName, Text and content.
        /// </summary>
        public async void GetFile()
        {
            var options = new PickOptions
            {
                PickerTitle = "Please select a pdf",
                FileTypes = FilePickerFileType.Pdf
            };
            PickAndShow(options);
        }
    }
}
