// Stand-in for the backend's timesheet routes: the task master list, and each user's timesheet entries.
using System;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Api
{
    public static partial class Backend
    {
        static void MapTimeSheets(WebApplication app, Store store)
        {
            app.MapGet("/MobileUser/GetProjectTasks", () => store.Table("Tasks"));

            // An entry whose times overlap one of the user's stored entries is refused with 0.
            app.MapPost("/MobileUser/InsertTimeSheets_Table", async (HttpRequest request) =>
            {
                var row = await Body(request);
                DateTime start = Time(row, "StartTime"), end = Time(row, "EndTime");
                if (store.Table("TimeSheets").Any(t => Store.Number(t, "UserID") == Store.Number(row, "UserID")
                        && Time(t, "StartTime") < end && start < Time(t, "EndTime")))
                    return 0L;
                Shown(row);
                return store.Insert("TimeSheets", row);
            });

            app.MapGet("/MobileUser/GetTimeSheetsMobile", (long UserID, DateTime sDate, DateTime eDate) =>
                store.Table("TimeSheets").Where(t => Store.Number(t, "UserID") == UserID
                    && Day(t) >= sDate.Date && Day(t) <= eDate.Date).ToList());

            app.MapGet("/ProjectRequest/DeleteTimeSheet", (long ID) =>
            {
                return store.Table("TimeSheets").RemoveAll(t => Store.Number(t, "ID") == ID) > 0 ? ID : 0L;
            });

            app.MapPost("/MobileUser/UpdateTimeSheets", async (HttpRequest request) =>
            {
                var update = await Body(request);
                var row = store.Find("TimeSheets", Store.Number(update, "ID"));
                if (row == null) return 0L;
                foreach (var name in new[] { "Date", "Project", "Task", "StartTime", "EndTime", "NoOfHrs" })
                    row[name] = update[name]?.DeepClone();
                Shown(row);
                return Store.Number(row, "ID");
            });
        }

        static DateTime Time(JsonObject row, string name) =>
            DateTime.Parse(Store.Text(row, name), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);

        static DateTime Day(JsonObject row) => DateTime.ParseExact(Store.Text(row, "Date"), "yyyy-MM-dd", CultureInfo.InvariantCulture);

        /// <summary>Fills what the dashboard shows: the entry's day as a date, and its hours as text.</summary>
        static void Shown(JsonObject row)
        {
            row["Date1"] = Day(row).ToString("yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture);
            row["NoOfHrstext"] = Store.Text(row, "NoOfHrs");
        }
    }
}
