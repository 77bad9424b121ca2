// Stand-in for Rg.Plugins.Popup (not served by NuGet here): popup pages on a stack. Pushing raises the
// page's Appearing, popping raises Disappearing; no renderer shows them.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://rotorgames.com", "Rg.Plugins.Popup.Pages")]

namespace Rg.Plugins.Popup.Animations
{
    public interface IPopupAnimation
    {
    }
}

namespace Rg.Plugins.Popup.Events
{
    public class PopupNavigationEventArgs : System.EventArgs
    {
    }
}

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public bool CloseWhenBackgroundIsClicked { get; set; } = true;

        public bool HasSystemPadding { get; set; } = true;

        public Animations.IPopupAnimation Animation { get; set; }
    }
}

namespace Rg.Plugins.Popup.Contracts
{
    public interface IPopupNavigation
    {
        IReadOnlyList<PopupPage> PopupStack { get; }
        Task PushAsync(PopupPage page, bool animate = true);
        Task PopAsync(bool animate = true);
        Task PopAllAsync(bool animate = true);
    }
}

namespace Rg.Plugins.Popup.Services
{
    public static class PopupNavigation
    {
        public static IPopupNavigation Instance { get; } = new Stack();

        class Stack : IPopupNavigation
        {
            readonly List<PopupPage> _pages = new List<PopupPage>();

            public IReadOnlyList<PopupPage> PopupStack => _pages.ToList();

            /// <summary>
            /// The animate flag is ignored here, unlike the library, which plays the page's
            /// Animation when it is true.
            /// </summary>
            public Task PushAsync(PopupPage page, bool animate = true)
            {
                page.Parent = Application.Current?.MainPage;
                page.IsPlatformEnabled = true;
                _pages.Add(page);
                page.SendAppearing();
                return Task.CompletedTask;
            }

            public Task PopAsync(bool animate = true)
            {
                if (_pages.Count > 0) Remove(_pages[_pages.Count - 1]);
                return Task.CompletedTask;
            }

            public Task PopAllAsync(bool animate = true)
            {
                while (_pages.Count > 0) Remove(_pages[_pages.Count - 1]);
                return Task.CompletedTask;
            }

            void Remove(PopupPage page)
            {
                _pages.Remove(page);
                page.SendDisappearing();
            }
        }
    }
}

namespace Rg.Plugins.Popup.Extensions
{
    public static class NavigationExtensions
    {
        public static Task PushPopupAsync(this INavigation navigation, PopupPage page, bool animate = true) =>
            PopupNavigation.Instance.PushAsync(page, animate);

        public static Task PopPopupAsync(this INavigation navigation, bool animate = true) =>
            PopupNavigation.Instance.PopAsync(animate);
    }
}
