/*
 * Books rooms on RaiseWorkPlaceRequestPage and lists and cancels bookings on WorkspaceDashBoard,
 * checking both against the backend store and against a failing server address. The constructor
 * stores an authenticated user with a building and an approver. Book fills the room picker, the
 * date, the two time pickers and the purpose entry, then taps SAVE. It returns once an alert
 * appears, so each caller asserts on that alert. Every booking uses the fixed Day, so overlap
 * checks and the stored StartDate compare against one known date.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Api;
using Rg.Plugins.Popup.Extensions;
using SeldaLio.Helpers;
using SeldaLio.Models;
using SeldaLio.Views;
using Xamarin.Forms;
using Xunit;

namespace SeldaLio.Tests
{
    public class WorkplaceTests : AppTest
    {
        /// <summary>
        /// A fixed day keeps these bookings apart from other rows and makes the stored StartDate
        /// predictable.
        /// </summary>
        static readonly DateTime Day = new DateTime(2030, 1, 7);

        public WorkplaceTests(Backend backend) : base(backend)
        {
            Settings.IsAuthenticated = true;
            Settings.UserID = 1;
            Settings.UserName = "asha";
            Settings.StoreBuildingID = 1;
            Settings.StoreBuildingText = "Head Office";
            Settings.StoreApproverID = 2;
            Settings.StoreApproverNameText = "Ravi Kumar";
        }

        async Task<RaiseWorkPlaceRequestPage> Book(int room, int startHour, int endHour, bool roomsLoad = true)
        {
            var page = new RaiseWorkPlaceRequestPage();
            await App.MainPage.Navigation.PushPopupAsync(page);
            var rooms = Find<Picker>(page, p => true);
            // When the server is down the rooms never load, so roomsLoad false skips the wait and
            // leaves no room selected.
            if (roomsLoad)
            {
                await Until(() => page.Rooms != null);
                rooms.SelectedIndex = room;
            }
            Find<DatePicker>(page, p => true).Date = Day;
            // The time pickers are taken in tree order: the first is the start time, the second
            // the end time.
            var times = Descendants(page).OfType<TimePicker>().ToList();
            times[0].Time = TimeSpan.FromHours(startHour);
            times[1].Time = TimeSpan.FromHours(endHour);
            Find<Entry>(page, e => e.Placeholder == "Request For *").Text = "Team sync";
            // Cleared so the wait below catches the alert from this save, not an earlier one.
            UserDialogs.LastAlert = null;
            Find<Button>(page, b => b.Text == "SAVE").SendClicked();
            await Until(() => UserDialogs.LastAlert != null);
            return page;
        }

        [Fact]
        public async Task Booking_a_room_stores_it_and_refuses_an_overlapping_booking()
        {
            await Book(0, 10, 11);
            Assert.Equal("Your Workplace Request has been Booked Successfully", UserDialogs.LastAlert);
            // Room index 0 must be stored as WorkStationID 1, with the start time formatted
            // "10:00" and FloorID 3; a saved booking also closes the popup.
            var booking = Assert.Single(Server.Store.Table("WorkplaceRequests"), b => Store.Text(b, "StartDate") == "2030-01-07");
            Assert.Equal(1, Store.Number(booking, "WorkStationID"));
            Assert.Equal("10:00", Store.Text(booking, "StartTime"));
            Assert.Equal(3, Store.Number(booking, "FloorID"));
            Assert.Null(Popup);

            // A booking that encloses the stored one.
            await Book(0, 9, 12);
            // A 9–12 request encloses the stored 10–11 booking, so it is refused and no second row
            // appears for the day.
            Assert.Equal("You Cannot Book Meeting Room on these selected days!!! As the room is already booked", UserDialogs.LastAlert);
            Assert.Single(Server.Store.Table("WorkplaceRequests"), b => Store.Text(b, "StartDate") == "2030-01-07");

            // The room list still holds the rooms after the day's bookings were checked.
            var page = await Book(0, 15, 14);
            // 15 to 14 ends before it starts and is refused; the picker must still hold all three
            // rooms after the overlap check.
            Assert.Equal("END TIME cannot be lesser than START TIME !!!", UserDialogs.LastAlert);
            Assert.Equal(new[] { "CR-301", "CR-302", "MR-305" }, Find<Picker>(page, p => true).Items);
        }

        [Fact]
        public async Task The_dashboard_lists_my_bookings_and_Yes_cancels_one()
        {
            // Inserted with lower-case keys; the dashboard must still list it, showing station 2
            // as "CR-302".
            var id = Server.Store.Insert("WorkplaceRequests", Store.Parse(
                "{\"raisedBy\":1,\"workStationID\":2,\"startDate\":\"2030-01-08\",\"startTime\":\"14:00\",\"endTime\":\"15:00\"}"));
            var dashboard = new WorkspaceDashBoard();
            await App.MainPage.Navigation.PushPopupAsync(dashboard);
            var list = dashboard.FindByName<ListView>("WorkspaceRequestList");
            await Until(() => list.ItemsSource != null);
            var row = Assert.Single(list.ItemsSource.Cast<WorkplaceRequestModel>(), r => r.ID == id);
            Assert.Equal("CR-302", row.WorkSpaceID);

            // Tapping the row cancels the booking: the store sets ApprovedStatus to "Cancelled",
            // and the row leaves the list or the list becomes null.
            list.NotifyRowTapped(list.ItemsSource.Cast<WorkplaceRequestModel>().ToList().IndexOf(row), null);

            await Until(() => Store.Text(Server.Store.Table("WorkplaceRequests").Single(b => Store.Number(b, "ID") == id), "ApprovedStatus") == "Cancelled");
            await Until(() => list.ItemsSource == null || !list.ItemsSource.Cast<WorkplaceRequestModel>().Any(r => r.ID == id));
        }

        [Fact]
        public async Task A_failing_server_shows_an_alert_on_save_and_on_cancel()
        {
            Settings.StoreBaseAPIURLText = Server.Url + "/down";

            await Book(0, 10, 11, roomsLoad: false);
            // The save alert spells "Connection" with a capital C while the dashboard's load and
            // cancel alerts use lower case, and each assertion matches its exact text.
            Assert.Equal("Please check your Internet Connection", UserDialogs.LastAlert);

            var dashboard = new WorkspaceDashBoard();
            await App.MainPage.Navigation.PushPopupAsync(dashboard);
            await Until(() => UserDialogs.LastAlert == "Please check your Internet connection");
            UserDialogs.LastAlert = null;
            // The list never loaded, so TapCliente is invoked directly with a model to reach the
            // cancel path.
            dashboard.TapCliente(null, new ItemTappedEventArgs(null, new WorkplaceRequestModel { ID = 1, WorkStationID = 1 }, 0));
            await Until(() => UserDialogs.LastAlert == "Please check your Internet connection");
        }
    }
}
