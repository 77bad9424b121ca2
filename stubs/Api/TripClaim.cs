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
        /// stores through the expense claim's routes (Expense.cs), and the trip's link to it.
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

            // Marks the trip as claimed.
            app.MapGet("/MobileUser/UpdateLocatorLinkBit", (long ID) =>
            {
                var trip = store.Find("Locators", ID);
                if (trip == null) return 0;
                trip["LinkBit"] = true;
                return ID;
            });
        }
    }
}
