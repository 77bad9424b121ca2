/*
 * Exercises the profile menu popup, ChangeLanguagePage, which leads to notifications, support
 * requests and logout, and checks both the screens and the rows the test backend stores. The
 * constructor sets user ID 9 and building 1, and Notify, the support row and the logout assertions
 * all depend on them. Menu pushes the popup over the shown page. The tests then call its tap
 * handlers directly and use Until to wait for the asynchronous server calls to surface as an
 * alert, a toast or a filled list. Dispose clears the photo path that the support test sets.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Api;
using Plugin.Media;
using Rg.Plugins.Popup.Extensions;
using SeldaLio.Helpers;
using SeldaLio.Models;
using SeldaLio.ViewModels;
using SeldaLio.Views;
using Xamarin.Forms;
using Xunit;

namespace SeldaLio.Tests
{
    public class ProfileMenuTests : AppTest, IDisposable
    {
        public ProfileMenuTests(Backend backend) : base(backend)
        {
            // A user of their own, so that the notifications other tests store are not theirs.
            Settings.UserID = 9;
            Settings.UserName = "meera";
            Settings.StoreBuildingID = 1;
            Settings.StoreBuildingText = "Head Office";
        }

        /// <summary>
        /// xUnit disposes each test's instance after the test, so the photo path set by the support
        /// test never reaches a later test.
        /// </summary>
        public void Dispose() => CrossMedia.PhotoPath = null;

        /// <summary>Opens the profile menu as the home page does.</summary>
        async Task<ChangeLanguagePage> Menu()
        {
            var menu = new ChangeLanguagePage();
            await Shown.Navigation.PushPopupAsync(menu);
            return menu;
        }

        /// <summary>
        /// Writes the row straight into the backend store, bypassing the app; no Read value is set,
        /// which the last notification assertion relies on for the other user's row.
        /// </summary>
        void Notify(long userId, string message) => Server.Store.Insert("Notifications", new JsonObject
        {
            ["UserID"] = userId, ["NotificationTypeID"] = 3, ["Date"] = DateTime.Now, ["Message"] = message
        });

        /// <summary>
        /// Returns null for a null list thanks to the null-conditional, so comparing with an
        /// expected array fails instead of throwing; an item that is not a NotificationModel makes
        /// Cast throw.
        /// </summary>
        static string[] Messages(object list) => ((System.Collections.IEnumerable)list)?.Cast<NotificationModel>().Select(n => n.Message).ToArray();

        [Fact]
        public async Task Notifications_are_listed_from_the_menu_and_the_page_deletes_one_or_marks_all_read()
        {
            var menu = await Menu();
            // With nothing stored for user 9 yet, the first tap shows a toast instead of a list.
            menu.OnNotificationTappedCommand(null, EventArgs.Empty);
            await Until(() => UserDialogs.LastToast != null);
            Assert.Equal("No New Notifications", UserDialogs.LastToast);

            // The third row belongs to user 2 and must stay out of the list, which shows that the
            // listing is filtered by Settings.UserID.
            Notify(9, "Leave sent"); Notify(9, "Expense sent"); Notify(2, "Not hers");
            menu.OnNotificationTappedCommand(null, EventArgs.Empty);
            var popupList = Popup.FindByName<ListView>("NotificationList");
            await Until(() => popupList.ItemsSource != null);
            Assert.Equal(new[] { "Leave sent", "Expense sent" }, Messages(popupList.ItemsSource));
            Assert.Equal("Leave", ((NotificationModel)popupList.ItemsSource.Cast<object>().First()).NotificationType);

            await Shown.Navigation.PushAsync(new UserNotificationsPage());
            var vm = (UserNotificationsPageViewModel)Shown.BindingContext;
            await Until(() => vm.NotificationList != null);
            // Deletes the first row, the earlier of the two messages, through the Delete button in
            // its row view.
            Find<Button>(RowView(Find<ListView>(Shown, _ => true), 0), b => b.Text == "Delete").SendClicked();
            await Until(() => vm.NotificationList?.Count == 1);
            Assert.Equal(new[] { "Expense sent" }, Messages(vm.NotificationList));

            // Clearing the alert makes Until wait for the alert raised by Mark All As Read instead
            // of returning on an old one.
            UserDialogs.LastAlert = null;
            Find<Button>(Shown, b => b.Text == "Mark All As Read").SendClicked();
            await Until(() => UserDialogs.LastAlert != null);
            Assert.Equal("No New Notifications", UserDialogs.LastAlert);
            Assert.Null(vm.NotificationList);
            // In the backend, only the undeleted message remains for user 9, with Read stored as
            // "true", while user 2's row keeps a null Read.
            var stored = Server.Store.Table("Notifications").Where(n => Store.Number(n, "UserID") == 9).ToList();
            Assert.Equal("Expense sent", Store.Text(Assert.Single(stored), "Message"));
            Assert.Equal("true", Store.Text(stored[0], "Read"));
            Assert.Contains(Server.Store.Table("Notifications"), n => Store.Text(n, "Message") == "Not hers" && n["Read"] == null);
        }

        [Fact]
        public async Task A_support_request_is_refused_without_an_issue_type_and_sent_with_one_and_a_photo()
        {
            (await Menu()).OnSupportRequestTappedCommand(null, EventArgs.Empty);
            var support = Assert.IsType<SupportPage>(Popup);
            var types = support.FindByName<Picker>("SupportList");
            // Waits for the issue types to load, so the refusal comes from the missing selection
            // and not from an empty picker.
            await Until(() => support.IssueTypes != null);
            support.FindByName<Editor>("Issue").Text = "AC not cooling";
            var save = Find<Button>(support, b => b.Text == "SAVE");
            save.SendClicked();
            await Until(() => UserDialogs.LastAlert != null);
            Assert.Equal("Cannot Save", UserDialogs.LastAlert);

            // Index 1 is the type the final assertion expects to be stored as Short "Air
            // Conditioning".
            types.SelectedIndex = 1;
            // Writes a small file where the media plugin will return a path, so the gallery pick
            // reads known bytes; the photo grid hiding marks the pick as done.
            CrossMedia.PhotoPath = Path.Combine(Path.GetTempPath(), "ac.jpg");
            File.WriteAllText(CrossMedia.PhotoPath, "photo");
            support.pickASinglePhotoFromGalleryTappedCommand(null, EventArgs.Empty);
            await Until(() => !support.FindByName<Grid>("UploadSinglePhotoVis").IsVisible);
            UserDialogs.LastAlert = null;
            save.SendClicked();
            await Until(() => UserDialogs.LastAlert != null);
            Assert.Equal("Request sent successfully", UserDialogs.LastAlert);
            // A successful send closes the support popup and leaves the menu popup on top.
            Assert.IsType<ChangeLanguagePage>(Popup);
            var request = Server.Store.Table("SupportRequests").Last();
            Assert.Equal(("Air Conditioning", "AC not cooling", 9L, 1L), (Store.Text(request, "Short"), Store.Text(request, "Description"), Store.Number(request, "UserID"), Store.Number(request, "BuildingID")));
            // The stored image must be the Base64 of the exact file bytes.
            Assert.Equal(Convert.ToBase64String(File.ReadAllBytes(CrossMedia.PhotoPath)), Store.Text(request, "ImageByteCode"));
        }

        [Fact]
        public async Task Logout_clears_the_user_and_closes_the_menu_only_after_yes()
        {
            var menu = await Menu();
            // With AcceptAlerts false the logout confirmation is answered No, so the user values
            // and the menu popup must both survive.
            Forms.AcceptAlerts = false;
            menu.OnLogoutTappedCommand(null, EventArgs.Empty);
            await Until(() => Forms.LastAlert != null);
            Assert.Equal((9L, "meera"), (Settings.UserID, Settings.UserName));
            Assert.Same(menu, Popup);

            Forms.AcceptAlerts = true;
            menu.OnLogoutTappedCommand(null, EventArgs.Empty);
            // After Yes the user ID drops to 0 and text settings hold the literal "Null", and the
            // popup stack is emptied.
            await Until(() => Settings.UserID == 0);
            Assert.Equal(("Null", "Null"), (Settings.UserName, Settings.StoreUserPhoneNo));
            Assert.Null(Popup);
        }
    }
}
