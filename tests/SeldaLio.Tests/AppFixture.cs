using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Api;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Plugin.Fingerprint;
using Plugin.Settings;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using SeldaLio.Droid;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SeldaLio.Tests
{
    /// <summary>The backend stand-in on a free loopback port, for the whole test run.</summary>
    public class Backend : IDisposable
    {
        public Backend()
        {
            Server = Api.Backend.Build(new[] { "--urls", "http://127.0.0.1:0" });
            Server.StartAsync().GetAwaiter().GetResult();
            Url = Server.Urls.First();
        }

        public WebApplication Server { get; }

        public string Url { get; }

        public Store Store => Server.Services.GetRequiredService<Store>();

        public void Dispose() => Server.StopAsync().GetAwaiter().GetResult();
    }

    [CollectionDefinition("app")]
    public class AppCollection : ICollectionFixture<Backend>
    {
    }

    /// <summary>Starts the app as the start does, on fresh settings and device answers, and drives its pages.</summary>
    [Collection("app")]
    public abstract class AppTest
    {
        protected AppTest(Backend backend)
        {
            Server = backend;
            CrossSettings.FilePath = Path.Combine(Path.GetTempPath(), "seldalio-tests", Guid.NewGuid() + ".json");
            UserDialogs.LastAlert = UserDialogs.LastToast = Forms.LastAlert = null;
            Forms.AcceptAlerts = true;
            CrossFingerprint.Available = CrossFingerprint.Accepts = false;
            PopupNavigation.Instance.PopAllAsync().Wait();
            App = Restart();
        }

        /// <summary>Starts the app again as the start does; the home page of the app before stops polling and redirecting.</summary>
        protected App Restart()
        {
            foreach (var page in Descendants(Application.Current?.MainPage ?? new ContentPage()).OfType<Page>())
                (page.BindingContext as Prism.Navigation.IDestructible)?.Destroy();
            return MainActivity.Start(Server.Url);
        }

        protected Backend Server { get; }

        protected App App { get; }

        protected Page Shown => App.MainPage is NavigationPage navigationPage ? navigationPage.CurrentPage : App.MainPage;

        /// <summary>The popup on top of the popup stack.</summary>
        protected static PopupPage Popup => PopupNavigation.Instance.PopupStack.LastOrDefault();

        protected static T Find<T>(Element root, Func<T, bool> match) where T : Element =>
            Descendants(root).OfType<T>().First(match);

        protected static IEnumerable<Element> Descendants(Element element) =>
            new[] { element }.Concat(((IElementController)element).LogicalChildren.SelectMany(Descendants));

        /// <summary>How many items a list holds; 0 while it has none.</summary>
        protected static int Count(object items) => ((System.Collections.IEnumerable)items)?.Cast<object>().Count() ?? 0;

        /// <summary>The view of a list's row.</summary>
        protected static View RowView(ListView list, int index) => ((ViewCell)((ITemplatedItemsView<Cell>)list).TemplatedItems[index]).View;

        protected static async Task Until(Func<bool> condition)
        {
            for (int i = 0; i < 100 && !condition(); i++) await Task.Delay(50);
            Assert.True(condition(), "timed out");
        }
    }
}
