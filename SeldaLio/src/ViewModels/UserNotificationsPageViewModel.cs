/*
 * Loads the signed-in user's notifications when constructed and offers two commands: one deletes a
 * single notification by ID, and the other calls the mark-all-as-read endpoint. Both reload the
 * list afterward through GetNotificationMobile. The single-delete path passes the ID through
 * Settings.StoreVID instead of a parameter. Loading shows a progress indicator and hides it on the
 * success, empty and failure paths. An empty result leaves NotificationList null.
 */
using Acr.UserDialogs;
using SeldaLio.Services;
using Prism.Commands;
using Prism.Mvvm;
using Refit;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;
using System.Linq;
using SeldaLio.Models;
using SeldaLio.Helpers;

namespace SeldaLio.ViewModels
{
    public class UserNotificationsPageViewModel : BindableBase, INotifyPropertyChanged
    {
        INavigationService _navigationService;
        IPageDialogService _pageDialogService;

        public ObservableCollection<NotificationModel> _NotificationList;

        /// <summary>
        /// Each read of this property builds a new command that runs DeleteAllCommandFunc.
        /// </summary>
        public DelegateCommand DeleteAllCommand
        {
            get { return new DelegateCommand(DeleteAllCommandFunc); }
        }

        /// <summary>
        /// Runs deleteNotificationCommandFunc with the NotificationModel passed as the command
        /// parameter.
        /// </summary>
        public Command cancelLeaveCommand
        {
            get { return new Command<NotificationModel>(deleteNotificationCommandFunc); }
        }
        readonly string BaseURl = BaseURL.BaseAPIURL;

        readonly long UserID = Settings.UserID;

        public UserNotificationsPageViewModel(IPageDialogService pageDialogService, INavigationService navigationService)
        {
            _pageDialogService = pageDialogService;
            _navigationService = navigationService;
            GetNotificationMobile();
        }

        public async void deleteNotificationCommandFunc(NotificationModel Model)
        {
            // The ID must be written to Settings before the call, because DeleteNotificationByID
            // reads Settings.StoreVID rather than taking an argument.
            Settings.StoreVID = Model.ID;
            DeleteNotificationByID();
        }

        public async void DeleteNotificationByID()
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                long IsDeleted = await RestService.For<IAPIServices>(BaseURl).DeleteNotificationByID(Settings.StoreVID);
                // A nonzero return counts as a successful delete and triggers a reload. A zero
                // return leaves the shown list as it is.
                if (IsDeleted != 0)
                {
                    GetNotificationMobile();
                }
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception)
            {
                UserDialogs.Instance.Toast("Please Try Again");
                UserDialogs.Instance.HideLoading();
            }
        }
        public async void DeleteAllCommandFunc()
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                // The response is not inspected: any call that completes without throwing leads to
                // a reload.
                await RestService.For<IAPIServices>(BaseURl).MarkAllNotiAsRead(Settings.UserID);
                GetNotificationMobile();
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception)
            {
                UserDialogs.Instance.Toast("Unable To Delete Notifications Please Try Again");
                UserDialogs.Instance.HideLoading();
            }
        }

        public ObservableCollection<NotificationModel> NotificationList
        {
            get { return _NotificationList; }
            set { SetProperty(ref _NotificationList, value); }
        }

        public async Task GetNotificationMobile()
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                ObservableCollection<NotificationModel> lists = await RestService.For<IAPIServices>(BaseURl).GetNotificationMobile(Settings.UserID);
                NotificationList = lists;
                // An empty response becomes null rather than an empty collection and shows an
                // alert.
                if (lists.Count() == 0)
                {
                    NotificationList = null;
                    UserDialogs.Instance.Alert("No New Notifications");
                    UserDialogs.Instance.HideLoading();
                    return;
                }
                // Set only when at least one notification was returned.
                Settings.StoreNotiSeenID = 1;

                NotificationList = lists;
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception)
            {
                // On failure NotificationList keeps its previous value, and only a toast is shown.
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.Toast("Unable to get Notification Details");
            }
        }
    }
}
