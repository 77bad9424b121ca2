// Stand-in for Prism.Forms navigation and Prism.Unity.Forms' PrismApplication: not served by NuGet here.
// Pages are navigated to by the names they were registered under, on the served Unity container.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using Unity;
using Unity.Resolution;
using Xamarin.Forms;

namespace Prism
{
    /// <summary>Lets a platform head register its own services before the app starts.</summary>
    public interface IPlatformInitializer
    {
        void RegisterTypes(IContainerRegistry containerRegistry);
    }
}

namespace Prism.Ioc
{
    public interface IContainerRegistry
    {
        /// <summary>Registers a page under its type name, or under the name given.</summary>
        IContainerRegistry RegisterForNavigation<TView>(string name = null) where TView : Page;
    }

    class ContainerRegistry : IContainerRegistry
    {
        internal readonly Dictionary<string, Type> Pages = new Dictionary<string, Type>();

        public IContainerRegistry RegisterForNavigation<TView>(string name = null) where TView : Page
        {
            // Only the name is mapped to the page type here, unlike Prism, whose
            // RegisterForNavigation also registers the page with the container under that name.
            Pages[name ?? typeof(TView).Name] = typeof(TView);
            return this;
        }
    }
}

namespace Prism.Navigation
{
    public interface INavigationParameters : IEnumerable<KeyValuePair<string, object>>
    {
    }

    public class NavigationParameters : Dictionary<string, object>, INavigationParameters
    {
    }

    public interface IInitialize
    {
        void Initialize(INavigationParameters parameters);
    }

    public interface INavigatedAware
    {
        void OnNavigatedFrom(INavigationParameters parameters);
        void OnNavigatedTo(INavigationParameters parameters);
    }

    public interface INavigationAware : INavigatedAware
    {
    }

    public interface IDestructible
    {
        void Destroy();
    }

    public interface INavigationResult
    {
        bool Success { get; }
        Exception Exception { get; }
    }

    class NavigationResult : INavigationResult
    {
        public bool Success => Exception == null;
        public Exception Exception { get; set; }
    }

    public class NavigationException : Exception
    {
        public NavigationException(string message) : base(message)
        {
        }
    }

    public interface INavigationService
    {
        /// <summary>
        /// Only these two overloads exist here, unlike Prism's INavigationService, which also has
        /// GoBackAsync and overloads that take navigation parameters.
        /// </summary>
        Task<INavigationResult> NavigateAsync(string name);
        Task<INavigationResult> NavigateAsync(Uri uri);
    }

    /// <summary>
    /// Navigates from the page it belongs to. A path that starts with '/' (or an absolute uri such as
    /// app:///LoginPage) replaces the app's MainPage; a relative one pushes onto the page's NavigationPage,
    /// or modally when it has none. "NavigationPage/X" wraps X in a NavigationPage.
    /// </summary>
    class PageNavigationService : INavigationService
    {
        readonly IUnityContainer _container;
        readonly Dictionary<string, Type> _pages;

        public PageNavigationService(IUnityContainer container, Dictionary<string, Type> pages)
        {
            _container = container;
            _pages = pages;
        }

        public Page Page { get; set; }

        public Task<INavigationResult> NavigateAsync(string name) => Navigate(name);

        public Task<INavigationResult> NavigateAsync(Uri uri) => Navigate(uri.IsAbsoluteUri ? uri.AbsolutePath : uri.OriginalString);

        async Task<INavigationResult> Navigate(string path)
        {
            try
            {
                bool absolute = path.StartsWith("/");
                // Anything after '?' in a segment is dropped, and the pages always get empty
                // parameters, unlike Prism, which parses the query into NavigationParameters.
                var names = path.Split('/', StringSplitOptions.RemoveEmptyEntries).Select(s => s.Split('?')[0]).ToList();
                var missing = names.FirstOrDefault(n => !_pages.ContainsKey(n));
                if (names.Count == 0 || missing != null)
                    throw new NavigationException($"No Page has been registered with the provided key '{missing}'.");

                var parameters = new NavigationParameters();
                var pages = names.Select(CreatePage).ToList();
                var first = pages[0];
                NavigationPage holder = first as NavigationPage;
                for (int i = 1; i < pages.Count; i++)
                {
                    if (holder != null)
                        await holder.PushAsync(pages[i], false);
                    else
                        await pages[i - 1].Navigation.PushModalAsync(pages[i], false);
                    holder = pages[i] as NavigationPage ?? holder;
                }

                var app = Application.Current;
                var from = Current(Page ?? app.MainPage);
                if (absolute || app.MainPage == null)
                {
                    var old = app.MainPage;
                    app.MainPage = first;
                    Notify(from, vm => (vm as INavigatedAware)?.OnNavigatedFrom(parameters));
                    if (old != null) Destroy(old);
                }
                else
                {
                    if (from.Parent is NavigationPage navigationPage)
                        await navigationPage.PushAsync(first, false);
                    else
                        await from.Navigation.PushModalAsync(first, false);
                    Notify(from, vm => (vm as INavigatedAware)?.OnNavigatedFrom(parameters));
                }

                foreach (var page in pages)
                    Notify(page, vm =>
                    {
                        (vm as IInitialize)?.Initialize(parameters);
                        (vm as INavigatedAware)?.OnNavigatedTo(parameters);
                    });
                return new NavigationResult();
            }
            catch (Exception ex)
            {
                return new NavigationResult { Exception = ex };
            }
        }

        Page CreatePage(string name)
        {
            var type = _pages[name];
            if (typeof(NavigationPage).IsAssignableFrom(type))
            {
                // As Prism does on a back, a page popped off the NavigationPage is destroyed.
                var navigationPage = (NavigationPage)Activator.CreateInstance(type);
                navigationPage.Popped += (sender, e) => Destroy(e.Page);
                return navigationPage;
            }
            var navigation = new PageNavigationService(_container, _pages);
            var page = (Page)_container.Resolve(type, new DependencyOverride<INavigationService>(navigation));
            navigation.Page = page;
            return page;
        }

        static Page Current(Page page) => page is NavigationPage navigationPage ? navigationPage.CurrentPage ?? page : page;

        static void Notify(Page page, Action<object> action)
        {
            if (page == null) return;
            action(page);
            if (page.BindingContext != page) action(page.BindingContext);
        }

        static void Destroy(Page page)
        {
            var pages = page is NavigationPage navigationPage ? navigationPage.Navigation.NavigationStack.ToList() : new List<Page>();
            pages.Add(page);
            foreach (var p in pages) Notify(p, vm => (vm as IDestructible)?.Destroy());
        }
    }
}

namespace Prism.Unity
{
    /// <summary>A Forms Application with a Unity container, page registration and a NavigationService.</summary>
    public abstract class PrismApplication : Application
    {
        protected PrismApplication(IPlatformInitializer platformInitializer = null)
        {
            var container = new UnityContainer();
            var registry = new ContainerRegistry();
            // Only the dialog service is registered up front, unlike Prism's PrismApplication,
            // which also registers services such as IEventAggregator, IDeviceService and the
            // navigation service.
            container.RegisterType<IPageDialogService, PageDialogService>();
            ViewModelLocator.ViewModelFactory = (type, page) =>
                container.Resolve(type, new DependencyOverride<INavigationService>(
                    new PageNavigationService(container, registry.Pages) { Page = page }));
            platformInitializer?.RegisterTypes(registry);
            RegisterTypes(registry);
            NavigationService = new PageNavigationService(container, registry.Pages);
            OnInitialized();
        }

        protected INavigationService NavigationService { get; }

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        protected abstract void OnInitialized();
    }
}
