// Stand-in for the backend's notification and support routes: a user's unread notifications (those that
// InsertNotification stored for them), deleting one, marking all read, the support issue types and
// raising a support request.
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Api
{
    public static partial class Backend
    {
        static void MapNotificationsSupport(WebApplication app, Store store)
        {
            // A notification's type is named from its NotificationTypeID.
            app.MapGet("/MobileUser/GetNotificationMobile", (long UserID) =>
                store.Table("Notifications").Where(r => Store.Number(r, "UserID") == UserID && r["Read"] == null).Select(r =>
                {
                    var row = Store.Parse(r.ToJsonString());
                    var type = store.Find("NotificationTypes", Store.Number(r, "NotificationTypeID"));
                    row["NotificationType"] = type == null ? null : Store.Text(type, "Short");
                    return row;
                }).ToList());

            app.MapGet("/MobileUser/DeleteNotificationByID", (long ID) =>
                store.Table("Notifications").RemoveAll(r => Store.Number(r, "ID") == ID) == 0 ? 0L : ID);

            // Answers the notifications it marked.
            app.MapGet("/User/MarkAllNotiAsRead", (long UserID) =>
            {
                var rows = store.Table("Notifications").Where(r => Store.Number(r, "UserID") == UserID && r["Read"] == null).ToList();
                rows.ForEach(r => r["Read"] = true);
                return rows;
            });

            app.MapGet("/MobileUser/GetSupportIssueType", () => store.Table("SupportIssueTypes"));

            // Refused (0) without an issue type; the photo, if any, comes inline as ImageByteCode.
            app.MapPost("/Equipment/InsertSupportMob", async (HttpRequest request) =>
            {
                var row = await Body(request);
                return string.IsNullOrEmpty(Store.Text(row, "Short")) ? 0L : store.Insert("SupportRequests", row);
            });
        }
    }
}
