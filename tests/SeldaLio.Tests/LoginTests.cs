/*
 * Drives the login flow through the real pages against a test backend. A company ID entered on the
 * first step reveals the credential panel. The server then checks the credentials, and each test
 * reads the outcome back from Settings, the last dialog text and the page being shown.
 * EnterCompany and LogIn find controls by name, placeholder or button text, so Login must still
 * resolve to a LoginPage when they run. The fingerprint test stores a user first and restarts the
 * app so that startup takes the stored-user path.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Plugin.Fingerprint;
using SeldaLio.Helpers;
using SeldaLio.Services;
using SeldaLio.Views;
using Xamarin.Forms;
using Xunit;

namespace SeldaLio.Tests
{
    public class LoginTests : AppTest
    {
        public LoginTests(Backend backend) : base(backend)
        {
        }

        /// <summary>
        /// Asserts the type on every access, so a helper used after navigation has left the login
        /// page fails with a type mismatch rather than a null reference.
        /// </summary>
        LoginPage Login => Assert.IsType<LoginPage>(Shown);

        void EnterCompany(string id)
        {
            Login.FindByName<Entry>("RaisedBy").Text = id;
            Find<Button>(Login, b => b.Text == "NEXT").SendClicked();
        }

        void LogIn(string name, string password)
        {
            // LogIn always passes the company step with 1002, the one ID the first test shows
            // opening the panel.
            EnterCompany("1002");
            Find<Entry>(Login, e => e.Placeholder == "Username").Text = name;
            Find<Entry>(Login, e => e.Placeholder == "Password").Text = password;
            Find<Button>(Login, b => b.Text == "Login").SendClicked();
        }

        [Fact]
        public void Only_company_1002_opens_the_login_panel()
        {
            var panel = Login.FindByName<Grid>("LoginVis");
            Assert.False(panel.IsVisible);

            EnterCompany("1001");
            Assert.Equal("CompanyID is invalid!!", UserDialogs.LastAlert);
            Assert.False(panel.IsVisible);

            EnterCompany("1002");
            Assert.True(panel.IsVisible);
        }

        [Fact]
        public async Task A_wrong_password_stores_no_user()
        {
            LogIn("asha", "wrong");

            // Login completes asynchronously, so the test waits for the alert before checking
            // Settings; checking at once could pass before the server answered.
            await Until(() => UserDialogs.LastAlert != null);
            Assert.Equal("Please Enter Proper Credentials", UserDialogs.LastAlert);
            Assert.False(Settings.IsAuthenticated);
            Assert.Equal(0, Settings.UserID);
        }

        [Fact]
        public async Task The_right_password_stores_the_user_and_welcomes_them()
        {
            string welcome = null;
            // Subscribed before logging in so a notification raised during login is captured; the
            // cast expects the event to carry NotificationEventArgs.
            DependencyService.Get<INotificationManager>().NotificationReceived +=
                (sender, e) => welcome = ((NotificationEventArgs)e).Title;

            LogIn("ravi", "ravi@123");

            await Until(() => Shown is HomePage);
            Assert.True(Settings.IsAuthenticated);
            Assert.Equal(2, Settings.UserID);
            Assert.Equal("ravi", Settings.UserName);
            Assert.Equal("Head Office", Settings.StoreBuildingText);
            Assert.Equal(1, Settings.StoreBuildingID);
            Assert.Equal("Meera Pillai", Settings.StoreApproverNameText);
            Assert.Equal(3, Settings.StoreApproverID);
            Assert.Equal("9000000002", Settings.StoreUserPhoneNo);
            Assert.Equal(2, Settings.TypeID);
            Assert.Equal(2, Settings.StoreStaffID);
            Assert.Equal("digiOffice", welcome);
            // The app sent the password in the body: the address form of the login takes none.
            Assert.False((await new HttpClient().GetAsync(Server.Url + "/User/GetUsersdetailsMob?Name=ravi&Password=ravi@123")).IsSuccessStatusCode);
        }

        [Fact]
        public async Task A_stored_user_unlocks_with_an_accepted_finger_only()
        {
            Settings.IsAuthenticated = true;
            Settings.UserID = 1;
            Settings.UserName = "asha";
            // Restart runs after the user values are stored, so startup sees an authenticated user
            // and shows LoginPageFinger inside a NavigationPage.
            var navigation = (NavigationPage)Restart().MainPage;
            var unlock = Assert.IsType<LoginPageFinger>(navigation.CurrentPage);
            Assert.Equal("Biometric authentication is not available or is not configured.", Forms.LastAlert);

            // With a fingerprint reader available but the scan not accepted, the unlock must keep
            // the same navigation page and the same fingerprint page; the fixed delay gives a
            // wrong transition time to show.
            CrossFingerprint.Available = true;
            unlock.AuthButton_ClickedCommand(null, EventArgs.Empty);
            await Task.Delay(500);
            Assert.Same(navigation, Application.Current.MainPage);
            Assert.Same(unlock, navigation.CurrentPage);

            // Only an accepted scan moves the navigation on to HomePage.
            CrossFingerprint.Accepts = true;
            unlock.AuthButton_ClickedCommand(null, EventArgs.Empty);
            await Until(() => ((NavigationPage)Application.Current.MainPage).CurrentPage is HomePage);
        }
    }
}
