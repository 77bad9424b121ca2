using System;
using SeldaLio.Helpers;
using SeldaLio.Services;
using Xamarin.Forms;

namespace SeldaLio.Droid
{
    /// <summary>
    /// What MainActivity does on a device, where Android starts it and Forms.Init binds the renderers:
    /// here the stand-in platform is initialised instead. Takes the backend address as its argument;
    /// uploads and push notifications go to the same address.
    /// </summary>
    public class MainActivity
    {
        public static App Start(string baseAPIURL)
        {
            Forms.Init();
            DependencyService.Register<INotificationManager, AndroidNotificationManager>();
            DependencyService.Register<ICloseApplication, CloseApplication>();
            Settings.StoreBaseAPIURLText = baseAPIURL;
            Settings.StoreInsertURLText = baseAPIURL;
            Settings.StorePushNotificationURLText = baseAPIURL;
            var app = new App();
            Forms.LoadApplication(app);
            return app;
        }

        static void Main(string[] args)
        {
            var app = Start(args.Length > 0 ? args[0] : "http://127.0.0.1:5080");
            var page = app.MainPage is NavigationPage navigationPage ? navigationPage.CurrentPage : app.MainPage;
            Console.WriteLine(page == null ? "No page shows." : $"{page.GetType().Name} shows:");
            if (page != null) Print(page, "  ");
        }

        static void Print(Element element, string indent)
        {
            var text = element is Label label ? label.Text
                : element is Button button ? $"[{button.Text}]"
                : element is Entry entry ? $"<{entry.Placeholder}>"
                : null;
            if (text != null && (element as VisualElement)?.IsVisible != false) Console.WriteLine(indent + text);
            if ((element as VisualElement)?.IsVisible == false) return;
            foreach (var child in ((IElementController)element).LogicalChildren) Print(child, indent);
        }
    }
}
