/*
 * Covers locator and visitor requests: raising them, refusing bad ones, listing and cancelling
 * them on their dashboards, and claiming a trip as an expense. Each test logs in under its own
 * user ID, 51 to 57, and reads back only rows with that ID, so tests sharing the backend don't see
 * each other's rows. OpenLocatorRequest waits for the transport types and projects. ChooseProject
 * taps the first project, Save fills the remaining fields and taps SAVE, and Trip inserts a
 * ready-made trip. Pick writes a file that contains its own name and picks it on the claim page.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Api;
using Plugin.FilePicker;
using Rg.Plugins.Popup.Extensions;
using SeldaLio.Helpers;
using SeldaLio.Models;
using SeldaLio.Views;
using Xamarin.Forms;
using Xunit;

namespace SeldaLio.Tests
{
    public class LocatorVisitorTests : AppTest
    {
        public LocatorVisitorTests(Backend backend) : base(backend)
        {
        }

        /// <summary>The settings a login leaves, for a user of the test's own, so tests don't see each other's rows.</summary>
        void LogIn(long userID)
        {
            Settings.UserID = userID;
            Settings.UserName = "asha";
            Settings.StoreBuildingText = "Head Office";
            Settings.StoreApproverNameText = "Ravi Kumar";
            Settings.StoreApproverID = 2;
            // The phone number is where the claim's push goes, as the last claim assertion checks.
            Settings.StoreUserPhoneNo = "9000000001";
        }


        /// <summary>
        /// The user column is passed in because visitors store the requester under RequestBy, not
        /// UserID.
        /// </summary>
        JsonObject[] Rows(string table, string user, long userID) =>
            Server.Store.Table(table).Where(r => Store.Number(r, user) == userID).ToArray();

        async Task<RaiseLocatorRequestPage> OpenLocatorRequest()
        {
            var page = new RaiseLocatorRequestPage();
            await Shown.Navigation.PushPopupAsync(page);
            // Both the three transport types and the project list must be loaded before any field
            // is set.
            await Until(() => page.TransportTypes?.Count == 3 && page.ProjectsToSearch != null);
            return page;
        }

        static RaiseLocatorRequestPage ChooseProject(RaiseLocatorRequestPage page)
        {
            var projects = page.FindByName<ListView>("ProjectList");
            // Calls the page's tap handler directly with the list's first project, without a row
            // tap.
            page.onProjectTappedCommand(projects, new ItemTappedEventArgs(null, ((IEnumerable)projects.ItemsSource).Cast<object>().First(), 0));
            return page;
        }

        static void Save(RaiseLocatorRequestPage page, string destination, int departure, int ret)
        {
            // Transport index 1 is stored as Company Vehicle.
            page.FindByName<Picker>("TransportList").SelectedIndex = 1;
            page.FindByName<Entry>("Destination").Text = destination;
            page.FindByName<Entry>("Purpose").Text = "Inspection";
            // Two days ahead, so the date is always in the future.
            page.FindByName<DatePicker>("Date1").Date = DateTime.Today.AddDays(2);
            // Whole hours become times, stored as e.g. 14:00:00 for 14.
            page.FindByName<TimePicker>("TimeOfDeparture").Time = TimeSpan.FromHours(departure);
            page.FindByName<TimePicker>("TimeOfReturn").Time = TimeSpan.FromHours(ret);
            Find<Button>(page, b => b.Text == "SAVE").SendClicked();
        }

        JsonObject Insert(string table, string json)
        {
            // The same JsonObject is inserted and returned, so later server changes such as
            // Cancelled or LinkBit can be read through it.
            var row = Store.Parse(json);
            Server.Store.Insert(table, row);
            return row;
        }

        /// <summary>
        /// Doubled braces and quotes escape the interpolated verbatim JSON; the trip is dated
        /// tomorrow in sortable format, not yet approved and with NA as notes.
        /// </summary>
        JsonObject Trip(long userID) => Insert("Locators", $@"{{ ""UserID"": {userID}, ""Name"": ""asha"",
            ""Date"": ""{DateTime.Today.AddDays(1):s}"", ""TimeOfDeparture"": ""10:00:00"", ""TimeOfReturn"": ""12:00:00"",
            ""Project"": ""Metro Depot"", ""Destination"": ""Depot"", ""Purpose"": ""Audit"", ""Supervisor"": ""Ravi Kumar"",
            ""ApproveStatus"": ""Not Yet Approved"", ""ClaimNotes"": ""NA"" }}");

        [Fact]
        public async Task A_locator_request_is_stored_and_listed_on_its_dashboard()
        {
            LogIn(51);
            var page = await OpenLocatorRequest();
            var projects = page.FindByName<ListView>("ProjectList");
            // The search text narrows the project list to a single project.
            page.FindByName<SearchBar>("SearchString").Text = "tow";
            var project = Assert.Single((IEnumerable)projects.ItemsSource);
            page.onProjectTappedCommand(projects, new ItemTappedEventArgs(null, project, 0));
            Assert.Equal("Harbour Tower", page.FindByName<Label>("NameProject").Text);

            Save(page, "Harbour site", 14, 16);

            await Until(() => Popup is LocatorDashBoard && Count(Popup.FindByName<ListView>("LocatorList").ItemsSource) == 1);
            var row = Assert.Single(Rows("Locators", "UserID", 51));
            Assert.Equal("Harbour Tower", Store.Text(row, "Project"));
            Assert.Equal("Company Vehicle", Store.Text(row, "TransportationType"));
            Assert.Equal("Harbour site", Store.Text(row, "Destination"));
            Assert.Equal("14:00:00", Store.Text(row, "TimeOfDeparture"));
            Assert.Equal("Ravi Kumar", Store.Text(row, "Supervisor"));
            Assert.Equal("Your Locator Request has been raised successfully", UserDialogs.LastAlert);
        }

        [Fact]
        public async Task A_locator_request_is_refused_without_a_project_for_a_return_before_departure_and_for_a_clash_in_time()
        {
            LogIn(52);
            // A project name in settings does not count as a chosen project: this form still
            // refuses the request as missing a field.
            Settings.StoreProjectNameText = "Metro Depot";
            var page = await OpenLocatorRequest();
            Save(page, "Depot", 10, 12);
            Assert.Equal("Please Enter All Mandatory Fields", UserDialogs.LastAlert);
            UserDialogs.LastAlert = null;
            // Return at 11 is before departure at 14, so the time check refuses the request.
            Save(ChooseProject(page), "Depot", 14, 11);
            await Until(() => UserDialogs.LastAlert != null);
            Assert.Equal("TIME OF RETURN Cannot Be Lessthan TIME OF DEPARTURE !!!!!", UserDialogs.LastAlert);
            // Neither refused attempt was stored.
            Assert.Empty(Rows("Locators", "UserID", 52));

            Save(ChooseProject(await OpenLocatorRequest()), "Depot", 10, 12);
            await Until(() => Popup is LocatorDashBoard);
            // The first trip runs 10 to 12 and this one 11 to 13, so their hour from 11 to 12
            // clashes.
            Save(ChooseProject(await OpenLocatorRequest()), "Harbour", 11, 13);
            await Until(() => UserDialogs.LastAlert.StartsWith("You Cannot"));
            Assert.Equal("You Cannot Apply On the Same Time!!!.. As You Have Already Raised On The Same Time", UserDialogs.LastAlert);
            Assert.Single(Rows("Locators", "UserID", 52));
        }

        [Fact]
        public async Task Cancelling_a_trip_on_the_locator_dashboard_cancels_it_on_the_server()
        {
            LogIn(53);
            var trip = Trip(53);
            var dashboard = new LocatorDashBoard();
            await Shown.Navigation.PushPopupAsync(dashboard);
            var list = dashboard.FindByName<ListView>("LocatorList");
            await Until(() => Count(list.ItemsSource) == 1);

            Find<Button>(RowView(list, 0), b => b.Text == "Cancel").SendClicked();

            // With its only trip cancelled, the dashboard's list is cleared to null.
            await Until(() => list.ItemsSource == null);
            Assert.True((bool)trip["Cancelled"]);
        }

        [Fact]
        public async Task Tapping_a_trip_opens_its_claim_which_is_sent_with_its_receipt_as_an_expense_linked_to_the_trip()
        {
            LogIn(54);
            var trip = Trip(54);
            var dashboard = new LocatorDashBoard();
            await Shown.Navigation.PushPopupAsync(dashboard);
            var list = dashboard.FindByName<ListView>("LocatorList");
            await Until(() => Count(list.ItemsSource) == 1);

            // Tapping the trip closes the dashboard popup and shows the claim as a page.
            list.NotifyRowTapped(0, list.TemplatedItems[0]);

            var claim = Assert.IsType<VendorScheduledCompletePage>(Shown);
            Assert.Null(Popup);
            var currency = Find<Picker>(claim, p => true);
            // The two currencies load asynchronously; index 0 is stored as SGD.
            await Until(() => currency.Items.Count == 2);
            currency.SelectedIndex = 0;
            Find<Entry>(claim, e => e.Keyboard == Keyboard.Numeric).Text = "250";
            var send = Find<Button>(claim, b => b.Text == "Send");
            // Send stays disabled without a receipt, and clicking it stores nothing within the
            // delay.
            Assert.False(send.IsEnabled);
            send.SendClicked();
            await Task.Delay(300);
            Assert.Empty(Rows("Expenses", "UserID", 54));
            // A cancelled pick leaves Send off.
            Find<Button>(claim, b => b.Text == "Choose File").SendClicked();
            Assert.False(send.IsEnabled);

            // A photo's receipt whose upload fails leaves the trip unclaimed; the retry, with another receipt, stores no second claim.
            await Pick(claim, "receipt.jpeg");
            // Only the insert address is pointed at the failing path, so the claim upload fails.
            Settings.StoreInsertURLText = Server.Url + "/down";
            UserDialogs.LastToast = null;
            send.SendClicked();
            await Until(() => UserDialogs.LastToast != null);
            await Task.Delay(300);
            // After the failure, Send is enabled again, the trip is not linked and no notification
            // exists.
            Assert.True(send.IsEnabled);
            Assert.Null(trip["LinkBit"]);
            Assert.Empty(Rows("Notifications", "UserID", 54));
            // The retry uses an uppercase extension and is still accepted.
            await Pick(claim, "receipt.PDF");
            Settings.StoreInsertURLText = Server.Url;
            send.SendClicked();

            // The trip's LinkBit is set once the claim is stored, which marks the whole send as
            // finished.
            await Until(() => trip["LinkBit"] != null);
            var expense = Assert.Single(Rows("Expenses", "UserID", 54));
            Assert.Equal("Metro Depot", Store.Text(expense, "Project"));
            Assert.Equal("Depot", Store.Text(expense, "ExpenceLocation"));
            Assert.Equal("Ravi Kumar", Store.Text(expense, "Supervisor"));
            Assert.Equal("SGD", Store.Text(expense, "Currency"));
            Assert.Equal("250", Store.Text(expense, "ExpenceAmount"));
            // Each picked file holds its own name, so the stored bytes are the Base64 of the name.
            Assert.Equal(("receipt.PDF", Convert.ToBase64String(Encoding.ASCII.GetBytes("receipt.PDF"))), (Store.Text(expense, "FileName"), Store.Text(expense, "ImageByteCode")));
            Assert.Equal("Your Expense Report Sent For Approval Successfully", UserDialogs.LastAlert);
            Assert.Contains(Server.Store.Table("Pushes"), p => Store.Text(p, "To") == "9000000001");
        }

        /// <summary>Picks a file holding its own name on the claim.</summary>
        static async Task Pick(Page claim, string name)
        {
            // CrossFilePicker.FilePath is static; the finally block clears it so later clicks
            // cancel the pick.
            CrossFilePicker.FilePath = Path.Combine(Path.GetTempPath(), name);
            File.WriteAllText(CrossFilePicker.FilePath, name);
            try
            {
                Find<Button>(claim, b => b.Text == "Choose File").SendClicked();
                // The pick is done once the claim page shows the file's name in a label.
                await Until(() => Descendants(claim).OfType<Label>().Any(l => l.Text == name));
            }
            finally
            {
                CrossFilePicker.FilePath = null;
            }
        }

        [Fact]
        public async Task A_visitor_request_for_a_later_time_is_stored_and_listed_on_its_dashboard()
        {
            LogIn(55);
            var page = new RaiseVisitorRequestPage();
            await Shown.Navigation.PushPopupAsync(page);
            page.FindByName<Entry>("Name").Text = "Mr Tan";
            page.FindByName<Entry>("NoPeople").Text = "3";
            page.FindByName<Editor>("Reason").Text = "Site meeting";
            page.FindByName<DatePicker>("Date1").Date = DateTime.Today;
            // Midnight today is already past, so SAVE alerts at once.
            page.FindByName<TimePicker>("VisitTime").Time = TimeSpan.Zero;
            Find<Button>(page, b => b.Text == "SAVE").SendClicked();
            Assert.Equal("Visiting Time should be greater than current time", UserDialogs.LastAlert);

            page.FindByName<TimePicker>("VisitTime").Time = new TimeSpan(23, 59, 0);
            Find<Button>(page, b => b.Text == "SAVE").SendClicked();

            await Until(() => Popup == null);
            var row = Assert.Single(Rows("Visitors", "RequestBy", 55));
            Assert.Equal("Mr Tan", Store.Text(row, "Name"));
            Assert.Equal("23:59:00", Store.Text(row, "Time"));
            // The number of people typed as text is stored as a number.
            Assert.Equal(3, Store.Number(row, "NoOfPeople"));
            var dashboard = new VisitorDashBoard();
            await Shown.Navigation.PushPopupAsync(dashboard);
            var list = dashboard.FindByName<ListView>("VisitorRequests");
            await Until(() => Count(list.ItemsSource) == 1);
            // The listed visiting date is compared by its date part only.
            Assert.Equal(DateTime.Today, ((VisitorModel)list.TemplatedItems[0].BindingContext).VisitingDate.Date);
        }

        [Fact]
        public async Task Cancelling_a_visitor_on_the_visitor_dashboard_cancels_it_on_the_server()
        {
            LogIn(56);
            // A visitor for tomorrow, requested by user 56.
            var visitor = Insert("Visitors", $@"{{ ""Name"": ""Ms Lee"", ""RequestBy"": 56,
                ""VisitingDate"": ""{DateTime.Today.AddDays(1):s}"", ""Time"": ""09:00:00"", ""NoOfPeople"": 1 }}");
            var dashboard = new VisitorDashBoard();
            await Shown.Navigation.PushPopupAsync(dashboard);
            var list = dashboard.FindByName<ListView>("VisitorRequests");
            await Until(() => Count(list.ItemsSource) == 1);

            Find<Button>(RowView(list, 0), b => b.Text == "Cancel").SendClicked();

            // Cancelling the only visitor clears the list to null.
            await Until(() => list.ItemsSource == null);
            Assert.True((bool)visitor["Cancelled"]);
        }

        [Fact]
        public async Task The_locator_dashboard_shows_a_claimed_trip_by_its_status()
        {
            LogIn(57);
            foreach (var status in new[] { "Approved", "Rejected", "Hold", "Closed" })
            {
                var trip = Trip(57);
                trip["ApproveStatus"] = status;
                // Four claimed trips, one per status, each with claim notes.
                trip["ClaimNotes"] = "Taxi fare claimed";
            }
            var dashboard = new LocatorDashBoard();
            await Shown.Navigation.PushPopupAsync(dashboard);
            var list = dashboard.FindByName<ListView>("LocatorList");
            await Until(() => Count(list.ItemsSource) == 4);

            // Each status gives a colour and two visibilities: Rejected and Closed share a colour,
            // only Hold shows HoldVis, and only Rejected and Hold show the notes.
            Assert.Equal(new[] { ("#0e8c00", false, false), ("#fc0000", false, true), ("#00d7fc", true, true), ("#fc0000", false, false) },
                ((IEnumerable)list.ItemsSource).Cast<LocatorModel>().Select(t => (t.color, t.HoldVis, t.NotesVis)));
        }
    }
}
