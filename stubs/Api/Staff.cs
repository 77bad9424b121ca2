// Stand-in for the backend's staff contact list.
using System.Linq;
using Microsoft.AspNetCore.Builder;

namespace Api
{
    public static partial class Backend
    {
        static void MapStaff(WebApplication app, Store store)
        {
            // The staff of one type.
            app.MapGet("/MobileUser/GetChatListMobUsers", (long TypeID) =>
                store.Table("Staff").Where(s => Store.Number(s, "TypeID") == TypeID).ToList());
        }
    }
}
