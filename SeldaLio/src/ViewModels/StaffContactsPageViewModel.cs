using Acr.UserDialogs;
using SeldaLio.Helpers;
using SeldaLio.Models;
using SeldaLio.Services;
using Plugin.Connectivity;
using Prism.Mvvm;
using Prism.Navigation;
using Refit;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace SeldaLio.ViewModels
{
    /// <summary>
    /// View model for the staff directory page. It loads staff from the web service, filters them
    /// by name as the search text changes, and dials a selected colleague.
    /// </summary>
    public class StaffContactsPageViewModel : BindableBase, INotifyPropertyChanged
    {
        INavigationService _navigationService;

        public ObservableCollection<StaffModel> _ChatList;
        public ObservableCollection<StaffModel> _searchChatList;
        public ObservableCollection<StaffModel> _newsearchChatList;

        string _SearchString;
        string TestKeyword;

        readonly string BaseURl = BaseURL.BaseAPIURL;

        public StaffContactsPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            // This call is not awaited, so the constructor returns before the staff list arrives.
            // ChatList stays null until the request completes or fails.
            GetChatListMobUsers();
        }

        public Command openPhoneCommand
        {
            // A new Command is created on every read of this property.
            get { return new Command<StaffModel>(openPhoneCommandfunc); }
        }

        public void openPhoneCommandfunc(StaffModel model)
        {
            // The number is stored in Settings before it is dialled, so it outlives this page.
            Settings.StorePhoneNo = model.PhoneNo;
            Device.OpenUri(new Uri(string.Format("tel:{0}", Settings.StorePhoneNo)));
        }

        public ObservableCollection<StaffModel> ChatList
        {
            get { return _ChatList; }
            set { SetProperty(ref _ChatList, value); }
        }
        public ObservableCollection<StaffModel> searchChatList
        {
            get { return _searchChatList; }
            set { SetProperty(ref _searchChatList, value); }
        }
        public ObservableCollection<StaffModel> newsearchChatList
        {
            get { return _newsearchChatList; }
            set { SetProperty(ref _newsearchChatList, value); }
        }

        public string SearchString
        {
            get
            {
                return _SearchString;
            }
            set
            {
                // Assigning the same text again does not run the search again.
                if (_SearchString != value)
                {
                    _SearchString = value;
                    // This call is not awaited. Errors raised inside the search are caught there
                    // and never reach the setter.
                    SearchCityWord();
                }
            }
        }

        /// <summary>
        /// Filters the full list by a case-insensitive "contains" match on Name. Blank or
        /// whitespace text restores the full list. If nothing matches, a toast is shown and
        /// ChatList is set to null.
        /// </summary>
        public async Task SearchCityWord()
        {
            try
            {
                if (SearchString != null)
                {
                    TestKeyword = SearchString.ToUpper();
                    if (string.IsNullOrWhiteSpace(TestKeyword))
                    {
                        ChatList = searchChatList;
                        return;
                    }

                    // If the list has not loaded yet, or an item's Name is null, this throws. The
                    // catch below then reports it as "No result found".
                    var aa = newsearchChatList.Where(name => name.Name.ToLower().Contains(TestKeyword.ToLower())).ToList();

                    if (aa.Count() > 0)
                    {
                        ChatList = new ObservableCollection<StaffModel>(aa);
                    }
                    else
                    {
                        UserDialogs.Instance.Toast("No result found");
                        ChatList = null;
                    }
                }
            }
            catch (Exception)
            {
                UserDialogs.Instance.Toast("No result found");
            }
        }


        /// <summary>
        /// Fetches staff of the type stored at login. PhotoURL decides which of the two visibility
        /// flags is set on each item.
        /// </summary>
        public async Task GetChatListMobUsers()
        {
            try
            {
                List<StaffModel> Chatnewlist = new List<StaffModel>();
                ObservableCollection<StaffModel> lists = await RestService.For<IAPIServices>(BaseURl).GetChatListMobUsers(Settings.TypeID);

                // An empty result leaves searchChatList and newsearchChatList unset, so any later
                // search ends in the catch.
                if (lists.Count() == 0)
                {
                    ChatList = null;
                    UserDialogs.Instance.HideLoading();
                    return;
                }
                foreach (StaffModel data in lists)
                {
                    if (data.PhotoURL == null)
                    {
                        data.StaffVis = false;
                        data.NoStaffVis = true;
                    }
                    else
                    {
                        data.StaffVis = true;
                        data.NoStaffVis = false;
                    }
                    Chatnewlist.Add(data);
                }
                ChatList = new ObservableCollection<StaffModel>(Chatnewlist);
                // All three properties point to the same collection instance. Search never edits
                // it; it only swaps ChatList to a new collection or back to this one.
                searchChatList = ChatList;
                newsearchChatList = ChatList;
            }
            catch (Exception)
            {
                UserDialogs.Instance.Alert("Unable to load Staff Lookup due to poor Internet connection");
                UserDialogs.Instance.HideLoading();
            }
        }
    }
}
