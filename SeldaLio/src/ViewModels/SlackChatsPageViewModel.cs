/*
 * Runs a group chat page: it loads the group's messages from the REST API when it is built and
 * again every five seconds, marks each message as text, photo or document and as sent by the
 * current user or someone else, and publishes the result as MessagesList. Text and photos go
 * through chatSendCommandFunc, which posts a JSON ChatModel carrying LiveChatText and any bytes
 * the gallery or camera handlers left in ImageByteCode. Documents take a separate path: a GetXFile
 * method picks the file, checks its last four characters and stores its bytes and name in fields,
 * then the matching UploadXMessage posts them as multipart form data. After a successful send or
 * upload, GetMessages is called again so the new message appears without waiting for the timer.
 * Group, user and address values are read from the static Settings and BaseURL classes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using System.Collections.ObjectModel;
using SeldaLio.Services;
using SeldaLio.Models;
using SeldaLio.Helpers;
using Refit;
using Acr.UserDialogs;
using System.Net;
using System.Net.Http;
using System.IO;
using SeldaLio.Views;

using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.FilePicker;
using Plugin.FilePicker.Abstractions;
using System.Net.Http.Headers;

namespace SeldaLio.ViewModels
{
    /// <summary>
    /// Implements Prism's IDestructible so that navigation can call Destroy when the page is
    /// removed, and that call is what ends the polling timer started in the constructor.
    /// </summary>
    public class SlackChatsPageViewModel : BindableBase, IDestructible
    {
        private INavigationService _navigationService;

        public SlackChatsPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            // Field initializers such as BaseURl, GroupName and PhotoUrl have already run at this
            // point, so the first fetch already has the base address. GetMessages is async void
            // and is not awaited, so the constructor returns before any messages arrive.
            GetMessages();

            // The timer runs until the view model is destroyed, so a chat page that was left no
            // longer polls.
            Device.StartTimer(new TimeSpan(0, 0, 5), () =>
             {
                 // Device.StartTimer runs this callback on the UI thread. After Destroy, the next
                 // tick returns false, which stops the timer without making another fetch.
                 if (destroyed)
                     return false;
                 // Each tick starts a fetch without waiting for the one before. If a response is
                 // slow, two fetches can overlap, and the one that finishes last sets
                 // MessagesList.
                 GetMessages();
                 return true; // True = Repeat again, False = Stop the timer
             });

        }

        /// <summary>
        /// Set only by Destroy and read only by the timer callback.
        /// </summary>
        bool destroyed;

        public void Destroy()
        {
            destroyed = true;
        }

        /// <summary>
        /// Each read of these expression-bodied properties builds a new command object, so a
        /// binding gets a new instance whenever it reads the property again.
        /// </summary>
        public DelegateCommand chatSendCommand => new DelegateCommand(chatSendCommandFunc);

        /// <summary>
        /// Copied from BaseURL.BaseAPIURL once, when the view model is created. Every Refit client
        /// and upload address below is built from this copy.
        /// </summary>
        string BaseURl = BaseURL.BaseAPIURL;

        public DelegateCommand GalleryTappedCommand => new DelegateCommand(pickAPhotoFromGalleryTappedCommandFunc);
        public DelegateCommand CameraTappedCommand => new DelegateCommand(takeAPhotoFromCameraTappedCommandFunc);

        public DelegateCommand PDFRecordTappedCommand => new DelegateCommand(OnUploadPDFRecordTappedCommandfunc);
        public DelegateCommand ExcelTappedCommand => new DelegateCommand(OnUploadExcelTappedCommandfunc);
        public DelegateCommand WordTappedCommand => new DelegateCommand(OnUploadWordTappedCommandfunc);

        /// <summary>
        /// OpenPopUpCommandFunc and closeSignUpNewUserPopupVisFunc only toggle UploadDocsVis. The
        /// photo and document handlers also set it to false once a pick or upload finishes.
        /// </summary>
        public DelegateCommand OpenPopUpCommand => new DelegateCommand(OpenPopUpCommandFunc);

        /// <summary>
        /// These use Xamarin's Command&lt;ChatModel&gt;, so the tapped message arrives as the
        /// parameter and each handler opens that message's document URL in the online viewer.
        /// </summary>
        public Command OpenPDfCommand => new Command<ChatModel>(OpenPDfCommandfunc);
        public Command OpenDOCCommand => new Command<ChatModel>(OpenDOCCommandFunc);
        public Command OpenExcelCommand => new Command<ChatModel>(OpenExcelCommandFunc);
        public Command OpenPptCommand => new Command<ChatModel>(OpenPptCommandFunc);

        public DelegateCommand closeSignUpNewUserPopupVis => new DelegateCommand(closeSignUpNewUserPopupVisFunc);

        /// <summary>
        /// Read from Settings once, at construction. A later change to Settings.StoreGroupName does
        /// not reach this property unless the property is set again.
        /// </summary>
        public string _GroupName = Settings.StoreGroupName;
        public string GroupName
        {
            get { return _GroupName; }
            set { SetProperty(ref _GroupName, value); }
        }

        public string _PhotoUrl = Settings.StorePhotoUrl;
        public string PhotoUrl
        {
            get { return _PhotoUrl; }
            set { SetProperty(ref _PhotoUrl, value); }
        }

        public string _LiveChatText;
        public string LiveChatText
        {
            get { return _LiveChatText; }
            set { SetProperty(ref _LiveChatText, value); }
        }

        /// <summary>
        /// Replaced as a whole on each fetch rather than edited in place, so bindings see a new
        /// collection through SetProperty. It is null when the group has no messages.
        /// </summary>
        public ObservableCollection<ChatModel> _MessagesList;
        public ObservableCollection<ChatModel> MessagesList
        {
            get { return _MessagesList; }
            set { SetProperty(ref _MessagesList, value); }
        }

        /// <summary>
        /// Preview of the last picked or captured photo. The bytes that are actually sent are kept
        /// separately in ImageByteCode.
        /// </summary>
        private ImageSource _SharePhoto;
        public ImageSource SharePhoto
        {
            get { return _SharePhoto; }
            set { SetProperty(ref _SharePhoto, value); }
        }

        /// <summary>
        /// These view-model flags share names with the per-message flags on ChatModel. GetMessages
        /// sets the flags on each message, not these.
        /// </summary>
        public bool _SameUser;
        public bool SameUser
        {
            get { return _SameUser; }
            set { SetProperty(ref _SameUser, value); }
        }

        public bool _DiffUser;
        public bool DiffUser
        {
            get { return _DiffUser; }
            set { SetProperty(ref _DiffUser, value); }
        }

        public bool _SameUserDoc;
        public bool SameUserDoc
        {
            get { return _SameUserDoc; }
            set { SetProperty(ref _SameUserDoc, value); }
        }

        public bool _DiffUserDoc;
        public bool DiffUserDoc
        {
            get { return _DiffUserDoc; }
            set { SetProperty(ref _DiffUserDoc, value); }
        }

        public bool _pdfvis;
        public bool pdfvis
        {
            get { return _pdfvis; }
            set { SetProperty(ref _pdfvis, value); }
        }

        public bool _wordvis;
        public bool wordvis
        {
            get { return _wordvis; }
            set { SetProperty(ref _wordvis, value); }
        }
        /// <summary>
        /// Controls whether the attachment popup is visible. The open and close commands toggle it.
        /// </summary>
        public bool _UploadDocsVis;
        public bool UploadDocsVis
        {
            get { return _UploadDocsVis; }
            set { SetProperty(ref _UploadDocsVis, value); }
        }
        public bool _excelvis;
        public bool excelvis
        {
            get { return _excelvis; }
            set { SetProperty(ref _excelvis, value); }
        }

        public void OpenPopUpCommandFunc()
        {
            UploadDocsVis = true;
        }
        public void closeSignUpNewUserPopupVisFunc()
        {
            UploadDocsVis = false;
        }

        /// <summary>
        /// Fetches the messages for Settings.StoreGroupID through a Refit client created on each
        /// call, then sets layout flags on each message. Errors of any kind are caught and only
        /// hide the loading dialog. If the request itself throws, MessagesList keeps its earlier
        /// value.
        /// </summary>
        public async void GetMessages()
        {
            try
            {
                List<ChatModel> newlist = new List<ChatModel>();
                var result = await RestService.For<IAPIServices>(BaseURl).GetMessages(Settings.StoreGroupID);
                // The raw result is shown first, then replaced by the flagged copy after the loop,
                // or by null when it is empty. A null result would make Count() throw, and the
                // catch below would absorb that.
                MessagesList = result;
                // An empty group sets MessagesList to null rather than to an empty collection.
                if (result.Count() == 0)
                {
                    MessagesList = null;

                    UserDialogs.Instance.HideLoading();
                }
                else
                {
                    // At most one branch applies to each message. A message is text when all four
                    // URLs are null, a photo when only PhotoUrl is set, and a document when
                    // exactly one of PDFUrl, ExcelURL or WordURL is set. A message counts as the
                    // user's own when its UserID equals Settings.UserID. A message with two URLs,
                    // say PhotoUrl and PDFUrl, matches no branch and keeps the flags it arrived
                    // with.
                    foreach (var item in result)
                    {
                        // Own text message: SameUser is the only flag left true, and all the other
                        // layout flags are cleared.
                        if (item.PDFUrl == null && item.PhotoUrl == null && item.ExcelURL == null && item.WordURL == null && item.UserID == Settings.UserID)
                        {
                            item.SameUser = true;
                            item.DiffUser = false;
                            item.SameUserPhoto = false;
                            item.DiffUserPhoto = false;

                            item.SameUserDoc = false;
                            item.DiffUserDoc = false;
                        }
                        else if (item.PDFUrl == null && item.PhotoUrl == null && item.ExcelURL == null && item.WordURL == null && item.UserID != Settings.UserID)
                        {
                            item.SameUser = false;
                            item.DiffUser = true;
                            item.SameUserPhoto = false;
                            item.DiffUserPhoto = false;

                            item.SameUserDoc = false;
                            item.DiffUserDoc = false;
                        }
                        else if (item.PDFUrl == null && item.ExcelURL == null && item.WordURL == null && item.PhotoUrl != null && item.UserID != Settings.UserID)
                        {
                            // The two photo branches differ only in which of DiffUserPhoto and
                            // SameUserPhoto is true.
                            item.SameUser = false;
                            item.DiffUser = false;
                            item.SameUserPhoto = false;
                            item.DiffUserPhoto = true;

                            item.SameUserDoc = false;
                            item.DiffUserDoc = false;
                        }
                        else if (item.PDFUrl == null && item.ExcelURL == null && item.WordURL == null && item.PhotoUrl != null && item.UserID == Settings.UserID)
                        {
                            item.SameUser = false;
                            item.DiffUser = false;
                            item.SameUserPhoto = true;
                            item.DiffUserPhoto = false;

                            item.SameUserDoc = false;
                            item.DiffUserDoc = false;
                        }
                        else if (item.PDFUrl != null && item.ExcelURL == null && item.WordURL == null && item.PhotoUrl == null && item.UserID != Settings.UserID)
                        {
                            // The document branches set only the side flag and one type flag. The
                            // remaining flags are not reset here and keep their deserialized
                            // values.
                            item.DiffUserDoc = true;
                            item.pdfvis = true;
                        }
                        else if (item.PDFUrl == null && item.ExcelURL != null && item.WordURL == null && item.PhotoUrl == null && item.UserID != Settings.UserID)
                        {
                            item.DiffUserDoc = true;
                            item.excelvis = true;
                        }
                        else if (item.PDFUrl == null && item.ExcelURL == null && item.WordURL != null && item.PhotoUrl == null && item.UserID != Settings.UserID)
                        {
                            item.DiffUserDoc = true;
                            item.wordvis = true;
                        }
                        else if (item.PDFUrl != null && item.ExcelURL == null && item.WordURL == null && item.PhotoUrl == null && item.UserID == Settings.UserID)
                        {
                            // Own documents mirror the branches above, using SameUserDoc in place
                            // of DiffUserDoc.
                            item.SameUserDoc = true;
                            item.pdfvis = true;
                        }
                        else if (item.PDFUrl == null && item.ExcelURL != null && item.WordURL == null && item.PhotoUrl == null && item.UserID == Settings.UserID)
                        {
                            item.SameUserDoc = true;
                            item.excelvis = true;
                        }
                        else if (item.PDFUrl == null && item.ExcelURL == null && item.WordURL != null && item.PhotoUrl == null && item.UserID == Settings.UserID)
                        {
                            item.SameUserDoc = true;
                            item.wordvis = true;
                        }
                        // Every message is kept, including those that matched no branch.
                        newlist.Add(item);
                    }
                    // A new ObservableCollection is built from newlist, replacing the raw result
                    // assigned above.
                    MessagesList = new ObservableCollection<ChatModel>(newlist);

                    UserDialogs.Instance.HideLoading();
                }
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
            }
        }

        public string _PDF;
        public string PDF
        {
            get { return _PDF; }
            set { SetProperty(ref _PDF, value); }
        }

        public string _DOC;
        public string DOC
        {
            get { return _DOC; }
            set { SetProperty(ref _DOC, value); }
        }

        public string _Excel;
        public string Excel
        {
            get { return _Excel; }
            set { SetProperty(ref _Excel, value); }
        }

        public string _PPT;
        public string PPT
        {
            get { return _PPT; }
            set { SetProperty(ref _PPT, value); }
        }
        /// <summary>
        /// The document URL is stored in Settings.StorePDFUrl and appended, encoded, to the online
        /// viewer address.
        /// </summary>
        public void OpenPDfCommandfunc(ChatModel model)
        {
            // All four open handlers share Settings.StorePDFUrl, so after any open it holds the
            // last document URL, whatever the document's type.
            Settings.StorePDFUrl = model.PDFUrl;
            // EscapeDataString percent-encodes characters such as ':', '/', '?' and '&', so the
            // whole document address stays a single query value. A null URL makes EscapeDataString
            // throw ArgumentNullException.
            Device.OpenUri(new Uri("https://drive.google.com/viewerng/viewer?embedded=true&url=" + Uri.EscapeDataString(Settings.StorePDFUrl)));
        }
        public void OpenDOCCommandFunc(ChatModel model)
        {
            // Word documents read WordURL but reuse the same settings key and viewer address.
            Settings.StorePDFUrl = model.WordURL;
            Device.OpenUri(new Uri("https://drive.google.com/viewerng/viewer?embedded=true&url=" + Uri.EscapeDataString(Settings.StorePDFUrl)));
        }
        public void OpenExcelCommandFunc(ChatModel model)
        {
            // Excel files read ExcelURL and follow the same steps.
            Settings.StorePDFUrl = model.ExcelURL;
            Device.OpenUri(new Uri("https://drive.google.com/viewerng/viewer?embedded=true&url=" + Uri.EscapeDataString(Settings.StorePDFUrl)));
        }
        /// <summary>
        /// PowerPoint files are uploaded through the PDF endpoint (GetPdfFile accepts "pptx"), so
        /// their link comes back in PDFUrl.
        /// </summary>
        public void OpenPptCommandFunc(ChatModel model)
        {
            Settings.StorePDFUrl = model.PDFUrl;
            Device.OpenUri(new Uri("https://drive.google.com/viewerng/viewer?embedded=true&url=" + Uri.EscapeDataString(Settings.StorePDFUrl)));
        }


        /// <summary>
        /// Photo bytes waiting to be sent. The gallery and camera handlers set them, and
        /// chatSendCommandFunc clears them only after the server returns a nonzero result.
        /// </summary>
        byte[] ImageByteCode;
        public async void pickAPhotoFromGalleryTappedCommandFunc()
        {
            MediaFile file;
            try
            {
                // On a device that cannot pick photos, the handler returns without any message,
                // unlike the camera path, which shows an alert.
                if (!CrossMedia.Current.IsPickPhotoSupported)
                {
                    return;
                }
                file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
                {
                    PhotoSize = PhotoSize.Medium,
                });
                // A null file means no photo came back from the picker, so nothing is sent.
                if (file == null)
                {
                    UserDialogs.Instance.HideLoading();
                    return;
                }
                // The lambda opens a new stream from the file each time the image source loads, so
                // the preview does not share the stream copied below.
                SharePhoto = ImageSource.FromStream(() =>
                {
                    return file.GetStream();
                });

                using (MemoryStream memory = new MemoryStream())
                {
                    // A second GetStream call reads the whole photo into memory. The bytes travel
                    // inside the JSON ChatModel, not as multipart content.
                    file.GetStream().CopyTo(memory);
                    ImageByteCode = memory.ToArray();
                }
                UploadDocsVis = false;
                // Not awaited: the send runs on its own and includes any text already typed in
                // LiveChatText, so the text and the photo go out as one message.
                chatSendCommandFunc();
            }
            catch (Exception)
            {
            }
        }

        public async void takeAPhotoFromCameraTappedCommandFunc()
        {
            MediaFile file;
            try
            {
                if (!CrossMedia.Current.IsCameraAvailable)
                {
                    // Unlike the gallery path, a missing camera shows an alert before returning.
                    UserDialogs.Instance.Alert("No Camera", ":( No camera avaialble.", "OK");
                    return;
                }
                // CompressionQuality uses the plugin's 0–100 scale, and PhotoSize.Medium asks the
                // plugin to shrink the stored image before its bytes are read.
                file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                {
                    CompressionQuality = 92,
                    PhotoSize = PhotoSize.Medium,
                });
                if (file == null)
                {
                    UserDialogs.Instance.HideLoading();
                    return;
                }
                // Preview and byte copy work the same way as in the gallery handler.
                SharePhoto = ImageSource.FromStream(() =>
                {
                    return file.GetStream();
                });

                using (MemoryStream memory = new MemoryStream())
                {
                    file.GetStream().CopyTo(memory);
                    ImageByteCode = memory.ToArray();
                }
                UploadDocsVis = false;
                // As with the gallery, the photo is sent together with any typed text.
                chatSendCommandFunc();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// These three handlers only await the matching GetXFile method. Each GetXFile already
        /// catches its own errors and shows a toast.
        /// </summary>
        public async void OnUploadPDFRecordTappedCommandfunc()
        {
            try
            {
                await GetPdfFile();
            }
            catch (Exception)
            {
            }
        }

        public async void OnUploadExcelTappedCommandfunc()
        {
            try
            {
                await GetExcelFile();
            }
            catch (Exception)
            {
            }
        }

        public async void OnUploadWordTappedCommandfunc()
        {
            try
            {
                await GetWordFile();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Holds the picker's file name from the latest pick. The upload methods use it as the
        /// multipart file name and as the FileName query value. It is set before the type check, so
        /// even a rejected pick changes it.
        /// </summary>
        public string _FileName;
        public string FileName
        {
            get { return _FileName; }
            set
            {
                _FileName = value;
                OnPropertyChanged();
            }
        }

        private void OnPropertyChanged()
        {
        }

        /// <summary>
        /// Set to the picker result when a file is accepted and to null when it is rejected. The
        /// upload methods test it for null before sending.
        /// </summary>
        private FileData filedata = new FileData();

        /// <summary>
        /// State left by the latest PDF or PowerPoint pick. UploadPdfMessage sends pdfBytes.
        /// </summary>
        private string pdfExtension;
        private string pdfFileName;
        byte[] pdfBytes;


        /// <summary>
        /// State left by the latest Excel pick. UploadExcelMessage sends excelBytes.
        /// </summary>
        private string excelExtension;
        private string excelFileName;
        byte[] excelBytes;

        /// <summary>
        /// State left by the latest Word pick. UploadWordMessage sends wordBytes.
        /// </summary>
        private string wordExtension;
        private string wordFileName;
        byte[] wordBytes;

        private async Task GetPdfFile()
        {
            try
            {
                // The loading dialog stays up through both the picker and the upload. If PickFile
                // returns null, reading result.FileName throws, and the catch shows the error
                // toast.
                UserDialogs.Instance.ShowLoading();
                var result = await CrossFilePicker.Current.PickFile();
                FileName = result.FileName;
                var fullpath = result.FilePath;
                pdfFileName = Path.GetFileName(fullpath);
                string extenstion = Path.GetExtension(fullpath);

                // The type test looks at the last four characters of the picker's file name.
                // "report.pdf" gives ".pdf" and "deck.pptx" gives "pptx", and both are accepted.
                // "scan.PDF" gives ".PDF" and is rejected, because == compares case by case. A
                // name shorter than four characters makes Substring throw, which leads to the
                // catch's toast.
                pdfExtension = (FileName.Substring(FileName.Length - 4, 4));

                if (pdfExtension == ".pdf" || pdfExtension == "pptx")
                {
                    filedata = result;
                    // DataArray holds the picked file's bytes. They are kept in pdfBytes for
                    // UploadPdfMessage, which reads them together with FileName.
                    pdfBytes = filedata.DataArray;
                    // Awaited, so the popup is closed only after the upload has ended, whether it
                    // succeeded or failed.
                    await UploadPdfMessage();
                    UploadDocsVis = false;
                }
                else
                {
                    // A rejected type closes the popup and clears filedata, and no upload is
                    // attempted.
                    UploadDocsVis = false;
                    filedata = null;
                    UserDialogs.Instance.HideLoading();
                }

                // Runs after both branches, so the dialog is hidden whichever branch was taken.
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.Toast("Oops!Something went wrong. Try again or write to us at team@example.com");
                UserDialogs.Instance.HideLoading();
            }
        }

        /// <summary>
        /// Excel upload. Same flow as GetPdfFile: "xlsx" or ".xls" is accepted, using the same
        /// four-character test.
        /// </summary>
        private async Task GetExcelFile()
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                var result = await CrossFilePicker.Current.PickFile();
                FileName = result.FileName;
                var fullpath = result.FilePath;
                excelFileName = Path.GetFileName(fullpath);
                string extenstion = Path.GetExtension(fullpath);

                // "budget.xlsx" gives "xlsx" and "old.xls" gives ".xls", so both pass.
                // "budget.XLSX" is rejected.
                excelExtension = (FileName.Substring(FileName.Length - 4, 4));

                if (excelExtension == "xlsx" || excelExtension == ".xls")
                {
                    filedata = result;
                    // excelBytes is what UploadExcelMessage sends, under the name held in
                    // FileName.
                    excelBytes = filedata.DataArray;
                    await UploadExcelMessage();
                    UploadDocsVis = false;
                }
                else
                {
                    UploadDocsVis = false;
                    filedata = null;
                    UserDialogs.Instance.HideLoading();
                }

                UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.Toast("Oops!Something went wrong. Try again or write to us at team@example.com");
                UserDialogs.Instance.HideLoading();
            }
        }

        /// <summary>
        /// Word upload. Same flow as GetPdfFile: "docx" or ".doc" is accepted, using the same
        /// four-character test.
        /// </summary>
        private async Task GetWordFile()
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                var result = await CrossFilePicker.Current.PickFile();
                FileName = result.FileName;
                var fullpath = result.FilePath;
                wordFileName = Path.GetFileName(fullpath);
                string extenstion = Path.GetExtension(fullpath);

                // "letter.docx" gives "docx" and "memo.doc" gives ".doc", so both pass.
                // "letter.DOCX" is rejected.
                wordExtension = (FileName.Substring(FileName.Length - 4, 4));

                if (wordExtension == "docx" || wordExtension == ".doc")
                {
                    filedata = result;
                    // wordBytes is what UploadWordMessage sends, under the name held in FileName.
                    wordBytes = filedata.DataArray;
                    await UploadWordMessage();
                    UploadDocsVis = false;
                }
                else
                {
                    UploadDocsVis = false;
                    filedata = null;
                    UserDialogs.Instance.HideLoading();
                }

                UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.Toast("Oops!Something went wrong. Try again or write to us at team@example.com");
                UserDialogs.Instance.HideLoading();
            }
        }

        /// <summary>
        /// Posts the PDF or PowerPoint bytes as multipart field "file". This runs only after
        /// GetPdfFile has set filedata and pdfBytes.
        /// </summary>
        private async Task UploadPdfMessage()
        {
            var multiContentPost = new MultipartFormDataContent();

            try
            {
                // This reports a wrong file type. GetPdfFile clears filedata only on the reject path,
                // which does not call this method.
                if (filedata == null)
                {
                    UploadDocsVis = false;
                    UserDialogs.Instance.Alert("Upload .pdf/.pptx Formated Files");
                    UserDialogs.Instance.HideLoading();
                    return;
                }

                // The dialog is shown again here, even though GetPdfFile already showed it before
                // picking.
                UserDialogs.Instance.ShowLoading();
                // pdfBytes is wrapped in a MemoryStream so that StreamContent can read it as the
                // single file part.
                var stream = new MemoryStream(pdfBytes);
                var streamContent = new StreamContent(stream);
                // Both the part name and the file name are wrapped in literal quotes.
                multiContentPost.Add(streamContent, "\"file\"", "\"" + FileName + "\"");

                // The query string is concatenated without encoding. GroupID and UserID go through
                // ToString.
                var PostURL = BaseURl + "/MobileUser/InsertMessages_PDFRecords?GroupID="
           + Settings.StoreGroupID.ToString()
           + "&UserID=" + Settings.UserID.ToString()
           + "&FileName=" + FileName;

                // A new HttpClient is created for each upload, and the multipart body is posted to
                // the address built above.
                var httpClient = new HttpClient();
                var response = await httpClient.PostAsync(PostURL, multiContentPost);

                // Only the status code is checked. On success the list is refreshed at once
                // through GetMessages, which is not awaited, so HideLoading runs before the new
                // list arrives.
                if (response.IsSuccessStatusCode)
                {
                    UploadDocsVis = false;
                    GetMessages();
                    UserDialogs.Instance.HideLoading();
                }
                else
                {
                    // A non-success status closes the popup and shows the same toast that an
                    // exception does.
                    UploadDocsVis = false;
                    UserDialogs.Instance.Toast("Oops!Something went wrong. Try again or write to us at team@example.com");
                    UserDialogs.Instance.HideLoading();
                }
            }
            catch (Exception Ex)
            {
                UserDialogs.Instance.Toast("Oops!Something went wrong. Try again or write to us at team@example.com");
                UserDialogs.Instance.HideLoading();
            }
        }

        /// <summary>
        /// Excel variant of UploadPdfMessage. It uses excelBytes and
        /// posts to the Excel endpoint.
        /// </summary>
        private async Task UploadExcelMessage()
        {
            var multiContentPost = new MultipartFormDataContent();

            try
            {
                if (filedata == null)
                {
                    UploadDocsVis = false;
                    UserDialogs.Instance.Alert("Upload .xlsx/.xls Formated Files");
                    UserDialogs.Instance.HideLoading();
                    return;
                }

                UserDialogs.Instance.ShowLoading();
                // excelBytes was set by GetExcelFile just before this call.
                var stream = new MemoryStream(excelBytes);
                var streamContent = new StreamContent(stream);
                multiContentPost.Add(streamContent, "\"file\"", "\"" + FileName + "\"");

                new BaseURL();

                // Only the path differs from the PDF upload. GroupID, UserID and FileName are
                // appended in the same order.
                var PostURL = BaseURl + "/MobileUser/InsertMessages_ExcelFiles?GroupID="
           + Settings.StoreGroupID.ToString()
           + "&UserID=" + Settings.UserID.ToString()
           + "&FileName=" + FileName;

                var httpClient = new HttpClient();
                var response = await httpClient.PostAsync(PostURL, multiContentPost);

                // Success and failure are handled exactly as in UploadPdfMessage.
                if (response.IsSuccessStatusCode)
                {
                    UploadDocsVis = false;
                    GetMessages();
                    UserDialogs.Instance.HideLoading();
                }
                else
                {
                    UploadDocsVis = false;
                    UserDialogs.Instance.Toast("Oops!Something went wrong. Try again or write to us at team@example.com");
                    UserDialogs.Instance.HideLoading();
                }
            }
            catch (Exception Ex)
            {
                UserDialogs.Instance.Toast("Oops!Something went wrong. Try again or write to us at team@example.com");
                UserDialogs.Instance.HideLoading();
            }
        }

        /// <summary>
        /// Word variant of UploadPdfMessage. It uses wordBytes and
        /// posts to the Word document endpoint.
        /// </summary>
        private async Task UploadWordMessage()
        {
            var multiContentPost = new MultipartFormDataContent();

            try
            {
                if (filedata == null)
                {
                    UploadDocsVis = false;
                    UserDialogs.Instance.Alert("Upload .docx Formated Files");
                    UserDialogs.Instance.HideLoading();
                    return;
                }

                UserDialogs.Instance.ShowLoading();
                // wordBytes was set by GetWordFile just before this call.
                var stream = new MemoryStream(wordBytes);
                var streamContent = new StreamContent(stream);
                multiContentPost.Add(streamContent, "\"file\"", "\"" + FileName + "\"");

                new BaseURL();

                // Only the path differs from the PDF upload. The three query values are the same.
                var PostURL = BaseURl + "/MobileUser/InsertMessages_WordDocument?GroupID="
           + Settings.StoreGroupID.ToString()
           + "&UserID=" + Settings.UserID.ToString()
           + "&FileName=" + FileName;

                var httpClient = new HttpClient();
                var response = await httpClient.PostAsync(PostURL, multiContentPost);

                // Success and failure are handled exactly as in UploadPdfMessage.
                if (response.IsSuccessStatusCode)
                {
                    UploadDocsVis = false;
                    GetMessages();
                    UserDialogs.Instance.HideLoading();
                }
                else
                {
                    UploadDocsVis = false;
                    UserDialogs.Instance.Toast("Oops!Something went wrong. Try again or write to us at team@example.com");
                    UserDialogs.Instance.HideLoading();
                }
            }
            catch (Exception Ex)
            {
                UserDialogs.Instance.Toast("Oops!Something went wrong. Try again or write to us at team@example.com");
                UserDialogs.Instance.HideLoading();
            }
        }



        /// <summary>
        /// Sends one chat message as a JSON ChatModel through the Refit InsertMessages_Table call.
        /// The send command calls it, and so do the photo handlers, so the body may carry text, a
        /// photo or both.
        /// </summary>
        public async void chatSendCommandFunc()
        {

            try
            {
                var time = DateTime.Now.ToString("yyyyMMddHHmmss");
                // FileName is the group name followed by a 14-digit yyyyMMddHHmmss timestamp, so
                // group "Team" gives "Team" plus 14 digits. Two sends in the same second get the
                // same name.
                var body = new ChatModel
                {
                    UserID = Settings.UserID,
                    GroupID = Settings.StoreGroupID,
                    Messages = LiveChatText,
                    ImageByteCode = ImageByteCode == null ? null : ImageByteCode,
                    FileName = Settings.StoreGroupName + DateTime.Now.ToString("yyyyMMddHHmmss"),
                };

                // Nothing is sent when both the text and the photo are null. An empty or
                // whitespace string is not null, so it still goes out.
                if (body.Messages != null || body.ImageByteCode != null)
                {

                    // A Refit client is built for BaseURl on every send, as GetMessages does.
                    var result = await RestService.For<IAPIServices>(BaseURl).InsertMessages_Table(body);

                    // A zero result counts as not saved, so the text and the photo stay in place
                    // and the user can send again.
                    if (result == 0)
                    {
                        UserDialogs.Instance.HideLoading();
                        return;
                    }
                    else
                    {
                        // Clearing LiveChatText empties the entry through its binding. Clearing
                        // ImageByteCode keeps the photo from going out again with the next text
                        // message.
                        LiveChatText = null;
                        ImageByteCode = null;
                        GetMessages();
                        UserDialogs.Instance.HideLoading();

                    }

                }
            }
            catch (UnauthorizedAccessException ex)
            {
                // The catches are tried in order: UnauthorizedAccessException first, then the
                // network failures picked out by the filter below, then Refit's ApiException for a
                // non-success response. Exceptions of other types are not caught here.
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.Alert("Error while saving data, Please contact us at helpdesk@example.com");
            }
            catch (Exception ex) when (ex is System.Net.WebException || ex is HttpRequestException || ex is ApiRequestException)
            {
                // The filter puts WebException, HttpRequestException and ApiRequestException under
                // one connectivity alert.
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.Alert("Not able to save due to poor or no internet. Please kindly check your internet connection and try again");
            }
            catch (ApiException ex)
            {
                // A server error reply gets the same alert as the UnauthorizedAccessException
                // case.
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.Alert("Error while saving data, Please contact us at helpdesk@example.com");
            }
        }
    }
}
