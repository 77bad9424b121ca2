/*
 * Drives the screen that closes a scheduled job by filing an expense report with an attached image
 * or PDF. Building the object starts six server loads that fill the bound lists and the profile
 * fields as each finishes. A supported pick keeps the file in filedata and its bytes in filearray,
 * and turns on Save. Save checks the currency and amount, inserts the report once, and then posts
 * the file under the id stored in Settings.StoreID. The notification record and the assignment
 * update run only after that upload succeeds; a failed upload turns Save back on so the user can
 * retry.
 */
using Acr.UserDialogs;
using Plugin.FilePicker;
using Plugin.FilePicker.Abstractions;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using SeldaLio.Helpers;
using SeldaLio.Models;
using SeldaLio.Services;
using Refit;
using Rg.Plugins.Popup.Contracts;

namespace SeldaLio.ViewModels
{
    /// <summary>
    /// Screen model for closing a scheduled job with an expense report. Picking a file enables
    /// Save. Save inserts the report, sends a push, uploads the file and, once it is attached, adds
    /// an in-app notification and marks the linked assignment done.
    /// </summary>
    public class VendorScheduledCompletePageViewModel : BindableBase
    {
        #region Propery Definition

        private INavigationService _navigationService;
        private IPageDialogService _pageDialogService;
        public bool _saveEnable;
        public bool _NoPicVis;
        public bool _PicVis;
        public bool _PdfVis;
        public bool _UploadPhotoVis;
        public ObservableCollection<MasterModel> _SupervisorList;
        public ObservableCollection<MasterModel> _CurrencyList;
        public ObservableCollection<ExpenseRequestModel> _ExpenceList;
        public ObservableCollection<LocatorModel> _ProjectList;
        public ObservableCollection<HallModel> _PaymentList;
        public HallModel _PaymentType;
        public MasterModel _ProjectType;
        public MasterModel _ExpenseType;
        public MasterModel _SurveyorType;
        public MasterModel _CurrencyType;
        public long _FloorID;
        public string _Building;
        public string _Floor;
        public string _Name;
        public string _Unit;
        public string _ExpenceCode;
        public string _Project;
        public string _ExpenceAmount;
        private ImageSource _SharePhoto;
        public string _FileName;
        public string _FileNameText;
        #endregion
        #region Event Definition
        /// <summary>
        /// Each read of these properties builds a new command object. TakePic runs the file pick
        /// and then sets saveEnable; Openpopup only shows the upload panel.
        /// </summary>
        public ICommand TakePic
        {
            get { return new Command(TakePicCommandAsync); }
        }
        public ICommand Openpopup
        {
            get { return new Command(OpenpopupAsync); }
        }

        public DelegateCommand SaveRequest
        {
            // ObservesCanExecute ties the Save command's CanExecute to saveEnable, so every
            // SetProperty on saveEnable makes the bound button re-check whether Save may run.
            get { return new DelegateCommand(SaveExpenseRequest).ObservesCanExecute(() => saveEnable); }
        }
        #endregion
        #region Constructor
        /// <summary>
        /// The six loads are started without being awaited, so they run side by side and finish in
        /// any order after the constructor returns. Each catches its own errors, so their failures
        /// never reach the empty catch here. The flags below set the starting screen: Save off,
        /// upload panel hidden and the no-file placeholder shown.
        /// </summary>
        public VendorScheduledCompletePageViewModel(IPageDialogService pageDialogService, INavigationService navigationService)
        {
            try
            {
                _pageDialogService = pageDialogService;
                _navigationService = navigationService;
                GetUserData();
                GetSupervisor();
                GetProjectMaster();
                GetCurrencyMaster();
                GetPaymentType();
                GetExpensesMaster();
                UploadPhotoVis = false;
                saveEnable = false;
                NoPicVis = true;
                PicVis = false;
                PdfVis = false;
            }
            catch (Exception)
            {
            }
        }
        #endregion
        #region Data Binding

        /// <summary>
        /// Field initializers run before the constructor body, so BaseURl already holds the stored
        /// API base address when the loads start. It is read once, so later changes to Settings do
        /// not reach this screen.
        /// </summary>
        private string BaseURl = Settings.StoreBaseAPIURLText;
        /// <summary>
        /// These defaults are copied from Settings once, when the object is built. The save request
        /// reads the same Settings values directly, so editing ProjectName, Supervisor or
        /// ExpenceLocation on screen does not change what is sent.
        /// </summary>
        public string _ProjectName = Settings.StoreProjectNameText;
        public string ProjectName
        {
            get { return _ProjectName; }
            set { SetProperty(ref _ProjectName, value);  }
        }
        public string _ExpenseTypeText = Settings.StoreAnyText;
        public string ExpenseTypeText
        {
            get { return _ExpenseTypeText; }
            set { SetProperty(ref _ExpenseTypeText, value); }
        }
        /// <summary>
        /// Save is on only while a supported file is held. It goes off while a save is in progress
        /// and comes back on after a failed upload.
        /// </summary>
        public bool saveEnable
        {
            get { return _saveEnable; }
            set { SetProperty(ref _saveEnable, value); }
        }
        public bool NoPicVis
        {
            get { return _NoPicVis; }
            set { SetProperty(ref _NoPicVis, value); }
        }
        public bool PicVis
        {
            get { return _PicVis; }
            set { SetProperty(ref _PicVis, value); }
        }
        public bool PdfVis
        {
            get { return _PdfVis; }
            set { SetProperty(ref _PdfVis, value); }
        }
        /// <summary>
        /// Only the constructor sets UploadPhotoVis back to false, so once this shows the upload
        /// panel it stays visible for the life of this object.
        /// </summary>
        public async void OpenpopupAsync()
        {
            UploadPhotoVis = true;
        }
        public bool UploadPhotoVis
        {
            get { return _UploadPhotoVis; }
            set { SetProperty(ref _UploadPhotoVis, value); }
        }
        public ObservableCollection<MasterModel> SupervisorList
        {
            get { return _SupervisorList; }
            set { SetProperty(ref _SupervisorList, value); }
        }
        public ObservableCollection<MasterModel> CurrencyList
        {
            get { return _CurrencyList; }
            set { SetProperty(ref _CurrencyList, value); }
        }
        public ObservableCollection<ExpenseRequestModel> ExpenceList
        {
            get { return _ExpenceList; }
            set { SetProperty(ref _ExpenceList, value); }
        }
        public ObservableCollection<LocatorModel> ProjectList
        {
            get { return _ProjectList; }
            set { SetProperty(ref _ProjectList, value); }
        }
        public ObservableCollection<HallModel> PaymentList
        {
            get { return _PaymentList; }
            set { SetProperty(ref _PaymentList, value); }
        }

        public HallModel PaymentType
        {
            get { return _PaymentType; }
            set { SetProperty(ref _PaymentType, value); }
        }


        public MasterModel ProjectType
        {
            get { return _ProjectType; }
            set { SetProperty(ref _ProjectType, value); }
        }
        public MasterModel ExpenseType
        {
            get { return _ExpenseType; }
            set { SetProperty(ref _ExpenseType, value); }
        }
        public MasterModel SurveyorType
        {
            get { return _SurveyorType; }
            set { SetProperty(ref _SurveyorType, value); }
        }
        public MasterModel CurrencyType
        {
            get { return _CurrencyType; }
            set { SetProperty(ref _CurrencyType, value); }
        }

        /// <summary>
        /// MaxDate is fixed to the day the screen was built. PreferredDate starts at the current
        /// time, and the request sends it formatted as month-day-year.
        /// </summary>
        private DateTime _MaxDate = DateTime.Today;
        public DateTime MaxDate
        {
            get { return _MaxDate; }
            set { SetProperty(ref _MaxDate, value); }
        }
        public DateTime _PreferredDate = DateTime.Now;
        public DateTime PreferredDate
        {
            get { return _PreferredDate; }
            set { SetProperty(ref _PreferredDate, value); }
        }

        public long FloorID
        {
            get { return _FloorID; }
            set { SetProperty(ref _FloorID, value); }
        }
        public string Building
        {
            get { return _Building; }
            set { SetProperty(ref _Building, value); }
        }
        public string Floor
        {
            get { return _Floor; }
            set { SetProperty(ref _Floor, value); }
        }
        public string Name
        {
            get { return _Name; }
            set { SetProperty(ref _Name, value); }
        }
        public string Unit
        {
            get { return _Unit; }
            set { SetProperty(ref _Unit, value); }
        }
        public string ExpenceCode
        {
            get { return _ExpenceCode; }
            set { SetProperty(ref _ExpenceCode, value); }
        }
        public string Project
        {
            get { return _Project; }
            set { SetProperty(ref _Project, value); }
        }
        public string _Supervisor = Settings.StoreLocatorPurposeText;
        public string Supervisor
        {
            get { return _Supervisor; }
            set { SetProperty(ref _Supervisor, value); }
        }
        public string _ExpenceLocation = Settings.StoreLocatorDestinationText;
        public string ExpenceLocation
        {
            get { return _ExpenceLocation; }
            set { SetProperty(ref _ExpenceLocation, value); }
        }
        public string ExpenceAmount
        {
            get { return _ExpenceAmount; }
            set { SetProperty(ref _ExpenceAmount, value); }
        }
        public ImageSource SharePhoto
        {
            get { return _SharePhoto; }
            set { SetProperty(ref _SharePhoto, value); }
        }
        #endregion
        #region Private_Methods

        /// <summary>
        /// Each list load follows the same pattern: show the loading indicator, build a Refit
        /// client for BaseURl, replace the whole bound list with the server's collection, then hide
        /// the indicator. On any failure the list keeps its earlier value, which is null on the
        /// first load, and the user sees no message.
        /// </summary>
        public async Task GetSupervisor()
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                // Supervisors are requested for the signed-in user through Settings.UserID.
                var Supervisors = await RestService.For<IAPIServices>(BaseURl).GetSupervisor(Settings.UserID);
                SupervisorList = Supervisors;
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception e)
            {
                UserDialogs.Instance.HideLoading();
            }
        }

        public async Task GetProjectMaster()
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                var Projects = await RestService.For<IAPIServices>(BaseURl).GetProjectMasterList();
                ProjectList = Projects;
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception e)
            {
                UserDialogs.Instance.HideLoading();
            }
        }
        public async Task GetCurrencyMaster()
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                var Currencies = await RestService.For<IAPIServices>(BaseURl).GetCurrencyMaster();
                CurrencyList = Currencies;
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception e)
            {
                UserDialogs.Instance.HideLoading();
            }
        }
        public async Task GetPaymentType()
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                // Payment types are requested in the stored language given by
                // Settings.StoreLanguageID.
                var Payment = await RestService.For<IAPIServices>(BaseURl).GetPaymentType(Settings.StoreLanguageID);
                PaymentList = Payment;
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception e)
            {
                UserDialogs.Instance.HideLoading();
            }
        }
        public async Task GetExpensesMaster()
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                var ExpenseTypes = await RestService.For<IAPIServices>(BaseURl).GetExpensesMaster();
                ExpenceList = ExpenseTypes;
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception e)
            {
                UserDialogs.Instance.HideLoading();
            }
        }

        /// <summary>
        /// Fills Building and Name from the user's profile; Building is later copied into the
        /// in-app notification. When the server returns no profile, the null-conditional reads
        /// leave both fields null and a toast says so. A failed call shows a different toast
        /// instead.
        /// </summary>
        public async Task GetUserData()
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                var _userdetails = await RestService.For<IAPIServices>(BaseURl).GetUserProfile(Settings.UserID);
                HomeModel _HomeModel = new HomeModel();
                _HomeModel = _userdetails;
                Building = _HomeModel?.Building;
                Name = _HomeModel?.Name;

                if (_HomeModel == null)
                {
                    UserDialogs.Instance.Toast("No User Details yet");
                }
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception e)
            {
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.Toast("Unable to get User Details");
            }
        }
        #endregion
        #region TakePicturesFunctionality
        /// <summary>
        /// Because this is async void, the command returns at once and the pick finishes later.
        /// saveEnable is set only after that, on every branch.
        /// </summary>
        public async void TakePicCommandAsync()
        {
            try
            {
                await PickFile();
            }
            catch (Exception e)
            {
            }
            // Save is enabled only while a supported file is held; a cancelled pick keeps the last
            // one.
            saveEnable = filedata != null;
        }
        /// <summary>
        /// PickFile sets FileFormat, NewFile and filearray. filearray holds the bytes that
        /// UploadExpenseDocument wraps in a stream. ExpenceID starts at zero, and a nonzero value
        /// marks a report that has already been inserted.
        /// </summary>
        private string FileFormat;
        private string NewFile;
        private byte[] filearray;
        private byte[] ImageByteCode;
        private long ExpenceID;
        public string FileName
        {
            get { return _FileName; }
            // The setter calls the private OnPropertyChanged below, whose body is empty, so no
            // change notification is raised for FileName. Anything that must refresh on a new name
            // has to bind FileNameText, which does notify.
            set { _FileName = value; OnPropertyChanged(); }
        }
        private void OnPropertyChanged()
        {
        }

        public string FileNameText
        {
            get { return _FileNameText; }
            set { SetProperty(ref _FileNameText, value); }
        }
        /// <summary>
        /// Starts null. It is set by a picked file of a supported type, and cleared by one of an
        /// unsupported type.
        /// </summary>
        FileData filedata;

        /// <summary>
        /// Opens the platform file picker and sorts the choice by extension. Images and PDFs both
        /// keep the picker's FileData and its DataArray bytes, and both switch the preview flags to
        /// match. The image branch shows the file name taken from the path, while the PDF branch
        /// shows the picker's FileName. An error raised before any branch runs becomes a toast and
        /// leaves the earlier file in place.
        /// </summary>
        private async Task PickFile()
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                FileData fileData = await CrossFilePicker.Current.PickFile();
                FileName = fileData.FileName;
                string path = fileData.FilePath;
                // NewFile and Extension are taken from the full path, but neither decides the file
                // type; the check below uses the picker's FileName.
                NewFile = Path.GetFileName(path);
                string Extension = Path.GetExtension(path);
                // The type is the file name's extension in lower case, so "scan.PDF" and
                // "photo.jpeg" are accepted.
                FileFormat = Path.GetExtension(FileName).ToLowerInvariant();
                // Accepted images are .jpg, .jpeg and .png. Anything else that is not .pdf goes to
                // the last branch.
                if (FileFormat == ".jpg" || FileFormat == ".jpeg" || FileFormat == ".png")
                {
                    filedata = fileData;
                    FileNameText = Path.GetFileName(path);
                    NoPicVis = false;
                    PicVis = true;
                    filearray = filedata.DataArray;
                }
                else if (FileFormat == ".pdf")
                {
                    NoPicVis = false;
                    PdfVis = true;
                    PicVis = false;
                    filedata = fileData;
                    FileNameText = FileName;
                    filearray = filedata.DataArray;
                }
                else
                {
                    // Clearing this drops any earlier file, so Save stays off until a supported
                    // file is picked.
                    filedata = null;
                    UserDialogs.Instance.HideLoading();
                }
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception e)
            {
                UserDialogs.Instance.Toast("Oops!Something went wrong. Try again or write to us at support@helpdesk.example");
                UserDialogs.Instance.HideLoading();
            }
        }
        /// <summary>
        /// Posts the picked file for the report id held in Settings.StoreID, so it must run after
        /// the insert has stored that id. Success resets navigation to the dashboard. Failure
        /// re-enables Save so the user can retry. Returns whether the file was attached.
        /// </summary>
        private async Task<bool> UploadExpenseDocument()
        {
            MultipartFormDataContent Form = new MultipartFormDataContent();
            try
            {
                if (filedata == null)
                {
                    UserDialogs.Instance.Alert("Upload .pdf Formated Files", null, null);
                    UserDialogs.Instance.HideLoading();
                    return false;
                }
                // The company code stored in Settings picks the upload base address that is
                // written to Settings.StoreInsertURLText. Any code other than these three leaves
                // the address already stored there unchanged.
                if (Settings.StoreCompanyText == "1001")
                {
                    Settings.StoreInsertURLText = "http://203.0.113.10/FacilityAPI";
                }
                else if (Settings.StoreCompanyText == "1002")
                {
                    Settings.StoreInsertURLText = "    https://203.0.113.20/OfficeAPI";
                }
                else if (Settings.StoreCompanyText == "9999")
                {
                    Settings.StoreInsertURLText = "http://203.0.113.10/FacilityTestAPI";
                }
                UserDialogs.Instance.ShowLoading();
                // The bytes are sent as one multipart part named file, with the file name in
                // quotes as the part's filename. The same name and the report id also go in the
                // query string, each escaped by Uri.EscapeDataString, so a name such as "a b.pdf"
                // is sent as a%20b.pdf.
                Stream fileStream = new MemoryStream(filearray);
                Form.Add(new StreamContent(fileStream), "\"file\"", "\"" + FileName + "\"");
                var BaseUrl = new BaseURL();
                var UploadBaseUrl = Settings.StoreInsertURLText;
                var sendpost = UploadBaseUrl + "/MobileUser/UpdateExpensePDF?ID=" + Uri.EscapeDataString(Settings.StoreID.ToString()) + "&FileName=" + Uri.EscapeDataString(FileName ?? string.Empty);
                // Each using var disposes the client and the response when the method returns, on
                // every path.
                using var client = new HttpClient();
                // Send post data
                using var response = await client.PostAsync(sendpost, Form);
                // Check status code
                if (response.IsSuccessStatusCode)
                {
                    // Only the picked object's name is cleared; filedata itself is kept. The
                    // absolute URI then replaces the navigation stack with the home page inside a
                    // new NavigationPage.
                    filedata.FileName = null;

                    UserDialogs.Instance.Alert("Your Expense Report Sent For Approval Successfully", null, null);
                    await _navigationService.NavigateAsync(new Uri("/NavigationPage/HomePage", UriKind.Absolute));
                    FileNameText = null;
                    UserDialogs.Instance.HideLoading();
                    return true;
                }
                else
                {
                    // Re-enabled so the user can retry; the report already stored is not inserted
                    // again.
                    saveEnable = true;
                    UserDialogs.Instance.Toast("Oops!Something went wrong. Try again or write to us at support@helpdesk.example");
                    UserDialogs.Instance.HideLoading();
                    return false;
                }
            }
            catch (Exception e)
            {
                // Network and stream errors take the same path as a failed status code: Save is
                // turned back on and false is returned, so the caller skips the notification and
                // the assignment update.
                saveEnable = true;
                UserDialogs.Instance.Toast("Oops!Something went wrong. Try again or write to us at support@helpdesk.example");
                UserDialogs.Instance.HideLoading();
                return false;
            }
        }
        #endregion

        #region Save

        /// <summary>
        /// Both dates are parsed once from the stored server time when the object is built, and
        /// these initializers run outside the constructor's try. The request sends today's date for
        /// its start and end, not these properties.
        /// </summary>
        public DateTime _StartDate = Convert.ToDateTime(Settings.StoreServerDateTime);
        public DateTime StartDate
        {
            get { return _StartDate; }
            set { SetProperty(ref _StartDate, value); }
        }
        public DateTime _EndDate = Convert.ToDateTime(Settings.StoreServerDateTime);
        public DateTime EndDate
        {
            get { return _EndDate; }
            set { SetProperty(ref _EndDate, value); }
        }

        /// <summary>
        /// Order matters: validate, insert the report, store its id, send the push, upload the file
        /// (which reads the stored id), then, once it is attached, add the in-app notification and
        /// mark the assignment done. A report stored by an earlier press whose upload failed is not
        /// inserted again.
        /// </summary>
        public async void SaveExpenseRequest()
        {
            try
            {
                // Only null is rejected here. An emptied amount field passes this check and is
                // sent to the server as an empty string.
                if (CurrencyType == null || ExpenceAmount == null)
                {
                    UserDialogs.Instance.Alert("Please enter all mandatory fields", null, null);
                    UserDialogs.Instance.HideLoading();
                    return;
                }
                // photoname is the local time down to the second as 14 digits, year first. Two
                // saves within the same second therefore get the same file name.
                string photoname = System.DateTime.Now.ToString("yyyyMMddHHmmss");
                // ExpenceType is always 1, and StartDate and EndDate are always today, whatever
                // the screen holds. Currency comes from the selected CurrencyType, which the check
                // above guarantees is not null.
                ExpenseRequestModel _ExpenseRequestModel = new ExpenseRequestModel()
                {
                    UserID = Settings.UserID,
                    ExpenceType = 1,
                    Project = Settings.StoreProjectNameText,
                    ExpenceLocation = Settings.StoreLocatorDestinationText,
                    Date = PreferredDate.ToString("MM-dd-yyyy"),
                    Supervisor = Settings.StoreLocatorPurposeText,
                    ExpenceAmount = ExpenceAmount,
                    ImageByteCode = (ImageByteCode == null) ? null : ImageByteCode,
                    FileName = photoname,
                    StartDate = DateTime.Today,
                    EndDate = DateTime.Today,
                    Currency = CurrencyType.Currency
                };
                UserDialogs.Instance.ShowLoading();
                // A nonzero ExpenceID skips the insert. For example, if a first press's insert
                // returns 42, then 42 is stored here and in Settings.StoreID. If that press's
                // upload fails, the next press reuses 42 and goes straight to the push and the
                // upload.
                var expenseid = ExpenceID != 0 ? ExpenceID : await RestService.For<IAPIServices>(BaseURl).InsertExpensesMob(_ExpenseRequestModel);
                Settings.StoreID = expenseid;
                ExpenceID = expenseid;
                bool attached = false;
                // A zero id means the server did not store the report. ExpenceID stays 0, so the
                // next press tries the insert again, and attached stays false, so nothing further
                // runs.
                if (expenseid == 0)
                {
                    UserDialogs.Instance.Alert("Please enter all the fields", null, null);
                    UserDialogs.Instance.HideLoading();
                }
                else
                {
                    // Save is turned off only after the insert has returned, and it stays off for
                    // the push and upload that follow. UploadExpenseDocument turns it back on if
                    // the upload fails.
                    saveEnable = false;
                    using var client = new HttpClient();
                    // The push request sends a fixed message to the device tag in
                    // Settings.StoreUserPhoneNo, through the push base address held in Settings.
                    // Its response is disposed without being checked, so a failed push does not
                    // stop the upload.
                    var apiurl = Settings.StorePushNotificationURLText + "/NotificationHub/Notifications/Post?pns=gcm&message=Your Expense Report has been Sent For Approval Successfully" + " "
+ "||http://203.0.113.10/PromotionalNotificationImages/ArtistMaster/BalloonSculpting/login.png|&to_tag=" + Settings.StoreUserPhoneNo;
                    using var result = await client.PostAsync(apiurl, null);
                    attached = await UploadExpenseDocument();
                    UserDialogs.Instance.HideLoading();
                }
                // Both calls run only once the report is stored with its file. InsertNotification is
                // async void and not awaited, so it overlaps the locator update and handles its own
                // errors.
                if (attached)
                {
                    InsertNotification();
                    await UpdateLocatorLinkBit();
                }
            }
            catch (Exception e)
            {
                UserDialogs.Instance.Alert("Error While Saving Please Contact Support Team or Check Internet Connection", null, null);
                UserDialogs.Instance.HideLoading();

            }
        }

        /// <summary>
        /// Marks the assignment held in Settings.StoreLocatorID as done on the server. The loading
        /// indicator is hidden whether the reply is zero or not, so a zero reply is silent; only an
        /// exception shows a toast.
        /// </summary>
        public async Task UpdateLocatorLinkBit()
        {
            try
            {
                UserDialogs.Instance.ShowLoading();

                var _UpdateLocatorLink = await RestService.For<IAPIServices>(BaseURl).
 UpdateLocatorLinkBit(Settings.StoreLocatorID);
                if (_UpdateLocatorLink != 0)
                {
                    UserDialogs.Instance.HideLoading();
                }
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception e)
            {

                UserDialogs.Instance.Toast("Please Try Again");
                UserDialogs.Instance.HideLoading();
            }
        }
        /// <summary>
        /// Posts an invoice record for whatever ExpenceID holds, which is zero before any insert.
        /// Its file name is the user id followed by a 14-digit timestamp. A zero reply shows an
        /// alert, and any other failure shows a toast.
        /// </summary>
        public async void InsertPictures_Table()
        {
            try
            {
                string photoname = System.DateTime.Now.ToString("yyyyMMddHHmmss");
                BarrowLocatorModel _BarrowLocatorModel = new BarrowLocatorModel()
                {
                    ExpenceID = ExpenceID,
                    ImageByteCode = (ImageByteCode == null) ? null : ImageByteCode,

                    FileName = Settings.UserID + System.DateTime.Now.ToString("yyyyMMddHHmmss")
                };
                UserDialogs.Instance.ShowLoading();
                var id = await RestService.For<IAPIServices>(BaseURl).InsertExpencesInvoice(_BarrowLocatorModel);
                if (id == 0)
                {
                    UserDialogs.Instance.Alert("Cannot Save", null, null);
                    UserDialogs.Instance.HideLoading();
                    return;
                }
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception e)
            {

                UserDialogs.Instance.Toast("Please Try Again");
                UserDialogs.Instance.HideLoading();
            }
        }
        /// <summary>
        /// Adds the in-app notification that goes with the push. Building comes from the profile
        /// loaded at construction, so it is null if that load failed or has not finished. The event
        /// name and the recipient come from Settings.
        /// </summary>
        public async void InsertNotification()
        {
            try
            {
                string photoname = System.DateTime.Now.ToString("yyyyMMddHHmmss");
                NotificationModel _NotificationModel = new NotificationModel()
                {
                    UserID = Settings.UserID,
                    VendorID = 0,
                    NotificationTypeID = 7,
                    Date = DateTime.Now,
                    Event = Settings.StoreProjectNameText,
                    FromUser = "Admin",
                    ToUser = Settings.UserName,
                    Message = "Your Expense Report Sent For Approval Successfully, Soon Our Admin will Contact You, Thank You For Using This Service...",
                    Photo = "Null",
                    Building = Building
                };
                UserDialogs.Instance.ShowLoading();
                var id = await RestService.For<IAPIServices>(BaseURl).		    InsertNotification(_NotificationModel);
                // A zero id means the notification was not stored. The user gets an alert, but the
                // report and its file are already saved by this point.
                if (id == 0)
                {
                    UserDialogs.Instance.Alert("Cannot Save", null, null);
                    UserDialogs.Instance.HideLoading();
                    return;
                }
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception e)
            {
                UserDialogs.Instance.Toast("Please Try Again");
                UserDialogs.Instance.HideLoading();
            }
        }



        #endregion
    }
}
