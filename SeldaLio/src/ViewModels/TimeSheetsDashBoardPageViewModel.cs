/*
 * Holds the navigation service that Prism passes in and a bindable time-sheet list. Nothing here
 * loads data, so TimeSheetList stays null unless something outside sets it.
 */
using Acr.UserDialogs;
using SeldaLio.Helpers;
using SeldaLio.Models;
using SeldaLio.Services;
using Plugin.Connectivity;
using Prism.Mvvm;
using Prism.Navigation;
using Refit;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Xamarin.Forms;

namespace SeldaLio.ViewModels
{
    public class TimeSheetsDashBoardPageViewModel : BindableBase, INotifyPropertyChanged
    {
        INavigationService _navigationService;

        public ObservableCollection<HomeModel> _TimeSheetList;
        
        readonly string BaseURl = BaseURL.BaseAPIURL;

        public TimeSheetsDashBoardPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
        }

        public ObservableCollection<HomeModel> TimeSheetList
        {
            get { return _TimeSheetList; }
            // SetProperty stores the value and raises change notification only when the new
            // reference differs from the current one.
            set { SetProperty(ref _TimeSheetList, value); }
        }
    }
}
