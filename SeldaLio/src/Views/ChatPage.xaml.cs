/*
 * Runs a group chat popup. It loads the group's messages through a Refit client and tags each
 * message with flags that say whose it is and whether it holds text, a photo or a document. It
 * then shows them in MessagesList, whose bubbles from CreateMessageCell bind to those flags, and a
 * 15-second timer repeats the load while the popup is showing. Text and photos go out through
 * chatSendCommandFunc as a ChatModel. PDF, Excel and Word files are picked, checked by the last
 * four characters of their name, and posted as multipart form data to an address chosen from the
 * stored company code. Fields carry picked data from the picking step to the send step, and each
 * successful send or upload reloads the list through GetMessages.
 */
using Acr.UserDialogs;
using SeldaLio.Helpers;
using SeldaLio.Models;
using SeldaLio.Services;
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
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SeldaLio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChatPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Base address for the Refit calls that read and insert chat rows; the file uploads build
        /// their address from Settings.StoreInsertURLText instead.
        /// </summary>
        string BaseURl = BaseURL.BaseAPIURL;
        #region upload docs
        /// <summary>
        /// Photo bytes from the gallery or camera; chatSendCommandFunc sends them and sets this
        /// back to null after a nonzero reply, so a later text message does not carry the same
        /// photo.
        /// </summary>
        byte[] ImageByteCode;
        public string _FileName;
        /// <summary>
        /// Each document type has its own extension, name and bytes; the Get method for that type
        /// fills them and its upload method reads the bytes, e.g. GetPdfFile sets pdfBytes for
        /// UploadPdfMessage.
        /// </summary>
        string pdfExtension;
        string pdfFileName;
        byte[] pdfBytes;
        string excelExtension;
        string excelFileName;
        byte[] excelBytes;
        string wordExtension;
        string wordFileName;
        byte[] wordBytes;
        /// <summary>
        /// The last accepted pick; it is set to null when a pick fails the extension check, and
        /// each upload method stops with a format alert when it finds null here.
        /// </summary>
        FileData filedata = new FileData();
        #endregion
        public ChatPage()
        {
            InitializeComponent();
            GroupName.Text = SeldaLio.Helpers.Settings.StoreGroupName;
            GroupPhoto.Source = SeldaLio.Helpers.Settings.StorePhotoUrl;
            // Loads once right away so the list does not stay empty until the first tick 15
            // seconds later.
            GetMessages();
            // The timer keeps firing for as long as PollMessages returns true.
            Device.StartTimer(TimeSpan.FromSeconds(15), PollMessages);
            // The upload choice panel starts hidden; OpenPopUpCommand shows it, and each picking
            // path hides it again.
            UploadDocsVis.IsVisible = false;
            // Unsubscribing first keeps a repeated subscription for this instance from running the
            // clear handler twice on one "clearText" message.
            MessagingCenter.Unsubscribe<ChatPage>(this, "clearText");
            MessagingCenter.Subscribe<ChatPage>(this, "clearText", (sender) =>
            {
                // Any "clearText" message sent with a ChatPage sender empties the text box.
                LiveChatText.Text = string.Empty;
            });
        }
        // The 15-second poll stops once the popup is closed and starts again when it shows again.
        bool shown = true, polling = true;

        /// <summary>
        /// Copies shown into polling on each tick: after OnDisappearing, the next tick sets polling
        /// false, skips the load and returns false, which ends this timer. For example, if the
        /// popup is hidden 5 seconds after a tick, the tick 10 seconds later stops the timer.
        /// </summary>
        bool PollMessages()
        {
            polling = shown;
            if (polling)
                GetMessages();
            return polling;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            shown = true;
            // If the popup comes back before that tick, polling is still true and the first timer
            // is still live, so no second timer starts; only after a timer has stopped does this
            // start a new one, with an immediate load.
            if (!polling)
            {
                polling = true;
                GetMessages();
                Device.StartTimer(TimeSpan.FromSeconds(15), PollMessages);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            shown = false;
        }

        public void ClosePopup(object sender, EventArgs e)
        {
            // The returned task is not awaited; closing fires OnDisappearing, which stops polling
            // at the next tick.
            Navigation.PopPopupAsync();
        }
        public void OpenPopUpCommand(object sender, EventArgs e)
        {
            UploadDocsVis.IsVisible = true;

        }
        /// <summary>
        /// Declared async void, so callers such as the timer and the upload methods go on without
        /// waiting for the list; every exit path hides the loading dialog that a caller may have
        /// shown.
        /// </summary>
        public async void GetMessages()
        {
            try
            {
                var newlist = new List<ChatModel>();

                // A new Refit client is built on each call from the interface and the base
                // address, and it fetches the rows for the stored group ID.
                ObservableCollection<ChatModel> Items = await RestService.For<IAPIServices>(BaseURl).GetMessages(Settings.StoreGroupID);
                if (Items.Count() == 0)
                {
                    // With no messages the list is cleared instead of keeping the rows from the
                    // previous load.
                    MessagesList.ItemsSource = null;
                    UserDialogs.Instance.HideLoading();
                    return;
                }
                // Each branch picks one bubble from which of the four URLs are set and whether
                // UserID equals Settings.UserID; e.g. a row from another user with only PhotoUrl
                // set gets DiffUserPhoto true. A row with more than one URL set matches no branch
                // and keeps the flags it arrived with.
                foreach (var item in Items)
                {
                    if (item.PDFUrl == null
                       && item.PhotoUrl == null
                       && item.ExcelURL == null
                       && item.WordURL == null
                        //Samemessages
                        && item.UserID == Settings.UserID)
                    {


                        // Plain text from the signed-in user: only SameUser stays true, so the
                        // gray right-side text bubble is the one shown.
                        item.SameUser = true;
                        item.DiffUser = false;

                        item.SameUserPhoto = false;
                        item.DiffUserPhoto = false;

                        item.SameUserDoc = false;

                        item.DiffUserDoc = false;

                    }
                    else if (item.PDFUrl == null
                     && item.PhotoUrl == null
                     && item.ExcelURL == null
                       && item.WordURL == null
                        //Diffmessages
                        && item.UserID != Settings.UserID)
                    {


                        // Plain text from another user: only DiffUser stays true, so the sky-blue
                        // left-side bubble is the one shown.
                        item.SameUser = false;
                        item.DiffUser = true;
                        item.SameUserPhoto = false;
                        item.DiffUserPhoto = false;

                        item.SameUserDoc = false;
                        item.DiffUserDoc = false;

                    }
                    else if (item.PDFUrl == null
                        && item.ExcelURL == null
                       && item.WordURL == null
                     && item.PhotoUrl != null
                        //Diffmessages
                        && item.UserID != Settings.UserID)
                    {

                        item.SameUser = false;
                        item.DiffUser = false;
                        item.SameUserPhoto = false;
                        // A photo from another user shows the left-side photo bubble.
                        item.DiffUserPhoto = true;

                        item.SameUserDoc = false;
                        item.DiffUserDoc = false;

                    }
                    else if (item.PDFUrl == null
                       && item.ExcelURL == null
                       && item.WordURL == null
                     && item.PhotoUrl != null
                        //Samemessages
                        && item.UserID == Settings.UserID)
                    {


                        item.SameUser = false;
                        item.DiffUser = false;
                        // A photo from the signed-in user shows the right-side photo bubble.
                        item.SameUserPhoto = true;
                        item.DiffUserPhoto = false;

                        item.SameUserDoc = false;
                        item.DiffUserDoc = false;
                    }

                    else if (item.PDFUrl != null
                    && item.ExcelURL == null
                     && item.WordURL == null
                     && item.PhotoUrl == null
                        //Diffmessages
                        && item.UserID != Settings.UserID)
                    {
                        // Document rows set only the side flag and the icon flag for their type,
                        // e.g. a PDF from another user turns on DiffUserDoc and pdfvis; all other
                        // flags are left as received.
                        item.DiffUserDoc = true;
                        item.pdfvis = true;
                    }
                    else if (item.PDFUrl == null
                   && item.ExcelURL != null
                   && item.WordURL == null
                    && item.PhotoUrl == null
                       //Diffmessages
                       && item.UserID != Settings.UserID)
                    {
                        item.DiffUserDoc = true;
                        item.excelvis = true;
                    }
                    else if (item.PDFUrl == null
                 && item.ExcelURL == null
                    && item.WordURL != null
                    && item.PhotoUrl == null
                        //Diffmessages
                        && item.UserID != Settings.UserID)
                    {
                        item.DiffUserDoc = true;
                        item.wordvis = true;
                    }
                    else if (item.PDFUrl != null
                  && item.ExcelURL == null
                  && item.WordURL == null
                  && item.PhotoUrl == null
                      //Samemessages
                      && item.UserID == Settings.UserID)

                    {
                        item.SameUserDoc = true;
                        item.pdfvis = true;
                    }
                    else if (item.PDFUrl == null
                  && item.ExcelURL != null
                  && item.WordURL == null
                  && item.PhotoUrl == null
                      //Samemessages
                      && item.UserID == Settings.UserID)

                    {
                        item.SameUserDoc = true;
                        item.excelvis = true;
                    }
                    else if (item.PDFUrl == null
                      && item.ExcelURL == null
                      && item.WordURL != null
                      && item.PhotoUrl == null
                          //Samemessages
                          && item.UserID == Settings.UserID)

                    {
                        item.SameUserDoc = true;
                        item.wordvis = true;
                    }

                    newlist.Add(item);
                }

                // A fresh collection replaces the source each time, so the whole list is rebuilt
                // on every poll.
                MessagesList.ItemsSource = new ObservableCollection<ChatModel>(newlist);
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception)
            {
                // Any failure in the fetch or the tagging leaves the list as it was and only hides
                // the loading dialog.
                UserDialogs.Instance.HideLoading();
            }
        }


        /// <summary>
        /// Picks a gallery photo at medium size and sends it at once with whatever text is in the
        /// box; it does nothing when picking is not supported.
        /// </summary>
        public async void pickAPhotoFromGalleryTappedCommandFunc()
        {
            try
            {
                if (!CrossMedia.Current.IsPickPhotoSupported)
                {
                    return;
                }
                var file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
                {
                    PhotoSize = Plugin.Media.Abstractions.PhotoSize.Medium
                });
                // A null file means no photo came back from the picker, so nothing is sent.
                if (file == null)
                {
                    UserDialogs.Instance.HideLoading();
                    return;
                }
                // FromStream calls this factory whenever the image loads, reopening the media file
                // each time instead of reading the byte copy below.
                SharePhoto = ImageSource.FromStream(() =>
                {
                    return file.GetStream();
                });
                // The bytes are copied out now because chatSendCommandFunc reads ImageByteCode,
                // not the file.
                using (var memoryStream = new MemoryStream())
                {
                    using (var stream = file.GetStream())
                        stream.CopyTo(memoryStream);
                    ImageByteCode = memoryStream.ToArray();
                }
                UploadDocsVis.IsVisible = false;
                // Not awaited: the send runs until its first await, and the rest finishes after
                // this method returns.
                chatSendCommandFunc();

            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Same flow as the gallery path, but from the camera with JPEG quality 92 and medium size;
        /// without a camera it alerts and returns.
        /// </summary>
        public async void takeAPhotoFromCameraTappedCommandFunc()
        {
            try
            {
                if (!CrossMedia.Current.IsCameraAvailable)
                {
                    UserDialogs.Instance.Alert("No Camera", ":( No camera avaialble.", "OK");
                    return;
                }
                var file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                {
                    CompressionQuality = 92,
                    PhotoSize = Plugin.Media.Abstractions.PhotoSize.Medium

                });

                if (file == null)
                {
                    UserDialogs.Instance.HideLoading();
                    return;
                }
                SharePhoto = ImageSource.FromStream(() =>
                {
                    return file.GetStream();
                });
                using (var memoryStream = new MemoryStream())
                {
                    using (var stream = file.GetStream())
                        stream.CopyTo(memoryStream);
                    ImageByteCode = memoryStream.ToArray();
                }

                UploadDocsVis.IsVisible = false;
                chatSendCommandFunc();
            }
            catch (Exception)
            {
            }

        }
        /// <summary>
        /// Thin wrappers: each Get method catches its own errors, so these try blocks only add a
        /// second guard.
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
        /// Name of the picked document; it is reused as the multipart file name and as the FileName
        /// query value of the upload, so it must be set before the upload runs. The setter raises a
        /// property change so bindings on the page can refresh.
        /// </summary>
        public string FileName
        {
            get { return _FileName; }
            set
            {
                _FileName = value;
                OnPropertyChanged(null);
            }
        }
        /// <summary>
        /// Shows loading, lets the user pick any file, and uploads it only when the last four
        /// characters of its name are ".pdf" or "pptx".
        /// </summary>
        async Task GetPdfFile()
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                var filedata = await Plugin.FilePicker.CrossFilePicker.Current.PickFile();
                FileName = filedata.FileName;
                var filePath = filedata.FilePath;
                // pdfFileName and extension come from the path, but the check below uses the
                // picked FileName.
                pdfFileName = Path.GetFileName(filePath);
                string extension = Path.GetExtension(filePath);
                // Takes the last four characters, e.g. "report.pdf" gives ".pdf". The compare is
                // case-sensitive, so "REPORT.PDF" gives ".PDF" and is turned away. A name shorter
                // than four characters makes Substring throw, which lands in the catch and shows
                // the toast, and a null result from PickFile throws the same way on the line
                // above.
                pdfExtension = FileName.Substring(FileName.Length - 4, 4);

                if (pdfExtension == ".pdf" || pdfExtension == "pptx")
                {
                    // Both the field and the bytes must be set before UploadPdfMessage, which
                    // reads them.
                    this.filedata = filedata;
                    pdfBytes = this.filedata.DataArray;
                    await UploadPdfMessage();
                    UploadDocsVis.IsVisible = false;
                }
                else
                {
                    UploadDocsVis.IsVisible = false;
                    // Clearing the field makes a later upload call stop with its format alert
                    // instead of sending an older file.
                    this.filedata = null;
                    UserDialogs.Instance.HideLoading();
                }

                // Runs on both paths, so loading is hidden even when the upload has already hidden
                // it.
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception)
            {
                // Covers failures while picking or checking; the upload method reports its own
                // errors with the same toast.
                UserDialogs.Instance.Toast("Oops!Something went wrong. Try again or write to us at support@helpdesk.example");
                UserDialogs.Instance.HideLoading();
            }
        }
        async Task GetExcelFile()
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                var filedata = await Plugin.FilePicker.CrossFilePicker.Current.PickFile();
                FileName = filedata.FileName;
                var filePath = filedata.FilePath;
                excelFileName = Path.GetFileName(filePath);
                string extension = Path.GetExtension(filePath);
                excelExtension = FileName.Substring(FileName.Length - 4, 4);

                // Accepts names ending in "xlsx" or ".xls", e.g. "budget.xls" gives ".xls";
                // otherwise it follows the same flow and edge cases as GetPdfFile.
                if (excelExtension == "xlsx" || excelExtension == ".xls")
                {
                    this.filedata = filedata;
                    excelBytes = this.filedata.DataArray;
                    await UploadExcelMessage();
                    UploadDocsVis.IsVisible = false;
                }
                else
                {
                    UploadDocsVis.IsVisible = false;
                    this.filedata = null;
                    UserDialogs.Instance.HideLoading();
                }

                UserDialogs.Instance.HideLoading();
            }
            catch (Exception)
            {
                UserDialogs.Instance.Toast("Oops!Something went wrong. Try again or write to us at support@helpdesk.example");
                UserDialogs.Instance.HideLoading();
            }
        }
        async Task GetWordFile()
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                var filedata = await Plugin.FilePicker.CrossFilePicker.Current.PickFile();
                FileName = filedata.FileName;
                var filePath = filedata.FilePath;
                wordFileName = Path.GetFileName(filePath);
                string extension = Path.GetExtension(filePath);
                wordExtension = FileName.Substring(FileName.Length - 4, 4);

                // Accepts names ending in "docx" or ".doc", e.g. "notes.docx" gives "docx";
                // otherwise it follows the same flow as GetPdfFile.
                if (wordExtension == "docx" || wordExtension == ".doc")
                {
                    this.filedata = filedata;
                    wordBytes = this.filedata.DataArray;
                    await UploadWordMessage();
                    UploadDocsVis.IsVisible = false;
                }
                else
                {
                    UploadDocsVis.IsVisible = false;
                    this.filedata = null;
                    UserDialogs.Instance.HideLoading();
                }

                UserDialogs.Instance.HideLoading();
            }
            catch (Exception)
            {
                UserDialogs.Instance.Toast("Oops!Something went wrong. Try again or write to us at support@helpdesk.example");
                UserDialogs.Instance.HideLoading();
            }
        }
        /// <summary>
        /// Preview of the last picked photo, set by both photo paths.
        /// </summary>
        public ImageSource SharePhoto
        {
            get;
            private set;
        }

        /// <summary>
        /// Posts pdfBytes as a multipart form to the PDF insert endpoint, passing group, user and
        /// file name in the query string; on success it hides the panel and reloads the list.
        /// </summary>
        async Task UploadPdfMessage()
        {
            using MultipartFormDataContent form = new MultipartFormDataContent();

            try
            {
                if (filedata == null)
                {
                    UploadDocsVis.IsVisible = false;
                    UserDialogs.Instance.Alert("Upload .pdf/.pptx Formated Files");
                    UserDialogs.Instance.HideLoading();
                    return;
                }

                // Chooses the insert base address from the stored company code and saves it back
                // to Settings; any other code keeps the address already stored there.
                if (Settings.StoreCompanyText == "1001") { Settings.StoreInsertURLText = "https://203.0.113.10/ClientFmsApi"; }
                else if (Settings.StoreCompanyText == "1002") { Settings.StoreInsertURLText = "    https://203.0.113.20/ClientDocsApi"; }
                else if (Settings.StoreCompanyText == "9999") { Settings.StoreInsertURLText = "https://203.0.113.10/ClientTestApi"; }

                UserDialogs.Instance.ShowLoading();
                var stream = new MemoryStream(pdfBytes);
                var streamContent = new StreamContent(stream);
                // The part name and the file name are wrapped in literal double quotes inside the
                // form-data header.
                form.Add(streamContent, "\"file\"", "\"" + FileName + "\"");


                var baseUrl = new BaseURL();
                // The address is the stored insert base plus the endpoint path, with GroupID,
                // UserID and FileName added as query values.
                var uri = Settings.StoreInsertURLText + "/MobileUser/InsertMessages_PDFRecords?" + "GroupID="
                    + Settings.StoreGroupID.ToString() + "&UserID="
                + Settings.UserID.ToString() + "&FileName=" + FileName;
                // A new HttpClient is made for each upload and disposed, together with the
                // response, when the method ends.
                using var client = new HttpClient();
                using var response = await client.PostAsync(uri, form);
                // Only a success status reloads the list; any other status gets the toast, and a
                // thrown error gets the same toast from the catch.
                if (response.IsSuccessStatusCode)

                {

                    UploadDocsVis.IsVisible = false;
                    GetMessages();
                    UserDialogs.Instance.HideLoading();
                }
                else
                {
                    UploadDocsVis.IsVisible = false;
                    UserDialogs.Instance.Toast("Oops!Something went wrong. Try again or write to us at support@helpdesk.example");
                    UserDialogs.Instance.HideLoading();
                }

            }
            catch (Exception exception)
            {

                UserDialogs.Instance.Toast("Oops!Something went wrong. Try again or write to us at support@helpdesk.example");
                UserDialogs.Instance.HideLoading();
            }
        }
        /// <summary>
        /// Same as UploadPdfMessage, but sends excelBytes to the Excel insert endpoint.
        /// </summary>
        async Task UploadExcelMessage()
        {
            using MultipartFormDataContent form = new MultipartFormDataContent();

            try
            {
                if (filedata == null)
                {
                    UploadDocsVis.IsVisible = false;
                    UserDialogs.Instance.Alert("Upload .xlsx/.xls Formated Files");
                    UserDialogs.Instance.HideLoading();
                    return;
                }

                if (Settings.StoreCompanyText == "1001") { Settings.StoreInsertURLText = "https://203.0.113.10/ClientFmsApi"; }
                else if (Settings.StoreCompanyText == "1002") { Settings.StoreInsertURLText = "    https://203.0.113.20/ClientDocsApi"; }
                else if (Settings.StoreCompanyText == "9999") { Settings.StoreInsertURLText = "https://203.0.113.10/ClientTestApi"; }

                UserDialogs.Instance.ShowLoading();

                var stream = new MemoryStream(excelBytes);
                var streamContent = new StreamContent(stream);
                form.Add(streamContent, "\"file\"", "\"" + FileName + "\"");


                var baseUrl = new BaseURL();
                var uri = Settings.StoreInsertURLText + "/MobileUser/InsertMessages_ExcelFiles?" + "GroupID="
                    + Settings.StoreGroupID.ToString() + "&UserID="
                + Settings.UserID.ToString() + "&FileName=" + FileName;

                using var client = new HttpClient();
                using var response = await client.PostAsync(uri, form);
                if (response.IsSuccessStatusCode)
                {
                    UploadDocsVis.IsVisible = false;
                    GetMessages();
                    UserDialogs.Instance.HideLoading();
                }
                else
                {
                    UploadDocsVis.IsVisible = false;
                    UserDialogs.Instance.Toast("Oops!Something went wrong. Try again or write to us at support@helpdesk.example");
                    UserDialogs.Instance.HideLoading();
                }

            }
            catch (Exception exception)
            {
                UserDialogs.Instance.Toast("Oops!Something went wrong. Try again or write to us at support@helpdesk.example");
                UserDialogs.Instance.HideLoading();
            }
        }
        /// <summary>
        /// Same as UploadPdfMessage, but sends wordBytes to the Word document endpoint.
        /// </summary>
        async Task UploadWordMessage()
        {
            using MultipartFormDataContent form = new MultipartFormDataContent();

            try
            {
                if (filedata == null)
                {
                    UploadDocsVis.IsVisible = false;
                    UserDialogs.Instance.Alert("Upload .docx Formated Files");
                    UserDialogs.Instance.HideLoading();
                    return;
                }

                if (Settings.StoreCompanyText == "1001") { Settings.StoreInsertURLText = "https://203.0.113.10/ClientFmsApi"; }
                else if (Settings.StoreCompanyText == "1002") { Settings.StoreInsertURLText = "    https://203.0.113.20/ClientDocsApi"; }
                else if (Settings.StoreCompanyText == "9999") { Settings.StoreInsertURLText = "https://203.0.113.10/ClientTestApi"; }

                UserDialogs.Instance.ShowLoading();

                var stream = new MemoryStream(wordBytes);
                var streamContent = new StreamContent(stream);
                form.Add(streamContent, "\"file\"", "\"" + FileName + "\"");


                var baseUrl = new BaseURL();
                var uri = Settings.StoreInsertURLText + "/MobileUser/InsertMessages_WordDocument?" + "GroupID="
                    + Settings.StoreGroupID.ToString() + "&UserID="
                + Settings.UserID.ToString() + "&FileName=" + FileName;
                using var client = new HttpClient();
                using var response = await client.PostAsync(uri, form);
                if (response.IsSuccessStatusCode)
                {
                    UploadDocsVis.IsVisible = false;
                    GetMessages();
                    UserDialogs.Instance.HideLoading();
                }
                else
                {
                    UploadDocsVis.IsVisible = false;
                    UserDialogs.Instance.Toast("Oops!Something went wrong. Try again or write to us at support@helpdesk.example");
                    UserDialogs.Instance.HideLoading();
                }

            }
            catch (Exception exception)
            {
                UserDialogs.Instance.Toast("Oops!Something went wrong. Try again or write to us at support@helpdesk.example");
                UserDialogs.Instance.HideLoading();
            }
        }
        /// <summary>
        /// Builds a ChatModel from the text box and any pending photo bytes and inserts it through
        /// the Refit client; a reply of 0 counts as not saved, so the text and the photo stay for a
        /// retry.
        /// </summary>
        public async void chatSendCommandFunc()
        {
            try
            {
                var date = DateTime.Now;
                var formatDate = date.ToString("yyyyMMddHHmmss");
                // The model's file name is the group name followed by the current time as 14
                // digits, from year down to seconds.
                ChatModel chatModel = new ChatModel()
                {
                    UserID = Settings.UserID,
                    GroupID = Settings.StoreGroupID,
                    Messages = LiveChatText.Text,
                    ImageByteCode = ImageByteCode == null ? null : ImageByteCode,
                    FileName = Settings.StoreGroupName + DateTime.Now.ToString("yyyyMMddHHmmss"),
                };



                // Sends only when there is text or a photo; an empty string is not null, so a
                // cleared box still counts as text.
                if (chatModel.Messages != null || chatModel.ImageByteCode != null)
                {

                    var returnResponse = await RestService.For<IAPIServices>(BaseURl).InsertMessages_Table(chatModel);
                    if (returnResponse == 0)
                    {
                        UserDialogs.Instance.HideLoading();
                        return;
                    }

                    // Cleared only after a nonzero reply, so a failed send keeps what the user
                    // typed.
                    LiveChatText.Text = null;
                    ImageByteCode = null;
                    GetMessages();

                    UserDialogs.Instance.HideLoading();
                }
            }
            catch (UnauthorizedAccessException ex)
            {
                // Each catch hides loading and shows an alert: network failures get the connection
                // message, and the others get the contact message.
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.Alert("Error while saving data, Please contact us at support@appsupport.example");
            }
            catch (WebException ex)
            {
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.Alert("Not able to save due to poor or no internet. Please kindly check your internet connection and try again");
            }
            catch (Exception ex) when (ex is HttpRequestException || ex is ApiRequestException)
            {
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.Alert("Not able to save due to poor or no internet. Please kindly check your internet connection and try again");
            }
            catch (ApiException ex)
            {

                // Refit throws ApiException for a response with a failure status, so that case
                // lands here after the more specific catches above.
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.Alert("Error while saving data, Please contact us at support@appsupport.example");
            }
        }
    }

}
