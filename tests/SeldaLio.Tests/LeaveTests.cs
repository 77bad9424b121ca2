/*
 * Runs the leave request flow end to end: raising a leave with or without a document, the checks
 * that refuse a request, cancelling from the dashboard, approval by the approver, and the alerts
 * shown when a document is refused or the server is down. SignIn writes what a login leaves for
 * user 1 or 2. Raise pushes the request popup, waits for the leave types, fills the form and taps
 * SAVE without waiting. Dashboard waits for the dashboard popup that a successful save opens.
 * Stored and Status find the backend row by its reason, so every test uses its own reasons.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Api;
using Prism.Navigation;
using Prism.Unity;
using Rg.Plugins.Popup.Extensions;
using SeldaLio.Helpers;
using SeldaLio.Models;
using SeldaLio.ViewModels;
using SeldaLio.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace SeldaLio.Tests
{
    public class LeaveTests : AppTest
    {
        public LeaveTests(Backend backend) : base(backend)
        {
            // Every test starts as user 1; the approval test switches to user 2 and back.
            SignIn(1, "asha", 0);
        }

        /// <summary>What login stores for the seeded users: asha (1), whose approver is ravi (2, staff 2).</summary>
        static void SignIn(long id, string name, long staffId)
        {
            Settings.UserID = id;
            Settings.UserName = name;
            Settings.StoreBuildingID = 1;
            Settings.StoreBuildingText = "Head Office";
            // The approver is always the next user ID, and its display name is one of the two
            // seeded approvers' names.
            Settings.StoreApproverID = id + 1;
            Settings.StoreApproverNameText = id == 1 ? "Ravi Kumar" : "Meera Pillai";
            Settings.StoreStaffID = staffId;
        }

        /// <summary>Opens the leave request as the home page does, fills it in and saves.</summary>
        async Task Raise(int type, int fromDay, int toDay, string reason, Action<RaiseLeaveRequestPage> attach = null)
        {
            var page = new RaiseLeaveRequestPage();
            await App.MainPage.Navigation.PushPopupAsync(page);
            var types = page.FindByName<Picker>("LeaveTypeList");
            await Until(() => page.LeaveTypes != null);
            // An index of -1 leaves no type chosen, which the first refusal relies on.
            types.SelectedIndex = type;
            // Days are offsets from today; 3 to 4 gives a leave of two days, the NoOfDays the
            // first test expects.
            page.FindByName<DatePicker>("SDateOfLeave").Date = DateTime.Today.AddDays(fromDay);
            page.FindByName<DatePicker>("EDateOfLeave").Date = DateTime.Today.AddDays(toDay);
            page.FindByName<Editor>("Reason").Text = reason;
            // The hook runs before saving, so a document picked in it belongs to this request.
            attach?.Invoke(page);
            // Cleared so a caller waiting for a non-null alert sees only this save's alert.
            UserDialogs.LastAlert = null;
            Find<Button>(page, b => b.Text == "SAVE").SendClicked();
        }

        async Task<ListView> Dashboard()
        {
            // A successful save replaces the request popup with the leave dashboard.
            await Until(() => Popup is LeaveDashBoard);
            var list = Find<ListView>(Popup, l => true);
            await Until(() => list.ItemsSource != null);
            return list;
        }

        /// <summary>
        /// Returns -1 when no row matches and treats an unloaded list as empty, so a wait for a
        /// negative index ends once the row leaves the list.
        /// </summary>
        static int Row(ListView list, Func<object, bool> match) => (list.ItemsSource ?? new object[0]).Cast<object>().ToList().FindIndex(i => match(i));


        /// <summary>
        /// SingleOrDefault gives null when no leave has this reason and throws if two share it.
        /// </summary>
        JsonObject Stored(string reason) => Server.Store.Table("Leaves").SingleOrDefault(l => Store.Text(l, "LeaveReason") == reason);

        string Status(string reason) => Store.Text(Stored(reason), "ApprovalStatus");

        [Fact]
        public async Task A_raised_leave_is_stored_with_its_document_and_listed_on_the_dashboard_which_opens_it()
        {
            var pdf = Path.Combine(Path.GetTempPath(), "sick-note.pdf");
            File.WriteAllText(pdf, "%PDF-1.4");
            FilePicker.FilePath = pdf;
            try
            {
                // Type index 1 is stored as LeaveTypeID 2 and listed as Sick Leave.
                await Raise(1, 3, 4, "fever", page => page.PDFRecordTappedCommand(null, EventArgs.Empty));

                var list = await Dashboard();
                var leave = Stored("fever");
                Assert.Equal(2, Store.Number(leave, "LeaveTypeID"));
                Assert.Equal(2, Store.Number(leave, "NoOfDays"));
                Assert.Equal("sick-note.pdf", Store.Text(leave, "PDFName"));
                Assert.Contains(list.ItemsSource.Cast<LeaveModel>(), l => l.LeaveReason == "fever" && l.Short == "Sick Leave" && l.ApprovalStatus == "Not Yet Approved");
                var row = RowView(list, Row(list, l => ((LeaveModel)l).LeaveReason == "fever"));
                // A row can hold more than one view button; the one whose grandparent layout is
                // visible is tapped.
                Find<Button>(row, b => b.Text == "view" && ((VisualElement)b.Parent.Parent).IsVisible).SendClicked();
                // Downloads the address the app opened and compares it with the file written
                // above, so the document went to the server and is served back.
                Assert.Equal("%PDF-1.4", await new HttpClient().GetStringAsync(Forms.LastOpenedUri));
            }
            finally
            {
                FilePicker.FilePath = null;
            }
        }

        [Fact]
        public async Task Mistakes_and_overlapping_days_are_refused_with_the_apps_messages()
        {
            await Raise(-1, 10, 11, "no type");
            await Until(() => UserDialogs.LastAlert != null);
            Assert.Equal("Please Enter All Mandatory Fields", UserDialogs.LastAlert);

            await Raise(0, 12, 10, "backwards");
            await Until(() => UserDialogs.LastAlert != null);
            Assert.Equal("END DATE cannot be Less than START DATE !!!!!", UserDialogs.LastAlert);

            // The first leave covers days 14 to 15, so the second, 15 to 16, shares day 15 and is
            // refused.
            await Raise(0, 14, 15, "first");
            await Dashboard();
            await Raise(0, 15, 16, "second");
            await Until(() => UserDialogs.LastAlert != null);
            Assert.Equal("You Cannot apply leaves on these selected days!!! As You have already applied leave", UserDialogs.LastAlert);
            // None of the refused requests reached the backend.
            Assert.All(new[] { "no type", "backwards", "second" }, reason => Assert.Null(Stored(reason)));
        }

        [Fact]
        public async Task Tapping_a_leave_cancels_it_only_when_the_user_answers_yes()
        {
            await Raise(0, 20, 21, "trip");
            var list = await Dashboard();

            Forms.AcceptAlerts = false;
            list.NotifyRowTapped(Row(list, i => ((LeaveModel)i).LeaveReason == "trip"));
            // Declining the alert leaves the status unchanged, checked at once without waiting.
            Assert.Equal("Not Yet Approved", Status("trip"));

            Forms.AcceptAlerts = true;
            list.NotifyRowTapped(Row(list, i => ((LeaveModel)i).LeaveReason == "trip"));
            await Until(() => Status("trip") == "Cancelled");
            // After cancelling, the row leaves the dashboard list.
            await Until(() => Row(list, i => ((LeaveModel)i).LeaveReason == "trip") < 0);
        }

        [Fact]
        public async Task The_approver_approves_a_leave_and_the_requester_sees_it_approved()
        {
            await Raise(0, 30, 31, "wedding");
            await Dashboard();

            SignIn(2, "ravi", 2);
            // The navigation service is not public on the Prism application, so reflection reads
            // it to navigate as the app itself does.
            var navigation = (INavigationService)typeof(PrismApplication)
                .GetProperty("NavigationService", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(App);
            await navigation.NavigateAsync(new Uri("RequestApprovalDetailsPage", UriKind.Relative));
            var page = Assert.IsType<RequestApprovalDetailsPage>(Shown);
            var approvals = page.FindByName<ListView>("LeaveApprovalList");
            await Until(() => approvals.ItemsSource != null && Row(approvals, i => ((MasterModel)i).LeaveReason == "wedding") >= 0);
            var cell = RowView(approvals, Row(approvals, i => ((MasterModel)i).LeaveReason == "wedding"));
            // Only the visible Approve button in the row is tapped.
            Find<Button>(cell, b => b.Text == "Approve" && b.IsVisible).SendClicked();
            await Until(() => Status("wedding") == "Approved");

            SignIn(1, "asha", 0);
            await App.MainPage.Navigation.PushPopupAsync(new LeaveDashBoard());
            var list = await Dashboard();
            var row = RowView(list, Row(list, i => ((LeaveModel)i).LeaveReason == "wedding"));
            // The requester's row shows Approved in one of its visible labels' formatted text.
            Assert.Contains("Approved", Descendants(row).OfType<Label>().Where(l => l.IsVisible).Select(l => l.FormattedText?.ToString()));
        }

        [Fact]
        public async Task A_refused_document_and_a_failing_server_are_told_to_the_user()
        {
            // A scan larger than the server takes: the leave is stored without it.
            var scan = Path.Combine(Path.GetTempPath(), "sick-scan.pdf");
            // A sparse file of this length is written, larger than the server accepts.
            using (var file = File.Create(scan)) file.SetLength(31_000_000);
            FilePicker.FilePath = scan;
            try
            {
                await Raise(1, 40, 41, "scan", page => page.PDFRecordTappedCommand(null, EventArgs.Empty));
                await Dashboard();
            }
            finally
            {
                FilePicker.FilePath = null;
            }
            Assert.Equal("Please check your Internet Connection", UserDialogs.LastAlert);
            // The leave is stored without its document: no PDFName, though the connection alert
            // was shown.
            Assert.Null(Store.Text(Stored("scan"), "PDFName"));
            var leave = Store.Number(Stored("scan"), "ID");

            Settings.StoreBaseAPIURLText = Server.Url + "/down";
            var dashboard = new LeaveDashBoard();
            await App.MainPage.Navigation.PushPopupAsync(dashboard);
            // The dashboard's alert text differs from the save's in the case of its last word, so
            // the waits match it exactly.
            await Until(() => UserDialogs.LastAlert == "Please check your Internet connection");
            UserDialogs.LastAlert = null;
            // Calls the tap handler directly with a model carrying only the leave's ID.
            dashboard.TapCliente(null, new ItemTappedEventArgs(null, new LeaveModel { ID = leave }, 0));
            await Until(() => UserDialogs.LastAlert == "Please check your Internet connection");

            SignIn(2, "ravi", 2);
            // The view model is built without its services; only its approve and reject commands
            // are used.
            var approvals = new RequestApprovalDetailsPageViewModel(null, null);
            UserDialogs.LastAlert = null;
            approvals.ApproveCommand.Execute(new MasterModel { ID = leave });
            await Until(() => UserDialogs.LastAlert == "Please check your Internet connection");
            UserDialogs.LastAlert = null;
            approvals.Reject.Execute(new MasterModel { ID = leave });
            await Until(() => UserDialogs.LastAlert == "Please check your Internet connection");
            // Both failed actions leave the leave unapproved.
            Assert.Equal("Not Yet Approved", Status("scan"));
        }
    }
}
