// Stand-in for the backend's home page routes: a building's announcements, and the attendance that
// punching in and out records.
using System;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Api
{
    public static partial class Backend
    {
        static void MapHome(WebApplication app, Store store)
        {
            app.MapGet("/MobileUser/GetAnnouncementsByBuildingID", (long BuildingID) =>
                store.Table("Announcements").Where(a => Store.Number(a, "BuildingID") == BuildingID).ToList());

            // The user's latest attendance of today: StatusID 1 while punched in, 2 once punched out.
            app.MapGet("/MobileUser/GetAttendanceMobile", (long UserID) =>
            {
                var today = store.Table("Attendance").LastOrDefault(a => Store.Number(a, "UserID") == UserID
                    && DateTime.Parse(Store.Text(a, "SigninDate")).Date == DateTime.Today);
                return today == null ? Null() : Results.Json(today);
            });

            app.MapPost("/MobileUser/InsertAttendance", async (HttpRequest request) => store.Insert("Attendance", await Body(request)));

            // 0: no such attendance of this user.
            app.MapPost("/MobileUser/UpdateAttendance", async (HttpRequest request) =>
            {
                var punchOut = await Body(request);
                var row = store.Table("Attendance").FirstOrDefault(a => Store.Number(a, "ID") == Store.Number(punchOut, "ID")
                    && Store.Number(a, "UserID") == Store.Number(punchOut, "UserID"));
                if (row == null) return 0L;
                row["SignoutDate"] = punchOut["SignoutDate"]?.DeepClone();
                row["SignoutLocation"] = punchOut["SignoutLocation"]?.DeepClone();
                row["StatusID"] = 2;
                return Store.Number(row, "ID");
            });
        }
    }
}
