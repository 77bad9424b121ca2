/*
 * Drives an expense report form. On creation it fetches the user profile and five lookup lists
 * from the API, starting each call without waiting for the others. The user picks one attachment
 * through TakePic; PickFile checks it by extension, keeps it in filedata and filearray, and turns
 * Save on. SaveExpenseRequest checks currency and amount, inserts the report once, and stores its
 * ID in ExpenceID and Settings.StoreID. It then sends a push message and has UploadExpenseDocument
 * post the file for that ID. Only a successful upload leads on to InsertNotification and
 * UpdateLocatorLinkBit, and a failed upload turns Save back on so the stored report can be retried
 * without a second insert.
 */
using System;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Plugin.FilePicker;
using Plugin.FilePicker.Abstractions;
using SeldaLio.Helpers;
using SeldaLio.Models;
using SeldaLio.Services;
using SeldaLio.ViewModels;
using Xamarin.Forms;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Refit;
using Settings = SeldaLio.Helpers.Settings;

namespace SeldaLio.ViewModels
{
    /// <summary>
    /// View model for the expense report screen. It loads lookup lists, lets the user pick one
    /// .jpg, .jpeg, .png or .pdf attachment, inserts the report, then sends a push notification and
    /// uploads the attachment against the new report ID.
    /// </summary>
    public class VendorScheduledCompletedPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Kept so UploadExpenseDocument can move to HomePage after a successful upload.
        /// </summary>
        private INavigationService _navigationService; 
        private IPageDialogService _pageDialogService;
        /// <summary>
        /// The base constructor is given the navigation service, and this class also keeps its
        /// own reference to it.
        /// </summary>
        public VendorScheduledCompletedPageViewModel(IPageDialogService pageDialogService,INavigationService navigationService)
          : base(navigationService)
        {
            _pageDialogService = pageDialogService;
            _navigationService = navigationService;
            // These six calls return tasks that are not awaited, so the constructor returns at
            // once and they run side by side. Each one shows and hides the shared loading
            // indicator itself and catches its own failures.
            GetUserData();
            GetSupervisor();
            GetProjectMaster();
            GetCurrencyMaster();
            GetPaymentType();
            GetExpensesMaster();
            // Initial state: the upload area is hidden, Save is off and only the no-file
            // placeholder flag is on, until PickFile accepts a file.
            UploadPhotoVis = false;
            saveEnable = false;
            NoPicVis = true;
            PicVis = false;
            PdfVis = false;
        }
      
        #region Common
       /// <summary>
       /// False until PickFile accepts a file, and false again while a submit is running.
       /// UploadExpenseDocument sets it back to true when the upload fails, so the user can press
       /// Save again.
       /// </summary>
       public bool _saveEnable;
        public bool saveEnable
        {
            get => _saveEnable;
            set
            {
                SetProperty(ref _saveEnable, value);
            }
        } public bool _NoPicVis;
        /// <summary>
        /// True until a supported file is picked; both accepted branches of PickFile set it false
        /// and nothing sets it back to true.
        /// </summary>
        public bool NoPicVis
        {
            get => _NoPicVis;
            set
            {
                SetProperty(ref _NoPicVis, value);
            }
        } public bool _PicVis;
        /// <summary>
        /// Set true by the picture branch of PickFile and false by its PDF branch.
        /// </summary>
        public bool PicVis
        {
            get => _PicVis;
            set
            {
                SetProperty(ref _PicVis, value);
            }
        } public bool _PdfVis;
        /// <summary>
        /// Set true by the PDF branch of PickFile; only the constructor sets it false.
        /// </summary>
        public bool PdfVis
        {
            get => _PdfVis;
            set
            {
                SetProperty(ref _PdfVis, value);
            }
        }
        #endregion

        /// <summary>
        /// Each read of these properties builds a new Command. TakePic runs the file pick, and
        /// Openpopup only reveals the upload area.
        /// </summary>
        public ICommand TakePic => new Command(TakePicCommandAsync);
        public ICommand Openpopup => new Command(OpenpopupAsync);

        public async void OpenpopupAsync()
        {
            UploadPhotoVis = true;
        }

        #region CommonProperties

        public bool _UploadPhotoVis;
        /// <summary>
        /// Only the constructor sets this false and only OpenpopupAsync sets it true.
        /// </summary>
        public bool UploadPhotoVis
        {
            get => _UploadPhotoVis;
            set
            {
                SetProperty(ref _UploadPhotoVis, value);
            }
        }

        /// <summary>
        /// Filled by the Get methods below, which replace each list whole with the server's
        /// response. A list stays null if its call throws.
        /// </summary>
        public ObservableCollection<MasterModel> _SupervisorList;
        public ObservableCollection<MasterModel> SupervisorList
        {
            get => _SupervisorList;
            set
            {
                SetProperty(ref _SupervisorList, value);
            }
        } 
        public ObservableCollection<MasterModel> _CurrencyList;
        public ObservableCollection<MasterModel> CurrencyList
        {
            get => _CurrencyList;
            set
            {
                SetProperty(ref _CurrencyList, value);
            }
        }
         public ObservableCollection<ExpenseRequestModel> _ExpenceList;
        public ObservableCollection<ExpenseRequestModel> ExpenceList
        {
            get => _ExpenceList;
            set
            {
                SetProperty(ref _ExpenceList, value);
            }
        }
        public ObservableCollection<LocatorModel> _ProjectList;
        public ObservableCollection<LocatorModel> ProjectList
        {
            get => _ProjectList;
            set
            {
                SetProperty(ref _ProjectList, value);
            }
        }
        public ObservableCollection<HallModel> _PaymentList;
        public ObservableCollection<HallModel> PaymentList
        {
            get => _PaymentList;
            set
            {
                SetProperty(ref _PaymentList, value);
            }
        }

        /// <summary>
        /// Picked items from the lists above; of these, SaveExpenseRequest reads only CurrencyType,
        /// which must be non-null for a save to proceed.
        /// </summary>
        public HallModel _PaymentType;
        public HallModel PaymentType
        {
            get => _PaymentType;
            set
            {
                SetProperty(ref _PaymentType, value);
            }
        }

        public MasterModel _ProjectType;
        public MasterModel ProjectType
        {
            get => _ProjectType;
            set
            {
                SetProperty(ref _ProjectType, value);
            }
        }
        public MasterModel _ExpenseType;
        public MasterModel ExpenseType
        {
            get => _ExpenseType;
            set
            {
                SetProperty(ref _ExpenseType, value);
            }
        }
        public MasterModel _SurveyorType;
        public MasterModel SurveyorType
        {
            get => _SurveyorType;
            set
            {
                SetProperty(ref _SurveyorType, value);
            }
        }
        public MasterModel _CurrencyType;
        public MasterModel CurrencyType
        {
            get => _CurrencyType;
            set
            {
                SetProperty(ref _CurrencyType, value);
            }
        }
        /// <summary>
        /// These defaults are read from Settings once, when the view model is created, and later
        /// changes to Settings do not reach them.
        /// </summary>
        public string _ProjectName = Settings.StoreProjectNameText;
        public string ProjectName
        {
            get => _ProjectName;
            set
            {
                SetProperty(ref _ProjectName, value);
            }
        }
        public string _ExpenseTypeText = Settings.StoreAnyText;
        public string ExpenseTypeText
        {
            get => _ExpenseTypeText;
            set
            {
                SetProperty(ref _ExpenseTypeText, value);
            }
        }

        /// <summary>
        /// Set to midnight of the day the view model is created and never moved afterwards.
        /// </summary>
        private DateTime _MaxDate= DateTime.Today;
        public DateTime MaxDate
        {
            get => _MaxDate;
            set
            {
                SetProperty(ref _MaxDate, value);
            }
        }
        /// <summary>
        /// Starts at the creation time; SaveExpenseRequest sends its date as month-day-year text,
        /// dropping the time.
        /// </summary>
        public DateTime _PreferredDate= DateTime.Now;
        public DateTime PreferredDate
        {
            get => _PreferredDate;
            set
            {
                SetProperty(ref _PreferredDate, value);
            }
        }
        public long _FloorID;
        public long FloorID
        {
            get => _FloorID;
            set
            {
                SetProperty(ref _FloorID, value);
            }
        }

        public string _Building;
        public string Building
        {
            get => _Building;
            set
            {
                SetProperty(ref _Building, value);
            }
        } 
        public string _Floor;
        public string Floor
        {
            get => _Floor;
            set
            {
                SetProperty(ref _Floor, value);
            }
        }
        public string _Name;
        public string Name
        {
            get => _Name;
            set
            {
                SetProperty(ref _Name, value);
            }
        }
        public string _Unit;
        public string Unit
        {
            get => _Unit;
            set
            {
                SetProperty(ref _Unit, value);
            }
        } 
        public string _ExpenceCode;
        public string ExpenceCode
        {
            get => _ExpenceCode;
            set
            {
                SetProperty(ref _ExpenceCode, value);
            }
        }

        public string _Project;
        public string Project
        {
            get => _Project;
            set
            {
                SetProperty(ref _Project, value);
            }
        }
        public string _Supervisor = Settings.StoreLocatorPurposeText;
        public string Supervisor
        {
            get => _Supervisor;
            set
            {
                SetProperty(ref _Supervisor, value);
            }
        }
        public string _ExpenceLocation = Settings.StoreLocatorDestinationText;
        public string ExpenceLocation
        {
            get => _ExpenceLocation;
            set
            {
                SetProperty(ref _ExpenceLocation, value);
            }
        }
        /// <summary>
        /// Sent as the text the user typed. The save check rejects only null, so an empty string
        /// passes it.
        /// </summary>
        public string _ExpenceAmount;
        public string ExpenceAmount
        {
            get => _ExpenceAmount;
            set
            {
                SetProperty(ref _ExpenceAmount, value);
            }
        }
        private ImageSource _SharePhoto;
        public ImageSource SharePhoto
        {
            get => _SharePhoto;
            set
            {
                SetProperty(ref _SharePhoto, value);
            }
        } 
        /// <summary>
        /// State shared by PickFile, UploadExpenseDocument and SaveExpenseRequest. filedata and
        /// filearray hold the accepted file and its bytes, and FileFormat holds its lower-case
        /// extension.
        /// </summary>
        public string _FileName;
        public string _FileNameText;
        private string FileFormat;
        FileData filedata;
        private string NewFile;
        byte[] filearray;
        private byte[] ImageByteCode;
        /// <summary>
        /// Read from Settings once, at construction; every RestService client in this class is
        /// built from this value.
        /// </summary>
        private string BaseURl = Settings.StoreBaseAPIURLText;
        /// <summary>
        /// Zero until an insert returns an ID. After that, SaveExpenseRequest reuses it instead of
        /// inserting, and InsertPictures_Table puts it in its model.
        /// </summary>
        long ExpenceID;
        /// <summary>
        /// Converted with Convert.ToDateTime while the object is being constructed, so a value it
        /// cannot convert makes construction throw. SaveExpenseRequest sends today's date rather
        /// than these two values.
        /// </summary>
        public DateTime _StartDate=Convert.ToDateTime(Settings.StoreServerDateTime);
        public DateTime StartDate
        {
            get => _StartDate;
            set
            {
                SetProperty(ref _StartDate, value);
            }
        } 
        public DateTime _EndDate=Convert.ToDateTime(Settings.StoreServerDateTime);
        public DateTime EndDate
        {
            get => _EndDate;
            set
            {
                SetProperty(ref _EndDate, value);
            }
        }

        #endregion

        #region Get

        /// <summary>
        /// Asks for the supervisors of the current Settings.UserID through a Refit client for
        /// BaseURl. On any exception the indicator is hidden and SupervisorList keeps its earlier
        /// value.
        /// </summary>
        public async Task GetSupervisor()
        {
            try
            {
                UserDialogs.Instance.ShowLoading($"Loading...");

                ObservableCollection<MasterModel> Supervisors = await RestService.For<IAPIServices>(BaseURl).GetSupervisor(Settings.UserID);

                SupervisorList = Supervisors;

                UserDialogs.Instance.HideLoading();
            }
            catch (Exception ec)
            {
                UserDialogs.Instance.HideLoading();

            }
        } 
        public async Task GetProjectMaster()
        {
            try
            {
                UserDialogs.Instance.ShowLoading($"Loading...");

                // Takes no argument, unlike the supervisor and payment calls.
                ObservableCollection<LocatorModel> Projects = await RestService.For<IAPIServices>(BaseURl).GetProjectMasterList();

                ProjectList = Projects;

                UserDialogs.Instance.HideLoading();
            }
            catch (Exception ec)
            {
                UserDialogs.Instance.HideLoading();

            }
        }
        public async Task GetCurrencyMaster()
        {
            try
            {
                UserDialogs.Instance.ShowLoading($"Loading...");

                ObservableCollection<MasterModel> Currencies = await RestService.For<IAPIServices>(BaseURl).GetCurrencyMaster();

                CurrencyList = Currencies;

                UserDialogs.Instance.HideLoading();
            }
            catch (Exception ec)
            {
                UserDialogs.Instance.HideLoading();

            }
        } public async Task GetPaymentType()
        {
            try
            {
                UserDialogs.Instance.ShowLoading($"Loading...");

                // Payment types are requested for Settings.StoreLanguageID.
                ObservableCollection<HallModel> Payment = await RestService.For<IAPIServices>(BaseURl).GetPaymentType(Settings.StoreLanguageID);

                PaymentList = Payment;

                UserDialogs.Instance.HideLoading();
            }
            catch (Exception ec)
            {
                UserDialogs.Instance.HideLoading();

            }
        }
        public async Task GetExpensesMaster()
        {
            try
            {
                UserDialogs.Instance.ShowLoading($"Loading...");

                // The expense types arrive as ExpenseRequestModel, the same type that
                // SaveExpenseRequest posts.
                ObservableCollection<ExpenseRequestModel> ExpenseTypes = await RestService.For<IAPIServices>(BaseURl).GetExpensesMaster();

                ExpenceList = ExpenseTypes;

                UserDialogs.Instance.HideLoading();
            }
            catch (Exception ec)
            {
                UserDialogs.Instance.HideLoading();

            }
        }
        #endregion

        public async Task GetUserData()
        {
            try
            {
                UserDialogs.Instance.ShowLoading($"Loading...");

                // The Building read here is later copied into the notification record by
                // InsertNotification.
                HomeModel _userdetails = await RestService.For<IAPIServices>(BaseURl).GetUserProfile(Settings.UserID);
                HomeModel UserInformation = new HomeModel();
                UserInformation = _userdetails;
                // The null-conditional reads leave Building and Name null when the server returns
                // no profile, and the toast below then says so.
                Building = UserInformation?.Building;
                Name = UserInformation?.Name;
                if (UserInformation == null)
                {
                    UserDialogs.Instance.Toast("No User Details yet");
                }

                UserDialogs.Instance.HideLoading();
            }
            catch (Exception ec)
            {
                UserDialogs.Instance.HideLoading();
                // A thrown call gives a different toast from a null profile, so the two cases can
                // be told apart.
                UserDialogs.Instance.Toast("Unable to get User Details");
            }
        }

        public async void TakePicCommandAsync()
        {
            try
            {
                // PickFile catches its own errors, so this catch only matters if one escapes it.
                await PickFile();
            }
            catch (Exception ec)
            {
            }
            // Save is enabled only while an accepted file is held; a cancelled pick keeps the last
            // one.
            saveEnable = filedata != null;
        }
        /// <summary>
        /// Set on each pick from the picker's file name. UploadExpenseDocument uses it for the
        /// multipart file name and the FileName query value. The setter assigns the field directly
        /// and does not go through SetProperty.
        /// </summary>
        public string FileName
        {
            get => _FileName;
            set
            {
                this._FileName = value;
                OnPropertyChanged();
            }
        }
        private void OnPropertyChanged()
        {

        }
        public string FileNameText
        {
            get => _FileNameText;
            set
            {
                SetProperty(ref _FileNameText, value);
            }
        }
        private async Task PickFile()
        {
            try
            {
                UserDialogs.Instance.ShowLoading("Loading...");
               
                    // If the picker returns no file, the next line throws and the catch below
                    // shows the error toast, leaving filedata as it was.
                    FileData file = await CrossFilePicker.Current.PickFile();
                  
                        FileName = file.FileName;
                        string path = file.FilePath;
                         NewFile = Path.GetFileName(path);
                        string extension = Path.GetExtension(path);
                         // The format is the file name's extension in lower case, so "scan.jpeg"
                         // and "A.JPG" are both accepted.
                         FileFormat = Path.GetExtension(FileName).ToLowerInvariant();
                // Pictures and PDFs are kept the same way for upload; the branches differ only in
                // which preview flags change and where FileNameText comes from.
                if (FileFormat == ".jpg" || FileFormat == ".jpeg" || FileFormat == ".png")
                {
                            filedata = file;
                            // Here the shown name comes from the path, while the PDF branch uses
                            // the picker's FileName.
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

                    filedata = file;
                    FileNameText = FileName;
                    filearray = filedata.DataArray;
                }
                else
                {
                    // Clearing filedata turns Save off instead of sending an earlier file.
                    filedata = null;
                    UserDialogs.Instance.HideLoading();
                }
                // Reached on every branch, including an unsupported extension, so the indicator is
                // closed whatever was picked.
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception e)
            { 
                UserDialogs.Instance.Toast("Oops!Something went wrong. Try again or write to us at support@helpdesk.example");
                UserDialogs.Instance.HideLoading();
            }
        }

        /// <summary>
        /// Returns whether the file was attached.
        /// </summary>
        private async Task<bool> UploadExpenseDocument()
        {
            // Reports success as true and every other outcome as false. Only a true result lets
            // SaveExpenseRequest go on to its follow-up calls.
            var formContent = new MultipartFormDataContent();
            try
            {
                // The report is already inserted when this runs, so ExpenceID stays set and a
                // later press goes straight back to this upload.
                if (filedata == null)
                {
                    UserDialogs.Instance.Alert("Upload .pdf Formated Files");

                    UserDialogs.Instance.HideLoading();
                    return false;
                }

                // The company code in Settings selects the upload base address and stores it back
                // in Settings.StoreInsertURLText. For any other code, the value already stored
                // there is used.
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

                    UserDialogs.Instance.ShowLoading("Uploading File....");
                // The file bytes are wrapped in a MemoryStream, and the part's name and file name
                // are written with their own quote marks.
                var fileStream = new MemoryStream(filearray);
                formContent.Add(new StreamContent(fileStream), "\"file\"", $"\"{FileName}\"");
                BaseURL baseURL = new BaseURL();
                string UploadBaseUrl = Settings.StoreInsertURLText;

                // The report is identified by Settings.StoreID, which SaveExpenseRequest sets just
                // before calling here. The file name is escaped, so "my bill.pdf" is sent as
                // my%20bill.pdf, and a null name is sent as empty.
                string URL = UploadBaseUrl + "/MobileUser/UpdateExpensePDF?ID=" +Settings.StoreID+ "&FileName="+ Uri.EscapeDataString(FileName ?? "");
                using var httpClient = new HttpClient();
                using var response = await httpClient.PostAsync(URL, formContent);
                if (response.IsSuccessStatusCode)
                {
                    filedata.FileName = null;
                    UserDialogs.Instance.Alert("Your Expense Report Sent For Approval Successfully");
                    // The route begins with a slash, so the navigation stack is replaced by
                    // HomePage; FileNameText is cleared only after that navigation finishes.
                    await _navigationService.NavigateAsync("/NavigationPage/HomePage");
                    FileNameText = null;

                    UserDialogs.Instance.HideLoading();
                    return true;
                }
                else
                {
                    // A non-success status turns Save back on and returns false, so the report
                    // stays stored and only the upload is repeated next time.
                    saveEnable = true;
                    UserDialogs.Instance.Toast("Oops!Something went wrong. Try again or write to us at support@helpdesk.example");
                    UserDialogs.Instance.HideLoading();
                    return false;
                }
            }
            catch (Exception e)
            {
                // Network or stream errors end the same way as a failed status: Save on again and
                // false returned.
                saveEnable = true;
                UserDialogs.Instance.Toast("Oops!Something went wrong. Try again or write to us at support@helpdesk.example");
                UserDialogs.Instance.HideLoading();
                return false;
            }
        }
       

        /// <summary>
        /// Each read builds a new DelegateCommand bound to SaveExpenseRequest.
        /// </summary>
        public DelegateCommand SaveRequest => new DelegateCommand(SaveExpenseRequest);


        public async void SaveExpenseRequest()
        {
            try
            {
                
             
                // Only currency and amount are checked here; an unset date or project does not
                // block the save.
                if (CurrencyType == null|| ExpenceAmount == null)
                {
                    UserDialogs.Instance.Alert("Please enter all mandatory fields");
                    UserDialogs.Instance.HideLoading();
                    return;
                }

                // A 14-digit local timestamp, used as the model's FileName rather than the name of
                // the picked file.
                string photoname = DateTime.Now.ToString("yyyyMMddHHmmss");
                // Project, location and supervisor come from Settings, not from the bound
                // properties of the same names, and StartDate and EndDate are set to today rather
                // than to the bound dates.
                ExpenseRequestModel _ExpenseRequestModel = new ExpenseRequestModel()
                {
                    UserID = Settings.UserID,
                    ExpenceType = 1,
                    Project = Settings.StoreProjectNameText,
                    ExpenceLocation = Settings.StoreLocatorDestinationText,
                    Date = PreferredDate.ToString("MM-dd-yyyy"),
                    Supervisor = Settings.StoreLocatorPurposeText,
                    ExpenceAmount = ExpenceAmount,
                    ImageByteCode = ImageByteCode == null
                        ? null
                        : ImageByteCode,
                    FileName = photoname,
                    StartDate = DateTime.Today,
                    EndDate = DateTime.Today,
                    Currency = CurrencyType.Currency
                };
                UserDialogs.Instance.ShowLoading($"Loading...");
                // A report stored by an earlier press whose upload failed is not inserted again.
                long expenseid = ExpenceID != 0 ? ExpenceID : await RestService.For<IAPIServices>(BaseURl)
                    .InsertExpensesMob(_ExpenseRequestModel);
                // UploadExpenseDocument reads Settings.StoreID for its ID parameter, so this
                // assignment must come before the upload.
                Settings.StoreID = expenseid;
                ExpenceID = expenseid;
                bool attached = false;
                // A zero ID means nothing was stored; ExpenceID is then zero as well, so the next
                // press tries the insert again.
                if (expenseid == 0)
                {
                    UserDialogs.Instance.Alert("Please enter all the fields");
                    UserDialogs.Instance.HideLoading();
                }
                else
                {
                    // Save is disabled before the network calls to block a second submit. The
                    // upload failure paths set it back to true so the user can retry the upload.
                    saveEnable = false;
                    using HttpClient httpClient = new HttpClient();
                    // The push message and the recipient tag go in the query string with no body.
                    // The response status is not checked, so the upload runs either way.
                    using var notificationResult = await httpClient.PostAsync($"{Settings.StorePushNotificationURLText}/PushNotificationService/Notifications/Post?pns=gcm&message=Your Expense Report has been Sent For Approval Successfully " +
                        $"||http://203.0.113.10/PromotionalNotificationImages/ArtistMaster/BalloonSculpting/login.png|&to_tag={Settings.StoreUserPhoneNo}", null);
                    attached = await UploadExpenseDocument();
                    UserDialogs.Instance.HideLoading();
                }
                // This runs only once the report is stored with its file. Because InsertNotification
                // is async void, it is not awaited, and UpdateLocatorLinkBit starts while it may
                // still be running.
                if (attached)
                {
                    // By this point UploadExpenseDocument has already navigated to HomePage, so
                    // these calls run after the form is gone.
                    InsertNotification();
                    await UpdateLocatorLinkBit();
                }


            }
            catch (Exception ec)
            {
                UserDialogs.Instance.Alert("Error While Saving Please Contact Support Team or Check Internet Connection");
                UserDialogs.Instance.HideLoading();
            }
        }

        /// <summary>
        /// Sends Settings.StoreLocatorID. The indicator is hidden whatever value comes back, and a
        /// thrown call only shows a toast.
        /// </summary>
        public async Task UpdateLocatorLinkBit()
        {


            try
            {
                UserDialogs.Instance.ShowLoading("Loading...");

                long _UpdateLocatorLink = await RestService.For<IAPIServices>(BaseURl).UpdateLocatorLinkBit(Settings.StoreLocatorID);


                if (_UpdateLocatorLink != 0)
                {
                    UserDialogs.Instance.HideLoading();
                }
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception ec)
            {
                UserDialogs.Instance.Toast("Please Try Again");
                UserDialogs.Instance.HideLoading();
            }
        }
        /// <summary>
        /// Posts an invoice record tied to ExpenceID, carrying ImageByteCode and a name made of
        /// Settings.UserID followed by a 14-digit timestamp. For a user ID of 42, the name is 42
        /// followed by those digits. A returned ID of zero shows an alert.
        /// </summary>
        public async void InsertPictures_Table()
        {
            try
            {
                string photoname = DateTime.Now.ToString("yyyyMMddHHmmss");
                BarrowLocatorModel _BarrowLocatorModel = new BarrowLocatorModel()
                {
                    ExpenceID= ExpenceID
                };
                _BarrowLocatorModel.ImageByteCode = ImageByteCode == null ? null : ImageByteCode;
                _BarrowLocatorModel.FileName = $"{Settings.UserID}{DateTime.Now.ToString("yyyyMMddHHmmss")}";
                UserDialogs.Instance.ShowLoading($"Loading...");

                long id = await RestService.For<IAPIServices>(BaseURl).InsertExpencesInvoice(_BarrowLocatorModel);
                if (id == 0)
                {
                    UserDialogs.Instance.Alert("Cannot Save");

                    UserDialogs.Instance.HideLoading();
                    return;
                }
                UserDialogs.Instance.HideLoading();

            }
            catch (Exception ec)
            {
                UserDialogs.Instance.Toast("Please Try Again");
                UserDialogs.Instance.HideLoading();
            }
        }
        /// <summary>
        /// Posts a notification record for Settings.UserID, addressed to Settings.UserName, with
        /// the project name from Settings as its event and the Building loaded by GetUserData.
        /// Because it is async void, callers cannot await it or catch its errors, so its own try
        /// block handles every failure.
        /// </summary>
        public async void InsertNotification()
        {
            try
            {
                string photoname = DateTime.Now.ToString("yyyyMMddHHmmss");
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
                    Building=Building,
                };
                UserDialogs.Instance.ShowLoading($"Loading...");

                long id = await RestService.For<IAPIServices>(BaseURl).InsertNotification(_NotificationModel);
                // A zero ID from the server is treated as not saved and shown as an alert; any
                // other value is accepted without further checks.
                if (id == 0)
                {
                    UserDialogs.Instance.Alert("Cannot Save");

                    UserDialogs.Instance.HideLoading();
                    return;
                }
                UserDialogs.Instance.HideLoading();

            }
            catch (Exception ec)
            {
                UserDialogs.Instance.Toast("Please Try Again");
                UserDialogs.Instance.HideLoading();
            }
        }


    }
}
