/*
 * Collects one expense claim in a popup. It loads expense types and projects from the API, and the
 * user then picks a type, a project and a photo or document. The chosen type and project live in
 * Settings, a photo as bytes in ImageByteCode, and a picked file as FileName plus the multipart
 * body in content. SaveExpenseRequest checks these and inserts the claim. It then uses the
 * returned ID to upload the document, notifies the user and the approver, closes the popup and
 * clears the stored choices. Project search runs through FilterProjectList, which reads
 * SearchKeyword, AllProjects and ProjectsToSearch.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Refit;

using Acr.UserDialogs;
using SeldaLio.Helpers;
using SeldaLio.Services;
using SeldaLio.Models;

using Plugin.FilePicker;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Essentials;

namespace SeldaLio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RaiseExpenseRequestPage : Rg.Plugins.Popup.Pages.PopupPage
    {

        /// <summary>
        /// Resolved through DependencyService in the constructor, so each platform must register an
        /// implementation or the handler subscription there fails on null.
        /// </summary>
        INotificationManager notificationManager;
        public bool _SearchList;
        /// <summary>
        /// Set by FilterProjectList to the upper-cased search text and read back by MatchesKeyword.
        /// </summary>
        string SearchKeyword;
        public bool _SearchBarVis;
        public long ExpenceTypeID;
        public string _FileName;
        /// <summary>
        /// Read once when the page is created, so the insert, the notifications and the document
        /// upload all use the same base URL.
        /// </summary>
        readonly string BaseURl = BaseURL.BaseAPIURL;

        Plugin.FilePicker.Abstractions.FileData filedata = new Plugin.FilePicker.Abstractions.FileData();
        
        string FileFormat, NewFile;
        byte[] filearray;
        public string Text;

        /// <summary>
        /// Holds the single picked document as a multipart body. PickAndShow replaces it on each
        /// accepted pick, and UploadExpenseDocument posts it once the claim has an ID.
        /// </summary>
        MultipartFormDataContent content = new MultipartFormDataContent();
        /// <summary>
        /// Starts at the time the page was built and is sent as the claim's Date in "MM-dd-yyyy"
        /// form.
        /// </summary>
        public DateTime PreferredDate = DateTime.Now;
        /// <summary>
        /// The ID returned by InsertExpensesMob. UploadExpenseDocument puts it in the upload URL,
        /// so it must be set before that call.
        /// </summary>
        long ID;
        /// <summary>
        /// Photo bytes from the camera or gallery. A non-null value satisfies the attachment check
        /// in SaveExpenseRequest on its own.
        /// </summary>
        byte[] ImageByteCode;
        public RaiseExpenseRequestPage()
        {
            InitializeComponent();
           
            this.notificationManager = DependencyService.Get<INotificationManager>();
            notificationManager.NotificationReceived += (sender, eventArgs) =>
            {
                var evtData = (NotificationEventArgs)eventArgs;
            };

            UserName.Text = Settings.UserName;
            NameProject.Text = "Select Project";
            Building.Text = Settings.StoreBuildingText;
            Approver.Text = Settings.StoreApproverNameText;
            // Neither load is awaited, so the constructor returns first and the two lists fill in
            // whenever their calls finish.
            GetExpensesMaster();
            GetProjectMaster();
            PdfiiVis.IsVisible = false;
            HoursVis.IsVisible = false;
            UploadSinglePhotoVis.IsVisible = false;
            ProjectListPopupVis.IsVisible = false;
        }

        public void FrameRequestCommand(Object sender, EventArgs e)
        {
            // Opens the in-page project list overlay. onProjectTappedCommand or
            // CloseProjectListPopup hides it again.
            ProjectListPopupVis.IsVisible = true;
        }

        public bool SearchList
        {
            get { return _SearchList; }
            set { SetProperty(ref _SearchList, value); }
        }

        void OnPropertyChanged(Func<string> p)
        {
        }

        /// <summary>
        /// Runs on every text change and passes the new text on without awaiting it, so each
        /// keystroke starts its own filter pass.
        /// </summary>
        void OnSearchTappedCommand(object sender, TextChangedEventArgs e)
        {
            OnSearchTappedCommand(e.NewTextValue);
        }
        public async Task OnSearchTappedCommand(string SearchString)
        {
            await FilterProjectList(SearchString);
        }


     

        public bool SearchBarVis
        {
            get { return _SearchBarVis; }
            set { SetProperty(ref _SearchBarVis, value); }
        }

        void SetProperty(ref bool searchBarVis, bool value)
        {
        }
        public void onProjectTappedCommand(Object sender,ItemTappedEventArgs e)
        {
            // The name is copied into a new model and stored in Settings. SaveExpenseRequest
            // checks that stored value, not NameProject.Text, when it validates the project.
            LocatorModel itemSelected = e.Item as LocatorModel;
            var selectedProject = new LocatorModel
            {
                ProjectName = itemSelected.ProjectName
            };

            Settings.StoreProjectNameText = selectedProject.ProjectName;
            NameProject.Text = selectedProject.ProjectName;
            ProjectListPopupVis.IsVisible = false;
            
        }

        public void CloseProjectListPopup(Object sender, EventArgs e)
        {
            ProjectListPopupVis.IsVisible = false;
        }
        public ObservableCollection<LocatorModel> ProjectsToSearch { get; private set; }
        public ObservableCollection<LocatorModel> AllProjects { get; private set; }
        public ObservableCollection<LocatorModel> List2 { get; private set; }
        public async Task GetProjectMaster()
        {
            try
            {
                List<LocatorModel> newlist = new List<LocatorModel>();
                // An empty result clears the list. Otherwise one collection is used as the shown
                // list, the reset source (AllProjects) and the search source (ProjectsToSearch).
                var projects = await RestService.For<IAPIServices>(BaseURl).GetProjectMasterList();
                if (projects.Count() == 0)
                {
                    ProjectList.ItemsSource = null;
                    return;
                }
                else
                {

                    ProjectList.ItemsSource = projects;
                    AllProjects = projects;
                    ProjectsToSearch = projects;
                    List2 = new ObservableCollection<LocatorModel>(newlist);
                }
            }
            catch (Exception)
            {
            }
        }

        public void ClosePopup(object sender, EventArgs e)
        {
            Navigation.PopPopupAsync();
        }

        public ObservableCollection<ExpenseRequestModel> ExpenseTypes { get; private set; }
        public async Task GetExpensesMaster()
        {
            try
            {
                List<ExpenseRequestModel> newlist = new List<ExpenseRequestModel>();

                // Only a null response clears the list. An empty one falls through and sets empty
                // collections.
                var expenseTypes = await RestService.For<IAPIServices>(BaseURl).GetExpensesMaster();
                if (expenseTypes == null)
                {
                    ExpenseTypeList.ItemsSource = null;
                    return;
                }
                else
                {
                    foreach (var item in expenseTypes)
                    {
                        Picker picker = new Picker();

                        picker.Title = "Select ID";
                        picker.TitleColor = Color.Black;
                        picker.Items.Add(item.ExpencesName);

                        newlist.Add(item);
                    }
                    // ExpenseTypeList and ExpenseTypes are built from the same newlist in the same
                    // order. That is why SelectExpenceTypeCommand can use the picker's
                    // SelectedIndex to index ExpenseTypes.
                    ExpenseTypeList.ItemsSource = new ObservableCollection<ExpenseRequestModel>(newlist);
                    ExpenseTypes = new ObservableCollection<ExpenseRequestModel>(newlist);

                }
            }
            catch (Exception)
            {
            }
        }

        void SelectExpenceTypeCommand(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, so that case is skipped and the stored
            // type is left unchanged.
            int selectedIndex = ((Picker)sender).SelectedIndex;
            if (selectedIndex != -1)
            {
                ExpenceTypeID = this.ExpenseTypes[selectedIndex].ID;
                // The stored ID decides which branch of SaveExpenseRequest runs. An ID of 3 also
                // reveals the hours field, whose OverTime text is sent only in that branch.
                Settings.StoreExpencesID = ExpenceTypeID;
                if (Settings.StoreExpencesID == 3)
                {
                    HoursVis.IsVisible = true;
                    
                }
                else
                {
                    HoursVis.IsVisible = false;
                    
                }
            }
        }
       
        public void OnbuttonSaveclicked(Object Sender, EventArgs args)
        {
            // Not awaited. SaveExpenseRequest is async void and shows its own alerts, so the
            // handler returns at once.
            SaveExpenseRequest();
        }

        public void Onbuttonclicked(Object Sender, EventArgs args)
        {
            try
            {
                // Shows the chooser overlay for camera, gallery or document. Each of those
                // handlers hides it again once a file is taken.
                UploadSinglePhotoVis.IsVisible = true;
             
            }
            catch (Exception)
            {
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

        public void PDFRecordTappedCommand(Object Sender, EventArgs args)
        {
            try
            {
                // GetFile is not awaited, so this catch sees only exceptions thrown before its
                // first await. Later ones are caught inside GetFile and PickAndShow.
                GetFile();
            }
            catch (Exception)
            {
            }
        }

        public string FileName
        {
            get { return _FileName; }
            set
            {
                _FileName = value;
                // The cast to string picks the base OnPropertyChanged overload instead of the
                // local Func<string> one. A null property name tells listeners that every property
                // may have changed.
                OnPropertyChanged((string)null);
            }
        }
        private async Task GetFile()
        {
            try
            {
                // PickOptions.Default lets the picker offer any file, but PickAndShow accepts only
                // the extensions it lists.
                var result = await PickAndShow(PickOptions.Default);
            }
            catch (Exception ex)
            {
                Text = ex.ToString();
            }
        }

        async Task<FileResult> PickAndShow(PickOptions options)
        {
            try
            {
                var result = await FilePicker.PickAsync(options);
                if (result != null)
                {
                    // The size is read through a second stream before the file is attached. For
                    // example, 2048 bytes shows as "2.00 KB".
                    var sizeKb = await GetStreamSizeAsync(result);
                    Text = $"File Name: {result.FileName} ({string.Format("{0:0.00} KB", sizeKb)})";
                    var path = result.FullPath;
                    var filename = result.FileName;
                    // The extension is lower-cased first, so "Scan.PDF" gives ".pdf" and is
                    // accepted. Any other extension returns the result without setting FileName or
                    // touching content.
                    string extension = System.IO.Path.GetExtension(result.FileName).ToLowerInvariant();

                    if (extension == ".pdf" || extension == ".jpg" || extension == ".jpeg" || extension == ".png" || extension == ".gif")
                    {
                        FileName = result.FileName;
                        UploadSinglePhotoVis.IsVisible = false;
                        PdfiiVis.IsVisible = true;
                        // The previous body is disposed and replaced, so at most one document is
                        // uploaded. The new StreamContent keeps the opened stream until content is
                        // disposed.
                        content.Dispose();
                        content = new MultipartFormDataContent();
                        content.Add(new StreamContent(await result.OpenReadAsync()), "dkdk", result.FileName);
                    }
                }
                else
                {
                    // A cancelled pick leaves FileName and content as they were, so an earlier
                    // document stays attached.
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

        async Task<double> GetStreamSizeAsync(FileResult result)
        {

            try
            {
                using (var stream = await result.OpenReadAsync())
                {
                    // Length can throw on a stream that cannot seek. The catch below then reports
                    // 0, which displays as "0.00 KB".
                    return stream.Length / 1024.0;
                }
            }
            catch
            {
                return 0;
            }

        }

        public ImageSource ShareSinglePhotoNew { get; private set; }
        public string ApprovalStatus { get; private set; }
        public long StatusID { get; private set; }

        public async void takeSIngleAPhotoFromCameraTappedCommandFunc()
        {
            try
            {
                if (!CrossMedia.Current.IsCameraAvailable)
                {
                    UserDialogs.Instance.Alert("No Camera", ":( No camera avaialble.", "OK");
                    return;
                }

                // Photos are taken at Medium size with compression quality 92. A cancelled capture
                // returns null and leaves the page unchanged.
                MediaFile file = await CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions
                {
                    CompressionQuality = 92,
                    PhotoSize = Plugin.Media.Abstractions.PhotoSize.Medium

                });

                if (file == null)
                {
                    return;
                }
                // The preview calls file.GetStream each time it loads, while the bytes for upload
                // are copied separately into ImageByteCode.
                ShareSinglePhotoNew = ImageSource.FromStream(() =>
                {
                    return file.GetStream();
                });

                ShareSinglePhoto.Source = ShareSinglePhotoNew;

                using (var memoryStream = new MemoryStream())
                using (var photoStream = file.GetStream())
                {
                    photoStream.CopyTo(memoryStream);

                    ImageByteCode = memoryStream.ToArray();
                }

                // FileName and content are not cleared here, so a document picked earlier is still
                // uploaded along with the photo.
                UploadSinglePhotoVis.IsVisible = false;
                PdfiiVis.IsVisible = false;
            }
            catch (Exception)
            {
            }
        }



        public async void pickASinglePhotoFromGalleryTappedCommandFunc()
        {
            try
            {
                // On devices without gallery support this returns without any message, unlike the
                // camera path, which alerts.
                if (!CrossMedia.Current.IsPickPhotoSupported)
                {
                    return;
                }
                MediaFile file = await CrossMedia.Current.PickPhotoAsync(new Plugin.Media.Abstractions.PickMediaOptions
                {

                    PhotoSize = Plugin.Media.Abstractions.PhotoSize.Medium

                });

                if (file == null)
                {
                    return;
                }
                ShareSinglePhotoNew = ImageSource.FromStream(() =>
                {
                    return file.GetStream();
                });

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

        public void CloseCommandPic(Object Sender, EventArgs args)
        {
            UploadSinglePhotoVis.IsVisible = false;
        }

        public async void SaveExpenseRequest()
        {
            // Connectivity is checked before any validation, so an offline save shows only the
            // connection alert.
            if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected == true)
            {
                try
                {
                    long result;
                    if (Settings.StoreExpencesID != 3)
                    {
                        // Only null is checked, so an entry the user typed into and then emptied
                        // holds "" and passes this check.
                        if (Settings.StoreProjectNameText == null
                        || Settings.StoreExpencesID == 0
                        || PreferredDate.Date == null
                        || ExpenceAmount.Text == null
                        || Comments.Text == null
                        || ExpenseLocation.Text == null
                        )
                        {
                            Acr.UserDialogs.UserDialogs.Instance.Alert("Please enter all mandatory fields", null, null);
                            return;
                        }

                        // Either a photo or a picked document is enough. Neither field is cleared
                        // by this page after a save.
                        if (ImageByteCode == null && this.FileName == null)
                        {
                            UserDialogs.Instance.Alert("Please Upload Expense Attachment", null, null);
                            return;
                        }

                        // Type IDs 1 and 2 are sent as already approved with StatusID 1. Every
                        // other type goes out as "Not Yet Approved" with StatusID 3.
                        if (Settings.StoreExpencesID == 1 || Settings.StoreExpencesID == 2)
                        {
                            ApprovalStatus = "Approved";
                            StatusID = 1;
                        }
                        else
                        {
                            ApprovalStatus = "Not Yet Approved";
                            StatusID = 3;
                        }

                        // The format gives 14 digits, from the year down to the seconds, so two
                        // saves within the same second produce the same name.
                        var timestampFileName = DateTime.Now.ToString("yyyyMMddHHmmss");

                        var expenseRequest = new ExpenseRequestModel
                        {
                            UserID = Settings.UserID,
                            ExpenceType = Settings.StoreExpencesID,
                            Project = Settings.StoreProjectNameText,
                            ExpenceLocation = ExpenseLocation.Text,
                            StartDate = DateTime.Today,
                            EndDate = DateTime.Today,
                            ExpenceAmount = ExpenceAmount.Text,
                            Supervisor = Settings.StoreApproverNameText,
                            Date = PreferredDate.ToString("MM-dd-yyyy"),
                            Currency = "SGT",
                            Comments = Comments.Text,
                            ApprovalStatus = ApprovalStatus,
                            StatusID = StatusID,
                            ImageByteCode = ImageByteCode == null ? null : ImageByteCode,
                            FileName = timestampFileName
                        };

                        // A returned 0 means no claim was created. Any other value becomes the ID
                        // that the document upload needs.
                        result = await RestService.For<IAPIServices>(BaseURl).InsertExpensesMob(expenseRequest);

                        ID = result;
                        var uploaded = true;
                        if (this.FileName != null)
                        {
                            // The document is uploaded only after a successful insert, because its
                            // URL carries the new claim ID.
                            if (result != 0)
                            {
                                uploaded = await UploadExpenseDocument();

                            }
                        }
                        if (result == 0)
                        {
                            UserDialogs.Instance.Alert("Please enter all the fields", null, null);
                        }
                        else
                        {
                            // A claim whose file was not stored is told to the user instead of the success message.
                            UserDialogs.Instance.Alert(uploaded ? "Your Expense Request has been sent for Approval Successfully" : "Please check your Internet Connection", null, null);
                            notificationManager.SendNotification("Expense Request", "Your Expense Request has been sent for Approval Successfully");
                            Navigation.PopPopupAsync(false);

                            // Both run synchronously up to their first await, so each
                            // NotificationModel reads the project name before the settings are
                            // cleared below.
                            InsertNotification();
                            InsertApproverNotification();
                            // Clearing the stored project and type makes the next popup start
                            // without a selection. Setting the type to 0 also keeps the branch
                            // below from running after this one succeeds.
                            Settings.StoreProjectNameText = null;
                            Settings.StoreExpencesID = 0;
                        }
                    }

                    // This branch repeats the one above for type 3 and adds OverTime. Because the
                    // ID is 3 here, the status check below always sets "Not Yet Approved" and
                    // StatusID 3.
                    if (Settings.StoreExpencesID == 3)
                    {
                        if (Settings.StoreProjectNameText == null
                       || Settings.StoreExpencesID == 0
                       || PreferredDate.Date == null
                       || ExpenceAmount.Text == null
                       || Comments.Text == null
                       || ExpenseLocation.Text == null
                       )
                        {
                            Acr.UserDialogs.UserDialogs.Instance.Alert("Please enter all mandatory fields", null, null);
                            return;
                        }

                        if (ImageByteCode == null && this.FileName == null)
                        {
                            UserDialogs.Instance.Alert("Please Upload Expense Attachment", null, null);
                            return;
                        }

                        if (Settings.StoreExpencesID == 1 || Settings.StoreExpencesID == 2)
                        {
                            ApprovalStatus = "Approved";
                            StatusID = 1;
                        }
                        else
                        {
                            ApprovalStatus = "Not Yet Approved";
                            StatusID = 3;
                        }
                        var timestampFileName = DateTime.Now.ToString("yyyyMMddHHmmss");
                        var expenseRequest = new ExpenseRequestModel
                        {
                            UserID = Settings.UserID,
                            ExpenceType = Settings.StoreExpencesID,
                            Project = Settings.StoreProjectNameText,
                            ExpenceLocation = ExpenseLocation.Text,
                            StartDate = DateTime.Today,
                            EndDate = DateTime.Today,
                            ExpenceAmount = ExpenceAmount.Text,
                            Supervisor = Settings.StoreApproverNameText,
                            Date = PreferredDate.ToString("MM-dd-yyyy"),
                            Currency = "SGT",
                            Comments = Comments.Text,
                            ApprovalStatus = ApprovalStatus,
                            StatusID = StatusID,
                            OverTime = OverTime.Text,
                            ImageByteCode = ImageByteCode == null ? null : ImageByteCode,
                            FileName = timestampFileName
                        };

                        result = await RestService.For<IAPIServices>(BaseURl).InsertExpensesMob(expenseRequest);

                        ID = result;
                        var uploaded = true;
                        if (this.FileName != null)
                        {
                            if (result != 0)
                            {
                                uploaded = await UploadExpenseDocument();

                            }
                        }

                        if (result == 0)
                        {
                            UserDialogs.Instance.Alert("Please enter all the fields", null, null);
                        }
                        else
                        {
                            UserDialogs.Instance.Alert(uploaded ? "Your Expense Request has been sent for Approval Successfully" : "Please check your Internet Connection", null, null);
                            notificationManager.SendNotification("Expense Request", "Your Expense Request has been sent for Approval Successfully");
                            Navigation.PopPopupAsync(false);

                            InsertNotification();
                            InsertApproverNotification();
                            Settings.StoreProjectNameText = null;
                            Settings.StoreExpencesID = 0;
                        }

                    }

                }
                catch (UnauthorizedAccessException)
                {
                    UserDialogs.Instance.Alert("Please check your Internet Connection", null, null);
                }
                catch (Exception)
                {
                    UserDialogs.Instance.Alert("Please check your Internet Connection", null, null);
                }
            }
            else
            {
                UserDialogs.Instance.Alert("Please check your Internet Connection", null, null);
            }
        }

        private async Task<bool> UploadExpenseDocument()
        {
            try
            {
                // The file name is escaped for the query string, so "my bill.pdf" is sent as
                // "my%20bill.pdf".
                var fileurl = BaseURl +"/MobileUser/UpdateExpensePDF?ID="+ID.ToString()+"&FileName="+Uri.EscapeDataString(FileName);

                HttpClient client = new HttpClient();
                var response = await client.PostAsync(fileurl, content);
                // Any non-success status or exception gives false. The claim already inserted
                // stays in place, and only the alert text changes.
                return response.IsSuccessStatusCode;
            }
            catch (Exception)
            {
                return false;
            }
        }


        public async void InsertNotification()
        {
            try
            {
                var date = DateTime.Now.ToString("yyyyMMddHHmmss");

                var notification = new NotificationModel
                {
                    UserID = Settings.UserID,
                    VendorID = 0,
                    NotificationTypeID = 7,
                    Date = DateTime.Now,
                    Event = Settings.StoreProjectNameText,
                    FromUser = "Admin",
                    ToUser = Settings.UserName,
                    Message = "Your Expense report sent For Approval successfully...",
                    Photo = "Null",
                    Building = Settings.StoreBuildingText


                };

                // A failure here only shows a toast. The claim and the popup have already been
                // handled.
                await RestService.For<IAPIServices>(BaseURl).InsertNotification(notification);
            }
            catch (Exception)
            {
                UserDialogs.Instance.Toast("Please Try Again");
            }
        }


        public async void InsertApproverNotification()
        {
            try
            {
                var date = DateTime.Now.ToString("yyyyMMddHHmmss");

                // Addressed to the stored approver, and any failure is swallowed without a
                // message.
                var notification = new NotificationModel
                {
                    UserID = Settings.StoreApproverID,
                    VendorID = 0,
                    NotificationTypeID = 7,
                    Date = DateTime.Now,
                    Event = Settings.StoreProjectNameText,
                    FromUser = "Admin",
                    ToUser = Settings.StoreApproverNameText,
                    Message = "You Have Your Expense Report To Be Approved, Raised By " + Settings.UserName,
                    Photo = "Null",
                    Building = Settings.StoreBuildingText


                };

                await RestService.For<IAPIServices>(BaseURl).InsertNotification(notification);
            }
            catch (Exception)
            {
            }
        }
    }
}
