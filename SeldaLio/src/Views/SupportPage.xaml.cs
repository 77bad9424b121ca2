/*
 * Shows a popup form for sending a support request, with the user name and building filled in from
 * Settings. Loading starts in the constructor: the issue types are fetched through a Refit client
 * and fill both the picker and IssueTypes, in the same order. The picker handler stores the chosen
 * type's Short value, and the camera and gallery handlers store the photo's bytes and show a
 * preview. Saving reads those shared fields as they are at that moment, posts a SupportModel and
 * closes the popup only when the server returns a non-zero result.
 */
using Acr.UserDialogs;
using SeldaLio.Helpers;
using SeldaLio.Models;
using SeldaLio.Services;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Refit;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SeldaLio.Views
{ 
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SupportPage : PopupPage

    {
        public SupportPage()
        {
            InitializeComponent();
            UserName.Text = Settings.UserName;
            Building.Text = Settings.StoreBuildingText;
            // This is not awaited, so the constructor returns before the issue types arrive and
            // the picker fills in later. A failure is reported inside the method.
            GetSupportIssueTypes();
            // The camera and gallery chooser stays hidden until OnPicbuttonclicked shows it; the
            // photo methods hide it again after a photo is read.
            UploadSinglePhotoVis.IsVisible = false;
        }

        public ObservableCollection<SupportModel> IssueTypes
        {
            get; private set;
        }

        /// <summary>
        /// Field initializers run before the constructor body, so BaseURl is already set when the
        /// constructor starts GetSupportIssueTypes.
        /// </summary>
        string BaseURl = BaseURL.BaseAPIURL;
        /// <summary>
        /// Each call builds a new Refit client for IAPIServices at BaseURl and awaits the issue
        /// list. Any exception from the request or from reading the result ends in the catch, which
        /// shows a connection message, so server errors and connection failures look the same to
        /// the user.
        /// </summary>
        public async Task GetSupportIssueTypes()
        {
            try
            {
                List<SupportModel> newlist = new List<SupportModel>();
                var api = RestService.For<IAPIServices>(BaseURl);
                var issueTypes  = await api.GetSupportIssueType();

                // An empty result clears the picker and returns before IssueTypes is assigned, so IssueTypes
                // stays null for the life of the page.
                if (issueTypes.Count() == 0)
                {
                    //Support List Records Count
                    SupportList.ItemsSource = null;
                    UserDialogs.Instance.Alert("No New Requests Applied");
                    UserDialogs.Instance.HideLoading();
                    return;
                }
                foreach (SupportModel issueType in issueTypes)
                {
                    // Support List Record is more than 0 
                    Picker picker = new Picker();
                    picker.Title = "Select ID";
                    picker.TitleColor = Color.Red;
                    picker.Items.Add(issueType.Short);
                    newlist.Add(issueType);
                }
                // Both collections are copied from the same newlist, so the picker items and
                // IssueTypes share one order.
                SupportList.ItemsSource = new ObservableCollection<SupportModel>(newlist);
                IssueTypes = new ObservableCollection<SupportModel>(newlist);
                UserDialogs.Instance.HideLoading();
            }

            catch (Exception)
            {
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.Alert("Please check your Internet Connection");
            }
        }


        private void SelectIssueTypeCommand(object sender, EventArgs e)
        {
            var picker = (Picker)sender;
            var selectedIndex = picker.SelectedIndex;
            // SelectedIndex is -1 when nothing is selected, including when ItemsSource is reset.
            // Skipping it keeps IssueTypeShort at its last value, which is null if no type was ever
            // picked.
            if (selectedIndex != -1)
            {
                // IssueTypes is built from the same list, in the same order, as
                // SupportList.ItemsSource, so the picker's SelectedIndex maps straight onto it. If
                // the two sources ever differ in order or content, the wrong Short value is sent.
                // IssueTypes stays null until the load succeeds.
                IssueTypeShort = IssueTypes[selectedIndex].Short;
            }

        }
       
        /// <summary>
        /// Set only by SelectIssueTypeCommand and read by SaveSupportRequest; if no type was
        /// chosen, the request is sent with a null Short.
        /// </summary>
        public string IssueTypeShort;
        
        #region Pick a Photo
        /// <summary>
        /// Holds the bytes of the most recent photo from either source; a new photo replaces them.
        /// It stays null when no photo was taken, and the request then carries no image.
        /// </summary>
        byte[] ImageByteCode = null;

        public string _FileName;
        /// <summary>
        /// The setter raises PropertyChanged with a null name, which under the
        /// INotifyPropertyChanged convention tells bindings that every property may have changed.
        /// </summary>
        public string FileName
        {
            get
            {
                return _FileName;
            }
            set
            {
                _FileName = value;
                OnPropertyChanged(null);
            }
        }


        /// <summary>
        /// Written by both photo methods and then assigned to ShareSinglePhoto.Source for the
        /// preview.
        /// </summary>
        public ImageSource ShareSinglePhotoNew
        {
            private set;
            get;
        }

        public void OnPicbuttonclicked(object Sender, EventArgs args)
        {
            UploadSinglePhotoVis.IsVisible = true;
        }
        /// <summary>
        /// The tap handlers forward to async void methods, so the handler returns before the photo
        /// is taken. Errors are reported inside those methods.
        /// </summary>
        public void takeSIngleAPhotoFromCameraTappedCommand(object Sender, EventArgs args)
        {
            takeSIngleAPhotoFromCameraTappedCommandFunc();
        }

        public void pickASinglePhotoFromGalleryTappedCommand(object Sender, EventArgs args)
        {
            pickASinglePhotoFromGalleryTappedCommandFunc();
        }

        /// <summary>
        /// Exits with an alert when the device reports no camera. When TakePhotoAsync returns no
        /// file, the method returns and leaves the chooser open and any earlier photo in place. The
        /// file stream is copied into memory so the bytes stay available at save time.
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

                MediaFile file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                {
                    CompressionQuality = 92,
                    PhotoSize = PhotoSize.Medium
                });

                if (file == null)
                {
                    UserDialogs.Instance.HideLoading();
                    return;
                }
                using (MemoryStream memory = new MemoryStream())
                {
                    // CopyTo starts from the stream's current position, so a fresh stream from
                    // GetStream is read in full.
                    file.GetStream().CopyTo(memory);
                    ImageByteCode = memory.ToArray();
                }
                // The delegate is re-run whenever the image source is loaded. Each run asks the
                // media file for a new stream, independent of the copy made above.
                ShareSinglePhotoNew = ImageSource.FromStream(() =>
                {
                    return file.GetStream();
                });
                ShareSinglePhoto.Source = ShareSinglePhotoNew;


                // The chooser closes only after a photo was read; any exception leaves it open,
                // with an alert.
                UploadSinglePhotoVis.IsVisible = false;
            }
            catch (System.Exception ex)
            {
                UserDialogs.Instance.Alert("Cannot read the photo, please try again");
            }
        }


        /// <summary>
        /// Works like the camera path, except that when picking is not supported it returns with no
        /// alert and leaves the chooser open.
        /// </summary>
        public async void pickASinglePhotoFromGalleryTappedCommandFunc()
        {
            try
            {
                if (!Plugin.Media.CrossMedia.Current.IsPickPhotoSupported)
                {
                    return;
                }

                var file = await Plugin.Media.CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
                {
                    PhotoSize = PhotoSize.Medium
                });

                if (file == null)
                {
                    UserDialogs.Instance.HideLoading();
                    return;
                }
                using (MemoryStream memory = new MemoryStream())
                {
                    file.GetStream().CopyTo(memory);
                    ImageByteCode = memory.ToArray();
                }
                ShareSinglePhotoNew = ImageSource.FromStream(() =>
                {
                    return file.GetStream();
                });
                ShareSinglePhoto.Source = ShareSinglePhotoNew;


                UploadSinglePhotoVis.IsVisible = false;
            }
            catch (System.Exception ex)
            {
                UserDialogs.Instance.Alert("Cannot read the photo, please try again");
            }
        }
        /// <summary>
        /// Closes the chooser without changing the current photo or its bytes.
        /// </summary>
        public void CloseCommandPic(object Sender, EventArgs args)
        {
            UploadSinglePhotoVis.IsVisible = false;
        }

        #endregion


        #region Save Button Click
        public void Onbuttonclicked(object sender, System.EventArgs e)
        {
            SaveSupportRequest();
        }

        /// <summary>
        /// Builds the request from the current field values, shows a loading indicator, then awaits
        /// the insert. The file name comes from local time in yyyyMMddHHmmss form, so it is 14
        /// digits and two saves in the same second get the same name.
        /// </summary>
        public async void SaveSupportRequest()
        {
            try
            {
                var fileName = DateTime.Now.ToString("yyyyMMddHHmmss");
            
                var request = new SupportModel
                {
                    Short = IssueTypeShort,
                    BuildingID = Settings.StoreBuildingID,
                    CityID = 1,
                    UserID = Settings.UserID,
                    Description = Issue.Text,
                    ImageByteCode = ImageByteCode == null ? null : ImageByteCode,
                    FileName = fileName
                };
                // The loading indicator is shown only after the request is built, so every catch
                // below hides it before showing its alert.
                UserDialogs.Instance.ShowLoading();
                var api = RestService.For<IAPIServices>(BaseURl);
                // A result of 0 is treated as a failed save and any other value as success.
                var Result = await api.InsertSupportMob(request);

                if (Result == 0)
                {
                    UserDialogs.Instance.Alert("Cannot Save");
                    UserDialogs.Instance.HideLoading();
                    return;
                }
                else
                {
                    UserDialogs.Instance.HideLoading();
                    UserDialogs.Instance.Alert("Request sent successfully");
                    // The popup closes without animation only on success; after a failure it stays
                    // open with the entered text and photo, so the user can try again.
                    Navigation.PopPopupAsync(false);
                    return;
                }
            }
            catch (UnauthorizedAccessException ex)
            {
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.Alert("Error while saving data, Please contact us at Support@helpdesk.example");
                return;
            }
            catch (WebException ex)
            {
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.Alert("Not able to save due to poor or no internet. Please kindly check your internet connection and try again");
                return;
            }
            catch (HttpRequestException ex)
            {
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.Alert("Not able to save due to poor or no internet. Please kindly check your internet connection and try again");
                return;
            }
            catch (ApiException err)
            {
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.Alert("Error while saving data, Please contact us at Support@helpdesk.example");

                return;
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.Alert("Not able to save due to poor or no internet. Please kindly check your internet connection and try again");
                return;
            }
        } 
        #endregion

        /// <summary>
        /// Closes the popup without sending anything.
        /// </summary>
        public void ClosePopup(object sender, EventArgs e)
        {
            Navigation.PopPopupAsync();
        }
    }
}
