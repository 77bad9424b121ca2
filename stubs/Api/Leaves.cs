// Leave routes of the backend stand-in: the leave types and AM/PM choices, raising a leave (refused with 0
// when it overlaps one the user still has), a leave's document upload, the user's own leaves with their
// documents and their cancelling, and an approver's list of their staff's leaves with approve/reject.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Api
{
    public static partial class Backend
    {
        static void MapLeaves(WebApplication app, Store store)
        {
            app.MapGet("/MasterDemo/GetLeaveType", () => store.Table("LeaveTypes"));

            app.MapGet("/MobileUser/GetAMPM", () => store.Table("AMPM"));

            app.MapPost("/Building/InsertStaffLeaves", async (HttpRequest request) =>
            {
                var leave = await Body(request);
                DateTime start = Date(leave, "SDateOfLeave"), end = Date(leave, "EDateOfLeave");
                if (Leaves(store, Store.Number(leave, "StaffName"))
                        .Any(l => Store.Text(l, "ApprovalStatus") != "Rejected" && Date(l, "SDateOfLeave") <= end && start <= Date(l, "EDateOfLeave")))
                    return 0L;
                var type = store.Find("LeaveTypes", Store.Number(leave, "LeaveType"));
                leave["LeaveTypeID"] = Store.Number(leave, "LeaveType");
                leave["Short"] = type == null ? null : Store.Text(type, "Short");
                // A half day counts as 0 whole days; the dashboard shows it as 0.5.
                leave["NoOfDays"] = HalfDay(leave) ? 0 : (end - start).Days + 1;
                leave["ApprovalStatus"] = "Not Yet Approved";
                leave["LeaveNotes"] = "NA";
                return store.Insert("Leaves", leave);
            });

            // The multipart part "dkdk" is kept on the leave.
            app.MapPost("/MobileUser/UpdateLeavesPDF", async (HttpRequest request, long ID, string FileName) =>
            {
                var leave = store.Find("Leaves", ID);
                var file = (await request.ReadFormAsync()).Files["dkdk"];
                if (leave == null || file == null) return 0L;
                using var bytes = new MemoryStream();
                await file.CopyToAsync(bytes);
                leave["PDFName"] = FileName;
                leave["PDF"] = Convert.ToBase64String(bytes.ToArray());
                return ID;
            });

            // Each leave with what its dashboard row shows of its document (the photo sent with it, the file
            // uploaded after, or neither) and MedicalUrl, where the row's "view" opens it.
            app.MapGet("/MobileUser/GetLeavesListMob", (HttpRequest request, long StaffName) => Leaves(store, StaffName).Select(l =>
            {
                var row = Store.Parse(l.ToJsonString());
                bool photo = l["ImageByteCode"] != null, pdf = l["PDF"] != null;
                row["PhotoVis"] = photo;
                row["PDFVis"] = pdf;
                row["PhotoNotVis"] = !photo && !pdf;
                row["MedicalUrl"] = photo || pdf ? Address(request, "/MobileUser/LeaveDocument", l) : null;
                return row;
            }).ToList());

            // Where a leave's MedicalUrl points: the file uploaded for it, else its photo.
            app.MapGet("/MobileUser/LeaveDocument", (long ID) =>
            {
                var leave = store.Find("Leaves", ID);
                return leave?["PDF"] != null ? Attachment(leave, "PDF", "PDFName") : Attachment(leave, "ImageByteCode", "FileName");
            });

            app.MapGet("/MobileUser/CancelLeave", (long ID, long UserID) =>
            {
                var leave = Leaves(store, UserID).FirstOrDefault(l => Store.Number(l, "ID") == ID);
                if (leave == null) return 0L;
                leave["ApprovalStatus"] = "Cancelled";
                return ID;
            });

            // ID is the approver's staff ID: the leaves of the users whose approver that is.
            app.MapGet("/Building/GetStaffLeavesMobile", (long ID) =>
            {
                var users = store.Table("Users");
                var approver = users.FirstOrDefault(u => ID != 0 && u["Profile"] is JsonObject p && Store.Number(p, "StaffID") == ID);
                var rows = new List<JsonObject>();
                foreach (var user in users.Where(u => approver != null && Store.Number(u, "ApproverID") == Store.Number(approver, "ID")))
                    rows.AddRange(Leaves(store, Store.Number(user, "ID")).Select(l => new JsonObject
                    {
                        ["ID"] = Store.Number(l, "ID"),
                        ["StaffID"] = Store.Number(user, "ID"),
                        ["StaffName"] = Store.Text(user["Profile"].AsObject(), "Name"),
                        ["Building"] = Store.Text(user, "BuildingName"),
                        ["Attachment"] = Store.Text(user, "Attachment"),
                        ["SDateOfLeave"] = Date(l, "SDateOfLeave").ToString("dd-MM-yyyy", CultureInfo.InvariantCulture),
                        ["EDateOfLeave"] = Date(l, "EDateOfLeave").ToString("dd-MM-yyyy", CultureInfo.InvariantCulture),
                        ["LeaveReason"] = Store.Text(l, "LeaveReason"),
                        ["NoOfDays"] = HalfDay(l) ? 0.5 : Store.Number(l, "NoOfDays"),
                        ["MobileStatus"] = Store.Text(l, "ApprovalStatus")
                    }));
                return rows;
            });

            // Status1 is "Approved" or "Rejected"; a rejection keeps the approver's LeaveReason as the reason.
            app.MapPost("/Building/UpdateStaffLeaves", async (HttpRequest request) =>
            {
                var update = await Body(request);
                var leave = store.Find("Leaves", Store.Number(update, "ID"));
                var status = Store.Text(update, "Status1");
                if (leave == null || (status != "Approved" && status != "Rejected")) return 0L;
                leave["ApprovalStatus"] = status;
                if (status == "Rejected") leave["RejectReason"] = Store.Text(update, "LeaveReason");
                return Store.Number(leave, "ID");
            });
        }

        /// <summary>The user's leaves that are not cancelled.</summary>
        static IEnumerable<JsonObject> Leaves(Store store, long user) =>
            store.Table("Leaves").Where(l => Store.Number(l, "StaffName") == user && Store.Text(l, "ApprovalStatus") != "Cancelled");

        static DateTime Date(JsonObject row, string name) => DateTimeOffset.Parse(Store.Text(row, name), CultureInfo.InvariantCulture).DateTime.Date;

        static bool HalfDay(JsonObject row) => Store.Text(row, "HalfDayBit") == "true";
    }
}
