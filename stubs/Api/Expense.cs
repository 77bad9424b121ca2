// Stand-in for the backend's expense routes: the expense types, the claims a user raises (with the photo
// sent inline or the file uploaded after), the user's list of claims and their cancelling.
using System;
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
        static void MapExpense(WebApplication app, Store store)
        {
            app.MapGet("/MobileUser/GetExpensesMaster", () => store.Table("ExpenseTypes"));

            // The photo, if any, comes inline as ImageByteCode.
            app.MapPost("/MobileUser/InsertExpensesMob", async (HttpRequest request) => store.Insert("Expenses", await Body(request)));

            // A picked file comes after the insert, as a multipart part, and becomes the claim's attachment.
            app.MapPost("/MobileUser/UpdateExpensePDF", async (HttpRequest request, long ID, string FileName) =>
            {
                var row = store.Find("Expenses", ID);
                var file = request.HasFormContentType ? (await request.ReadFormAsync()).Files.FirstOrDefault() : null;
                if (row == null || file == null) return 0L;
                using var bytes = new MemoryStream();
                await file.CopyToAsync(bytes);
                row["ImageByteCode"] = Convert.ToBase64String(bytes.ToArray());
                row["FileName"] = FileName;
                return ID;
            });

            app.MapGet("/MobileUser/GetExpensesListMob", (HttpRequest request, long UserID) =>
                store.Table("Expenses").Where(r => Store.Number(r, "UserID") == UserID).Select(r => new JsonObject
                {
                    ["ID"] = Store.Number(r, "ID"),
                    ["Date"] = DateTime.ParseExact(Store.Text(r, "Date"), "MM-dd-yyyy", CultureInfo.InvariantCulture),
                    ["ExpenceAmount"] = Store.Text(r, "ExpenceAmount"),
                    ["ExpenceLocation"] = Store.Text(r, "ExpenceLocation"),
                    ["ExpencesName"] = Store.Text(store.Table("ExpenseTypes").First(t => Store.Number(t, "ID") == Store.Number(r, "ExpenceType")), "ExpencesName"),
                    ["ApprovalStatus"] = Store.Text(r, "ApprovalStatus"),
                    ["InvoiceURL"] = Store.Text(r, "ImageByteCode") == null ? null : Address(request, "/MobileUser/ExpenseAttachment", r)
                }).ToList());

            // Where a claim's InvoiceURL points: its attachment.
            app.MapGet("/MobileUser/ExpenseAttachment", (long ID) => Attachment(store.Find("Expenses", ID), "ImageByteCode", "FileName"));

            // 0: no such claim, or cancelled already.
            app.MapGet("/MobileUser/CancelExpenseRequest", (long ID) =>
            {
                var row = store.Find("Expenses", ID);
                if (row == null || Store.Text(row, "ApprovalStatus") == "Cancelled") return 0L;
                row["ApprovalStatus"] = "Cancelled";
                return ID;
            });
        }
    }
}
