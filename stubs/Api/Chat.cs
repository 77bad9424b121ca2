// Stand-in for the backend's chat routes: groups, their messages, and the photos and documents sent to
// them. Files are kept in the Files table and served back under /Files/{id}.
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Api
{
    public static partial class Backend
    {
        static void MapChat(WebApplication app, Store store)
        {
            bool Joined(JsonObject group, long userId) => group["Members"].AsArray().Any(m => (long)m == userId);

            // The new message, or null when the user is not in the group.
            JsonObject Message(long groupId, long userId)
            {
                var group = store.Find("ChatGroups", groupId);
                if (group == null || !Joined(group, userId)) return null;
                var user = store.Table("Users").First(u => Store.Number(u, "ID") == userId);
                return new JsonObject
                {
                    ["GroupID"] = groupId,
                    ["UserID"] = userId,
                    ["UserName"] = Store.Text(user["Profile"].AsObject(), "Name"),
                    ["Time"] = DateTime.Now
                };
            }

            string SaveFile(HttpRequest request, string name, byte[] data) =>
                $"{request.Scheme}://{request.Host}/Files/" + store.Insert("Files", new JsonObject
                {
                    ["Name"] = name,
                    ["Data"] = Convert.ToBase64String(data)
                });

            app.MapGet("/MobileUser/GetChatGroup_Table", (long UserID) => store.Table("ChatGroups").Select(g => new JsonObject
            {
                ["ID"] = Store.Number(g, "ID"),
                ["GroupName"] = Store.Text(g, "GroupName"),
                ["PhotoUrl"] = Store.Text(g, "PhotoUrl"),
                ["Joined"] = Joined(g, UserID)
            }).ToList());

            app.MapGet("/MobileUser/GetMessages", (long GroupID) =>
                store.Table("Messages").Where(m => Store.Number(m, "GroupID") == GroupID).ToList());

            // A text and/or a photo (base64 in ImageByteCode); 0 when it is empty or the user is not in the group.
            app.MapPost("/MobileUser/InsertMessages_Table", async (HttpRequest request) =>
            {
                var body = await Body(request);
                var text = Store.Text(body, "Messages");
                var photo = Store.Text(body, "ImageByteCode");
                var message = Message(Store.Number(body, "GroupID"), Store.Number(body, "UserID"));
                if (message == null || (string.IsNullOrEmpty(text) && photo == null)) return 0L;
                message["Messages"] = text;
                if (photo != null)
                    message["PhotoUrl"] = SaveFile(request, Store.Text(body, "FileName") + ".jpg", Convert.FromBase64String(photo));
                return store.Insert("Messages", message);
            });

            // A document in the multipart part "file", kept as a message of the group.
            void MapDocument(string route, string urlField) =>
                app.MapPost("/MobileUser/" + route, async (HttpRequest request, long GroupID, long UserID, string FileName) =>
                {
                    var message = Message(GroupID, UserID);
                    var file = (await request.ReadFormAsync()).Files["file"];
                    if (message == null || file == null) return Results.BadRequest();
                    var data = new MemoryStream();
                    await file.CopyToAsync(data);
                    message[urlField] = SaveFile(request, FileName, data.ToArray());
                    return Results.Json(store.Insert("Messages", message));
                });
            MapDocument("InsertMessages_PDFRecords", "PDFUrl");
            MapDocument("InsertMessages_ExcelFiles", "ExcelURL");
            MapDocument("InsertMessages_WordDocument", "WordURL");

            app.MapGet("/Files/{id}", (long id) =>
            {
                var file = store.Find("Files", id);
                return file == null ? Results.NotFound()
                    : Results.File(Convert.FromBase64String(Store.Text(file, "Data")), "application/octet-stream", Store.Text(file, "Name"));
            });
        }
    }
}
