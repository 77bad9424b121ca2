// Stand-in for SeldaLio's backend, which can't be had: a minimal API on loopback that answers the routes
// of Services/IAPIServices.cs that the app's jobs call. Users come from seed.json; what the app sends is
// kept in memory.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;

namespace Api
{
    public class User
    {
        public long ID { get; set; }
        public string Name { get; set; }
        public string Password { get; set; }
        public string FullName { get; set; }
        public long Building { get; set; }
        public string BuildingName { get; set; }
        public string Approver { get; set; }
        public long ApproverID { get; set; }
        public string PhoneNo { get; set; }
        public long Type { get; set; }
        public long StaffID { get; set; }
    }

    /// <summary>The seed and the tables the app writes to.</summary>
    public class Store
    {
        public List<User> Users { get; set; } = new List<User>();

        public static Store Load() =>
            JsonSerializer.Deserialize<Store>(File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "seed.json")));
    }

    public static class Backend
    {
        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            var store = Store.Load();
            builder.Services.AddSingleton(store);
            var app = builder.Build();

            // A null body tells the app that the name and password don't match.
            app.MapGet("/User/GetUsersdetailsMob", (string Name, string Password) =>
            {
                var user = store.Users.FirstOrDefault(u => u.Name == Name && u.Password == Password);
                return user == null ? Results.Text("null", "application/json") : Results.Json(new
                {
                    user.ID, user.Name, UserName = user.Name, user.Building, user.BuildingName,
                    user.Approver, user.ApproverID, user.PhoneNo
                });
            });

            app.MapGet("/MobileUser/GetUserProfileMob", (long UserID) =>
            {
                var user = store.Users.FirstOrDefault(u => u.ID == UserID);
                return user == null ? Results.Text("null", "application/json") : Results.Json(new
                {
                    user.ID, Name = user.FullName, UserName = user.Name, user.Type, user.StaffID
                });
            });

            return app;
        }

        static void Main(string[] args) => Build(args).Run();
    }
}
