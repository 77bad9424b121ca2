/*
 * Base screen model for Prism pages. It holds a bindable title and the busy and touched flags, and
 * it gives empty virtual hooks for Prism's initialize, navigated-to, navigated-from and destroy
 * callbacks, plus a disappearing hook. Subclasses override only the hooks they need.
 */
using Xamarin.Forms;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;

namespace SeldaLio.ViewModels
{
    public class ViewModelBase : BindableBase, IInitialize, INavigationAware, INavigatedAware, IDestructible
    {
        public INavigation Navigation;
        protected INavigationService NavigationService { get; private set; }
        private string _title;
        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        /// <summary>
        /// The two constructors fill different members. This one stores a Xamarin.Forms
        /// INavigation, null by default, and leaves NavigationService null; the other stores the
        /// Prism service and leaves Navigation null.
        /// </summary>
        public ViewModelBase(INavigation navigation = null)
        {
            Navigation = navigation;
        }
        public ViewModelBase(INavigationService navigationService)
        {
            NavigationService = navigationService;
        }

        bool _isTouched = false;
        public bool IsTouched
        {
            get { return _isTouched; }
            set { SetProperty(ref _isTouched, value); }
        }

        bool _isBusy = false;
        public bool IsBusy
        {
            get { return _isBusy; }
            set { SetProperty(ref _isBusy, value); }
        }
        bool _isBusyCountry = false;
        public bool IsBusyCountry
        {
            get { return _isBusyCountry; }
            set { SetProperty(ref _isBusyCountry, value); }
        }

        public virtual void OnDisappearing()
        {
        }

        public virtual void Initialize(INavigationParameters parameters)
        {
        }

        public virtual void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public virtual void OnNavigatedTo(INavigationParameters parameters)
        {
        }

        public virtual void Destroy()
        {
        }
    }
}
