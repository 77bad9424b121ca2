/*
 * Passes the navigation service to ViewModelBase and sets Title to "Main Page".
 */
using Prism.Navigation;

namespace SeldaLio.ViewModels
{
    public class MainPageViewModel : ViewModelBase
    {
        public MainPageViewModel(INavigationService navigationService)
            : base(navigationService)
        {
            Title = "Main Page";
        }
    }
}
