/*
 * Drives the expense request form and the expense dashboard through their controls, then checks
 * the rows the test backend stored. The constructor writes the settings a login would leave. Fill
 * pushes the form as a popup, waits for its two lookup lists and fills every field. Each test then
 * attaches a bill by photo or by file and taps SAVE. The photo and file paths are static, so
 * Dispose clears them after every test. Tap climbs the visual tree because a tappable label often
 * carries its recognizer on a parent layout.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Api;
using Plugin.Media;
using Rg.Plugins.Popup.Extensions;
using SeldaLio.Controls;
using SeldaLio.Helpers;
using SeldaLio.Models;
using SeldaLio.Views;
using Xamarin.Forms;
using Xunit;

namespace SeldaLio.Tests
{
    public class ExpenseTests : AppTest, IDisposable
    {
        public ExpenseTests(Backend backend) : base(backend)
        {
            // Settings are static and read by the form when it builds the claim: user 1, with
            // approver 2 and the display texts the stored claim and notifications carry.
            Settings.UserID = 1;
            Settings.UserName = "asha";
            Settings.StoreBuildingText = "Head Office";
            Settings.StoreApproverNameText = "Ravi Kumar";
            Settings.StoreApproverID = 2;
        }

        /// <summary>
        /// xUnit disposes each test's instance after the test, so resetting the picker paths here
        /// keeps one test's attachment from being picked up by the next.
        /// </summary>
        public void Dispose()
        {
            CrossMedia.PhotoPath = null;
            Xamarin.Essentials.FilePicker.FilePath = null;
        }

        /// <summary>Opens the form as the home page does, and fills it in with the project and type at these rows.</summary>
        async Task<RaiseExpenseRequestPage> Fill(int project, int type, string amount)
        {
            var page = new RaiseExpenseRequestPage();
            await Shown.Navigation.PushPopupAsync(page);
            var types = page.FindByName<BorderlessPicker>("ExpenseTypeList");
            var projects = page.FindByName<ListView>("ProjectList");
            // The row and picker indexes chosen below exist only once both lists have loaded, so
            // nothing is selected before this wait ends.
            await Until(() => page.ExpenseTypes != null && page.List2 != null);
            // Tapping the project label opens the project list; the row tap below then selects by
            // position, e.g. row 1 gives the project name the first test asserts.
            Tap(page.FindByName<Label>("NameProject"));
            projects.NotifyRowTapped(project, null);
            // The picker index is not the stored ID: the first test picks index 3 and finds
            // ExpenceType 4 on the stored claim.
            types.SelectedIndex = type;
            page.FindByName<CustomEntry>("ExpenseLocation").Text = "Harbour site";
            page.FindByName<CustomEntry>("ExpenceAmount").Text = amount;
            page.FindByName<CustomEditor>("Comments").Text = "Client lunch";
            return page;
        }

        /// <summary>
        /// Walks up parents until a view with a gesture recognizer is found and fires its first
        /// one, so a label inside a tappable layout can be passed as is.
        /// </summary>
        static void Tap(Element element)
        {
            while (!((View)element).GestureRecognizers.Any()) element = element.Parent;
            ((TapGestureRecognizer)((View)element).GestureRecognizers[0]).SendTapped((View)element);
        }

        /// <summary>
        /// Finds the label whose text matches exactly, anywhere on the page, and taps its nearest
        /// tappable ancestor.
        /// </summary>
        static void Tap(Page page, string text) => Tap(Find<Label>(page, l => l.Text == text));

        [Fact]
        public async Task A_claim_with_a_photo_is_stored_and_told_to_user_and_approver()
        {
            // The media plugin returns this path for a gallery pick; the three bytes written are
            // compared later as Base64 against ImageByteCode.
            CrossMedia.PhotoPath = Path.GetTempFileName();
            File.WriteAllBytes(CrossMedia.PhotoPath, new byte[] { 1, 2, 3 });
            // Taken before saving so the wait below can look for exactly two new notifications,
            // one for the user and one for the approver.
            var notifications = Server.Store.Table("Notifications").Count;
            var page = await Fill(1, 3, "42.50");
            Assert.Equal("Harbour Tower", page.FindByName<Label>("NameProject").Text);

            // Add bill opens a chooser whose Gallery button picks the photo written above.
            Tap(page, "Add bill");
            Find<Button>(page, b => b.Text == "Gallery").SendClicked();
            Tap(page, "SAVE");

            // The popup closing and both notifications existing together mark the save as
            // finished; reading the last Expenses row earlier could find an older claim.
            await Until(() => Popup == null && Server.Store.Table("Notifications").Count == notifications + 2);
            Assert.Equal("Your Expense Request has been sent for Approval Successfully", UserDialogs.LastAlert);
            var claim = Server.Store.Table("Expenses").Last();
            Assert.Equal(1, Store.Number(claim, "UserID"));
            Assert.Equal("Harbour Tower", Store.Text(claim, "Project"));
            Assert.Equal(4, Store.Number(claim, "ExpenceType"));
            Assert.Equal("42.50", Store.Text(claim, "ExpenceAmount"));
            Assert.Equal("Not Yet Approved", Store.Text(claim, "ApprovalStatus"));
            Assert.Equal(Convert.ToBase64String(new byte[] { 1, 2, 3 }), Store.Text(claim, "ImageByteCode"));
            // Skipping the earlier count checks only this save's notifications, each naming the
            // project as its Event.
            Assert.All(Server.Store.Table("Notifications").Skip(notifications), n => Assert.Equal("Harbour Tower", Store.Text(n, "Event")));
            // A successful save clears the chosen project from settings, so the next form opens
            // without one.
            Assert.Null(Settings.StoreProjectNameText);
        }

        [Fact]
        public async Task A_claim_with_a_pdf_uploads_the_file_and_meals_are_approved_at_once()
        {
            // This claim attaches through the file picker instead of the camera; the form reads
            // the file at this path.
            Xamarin.Essentials.FilePicker.FilePath = Path.Combine(Path.GetTempPath(), "bill.pdf");
            File.WriteAllText(Xamarin.Essentials.FilePicker.FilePath, "%PDF");
            // Type row 0 is stored as Approved straight away, unlike the Not Yet Approved claim of
            // the photo test.
            var page = await Fill(0, 0, "12");

            Tap(page, "Add invoices");
            Tap(page, "SAVE");

            await Until(() => Popup == null);
            var claim = Server.Store.Table("Expenses").Last();
            // The file name is waited for separately because the upload may still be running after
            // the popup has closed and the row exists.
            await Until(() => Store.Text(claim, "FileName") == "bill.pdf");
            Assert.Equal("Approved", Store.Text(claim, "ApprovalStatus"));
            Assert.Equal(Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes("%PDF")), Store.Text(claim, "ImageByteCode"));

            // A photo of the bill picked as a file is uploaded the same way.
            Xamarin.Essentials.FilePicker.FilePath = Path.Combine(Path.GetTempPath(), "bill.jpg");
            File.WriteAllBytes(Xamarin.Essentials.FilePicker.FilePath, new byte[] { 4, 5 });
            page = await Fill(0, 0, "8");
            Tap(page, "Add invoices");
            Tap(page, "SAVE");

            await Until(() => Popup == null);
            claim = Server.Store.Table("Expenses").Last();
            await Until(() => Store.Text(claim, "FileName") == "bill.jpg");
            Assert.Equal(Convert.ToBase64String(new byte[] { 4, 5 }), Store.Text(claim, "ImageByteCode"));
        }

        [Fact]
        public async Task A_claim_missing_the_amount_or_the_attachment_is_not_sent()
        {
            var count = Server.Store.Table("Expenses").Count;
            // A null amount leaves a mandatory field empty, so SAVE alerts before anything is
            // sent.
            var page = await Fill(0, 1, null);

            Tap(page, "SAVE");
            // The assertion follows the tap without waiting, which shows the mandatory checks run
            // before any request.
            Assert.Equal("Please enter all mandatory fields", UserDialogs.LastAlert);

            page.FindByName<CustomEntry>("ExpenceAmount").Text = "12";
            Tap(page, "SAVE");
            Assert.Equal("Please Upload Expense Attachment", UserDialogs.LastAlert);

            // A file of a kind the claim does not take is no attachment either.
            Xamarin.Essentials.FilePicker.FilePath = Path.Combine(Path.GetTempPath(), "bill.docx");
            File.WriteAllText(Xamarin.Essentials.FilePicker.FilePath, "bill");
            Tap(page, "Add invoices");
            // Cleared so the next assertion proves this SAVE raised the alert again, rather than
            // reading the earlier one.
            UserDialogs.LastAlert = null;
            Tap(page, "SAVE");
            Assert.Equal("Please Upload Expense Attachment", UserDialogs.LastAlert);
            Assert.Equal(count, Server.Store.Table("Expenses").Count);
            // A refused claim leaves the form open as the shown popup.
            Assert.Same(page, Popup);
        }

        [Fact]
        public async Task A_refused_invoice_and_a_failing_server_are_told_to_the_user()
        {
            // An invoice larger than the server takes: the claim is stored without it.
            Xamarin.Essentials.FilePicker.FilePath = Path.Combine(Path.GetTempPath(), "invoice-scan.pdf");
            // Setting the length makes a file of that size without writing content, big enough for
            // the server to refuse.
            using (var file = File.Create(Xamarin.Essentials.FilePicker.FilePath)) file.SetLength(31_000_000);
            var page = await Fill(0, 3, "99");
            Tap(page, "Add invoices");
            Tap(page, "SAVE");

            await Until(() => Popup == null);
            Assert.Equal("Please check your Internet Connection", UserDialogs.LastAlert);
            // The claim row is still stored, but with no ImageByteCode, even though the user is
            // told to check the connection.
            Assert.Null(Store.Text(Server.Store.Table("Expenses").Last(), "ImageByteCode"));

            // The server down: nothing is stored and the form stays open. With no lists to pick
            // from, the project and type are stored as their pickers store them.
            var count = Server.Store.Table("Expenses").Count;
            // Requests now go to a path the test server answers as down.
            Settings.StoreBaseAPIURLText = Server.Url + "/down";
            // Fill is not used here: no lookup lists are awaited, so the project and type come
            // straight from the settings set below.
            page = new RaiseExpenseRequestPage();
            await Shown.Navigation.PushPopupAsync(page);
            Settings.StoreProjectNameText = "Harbour Tower";
            Settings.StoreExpencesID = 4;
            page.FindByName<CustomEntry>("ExpenseLocation").Text = "Harbour site";
            page.FindByName<CustomEntry>("ExpenceAmount").Text = "99";
            page.FindByName<CustomEditor>("Comments").Text = "Client lunch";
            Tap(page, "Add invoices");
            UserDialogs.LastAlert = null;
            Tap(page, "SAVE");

            // A failed save leaves the popup in place, so the alert is the only sign that it has
            // finished.
            await Until(() => UserDialogs.LastAlert != null);
            Assert.Equal("Please check your Internet Connection", UserDialogs.LastAlert);
            Assert.Equal(count, Server.Store.Table("Expenses").Count);
            Assert.Same(page, Popup);
        }

        [Fact]
        public async Task The_dashboard_shows_my_claims_and_cancels_one_on_yes()
        {
            // Inserts a claim directly with lower-camel keys and keeps the ID the store assigns,
            // to find its row on the dashboard.
            var id = Server.Store.Insert("Expenses", Store.Parse(
                "{\"userID\":1,\"expenceType\":2,\"expenceLocation\":\"Depot\",\"expenceAmount\":\"9\",\"date\":\"12-14-2026\",\"approvalStatus\":\"Approved\",\"imageByteCode\":\"AQI=\"}"));
            var page = new ExpenseDashBoard();
            await Shown.Navigation.PushPopupAsync(page);
            var list = page.FindByName<ListView>("ExpenseList");
            await Until(() => list.ItemsSource != null);

            // The dashboard maps type 2 to its name and parses the month-first date string into a
            // DateTime.
            var claim = list.ItemsSource.Cast<ExpenseModel>().Single(e => e.ID == id);
            Assert.Equal("Local Travel", claim.ExpencesName);
            Assert.Equal(new DateTime(2026, 12, 14), claim.Date);
            // A cell is built from the list's item template and bound to the claim, to reach the
            // row's buttons without a rendered list.
            var cell = (ViewCell)list.ItemTemplate.CreateContent();
            cell.BindingContext = claim;
            // For a claim with an attachment, the layout holding the view button is visible.
            Assert.True(Find<Button>(cell.View, b => b.Text == "view").Parent.Parent is StackLayout { IsVisible: true });

            // With alerts declined, Cancel sends nothing; the status is checked at once and is
            // still Approved.
            Forms.AcceptAlerts = false;
            Find<Button>(cell.View, b => b.Text == "Cancel").SendClicked();
            Assert.Equal("Approved", Store.Text(Server.Store.Table("Expenses").Single(e => Store.Number(e, "ID") == id), "ApprovalStatus"));

            Forms.AcceptAlerts = true;
            Find<Button>(cell.View, b => b.Text == "Cancel").SendClicked();
            // Accepting the alert cancels the claim, and the refreshed list shows it as Cancelled.
            await Until(() => list.ItemsSource.Cast<ExpenseModel>().Single(e => e.ID == id).ApprovalStatus == "Cancelled");
        }
    }
}
