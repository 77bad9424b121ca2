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
            GetPriorityType();
            // The attachment sheet overlays the whole page, so it has to start hidden.
            // OnPicbuttonclicked shows it again.
            UploadSinglePhotoVis.IsVisible = false;
        }

        public ObservableCollection<SupportModel> List1
        {
            get; private set;
        }

        string BaseURl = BaseURL.BaseAPIURL;
        public async Task GetPriorityType()
        {
            try
            {
                List<SupportModel> newlist = new List<SupportModel>();
                var GetPriorityType = RestService.For<IAPIServices>(BaseURl);
                var mGetPriorityType  = await GetPriorityType.GetSupportIssueType();

                // An empty result clears the picker and returns before List1 is assigned, so List1
                // stays null for the life of the page.
                if (mGetPriorityType.Count() == 0)
                {
                    //Support List Records Count
                    SupportList.ItemsSource = null;
                    UserDialogs.Instance.Alert("No New Requests Applied");
                    UserDialogs.Instance.HideLoading();
                    return;
                }
                foreach (SupportModel LeaveTyp in mGetPriorityType)
                {
                    // Support List Record is more than 0 
                    Picker LfPicker = new Picker();
                    LfPicker.Title = "Select ID";
                    LfPicker.TitleColor = Color.Red;
                    LfPicker.Items.Add(LeaveTyp.Short);
                    newlist.Add(LeaveTyp);
                }
                SupportList.ItemsSource = new ObservableCollection<SupportModel>(newlist);
                List1 = new ObservableCollection<SupportModel>(newlist);
                UserDialogs.Instance.HideLoading();
            }

            catch (Exception)
            {
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.Alert("Please check your Internet Connection");
            }
        }


        private void SelectLeaveCommand(object sender, EventArgs e)
        {
            var LeaveItem = (Picker)sender;
            var LeaveItemIndex = LeaveItem.SelectedIndex;
            // SelectedIndex is -1 when nothing is selected, including when ItemsSource is reset.
            // Skipping it keeps LeaveTypeID at its last value, which is null if no type was ever
            // picked.
            if (LeaveItemIndex != -1)
            {
                // List1 is built from the same list, in the same order, as
                // SupportList.ItemsSource, so the picker's SelectedIndex maps straight onto it. If
                // the two sources ever differ in order or content, the wrong Short value is sent.
                // List1 stays null until the load succeeds.
                LeaveTypeID = List1[LeaveItemIndex].Short;
            }

        }
       
        public string LeaveTypeID;
        
        #region Pick55 a Photo
        byte[] ImageByteCode = null;

        public string _FileName;
        public string FileName
        {
            get
            {
                return _FileName;
            }
            set
            {
                _FileName = value;
                // Passing null to OnPropertyChanged raises a change notification for every
                // property, not only FileName.
                OnPropertyChanged(null);
            }
        }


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

                // The user cancelled the camera or picker. The earlier photo and its bytes are
                // left in place.
                if (file == null)
                {
                    UserDialogs.Instance.HideLoading();
                    return;
                }
                // The bytes are copied out here so the upload does not depend on the media file
                // staying readable. A new photo replaces the earlier bytes, and only one photo is
                // ever kept.
                using (MemoryStream Ms = new MemoryStream())
                {
                    file.GetStream().CopyTo(Ms);
                    ImageByteCode = Ms.ToArray();
                }
                // The delegate is re-run whenever the image source is loaded. Each run asks the
                // media file for a new stream, independent of the copy made above.
                ShareSinglePhotoNew = ImageSource.FromStream(() =>
                {
                    return file.GetStream();
                });
                ShareSinglePhoto.Source = ShareSinglePhotoNew;


                // The attachment sheet stays open if the copy throws, because this line is then
                // never reached.
                UploadSinglePhotoVis.IsVisible = false;
            }
            catch (System.Exception ex)
            {
                UserDialogs.Instance.Alert("Cannot read the photo, please try again");
            }
        }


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
                using (MemoryStream Ms = new MemoryStream())
                {
                    file.GetStream().CopyTo(Ms);
                    ImageByteCode = Ms.ToArray();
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
        public void CloseCommandPic(object Sender, EventArgs args)
        {
            UploadSinglePhotoVis.IsVisible = false;
        }

        #endregion


        #region Save Button Click
        public void Onbuttonclicked(object sender, System.EventArgs e)
        {
            OnLoginTappedCommandFunc();
        }

        public async void OnLoginTappedCommandFunc()
        {
            try
            {
                // The timestamp is used as the file name, for example 20240105093012 for 09:30:12
                // on 5 January 2024. Two saves within the same second get the same name.
                var StoreCode = DateTime.Now.ToString("yyyyMMddHHmmss");
            
                var mCheckIn = new SupportModel
                {
                    Short = LeaveTypeID,
                    BuildingID = Settings.StoreBuildingID,
                    CityID = 1,
                    UserID = Settings.UserID,
                    Description = Issue.Text,
                    ImageByteCode = ImageByteCode == null ? null : ImageByteCode,
                    FileName = StoreCode
                };
                UserDialogs.Instance.ShowLoading();
                var MSupport = RestService.For<IAPIServices>(BaseURl);
                // A result of 0 is treated as a failed save and any other value as success.
                var Result = await MSupport.InsertSupportMob(mCheckIn);

                if (Result == 0)
                {
                    UserDialogs.Instance.Alert("Cannot Save");
                    UserDialogs.Instance.HideLoading();
                    return;
                }
                else
                {
                    // The loader is hidden before the alert, and the alert is not awaited, so the
                    // popup closes straight after it is shown.
                    UserDialogs.Instance.HideLoading();
                    UserDialogs.Instance.Alert("Request sent successfully");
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

        public void ClosePopup(object sender, EventArgs e)
        {
            Navigation.PopPopupAsync();
        }
    }
}
