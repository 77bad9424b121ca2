/*
 * Reopens the app as a stored login would and checks the home page: its lists and badges, punching
 * attendance in and out, the tiles that open each request and dashboard popup, an approver's
 * approvals page, logout, and the theme switch. Reopen writes the login settings, makes the
 * fingerprint check available and accepting, restarts the app and waits until the home page tops
 * the navigation stack. Geolocation and geocoding values are static, so the attendance test resets
 * them in a finally block.
 */
using System;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Api;
using Plugin.Fingerprint;
using SeldaLio.Helpers;
using SeldaLio.ThemeResources;
using SeldaLio.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace SeldaLio.Tests
{
    public class HomeTests : AppTest
    {
        public HomeTests(Backend backend) : base(backend)
        {
        }

        /// <summary>Reopens the app, as the start does, with what login stored for a seeded user, and unlocks it with a finger.</summary>
        async Task<HomePage> Reopen(long id, string name, long type, long staffId)
        {
            // Set before Restart because the app reads them on start to skip the login page.
            Settings.IsAuthenticated = true;
            Settings.UserID = id;
            Settings.UserName = name;
            Settings.StoreBuildingID = 1;
            Settings.TypeID = type;
            Settings.StoreStaffID = staffId;
            // With the fingerprint available and accepted, the unlock at start passes without a
            // prompt.
            CrossFingerprint.Available = CrossFingerprint.Accepts = true;
            var app = Restart();
            await Until(() => ((NavigationPage)app.MainPage).CurrentPage is HomePage);
            return (HomePage)((NavigationPage)app.MainPage).CurrentPage;
        }

        /// <summary>
        /// Matches by prefix because some buttons carry a count after their title, e.g. the badge
        /// text Notifications 1.
        /// </summary>
        static Button ButtonOf(Page page, string text) => Find<Button>(page, b => b.Text?.StartsWith(text) == true);

        [Fact]
        public async Task A_stored_user_lands_on_home_with_announcements_staff_preview_and_badges()
        {
            // Seeds a notification with no Read field for user 2, so the badge has at least one
            // unread row.
            Server.Store.Insert("Notifications", new JsonObject { ["UserID"] = 2, ["NotificationTypeID"] = 3, ["Message"] = "welcome" });

            var home = await Reopen(2, "ravi", 2, 2);

            await Until(() => Count(home.FindByName<CollectionView>("AnnouncementList").ItemsSource) == 2
                && Count(home.FindByName<ListView>("StaffList").ItemsSource) == 1);
            // For user type 2 the Approvals button is shown.
            Assert.True(ButtonOf(home, "Approvals").IsVisible);
            // The expected badge is counted from the server's unread rows for user 2, so it
            // follows whatever the seed holds.
            var unread = Server.Store.Table("Notifications").Count(r => Store.Number(r, "UserID") == 2 && r["Read"] == null);
            await Until(() => ButtonOf(home, "Notifications").Text == $"Notifications {unread}");
        }

        [Fact]
        public async Task Punching_in_then_out_stores_the_attendance_and_swaps_the_buttons()
        {
            // A fixed position and placemark; the stored sign-in location starts with the feature
            // name and the thoroughfare joined by a comma.
            Geolocation.Location = new Location(12.97, 77.59);
            Geocoding.Placemark = new Placemark { FeatureName = "12", Thoroughfare = "MG Road", Locality = "Bengaluru", CountryName = "India" };
            try
            {
                var home = await Reopen(1, "asha", 1, 0);
                ButtonOf(home, "Attendance").SendClicked();
                var punchIn = ButtonOf(home, "Punch In");
                var punchOut = ButtonOf(home, "Punch Out");
                // Waits both for Punch In and for the view model's Address, which the geocoded
                // placemark fills.
                await Until(() => punchIn.IsVisible && ((dynamic)home.BindingContext).Address != null);

                punchIn.SendClicked();
                await Until(() => punchOut.IsVisible && !punchIn.IsVisible);
                var row = Server.Store.Table("Attendance").Last();
                // Compares user and status in one tuple; StatusID 1 is the punch in here, and 2
                // the punch out further down.
                Assert.Equal((1, 1), (Store.Number(row, "UserID"), Store.Number(row, "StatusID")));
                Assert.StartsWith("12, MG Road", Store.Text(row, "SigninLocation"));

                // A punch out that the backend doesn't save (it has lost the punch in) is not a success.
                Server.Store.Table("Attendance").Remove(row);
                UserDialogs.LastAlert = null;
                punchOut.SendClicked();
                await Until(() => UserDialogs.LastAlert != null);
                Assert.Equal("Cannot Save", UserDialogs.LastAlert);
                // The same JsonObject is put back, so the later assertions read the StatusID and
                // SignoutDate the server writes into it.
                Server.Store.Table("Attendance").Add(row);

                punchOut.SendClicked();
                await Until(() => Store.Number(row, "StatusID") == 2 && punchIn.IsVisible);
                Assert.NotNull(Store.Text(row, "SignoutDate"));
                // After a punch out, the popup flag on the view model is false.
                Assert.False(((dynamic)home.BindingContext).SignUpNewUserPopupVis);
            }
            finally
            {
                Geolocation.Location = null;
                Geocoding.Placemark = null;
            }
        }

        [Fact]
        public async Task Each_tile_opens_its_popup()
        {
            var home = await Reopen(1, "asha", 1, 0);
            var expected = new[]
            {
                typeof(NotifictionPage), typeof(RaiseExpenseRequestPage), typeof(RaiseLeaveRequestPage), typeof(RaiseLocatorRequestPage),
                typeof(UploadTimeSheetsPage), typeof(RaiseWorkPlaceRequestPage), typeof(RaiseVisitorRequestPage), typeof(ExpenseDashBoard),
                typeof(LeaveDashBoard), typeof(LocatorDashBoard), typeof(TimeSheetDashBoard), typeof(WorkspaceDashBoard), typeof(VisitorDashBoard)
            };
            // The tiles are the Frames carrying a gesture recognizer, in visual tree order; the
            // expected types follow that order.
            var tiles = Descendants(home).OfType<Frame>().Where(f => f.GestureRecognizers.Count > 0).ToList();
            Assert.Equal(expected.Length, tiles.Count);
            for (int i = 0; i < tiles.Count; i++)
            {
                ((TapGestureRecognizer)tiles[i].GestureRecognizers[0]).SendTapped(tiles[i]);
                Assert.IsType(expected[i], Popup);
                // Clears every popup so that the next tap's popup is the only one open.
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAllAsync();
            }
        }

        [Fact]
        public async Task An_approver_opens_the_approvals_and_the_menu_logs_out_to_the_login_page()
        {
            var home = await Reopen(2, "ravi", 2, 2);
            ButtonOf(home, "Approvals").SendClicked();
            await Until(() => Application.Current.MainPage is NavigationPage n && n.CurrentPage is RequestApprovalDetailsPage);
            // Returns from the approvals page to home before using the menu.
            await ((NavigationPage)Application.Current.MainPage).PopAsync();

            ButtonOf(home, "Menu").SendClicked();
            var menu = Assert.IsType<ChangeLanguagePage>(Popup);
            // Calls the logout handler directly, without a tap.
            menu.OnLogoutTappedCommand(null, EventArgs.Empty);
            await Until(() => ((NavigationPage)Application.Current.MainPage).CurrentPage is LoginPage);
            Assert.Equal(0, Settings.UserID);
            // Logout resets UserID to 0, and a fresh restart lands on the login page, so the
            // logged-out state outlives the app.
            Assert.IsType<LoginPage>(((NavigationPage)Restart().MainPage).CurrentPage);
        }

        [Fact]
        public async Task The_menus_theme_switch_swaps_the_app_to_the_dark_theme_and_back_and_keeps_the_choice()
        {
            // Every key of the light theme also exists in the dark theme, so swapping the
            // dictionaries leaves no resource missing.
            Assert.Empty(new LightTheme().Keys.Except(new DarkTheme().Keys));
            var home = await Reopen(1, "asha", 1, 0);

            ButtonOf(home, "Menu").SendClicked();
            Popup.FindByName<Switch>("ThemeSwitch").IsToggled = true;
            // Toggling applies the dark dictionary and closes the menu popup.
            await Until(() => Application.Current.Resources is DarkTheme && Popup == null);
            Assert.True(Preferences.Get("appDarkTheme", false));

            // Reopening shows the stored preference is applied at start, and the switch opens
            // already on.
            home = await Reopen(1, "asha", 1, 0);
            Assert.IsType<DarkTheme>(Application.Current.Resources);
            ButtonOf(home, "Menu").SendClicked();
            Assert.True(Popup.FindByName<Switch>("ThemeSwitch").IsToggled);
            Popup.FindByName<Switch>("ThemeSwitch").IsToggled = false;
            await Until(() => Application.Current.Resources is LightTheme);
            Assert.False(Preferences.Get("appDarkTheme", true));
        }
    }
}
