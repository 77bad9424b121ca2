// Stand-in for SeldaLio's backend, which can't be had: a minimal API on loopback that answers the routes
// of Services/IAPIServices.cs that the app's jobs call. Rows are JSON objects, kept in memory in tables
// that start from seed.json; property names are matched without regard to case, as the app's JSON is.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;

namespace Api
{
    /// <summary>The tables: seeded master lists and users, and what the app writes.</summary>
    public class Store
    {
        static readonly JsonNodeOptions Options = new JsonNodeOptions { PropertyNameCaseInsensitive = true };
        readonly Dictionary<string, List<JsonObject>> _tables = new Dictionary<string, List<JsonObject>>(StringComparer.OrdinalIgnoreCase);
        readonly JsonObject _seed;
        long _lastId = 1000;

        public Store(string seedJson)
        {
            _seed = JsonNode.Parse(seedJson, Options).AsObject();
        }

        /// <summary>The rows of a table; a table that the seed doesn't hold starts empty.</summary>
        public List<JsonObject> Table(string name)
        {
            lock (_tables)
            {
                if (!_tables.TryGetValue(name, out var rows))
                    _tables[name] = rows = (_seed[name]?.AsArray() ?? new JsonArray())
                        .Select(row => Parse(row.ToJsonString())).ToList();
                return rows;
            }
        }

        /// <summary>The row of a table with that ID, or null.</summary>
        public JsonObject Find(string table, long id) => Table(table).FirstOrDefault(row => Number(row, "ID") == id);

        /// <summary>Stores the row under a new ID and returns that ID.</summary>
        public long Insert(string table, JsonObject row)
        {
            var rows = Table(table);
            lock (_tables)
            {
                row["ID"] = ++_lastId;
                rows.Add(row);
                return _lastId;
            }
        }

        public static JsonObject Parse(string json) => JsonNode.Parse(json, Options).AsObject();

        public static string Text(JsonObject row, string name) => row[name]?.ToString();

        public static long Number(JsonObject row, string name) => long.TryParse(Text(row, name), out var value) ? value : 0;
    }

    public static partial class Backend
    {
        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            var store = new Store(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json")));
            builder.Services.AddSingleton(store);
            var app = builder.Build();
            MapLogin(app, store);
            MapNotifications(app, store);
            MapMasters(app, store);
            MapWorkplace(app, store);
            MapTimeSheets(app, store);
            MapChat(app, store);
            MapStaff(app, store);
            MapExpense(app, store);
            MapLocatorVisitor(app, store);
            MapTripClaim(app, store);
            MapLeaves(app, store);
            MapHome(app, store);
            MapNotificationsSupport(app, store);
            return app;
        }

        static IResult Null() => Results.Text("null", "application/json");

        /// <summary>The address on this server of a row's file: the route's path with the row's ID.</summary>
        static string Address(HttpRequest request, string path, JsonObject row) =>
            $"{request.Scheme}://{request.Host}{path}?ID={Store.Number(row, "ID")}";

        /// <summary>A row's file, kept as base64 under data and named by name; not found when the row has none.</summary>
        static IResult Attachment(JsonObject row, string data, string name) => row?[data] == null ? Results.NotFound()
            : Results.File(Convert.FromBase64String(Store.Text(row, data)), "application/octet-stream", Store.Text(row, name));

        static async Task<JsonObject> Body(HttpRequest request) =>
            Store.Parse(await new StreamReader(request.Body).ReadToEndAsync());

        static void MapLogin(WebApplication app, Store store)
        {
            // The name and password come in the request's body (UserName, Password); a null reply tells
            // the app that they don't match.
            app.MapPost("/User/GetUsersdetailsMob", async (HttpRequest request) =>
            {
                var login = await Body(request);
                var user = store.Table("Users").FirstOrDefault(u => Store.Text(u, "Name") == Store.Text(login, "UserName") && Store.Text(u, "Password") == Store.Text(login, "Password"));
                if (user == null) return Null();
                var reply = Store.Parse(user.ToJsonString());
                reply.Remove("Password");
                reply.Remove("Profile");
                return Results.Json(reply);
            });

            app.MapGet("/MobileUser/GetUserProfileMob", (long UserID) =>
            {
                var user = store.Find("Users", UserID);
                return user == null ? Null() : Results.Json(Store.Parse(user["Profile"].ToJsonString()));
            });
        }

        static void MapNotifications(WebApplication app, Store store)
        {
            app.MapPost("/User/InsertNotification", async (HttpRequest request) => store.Insert("Notifications", await Body(request)));

            // The push notification server: what it was asked to send is kept.
            app.MapPost("/{service}/Notifications/Post", (HttpRequest request) =>
            {
                store.Insert("Pushes", new JsonObject
                {
                    ["Message"] = request.Query["message"].ToString(),
                    ["To"] = request.Query["to_tag"].ToString()
                });
                return Results.Ok();
            });
        }

        static void MapMasters(WebApplication app, Store store)
        {
            app.MapGet("/MobileUser/GetProjectMasterList", () => store.Table("Projects"));
        }

        static void Main(string[] args) => Build(args).Run();
    }
}
