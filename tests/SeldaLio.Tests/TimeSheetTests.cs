/*
 * Covers entering timesheets on UploadTimeSheetsPage, sending them, and then listing, deleting and
 * editing them on TimeSheetDashBoard. The constructor empties the TimeSheets and Pushes tables, so
 * each test counts only its own rows. Controls of the upload page are reached through its private
 * fields by reflection (Named) rather than FindByName. Add picks a task, types hours and taps Add,
 * then waits until ProjectTasks is replaced, which these tests take as the sign that the page has
 * reloaded. Seed writes today's rows for user 1 directly, so the dashboard tests start from known
 * entries, and the ID it returns lets a test follow one row.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Api;
using Rg.Plugins.Popup.Extensions;
using SeldaLio.Helpers;
using SeldaLio.Views;
using Xamarin.Forms;
using Xunit;

namespace SeldaLio.Tests
{
    public class TimeSheetTests : AppTest
    {
        public TimeSheetTests(Backend backend) : base(backend)
        {
            Server.Store.Table("TimeSheets").Clear();
            Server.Store.Table("Pushes").Clear();
            // User 1 matches the UserID that Seed writes, and this phone number is the expected
            // push target in the second test.
            Settings.UserID = 1;
            Settings.UserName = "asha";
            Settings.StoreApproverNameText = "Ravi Kumar";
            Settings.StoreUserPhoneNo = "9000000001";
        }

        /// <summary>A control of the code-built upload page, by its x:Name.</summary>
        static T Named<T>(UploadTimeSheetsPage page, string name) =>
            (T)typeof(UploadTimeSheetsPage).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(page);


        static async Task<UploadTimeSheetsPage> OpenUpload()
        {
            var page = new UploadTimeSheetsPage();
            // The page pushes itself through its own Navigation; both lists must be loaded before
            // any picker or project row is touched.
            await page.Navigation.PushPopupAsync(page);
            await Until(() => page.ProjectTasks != null && page.ProjectsToSearch != null);
            return page;
        }

        /// <summary>Picks the task, enters the hours and adds the entry, then waits for the lists the page reloads.</summary>
        static async Task Add(UploadTimeSheetsPage page, int task, string hours)
        {
            var tasks = Named<Picker>(page, "TaskList");
            // The wait compares references, so it ends only when the page assigns a new list, even
            // one with the same contents.
            var before = page.ProjectTasks;
            tasks.SelectedIndex = task;
            Named<Entry>(page, "NoOfHrs").Text = hours;
            Find<Button>(page, b => b.Text == "Add").SendClicked();
            await Until(() => page.ProjectTasks != before);
        }

        /// <summary>Stores an entry of today for the user, as an earlier upload would have.</summary>
        long Seed(string task, int hours) => Server.Store.Insert("TimeSheets", Store.Parse(
            $"{{ \"UserID\": 1, \"Floor\": \"Floor3\", \"Project\": \"Metro Depot\", \"Task\": \"{task}\", \"NoOfHrs\": {hours}, \"NoOfHrstext\": \"{hours}\", " +
            $"\"Date\": \"{DateTime.Today:yyyy-MM-dd}\", \"Date1\": \"{DateTime.Today:yyyy-MM-dd}T00:00:00\", \"StartTime\": \"{DateTime.Today:s}\", \"EndTime\": \"{DateTime.Today:s}\" }}"));

        /// <summary>
        /// Pushes the dashboard over the shown page and returns its list once the entries have
        /// loaded.
        /// </summary>
        async Task<ListView> OpenDashboard()
        {
            var page = new TimeSheetDashBoard();
            await Shown.Navigation.PushPopupAsync(page);
            var list = page.FindByName<ListView>("TimeSheetList");
            await Until(() => list.ItemsSource != null);
            return list;
        }

        [Fact]
        public async Task Entered_timesheets_are_sent_and_the_dashboard_opens()
        {
            var page = await OpenUpload();
            // Tapping Add with nothing chosen must leave the entry section
            // (TestandPackagePriceVis) hidden.
            Find<Button>(page, b => b.Text == "Add").SendClicked();
            Assert.False(Named<StackLayout>(page, "TestandPackagePriceVis").IsVisible);

            var search = Named<SearchBar>(page, "SearchString");
            // Setting the text twice checks that the filter reruns on every change; after "me"
            // exactly one project remains.
            search.Text = "har";
            search.Text = "me";
            var projects = Named<ListView>(page, "ProjectList");
            Assert.Equal("Metro Depot", Assert.IsType<Models.LocatorModel>(projects.ItemsSource.Cast<object>().Single()).ProjectName);
            ((IListViewController)projects).NotifyRowTapped(0, null);
            Named<Picker>(page, "TaskList").SelectedIndex = 0;
            // Empty hours must be refused with the mandatory-fields alert, and the entry section
            // stays hidden.
            Named<Entry>(page, "NoOfHrs").Text = "";
            Find<Button>(page, b => b.Text == "Add").SendClicked();
            Assert.Equal("Please Enter All Mandatory Fields", UserDialogs.LastAlert);
            Assert.False(Named<StackLayout>(page, "TestandPackagePriceVis").IsVisible);
            Named<Editor>(page, "Comments").Text = "drawings";
            // Cart trace: 3 hours, then 4.5 hours; removing row 0 leaves only the 4.5-hour entry,
            // which must be the single stored row.
            await Add(page, 0, "3");
            await Add(page, 1, "4.5");
            Find<Button>(RowView(Named<ListView>(page, "CartItemsList"), 0), b => b.Text == "❎").SendClicked();
            Find<Button>(page, b => b.Text == "Send").SendClicked();

            // Send uploads the cart and replaces the upload popup with the dashboard.
            await Until(() => Popup is TimeSheetDashBoard);
            var row = Assert.Single(Server.Store.Table("TimeSheets"));
            Assert.Equal(("Metro Depot", "Site Survey", "4.5", "1", "NA"),
                (Store.Text(row, "Project"), Store.Text(row, "Task"), Store.Text(row, "NoOfHrs"), Store.Text(row, "UserID"), Store.Text(row, "Comments")));
            Assert.Equal("Your TimeSheet For the Day Uploaded Successfully", UserDialogs.LastAlert);
        }

        [Fact]
        public async Task Entries_keep_their_own_ids_after_a_removal_and_one_upload_finishes_once()
        {
            var page = await OpenUpload();
            var cart = Named<ListView>(page, "CartItemsList");
            ((IListViewController)Named<ListView>(page, "ProjectList")).NotifyRowTapped(1, null);
            // Cart trace: [1,2], remove row 0 gives [2], add 3 and 4 gives [2,3,4], and removing
            // row 1 must drop 3, leaving [2,4]; a mismatch would show entries sharing or shifting
            // IDs.
            await Add(page, 0, "1");
            await Add(page, 1, "2");
            Find<Button>(RowView(cart, 0), b => b.Text == "❎").SendClicked();
            await Add(page, 2, "3");
            await Add(page, 0, "4");
            Find<Button>(RowView(cart, 1), b => b.Text == "❎").SendClicked();
            Assert.Equal(new[] { "2", "4" }, cart.ItemsSource.Cast<Models.TimeSheetModel>().Select(t => t.NoOfHrs.ToString()));

            Find<Button>(page, b => b.Text == "Send").SendClicked();

            await Until(() => Popup is TimeSheetDashBoard);
            // The extra delay lets a second completion of the upload land before the test counts
            // two rows, one dashboard popup and one push.
            await Task.Delay(200);
            Assert.Equal(new[] { "2", "4" }, Server.Store.Table("TimeSheets").Select(t => Store.Text(t, "NoOfHrs")));
            Assert.IsType<TimeSheetDashBoard>(Assert.Single(Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack));
            Assert.Equal("9000000001", Store.Text(Assert.Single(Server.Store.Table("Pushes")), "To"));
        }

        [Fact]
        public async Task The_dashboard_lists_the_entries_and_deletes_one_on_yes_and_keeps_it_when_the_server_fails()
        {
            // Keeps the ID of the first seeded row; the test then cancels row 1 of the list and
            // expects this ID to survive.
            var kept = Seed("Design", 2);
            Seed("Reporting", 5);
            var list = await OpenDashboard();
            Assert.Equal(2, Count(list.ItemsSource));

            Find<Button>(RowView(list, 1), b => b.Text == "Cancel").SendClicked();

            await Until(() => Count(list.ItemsSource) == 1);
            Assert.Equal(kept, Store.Number(Assert.Single(Server.Store.Table("TimeSheets")), "ID"));

            // Pointing the base address at /down makes server calls fail; the delete handler is
            // called directly with the kept ID as CommandParameter, and it must show a retry toast
            // and leave the row stored.
            Settings.StoreBaseAPIURLText = Server.Url + "/down";
            var dashboard = new TimeSheetDashBoard();
            await Shown.Navigation.PushPopupAsync(dashboard);
            dashboard.OnDeleteTappedCommand(new Button { CommandParameter = kept }, EventArgs.Empty);
            await Until(() => UserDialogs.LastToast == "Please Try Again");
            Assert.Single(Server.Store.Table("TimeSheets"));
        }

        [Fact]
        public async Task An_edited_entry_gets_the_new_hours_and_keeps_its_task_and_date()
        {
            Seed("Design", 2);
            var list = await OpenDashboard();
            ((IListViewController)list).NotifyRowTapped(0, null);
            // Tapping a dashboard row opens EditTimeSheet, prefilled with the stored hours.
            var edit = Assert.IsType<EditTimeSheet>(Popup);
            Assert.Equal("2", edit.FindByName<Entry>("NoOfHrs").Text);
            edit.FindByName<Entry>("NoOfHrs").Text = "";
            Find<Button>(edit, b => b.Text == "Update").SendClicked();
            await Until(() => UserDialogs.LastAlert == "Please Enter All Mandatory Fields");

            edit.FindByName<Entry>("NoOfHrs").Text = "6";
            Find<Button>(edit, b => b.Text == "Update").SendClicked();

            // The row is fetched once and then polled, so the wait ends only when that stored
            // object itself gets the new hours.
            var row = Assert.Single(Server.Store.Table("TimeSheets"));
            await Until(() => Store.Text(row, "NoOfHrs") == "6");
            // The update must keep project, task and date unchanged.
            Assert.Equal(("Metro Depot", "Design", $"{DateTime.Today:yyyy-MM-dd}"), (Store.Text(row, "Project"), Store.Text(row, "Task"), Store.Text(row, "Date")));
            Assert.Equal("Your TimeSheet For The Day Updated Successfully", UserDialogs.LastAlert);
        }
    }
}
