/*
 * Loads the signed-in user's chat groups from the REST API and lets the user open a group they
 * have joined. The constructor requests the list once, without awaiting, through a Refit client
 * built on BaseAPIURL with Settings.UserID, and the results land in ChatGroupList. Tapping a
 * joined group copies its ID, name and photo into Settings and then navigates to the chat page.
 */
using Acr.UserDialogs;
using SeldaLio.Helpers;
using SeldaLio.Models;
using SeldaLio.Services;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Refit;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace SeldaLio.ViewModels
{
    public class GroupPageViewModel : BindableBase
    {
        INavigationService _navigationService;


        public ObservableCollection<ChatModel> _ChatGroupList;

        string BaseURl = BaseURL.BaseAPIURL;

        public GroupPageViewModel(INavigationService navigationService)
        {

            _navigationService = navigationService;

           GetChatGroup_Table();
           
        }

        public ObservableCollection<ChatModel> ChatGroupList { get => _ChatGroupList; set => SetProperty(ref _ChatGroupList, value); }

        public async Task GetChatGroup_Table()
        {
            try
            {
                var responses = await RestService.For<IAPIServices>(BaseURl).GetChatGroup_Table(Settings.UserID);
                // An empty result sets the list to null rather than to an empty collection, and
                // the user is told there are no groups.
                if (responses.Count() == 0)
                {
                    ChatGroupList = null;
                    UserDialogs.Instance.Alert("No Groups To Join", null, null);
                    UserDialogs.Instance.HideLoading();
                }
                else
                {
                    ChatGroupList = responses;
                    UserDialogs.Instance.HideLoading();
                    UserDialogs.Instance.HideLoading();
                }
                   
                

            }
            catch (Exception ex)
            {
                // A failed request leaves ChatGroupList as it was and tells the user.
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.Alert("Please check your Internet connection", null, null);
            }
        }

        public Command onGroupTappedCommand
        {
            get
            {

                // Each read of the property creates a new Command that wraps
                // onGroupTappedCommandFunc.
                return new Command<ChatModel>(onGroupTappedCommandFunc);
            }


        }

        public void onGroupTappedCommandFunc(ChatModel model)
        {
           if(model.Joined)
            {
                // Settings are written before navigation, so the group's details are already
                // stored when SlackChatsPage is opened.
                Settings.StoreGroupID = model.ID;
                Settings.StoreGroupName = model.GroupName;
                Settings.StorePhotoUrl = model.PhotoUrl;
                _navigationService.NavigateAsync(new Uri("SlackChatsPage", UriKind.Relative));
            }
           else if (!model.Joined)
            {
                // A group the user has not joined only shows a prompt; nothing is stored and no
                // navigation happens.
                UserDialogs.Instance.Alert("Join The Group To Start Conversation", null, null);
            }
           
        }

        
    }
}
