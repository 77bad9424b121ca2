/*
 * Loads staff contacts from the REST API when constructed and lets the list be filtered by name or
 * a phone number be dialed. The fetch sends Settings.TypeID, sets two visibility flags on each
 * item from PhotoURL, and then points ChatList, AllStaff and StaffToSearch at one new collection.
 * After that, each change to SearchString re-filters StaffToSearch into a fresh ChatList, while
 * AllStaff stays as the unfiltered list that blank search text restores. The phone command writes
 * the chosen number to Settings before opening a tel: URI.
 */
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
    public class StaffContactsPageViewModel : BindableBase, INotifyPropertyChanged
    {
        INavigationService _navigationService;

        /// <summary>
        /// ChatList holds the current result that filtering replaces, while AllStaff and
        /// StaffToSearch keep the full loaded list.
        /// </summary>
        public ObservableCollection<StaffModel> _ChatList;
        public ObservableCollection<StaffModel> _AllStaff;
        public ObservableCollection<StaffModel> _StaffToSearch;

        string _SearchString;
        /// <summary>
        /// Upper-cased copy of the search text, set on each non-null search.
        /// </summary>
        string SearchKeyword;

        readonly string BaseURl = BaseURL.BaseAPIURL;

        public StaffContactsPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            // The load is started without being awaited, so the constructor returns at once and
            // ChatList stays null until the request completes.
            GetChatListMobUsers();
        }

        public Command openPhoneCommand
        {
            get { return new Command<StaffModel>(openPhoneCommandfunc); }
        }

        /// <summary>
        /// The number is stored in Settings first and then read back to build the URI, so a PhoneNo
        /// of "12345" dials "tel:12345".
        /// </summary>
        public void openPhoneCommandfunc(StaffModel model)
        {
            Settings.StorePhoneNo = model.PhoneNo;
            Device.OpenUri(new Uri(string.Format("tel:{0}", Settings.StorePhoneNo)));
        }

        public ObservableCollection<StaffModel> ChatList
        {
            get { return _ChatList; }
            set { SetProperty(ref _ChatList, value); }
        }
        public ObservableCollection<StaffModel> AllStaff
        {
            get { return _AllStaff; }
            set { SetProperty(ref _AllStaff, value); }
        }
        public ObservableCollection<StaffModel> StaffToSearch
        {
            get { return _StaffToSearch; }
            set { SetProperty(ref _StaffToSearch, value); }
        }

        public string SearchString
        {
            get
            {
                return _SearchString;
            }
            set
            {
                // Only a real change of text triggers filtering, so assigning the same string
                // again does nothing.
                if (_SearchString != value)
                {
                    _SearchString = value;
                    SearchStaffByName();
                }
            }
        }

        /// <summary>
        /// Both the keyword and each Name are lower-cased before the substring test, so "an"
        /// matches "Dan" and "ANNA". Null text leaves ChatList unchanged.
        /// </summary>
        public async Task SearchStaffByName()
        {
            try
            {
                if (SearchString != null)
                {
                    SearchKeyword = SearchString.ToUpper();
                    // Empty or whitespace-only text restores the full list instead of filtering.
                    if (string.IsNullOrWhiteSpace(SearchKeyword))
                    {
                        ChatList = AllStaff;
                        return;
                    }

                    var matches = StaffToSearch.Where(name => name.Name.ToLower().Contains(SearchKeyword.ToLower())).ToList();

                    // With no match, ChatList becomes null rather than an empty collection, and a
                    // toast is shown.
                    if (matches.Count() > 0)
                    {
                        ChatList = new ObservableCollection<StaffModel>(matches);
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
                // Any exception shows the same toast as an empty result, for example when
                // StaffToSearch is still null because the load has not finished, or when a staff
                // Name is null.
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
                List<StaffModel> staffList = new List<StaffModel>();
                // Refit builds a client for IAPIServices at the base URL, and the staff type saved
                // in Settings is sent as the filter.
                ObservableCollection<StaffModel> lists = await RestService.For<IAPIServices>(BaseURl).GetChatListMobUsers(Settings.TypeID);

                // An empty result leaves AllStaff and StaffToSearch unset, so any later
                // search ends in the catch.
                if (lists.Count() == 0)
                {
                    ChatList = null;
                    UserDialogs.Instance.HideLoading();
                    return;
                }
                foreach (StaffModel data in lists)
                {
                    // Exactly one of the two flags is true for each item.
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
                    staffList.Add(data);
                }
                // All three properties hold the same collection instance. Later searches replace
                // only ChatList, so AllStaff still holds the full list.
                ChatList = new ObservableCollection<StaffModel>(staffList);
                AllStaff = ChatList;
                StaffToSearch = ChatList;
            }
            catch (Exception)
            {
                // Every failure ends here, including a null response or a deserialization error,
                // not only connection problems.
                UserDialogs.Instance.Alert("Unable to load Staff Lookup due to poor Internet connection");
                UserDialogs.Instance.HideLoading();
            }
        }
    }
}
