// Stand-in for the backend's room booking routes (RaiseWorkPlaceRequestPage, WorkspaceDashBoard): the rooms
// come from seed.json, the bookings are kept in the table WorkplaceRequests.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Api
{
    public static partial class Backend
    {
        static void MapWorkplace(WebApplication app, Store store)
        {
            // 0 stands for any building, floor or workstation type.
            app.MapGet("/Building/GetWorkspaceMasterMobile", (long BuildingID, long FloorID, long WorkStationType) =>
                store.Table("Rooms").Where(r =>
                    (BuildingID == 0 || Store.Number(r, "BuildingID") == BuildingID) &&
                    (FloorID == 0 || Store.Number(r, "FloorID") == FloorID) &&
                    (WorkStationType == 0 || Store.Number(r, "WorkStationType") == WorkStationType)));

            // The bookings of the day, each told in one line.
            app.MapGet("/MobileUser/GetWorkSpaceBookingDetails", () =>
                Bookings(store, b => Store.Text(b, "StartDate") == DateTime.Today.ToString("yyyy-MM-dd"))
                    .Select(b => { b["Details"] = $"{b["WorkSpaceID"]} {b["StartTime"]} - {b["EndTime"]} {b["Name"]}"; return b; }));

            app.MapGet("/MobileUser/GetWorkplaceBookingsBit", (string StartDate, long WorkStationID) =>
            {
                var day = DateTime.Parse(StartDate, CultureInfo.InvariantCulture).ToString("yyyy-MM-dd");
                return Bookings(store, b => Store.Text(b, "StartDate") == day && Store.Number(b, "WorkStationID") == WorkStationID);
            });

            // 0 when the room is already booked at an overlapping time that day.
            app.MapPost("/Building/InsertWorkplaceRequestTest", async (HttpRequest request) =>
            {
                var row = await Body(request);
                var start = TimeSpan.Parse(Store.Text(row, "StartTime"));
                var end = TimeSpan.Parse(Store.Text(row, "EndTime"));
                var clash = Bookings(store, b => Store.Text(b, "StartDate") == Store.Text(row, "StartDate")
                    && Store.Number(b, "WorkStationID") == Store.Number(row, "WorkStationID")
                    && (TimeSpan.Parse(Store.Text(b, "StartTime")) == start
                        || TimeSpan.Parse(Store.Text(b, "StartTime")) < end && start < TimeSpan.Parse(Store.Text(b, "EndTime"))));
                return clash.Any() ? 0 : store.Insert("WorkplaceRequests", row);
            });

            app.MapGet("/Building/GetWorkplaceRequestDashboard", (long RaisedBy) =>
                Bookings(store, b => Store.Number(b, "RaisedBy") == RaisedBy));

            app.MapGet("/MobileUser/CancelWorkplaceRequest", (long ID, long WorkStationID) =>
            {
                var booking = store.Table("WorkplaceRequests").FirstOrDefault(b =>
                    Store.Number(b, "ID") == ID && Store.Number(b, "WorkStationID") == WorkStationID && Store.Text(b, "ApprovedStatus") != "Cancelled");
                if (booking == null) return 0L;
                booking["ApprovedStatus"] = "Cancelled";
                return ID;
            });
        }

        /// <summary>The bookings that are not cancelled, as the app reads them: with the room's names and times as hh:mm:ss.</summary>
        static List<JsonObject> Bookings(Store store, Func<JsonObject, bool> match) =>
            store.Table("WorkplaceRequests").Where(b => Store.Text(b, "ApprovedStatus") != "Cancelled" && match(b)).ToList()
                .Select(b =>
                {
                    var room = store.Find("Rooms", Store.Number(b, "WorkStationID"));
                    return new JsonObject
                    {
                        ["ID"] = Store.Number(b, "ID"),
                        ["WorkStationID"] = Store.Number(b, "WorkStationID"),
                        ["WorkSpaceID"] = room == null ? null : Store.Text(room, "WorkSpaceID"),
                        ["WorkStationName"] = room == null ? null : Store.Text(room, "WorkStationName"),
                        ["RaisedBy"] = Store.Number(b, "RaisedBy"),
                        ["Name"] = Store.Text(b, "Name"),
                        ["Request"] = Store.Text(b, "Request"),
                        ["StartDate"] = Store.Text(b, "StartDate"),
                        ["StartTime"] = TimeSpan.Parse(Store.Text(b, "StartTime")).ToString(),
                        ["EndTime"] = TimeSpan.Parse(Store.Text(b, "EndTime")).ToString()
                    };
                }).ToList();
    }
}
