using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Api
{
    public static partial class Backend
    {
        /// <summary>
        /// The claim of a locator trip (VendorScheduledComplete pages): its master lists, the expense it
        /// stores, the expense's file, and the trip's link to it. GetExpensesMaster, InsertExpensesMob and
        /// UpdateExpensePDF are the expense claim's routes too.
        /// </summary>
        static void MapTripClaim(WebApplication app, Store store)
        {
            // The user's approver is their supervisor.
            app.MapGet("/MobileUser/GetSupervisor", (long ID) => store.Table("Users")
                .Where(u => Store.Number(u, "ID") == ID)
                .Select(u => new JsonObject { ["SupervisorID"] = Store.Number(u, "ApproverID"), ["SupervisorName"] = Store.Text(u, "Approver") })
                .ToList());

            app.MapGet("/MobileUser/GetCurrencyMaster", () => store.Table("Currencies"));

            app.MapGet("/Purchase/GetPaymentType", (long LanguageID) => store.Table("PaymentTypes"));

            app.MapGet("/MobileUser/GetExpensesMaster", () => store.Table("ExpenseTypes"));

            app.MapPost("/MobileUser/InsertExpensesMob", async (HttpRequest request) => store.Insert("Expenses", await Body(request)));

            // The expense's file, posted as multipart after the expense was stored.
            app.MapPost("/MobileUser/UpdateExpensePDF", (long ID, string FileName) =>
            {
                var expense = store.Table("Expenses").FirstOrDefault(r => Store.Number(r, "ID") == ID);
                if (expense == null) return Results.NotFound();
                expense["Attachment"] = FileName;
                return Results.Ok(ID);
            });

            // Marks the trip as claimed.
            app.MapGet("/MobileUser/UpdateLocatorLinkBit", (long ID) =>
            {
                var trip = store.Table("Locators").FirstOrDefault(r => Store.Number(r, "ID") == ID);
                if (trip == null) return 0;
                trip["LinkBit"] = true;
                return ID;
            });
        }
    }
}
