using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Api
{
    public static partial class Backend
    {
        /// <summary>Locator (out-of-office trip) requests and visitor requests, with their dashboards.</summary>
        static void MapLocatorVisitor(WebApplication app, Store store)
        {
            app.MapGet("/MobileUser/GetTransportRequestType", () => store.Table("TransportTypes"));

            // Refused (0) when the user already has a request that day whose times overlap.
            app.MapPost("/MobileUser/InsertLocatorTable", async (HttpRequest request) =>
            {
                var row = await Body(request);
                TimeSpan Time(JsonObject r, string name) => TimeSpan.Parse(Store.Text(r, name));
                bool Clash(JsonObject other) => other["Cancelled"] == null
                    && Store.Number(other, "UserID") == Store.Number(row, "UserID")
                    && DateTime.Parse(Store.Text(other, "Date")).Date == DateTime.Parse(Store.Text(row, "Date")).Date
                    && Time(other, "TimeOfDeparture") <= Time(row, "TimeOfReturn")
                    && Time(row, "TimeOfDeparture") <= Time(other, "TimeOfReturn");
                if (store.Table("Locators").Any(Clash)) return 0L;
                row["ApproveStatus"] = "Not Yet Approved";
                row["ClaimNotes"] = "NA";
                return store.Insert("Locators", row);
            });

            app.MapGet("/MobileUser/GetLocatorDashboardMob", (long UserID) =>
                store.Table("Locators").Where(r => r["Cancelled"] == null && Store.Number(r, "UserID") == UserID).ToList());

            app.MapGet("/MobileUser/CancelLocatorRequest", (long ID) => Cancel(store.Table("Locators"), ID));

            // The dashboard shows the visiting date, which is the date asked for.
            app.MapPost("/MobileUser/InsertVisitorRequest", async (HttpRequest request) =>
            {
                var row = await Body(request);
                row["VisitingDate"] = row["Date"]?.DeepClone();
                return store.Insert("Visitors", row);
            });

            app.MapGet("/MobileUser/GetVisitorRequest", (long UserID) =>
                store.Table("Visitors").Where(r => r["Cancelled"] == null && Store.Number(r, "RequestBy") == UserID).ToList());

            app.MapGet("/MobileUser/CancelVisitorRequest", (long ID) => Cancel(store.Table("Visitors"), ID));
        }

        /// <summary>Marks the row cancelled; 0 when there is no such row, or it was cancelled already.</summary>
        static long Cancel(List<JsonObject> rows, long id)
        {
            var row = rows.FirstOrDefault(r => r["Cancelled"] == null && Store.Number(r, "ID") == id);
            if (row == null) return 0;
            row["Cancelled"] = true;
            return id;
        }
    }
}
