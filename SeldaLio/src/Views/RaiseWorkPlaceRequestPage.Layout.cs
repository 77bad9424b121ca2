using System;
using System.Collections.Generic;
using System.Linq;
using Refit;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Http;
using Plugin.FilePicker.Abstractions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;
using FFImageLoading.Forms;
using Xamarin.Forms.PancakeView;

#if WORKPLACE_NATIVE_API
using SeldaLio.CommonClasses;
#endif
using SeldaLio.Controls;
#if WORKPLACE_NATIVE_API
using SeldaLio.CustomClasses;
using SeldaLio.ApiInterface;
using SeldaLio.ObjectClasses;
#endif
using SeldaLio.Helpers;

namespace SeldaLio.Views
{
   public partial class RaiseWorkPlaceRequestPage : PopupPage
	{
#if WORKPLACE_NATIVE_API
        // The same page written against another backend (API_Interfaces, APIToken, ...) that this
        // project does not hold; RaiseWorkPlaceRequestPage.xaml.cs is the one built, on IAPIServices.
        API_Interfaces ApiServices;
        ConfigBuilder Config;
        ApiServicesInfo APIInfo;
        CancellationTokenSource BookingWork = new CancellationTokenSource();

        /// <summary>
        /// The list loads and the refresh loop are started without awaiting, so the page is shown
        /// before any data arrives and each load fills its own control when it completes.
        /// </summary>
        public RaiseWorkPlaceRequestPage()
		{
            InitializeComponent();
            Config = IoC.Resolve<ConfigBuilder>();
            APIInfo = Config.BuildApiInfo();
            Refit.RefitSettings rf = new Refit.RefitSettings();

            ApiServices = RestService.For<API_Interfaces>(APIInfo.ApiBaseUri, rf);
            WorkPlaceList();
            BookList();
            UpdateTime();
            UpdateBookingWork();
        }

        public async Task UpdateTimer()
        {
            await Task.Delay(TimeSpan.FromMinutes(1));
            UpdateTimer();
        }

        public void UpdateTime()
        {
            // This label shows device local time, while Time below shows UTC. Both use the same
            // "HH:mm dd-MM-yyyy" layout, for example "14:05 09-03-2024".
            UpdateText.Text = $"{DateTime.Now.ToString("HH:mm dd-MM-yyyy")}";

            Time.Text = $"{DateTime.UtcNow.ToString("HH:mm dd-MM-yyyy")}";
        }

        /// <summary>
        /// Every 30 seconds this refreshes the clock labels and the booking list, then calls itself
        /// to schedule the next round. Each call is async void, so the chain keeps running on its
        /// own after the constructor returns, until the popup closes; it starts again when the
        /// popup reappears.
        /// </summary>
        public async void UpdateBookingWork()
        {
                var work = BookingWork;
                await Task.Delay(TimeSpan.FromSeconds(30));
                if (work.IsCancellationRequested)
                    return;
                UpdateTime();
                BookList();
                UpdateBookingWork();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (BookingWork.IsCancellationRequested)
            {
                BookingWork = new CancellationTokenSource();
                UpdateBookingWork();
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            BookingWork.Cancel();
        }

        public void viewtappedcommand(object sender, EventArgs e)
        {
            if (BookVis.IsVisible == false)
            {
                BookVis.IsVisible = true;
                ViewVis.Text = "View Less";

            }
            else
            {
                BookVis.IsVisible = false;
                ViewVis.Text = "View More";
            }
        }

        //Workplace List
        public async Task WorkPlaceList()
        {
            try
            {
                // Without token data none of the service calls can be built, so saved settings are
                // cleared and the app returns to MainPage.
                if (APIToken.TokenInformation == null)
                {
                    LocalConfigSave.ClearAll();
                    Application.Current.MainPage = new MainPage();
                    return;
                }

                var response = await ApiServices.GetEmployeeWorkLocationDataNative(APIToken.TokenInformation.res.propsbag.Country, APIToken.TokenInformation.res.propsbag.Location, APIToken.TokenInformation.res.propsbag.Facility);

                if (!response.HasError)
                {
                    // Clearing ItemsSource first makes the picker rebuild its items even if the
                    // new list has the same contents.
                    RoomList.ItemsSource = null;
                    RoomList.ItemsSource = response.Content.ToList();
                }
                else
                {
                    Console.WriteLine(response.Error.Message, "OK");
                }

                Config = null;
                APIInfo = null;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                await DisplayAlert("Connection Error", "Unable to connect to service", "OK");

            }

        }

        //Booking List
        public async Task BookList()
        {
            try
            {
                if (APIToken.TokenInformation == null)
                {
                        LocalConfigSave.ClearAll();
                        Application.Current.MainPage = new MainPage();
                        return;
                }

                if (Xamarin.Essentials.Connectivity.NetworkAccess != Xamarin.Essentials.NetworkAccess.Internet)
                {
                    Acr.UserDialogs.UserDialogs.Instance.ErrorToast("No Internet", "Please Check your Internet Connection");

                    return;
                }

                var response = await ApiServices.GetEmployeeWorkingDetailNative(APIToken.TokenInformation.res.propsbag.Country);

                if (!response.HasError)
                {
                    // The window is 30 days either side of the current UTC time. With now at 10
                    // Mar 09:00 UTC it runs from 8 Feb 09:00 to 9 Apr 09:00.
                    DateTime FirstDate = DateTime.UtcNow.AddDays(-30);
                    DateTime LastDate = DateTime.UtcNow.AddDays(30);

                    // The midnight booking date is compared with bounds that carry a time of day.
                    // A booking on the first day of the window is kept only if now is exactly
                    // midnight, and one on the last day is always kept.
                    var builder = ((IEnumerable<BookSlots>)response.Content).Where(d => DateTime.Compare(d.WPdate.Date, FirstDate) >= 0 && DateTime.Compare(d.WPdate.Date, LastDate) <= 0);

                    // Groups are keyed on the full WPdate value, newest first. Entries for the
                    // same day with different times fall into separate groups.
                    var result = builder.GroupBy(x => x.WPdate).OrderByDescending(g => g.Key);

                    // Clearing ItemsSource first forces the repeater to rebuild on every 30-second
                    // refresh.
                    BookingList.ItemsSource = null;
                    BookingList.ItemsSource = result.ToList();

                    // result is a deferred query, so ToList here runs the filter and grouping
                    // again.
                    if (response.Content == null || result.ToList().Count == 0)
                    {
                        NoBookVis.IsVisible = true;
                    }
                    else
                    {
                        NoBookVis.IsVisible = false;
                    }
                }
                else
                {
                    Console.WriteLine(response.Error.Content, "OK");
                }

                Config = null;
                APIInfo = null;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                UserDialogs.Instance.ErrorToast("OOPS!! Connection Error.", "Sorry, unable to connect to service");

            }
        }

        public void Room_Picked_cs(object sender, EventArgs e)
        {

            // The picked item's WorkSpaceID and BuildingName are read by name through reflection,
            // so SelectedItem must be set and its type must expose both properties.
            Type picked_roomType = RoomList.SelectedItem.GetType();

            var Type_room = picked_roomType.GetProperty("WorkSpaceID").GetValue(RoomList.SelectedItem);

            var Building_room = picked_roomType.GetProperty("BuildingName").GetValue(RoomList.SelectedItem);

            Building.Text = Building_room.ToString();
        }

        public void Onbuttonclicked(object sender, EventArgs e)
        {
            // The save runs without being awaited. Its result and any failure are handled inside
            // SaveRequest.
            var webRequest = SaveRequest();
        }

        public async Task<WorkPlaceDAL> SaveRequest()
        {
            try
            {
                WorkPlaceSave wpdal = new WorkPlaceSave();
                Type picked_roomType = RoomList.SelectedItem.GetType();

                var Type_room = picked_roomType.GetProperty("WorkSpaceID").GetValue(RoomList.SelectedItem);

                var Building_room = picked_roomType.GetProperty("BuildingName").GetValue(RoomList.SelectedItem);


                var meetingam = string.Format("{0:hh\\:mm}", StartTime.Time);
                var meetingpm = string.Format("{0:hh\\:mm tt}", StartDate.Date + StartTime.Time);

                var meetingend = string.Format("{0:hh\\:mm}", EndTime.Time);
                var meetingpmend = string.Format("{0:hh\\:mm tt}", StartDate.Date + EndTime.Time);

                // Start and end share the chosen date, so a meeting cannot cross midnight. Start
                // 14:00 with end 13:30 is rejected, while equal times pass.
                var StartMeeting = StartDate.Date + StartTime.Time;
                var EndMeeting = StartDate.Date + EndTime.Time;

                if (StartMeeting > EndMeeting)
                {
                    UserDialogs.Instance.ErrorToast("Not Saved", "⦿ Your Time are not configured");

                    return null;
                }

                // The same date goes in as both the start date and the end date of the request.
                var response = await ApiServices.SaveNativeWorkPlace(APIToken.TokenInformation.res.propsbag.Facility,
                            Type_room.ToString(), APIToken.TokenInformation.res.propsbag.EmployeeCode, APIToken.TokenInformation.res.propsbag.UserEmail,
                            Request.Text, "Save", meetingam, StartDate.Date.ToString(@"yyyy-MM-dd"), StartDate.Date.ToString(@"yyyy-MM-dd"),
                            Building_room.ToString(), APIToken.TokenInformation.res.propsbag.EmployeeName, Facilities.Text,
                            APIToken.TokenInformation.res.propsbag.Country, meetingend, meetingpmend, Approver.Text, meetingpm);

                if (!response.HasError)
                {
                    if (response.Content != null)
                    {
                        var userInfo = response.Content;
                        // Any non-negative Code shows the service's ValidationResult text to the
                        // user.
                        if (userInfo.Code >= 0)
                        {
                            UserDialogs.Instance.ErrorToast("Saving", userInfo.ValidationResult);
                        }
                        else
                        {
                            UserDialogs.Instance.ErrorToast("Unable to Connect", "⦿ Unable to access user information");
                            return null;
                        }
                    }
                }
                else
                {
                    UserDialogs.Instance.ErrorToast(response.Error.StatusCode.ToString(),"Unable to Connect");
                    return null;
                }

                // This message and the popup close follow only a save that the service did not
                // refuse; the error branches above return first.
                UserDialogs.Instance.ErrorToast("Sucessfully Submit", "Your Workplace Request has been approved by us");
                ClosePopup(this, EventArgs.Empty);
                return null;
            }
            catch (Exception e)
            {
                UserDialogs.Instance.ErrorToast("Client Error", e.Message + APIToken.TokenInformation?.res.propsbag.Country);

                return null;
            }
        }

        public static void SaveWorkMeeting(WorkPlaceSave contact)
        {
        }

        public void SelectRoomCommand(object sender, EventArgs e)
        {         
        }

        public async void ClosePopup(object sender, EventArgs e)
        {
                await PopupNavigation.Instance.PopAsync(true);
        }
#endif

        // Page layout

        private Label ViewVis;
        private Label NoBookVis;
        private StackLayout BookVis;
        private RepeaterView BookingList;
        private CustomEntry UserName;
        private CustomEntry Building;
        private BorderlessPicker RoomList;
        private CustomEntry Request;
        private BorderlessDatePicker StartDate;
        private BorderlessTimePicker StartTime;
        private BorderlessTimePicker EndTime;
        private CustomEntry Facilities;
        private CustomEntry Approver;

        /// <summary>
        /// The page is built in code. Controls are kept in fields so the handlers above can read
        /// and fill them.
        /// </summary>
        private void InitializeComponent()
        {
            BackgroundColor = Color.White;
            CloseWhenBackgroundIsClicked = false;
            HasSystemPadding = true;

            // Header
            var banner = new CachedImage
            {
                Aspect = Aspect.AspectFill,
                Margin = new Thickness(0, 0, 0, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Source = "ZomBanner",
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            banner.GestureRecognizers.Add(CreateTap(ClosePopup));

            var closeImage = new CachedImage
            {
                Margin = new Thickness(30, 10, 10, 60),
                Aspect = Aspect.AspectFit,
                HeightRequest = 36,
                HorizontalOptions = LayoutOptions.End,
                Source = "Close",
                WidthRequest = 25
            };
            Grid.SetRow(closeImage, 0);
            closeImage.GestureRecognizers.Add(CreateTap(ClosePopup));

            var headerTitle = new Label();
            Grid.SetRow(headerTitle, 1);
            string headerStyleKey = Device.RuntimePlatform == Device.Android ? "lbHeaderAndroid"
                : Device.RuntimePlatform == Device.iOS ? "lbHeaderiOS"
                : null;
            if (headerStyleKey != null)
                headerTitle.Style = StaticResource<Style>(headerStyleKey);
            headerTitle.Text = "Work Place Request";
            headerTitle.GestureRecognizers.Add(CreateTap(ClosePopup));

            var headerSubtitle = new Label
            {
                TextColor = Color.White,
                FontSize = 13,
                HorizontalOptions = LayoutOptions.Start,
                FontFamily = StaticResource<string>("FontGilroyMedium"),
                Text = "Book an Meeting room or Conference Rooms for Business meetings purpose"
            };
            Grid.SetRow(headerSubtitle, 2);

            var headerStack = new StackLayout
            {
                Margin = new Thickness(25, 0, 0, 20),
                VerticalOptions = LayoutOptions.End,
                Children = { headerTitle, headerSubtitle }
            };

            var headerGrid = new Grid
            {
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = 100 },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                },
                Children = { banner, closeImage, headerStack }
            };

            var headerPanel = new PancakeView
            {
                Padding = new Thickness(0),
                CornerRadius = new CornerRadius(0, 0, 60, 0),
                Content = headerGrid
            };
            Grid.SetRow(headerPanel, 0);

            // Booking header
            ViewVis = new Label
            {
                Text = "",
                FontFamily = StaticResource<string>("FontGilroyBold"),
                FontSize = 16,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.FromHex("#00A3CC"),
                Margin = new Thickness(0, 0, 20, 0),
                TextDecorations = TextDecorations.Underline,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            Grid.SetRow(ViewVis, 0);
            Grid.SetColumn(ViewVis, 0);
            ViewVis.GestureRecognizers.Add(CreateTap(viewtappedcommand));

            NoBookVis = new Label
            {
                FontSize = 14,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                FormattedText = new FormattedString
                {
                    Spans =
                    {
                        new Span { Text = "⦿ ", TextColor = Color.Red, FontSize = 18 },
                        new Span
                        {
                            Text = "No Bookings For The Day",
                            FontFamily = StaticResource<string>("FontGilroyBold"),
                            TextColor = Color.Black,
                            FontSize = 15
                        },
                        new Span { Text = "⦿ ", TextColor = Color.Red, FontSize = 18 }
                    }
                }
            };
            Grid.SetRow(NoBookVis, 0);
            Grid.SetColumn(NoBookVis, 0);

            var bookingHeader = new Grid
            {
                RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
                ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Star } },
                Children = { ViewVis, NoBookVis }
            };
            Grid.SetRow(bookingHeader, 1);

            // Booking list
            BookingList = new RepeaterView();
            BookingList.SetValue(RepeaterView.ItemTemplateProperty, new DataTemplate(LoadBookingTemplate));

            BookVis = new StackLayout
            {
                BackgroundColor = Color.Black,
                Opacity = 0.9,
                Children = { BookingList }
            };
            Grid.SetRow(BookVis, 2);

            // Request form
            var formGrid = new Grid
            {
                RowSpacing = 5,
                Padding = new Thickness(10)
            };
            Grid.SetRow(formGrid, 3);
            for (int row = 0; row < 17; row++)
                formGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            formGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            formGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var contactTitle = new Label
            {
                Margin = new Thickness(10, 10, 10, 10),
                Text = "Contact Details"
            };
            Grid.SetRow(contactTitle, 0);
            Grid.SetColumn(contactTitle, 0);
            Grid.SetColumnSpan(contactTitle, 2);
            contactTitle.SetDynamicResource(VisualElement.StyleProperty, "lbLastUpdateGlobal");
            formGrid.Children.Add(contactTitle);

            UserName = CreateEntry("Raised By", true);
            formGrid.Children.Add(CreateFieldFrame(1, new Thickness(5), UserName));

            Building = CreateEntry("Building", true);
            formGrid.Children.Add(CreateFieldFrame(2, new Thickness(5), Building));

            formGrid.Children.Add(CreateFieldFrame(3, new Thickness(5, 15, 5, 15), CreateInfoLabel("Floor 3")));

            formGrid.Children.Add(CreateFieldFrame(4, new Thickness(5, 15, 5, 15), CreateInfoLabel("Work place Type : Conference Room ")));

            RoomList = new BorderlessPicker
            {
                FontSize = 14,
                HeightRequest = 40,
                FontFamily = StaticResource<string>("FontAvenir"),
                Title = "Select Room"
            };
#if WORKPLACE_NATIVE_API
            RoomList.SelectedIndexChanged += Room_Picked_cs;
#else
            RoomList.SelectedIndexChanged += SelectRoomCommand;
#endif
            RoomList.SetBinding(Picker.ItemsSourceProperty, "RoomList");
            RoomList.ItemDisplayBinding = new Binding("WorkSpaceID");
            RoomList.SetBinding(Picker.SelectedItemProperty, "WorkSpaceID");
            formGrid.Children.Add(CreateFieldFrame(5, new Thickness(5), RoomList));

            Request = CreateEntry("Request For *", false);
            formGrid.Children.Add(CreateFieldFrame(6, new Thickness(5), Request));

            formGrid.Children.Add(CreateCaption("Start Date *", 7));

            StartDate = new BorderlessDatePicker
            {
                TextColor = Color.Black,
                FontFamily = StaticResource<string>("FontAvenir"),
                FontSize = 14
            };
            var startDateFrame = CreateFieldFrame(8, new Thickness(5), StartDate);
            startDateFrame.HeightRequest = 40;
            formGrid.Children.Add(startDateFrame);

            formGrid.Children.Add(CreateCaption("Start Time *", 9));

            StartTime = new BorderlessTimePicker
            {
                TextColor = Color.Black,
                FontFamily = StaticResource<string>("FontAvenir"),
                FontSize = 14
            };
            var startTimeFrame = CreateFieldFrame(10, new Thickness(5), StartTime);
            startTimeFrame.HeightRequest = 40;
            formGrid.Children.Add(startTimeFrame);

            formGrid.Children.Add(CreateCaption("End Time *", 11));

            EndTime = new BorderlessTimePicker
            {
                TextColor = Color.Black,
                FontFamily = StaticResource<string>("FontAvenir"),
                FontSize = 14
            };
            var endTimeFrame = CreateFieldFrame(12, new Thickness(5), EndTime);
            endTimeFrame.HeightRequest = 40;
            formGrid.Children.Add(endTimeFrame);

            Facilities = CreateEntry("Facilities", false);
            formGrid.Children.Add(CreateFieldFrame(13, new Thickness(5), Facilities));

            Approver = CreateEntry("Approver", true);
            formGrid.Children.Add(CreateFieldFrame(14, new Thickness(5), Approver));

            var saveButton = new Button
            {
                BackgroundColor = Color.FromHex("#E72744"),
                TextColor = Color.White,
                FontFamily = StaticResource<string>("FontGilroyMedium"),
                Text = "SAVE"
            };
            Grid.SetRow(saveButton, 15);
            Grid.SetColumnSpan(saveButton, 2);
            Grid.SetColumn(saveButton, 0);
            saveButton.Clicked += Onbuttonclicked;
            formGrid.Children.Add(saveButton);

            var rootGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                },
                Children = { headerPanel, bookingHeader, BookVis, formGrid }
            };

            Content = new ScrollView { Content = rootGrid };
        }

        /// <summary>
        /// The key must exist in the application resources and hold a value of type T, or an
        /// OnPlatform of T (as the theme's fonts are), or the lookup or the cast throws.
        /// </summary>
        private static T StaticResource<T>(string key)
        {
            var value = Application.Current.Resources[key];
            return value is OnPlatform<T> onPlatform ? onPlatform : (T)value;
        }

        private static TapGestureRecognizer CreateTap(EventHandler handler)
        {
            var tap = new TapGestureRecognizer();
            tap.Tapped += handler;
            return tap;
        }

        /// <summary>
        /// Every field frame spans both form columns, and row selects its place in the 17-row form
        /// grid.
        /// </summary>
        private static Frame CreateFieldFrame(int row, Thickness padding, View content)
        {
            var frame = new Frame
            {
                HasShadow = false,
                Padding = padding,
                CornerRadius = 10,
                BorderColor = Color.LightGray,
                Content = content
            };
            Grid.SetRow(frame, row);
            Grid.SetColumn(frame, 0);
            Grid.SetColumnSpan(frame, 2);
            return frame;
        }

        private static CustomEntry CreateEntry(string placeholder, bool isReadOnly)
        {
            return new CustomEntry
            {
                IsReadOnly = isReadOnly,
                Placeholder = placeholder,
                FontFamily = StaticResource<string>("FontAvenir"),
                FontSize = 14
            };
        }

        private static Label CreateInfoLabel(string text)
        {
            return new Label
            {
                Text = text,
                TextColor = Color.Black,
                FontFamily = StaticResource<string>("FontAvenir"),
                FontSize = 14
            };
        }

        /// <summary>
        /// Captions sit only in column 0, while the fields they label span both columns in the next
        /// row.
        /// </summary>
        private static Label CreateCaption(string text, int row)
        {
            var caption = new Label
            {
                FontFamily = StaticResource<string>("FontAvenir"),
                Text = text
            };
            Grid.SetRow(caption, row);
            Grid.SetColumn(caption, 0);
            return caption;
        }
    }
}
