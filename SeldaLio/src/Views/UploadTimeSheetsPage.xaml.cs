/*
 * A popup page where the user builds a list of time sheet entries and uploads them through a Refit
 * API client. The constructor fills labels from Settings and starts loading the project list and
 * the task list. Picking a project stores its name in Settings.StoreProjectNameText, and picking a
 * task sets TaskID; the save handler reads both. Each save validates the form and appends an entry
 * to pendingEntries, which is shown in CartItemsList, and a row can be removed by its ID. Sending
 * posts each pending entry in turn and, if the server accepts any of them, requests a push
 * message, raises a local notification and swaps this popup for the dashboard.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Message = Rg.Plugins.Popup.Events;
using Rg.Plugins.Popup.Extensions;
using SeldaLio.Controls;
using System.Net.Http;
using SeldaLio.Models;
using Plugin.Settings;
using System.Net;
using System.ComponentModel;
using System.Data;
using Xamarin.Essentials;
using System.Threading.Tasks;
using SeldaLio.Services;
using Refit;
using Acr.UserDialogs;
using System.Collections.ObjectModel;
using SeldaLio.Helpers;
using Plugin.Media.Abstractions;
using Plugin.Media;
using Plugin.Connectivity;


namespace SeldaLio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UploadTimeSheetsPage : PopupPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Resolved in the constructor and used again when an upload is accepted, to raise a local
        /// notification.
        /// </summary>
        INotificationManager notificationManager;
        public UploadTimeSheetsPage()
        {
            InitializeComponent();
            notificationManager = DependencyService.Get<INotificationManager>();
            notificationManager.NotificationReceived += (sender, eventArgs) =>
            {
                var evtData = (NotificationEventArgs)eventArgs;
            };
            UserName.Text = Settings.UserName;
            Building.Text = Settings.StoreBuildingText;
            Floor.Text = "Floor3";
            Approval.Text = Settings.StoreApproverNameText;
            // Neither load is awaited, so the constructor returns before the lists arrive. Both
            // loads show and hide the same loading dialog.
            GetProjectMaster();
            GetProjectTasks();
            TestandPackagePriceVis.IsVisible = false;
            ProjectListPopupVis.IsVisible = false;
            // This placeholder is replaced by the chosen project's name in onProjectTappedCommand.
            NameProject.Text = "Select Project";
        }
        /// <summary>
        /// Shows the project list overlay. The constructor hides it, and a project tap or
        /// CloseProjectListPopup hides it again.
        /// </summary>
        public void FrameRequestCommand(object sender, EventArgs e)
        {
            ProjectListPopupVis.IsVisible = true;
        }
        private string baseURl = BaseURL.BaseAPIURL;

        /// <summary>
        /// Holds entries that are saved but not yet uploaded. It is the source for the cart list,
        /// for new entry IDs and for the upload loop.
        /// </summary>
        private List<TimeSheetModel> pendingEntries = new List<TimeSheetModel>();

        private string SearchKeyword;

        public bool _SearchList;

        public bool SearchList
        {
            get { return _SearchList; }
            set { SetProperty(ref _SearchList, value); }
        }
        void OnPropertyChanged(Func<string> p)
        {
        }
        /// <summary>
        /// Forwards the new search text without awaiting the returned task.
        /// </summary>
        void OnSearchTappedCommand(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            OnSearchTappedCommand(e.NewTextValue);
        }
        /// <summary>
        /// Needs GetProjectMaster to have created ProjectsToSearch and AllProjects, which it does
        /// only when the server returns at least one project.
        /// </summary>
        public async Task OnSearchTappedCommand(string SearchString)
        {

            SearchKeyword = SearchString;
            // An empty keyword changes nothing, so the list keeps showing the last filtered
            // results.
            if (SearchKeyword.Length > 0)
            {
                ProjectsToSearch.Clear();
                foreach (var node in AllProjects.Select((value, i) => new { i, value }))
                {
                    
                    
                    // The match is a case-insensitive substring test, and projects with a null
                    // name never match. For example, "ab" matches "Lab Setup".
                    if ((node.value.ProjectName == null ? false : node.value.ProjectName.ToLower().Contains(SearchKeyword.ToLower())))
                    {
                        ProjectsToSearch.Add(node.value);
                    }

                }
                ProjectList.ItemsSource = ProjectsToSearch;
            }
        }
        public bool _SearchBarVis;

        public bool SearchBarVis
        {
            get { return _SearchBarVis; }
            set { SetProperty(ref _SearchBarVis, value); }
        }

        void SetProperty(ref bool searchBarVis, bool value)
        {
        }
        public void onProjectTappedCommand(object sender, ItemTappedEventArgs e)
        {
            // Only the project name is carried over. It goes to Settings, where
            // OnbuttonSaveclicked reads it as the entry's Project.
            var project = e.Item as LocatorModel;
            LocatorModel locatorModel = new LocatorModel
            {
                ProjectName = project.ProjectName
            };
            Settings.StoreProjectNameText = locatorModel.ProjectName;
            NameProject.Text = locatorModel.ProjectName ;
            ProjectListPopupVis.IsVisible = false;
        }
        public void CloseProjectListPopup(object sender, EventArgs e)
        {
            ProjectListPopupVis.IsVisible = false;
        }
        public ObservableCollection<LocatorModel> ProjectsToSearch { get; private set; }
        public ObservableCollection<LocatorModel> AllProjects { get; private set; }


        public ObservableCollection<LocatorModel> List2 { get; private set; }

        /// <summary>
        /// Any exception is caught and only closes the loading dialog. An empty result clears the
        /// list but leaves AllProjects as it was.
        /// </summary>
        public async Task GetProjectMaster()
        {


            try
            {
                List<LocatorModel> projects = new List<LocatorModel>();

                UserDialogs.Instance.ShowLoading(null);

                ObservableCollection<LocatorModel> newList = await RestService.For<IAPIServices>(baseURl).GetProjectMasterList();



                if ((newList.Count() == 0))
                {
                    ProjectList.ItemsSource = null;
                    UserDialogs.Instance.HideLoading();
                }
                else
                {
                    ProjectList.ItemsSource = newList;
                    // AllProjects and the list view share one collection. ProjectsToSearch starts
                    // empty on every load, so a search made before a reload is dropped.
                    AllProjects = newList;
                    ProjectsToSearch = new ObservableCollection<LocatorModel>();

                    UserDialogs.Instance.HideLoading();
                }


                // Runs after either branch, so the dialog is closed whichever path was taken.
                UserDialogs.Instance.HideLoading();


            }
            catch (Exception e)
            {
                UserDialogs.Instance.HideLoading();
            }


        }
        public void ClosePopup(object sender, EventArgs e)
        {
            Navigation.PopPopupAsync();


        }
        public ObservableCollection<TimeSheetModel> ProjectTasks { get; private set; }

        /// <summary>
        /// Copies the tasks in server order into both TaskList and ProjectTasks. SelectTaskCommand
        /// relies on that order to map a picker index to a task.
        /// </summary>
        public async Task GetProjectTasks()
        {


            try
            {
                List<TimeSheetModel> tasks = new List<TimeSheetModel>();

                UserDialogs.Instance.ShowLoading(null);

                ObservableCollection<TimeSheetModel> newList = await RestService.For<IAPIServices>(baseURl).GetProjectTasks();


                if ((newList.Count() == 0))
                {
                    TaskList.ItemsSource = null;
                    UserDialogs.Instance.HideLoading();
                }
                else
                {
                  
                    foreach (var item in newList)
                    {


                        Picker picker = new Picker()
                        {
                            Title = "Select ID",
                            TitleColor = Color.Red
                        };
                        picker.Items.Add(item.Task);
                        tasks.Add(item);
                    }
                    TaskList.ItemsSource = new ObservableCollection<TimeSheetModel>(tasks);

                    ProjectTasks = new ObservableCollection<TimeSheetModel>(tasks);


                    UserDialogs.Instance.HideLoading();
                }


                UserDialogs.Instance.HideLoading();


            }
            catch (Exception e)
            {
                // As with projects, failures are swallowed after closing the dialog, and
                // ProjectTasks keeps its previous value.
                UserDialogs.Instance.HideLoading();
            }


        }
        void SelectTaskCommand(object sender, EventArgs e)
        {
            var selectedIndex = ((Picker)sender).SelectedIndex;
            // SelectedIndex is -1 when nothing is chosen, and in that case the earlier TaskID is
            // kept.
            if (selectedIndex != -1)
            {
                // The picker index maps straight into ProjectTasks because TaskList is filled from the
                // same items in the same order.
                TaskID = ProjectTasks[selectedIndex].Task;
            }
        }
        public string TaskID;

        TimeSpan StartTime;
        TimeSpan EndTime;

        /// <summary>
        /// Returns without a message if no task is chosen or the approver label is null. It alerts
        /// when the hours field does not parse as a decimal.
        /// </summary>
        public void OnbuttonSaveclicked(object Sender, EventArgs args)
        {

            DateTime Date = DateTime.Today;
            DateTime date = DateTime.Today;
            if ((TaskID == null || Approval.Text == null))
            {
                return;
            }
            if (!decimal.TryParse(NoOfHrs.Text, out _))
            {
                UserDialogs.Instance.Alert("Please Enter All Mandatory Fields", null, null);
                return;
            }
            if ((pendingEntries.Count == 0))
            {
                // With the list at IDs 0, 1 and 2, removing 1 and saving again gives 3, not a
                // reused 1.
                newEntryId = 0;
            }
            else
            {
                // The ID is one more than the highest listed ID, so it stays unique after a removal.
                newEntryId = pendingEntries.Max(x => x.ID) + 1;
            }
            // Both times are today's date plus a time of day. The entry's Date comes from the date
            // picker, while NewDate is today.
            DateTime startDateTime = date.Add(StartTime);
            DateTime endDateTime = date.Add(EndTime);
            // The hours text is parsed a second time with Convert.ToDecimal, which succeeds
            // because TryParse passed. An empty comment is stored as "NA".
            TimeSheetModel entry = new TimeSheetModel
            {
                ID = newEntryId,
                UserID = Settings.UserID,
                Floor = Floor.Text,
                Project = Settings.StoreProjectNameText,
                Task = TaskID,
                NewDate = date.ToString("yyyy-MM-dd"),
                Date = DatePic.Date.ToString("yyyy-MM-dd"),
                StartTime = startDateTime,
                EndTime = endDateTime,
                NoOfHrs = (float)Convert.ToDecimal(NoOfHrs.Text),
                Supervisor = Settings.StoreApproverNameText,
                Comments = Comments.Text == null ? "NA" : Comments.Text

            };
            // The check runs before the entry is added, so a rejected entry never reaches the
            // list. Equal start and end times pass.
            if (entry.EndTime < entry.StartTime)
            {
                UserDialogs.Instance.Alert("END TIME must be greater than START TIME !!!!!", null, null);
                return; 
            }
            pendingEntries.Add(entry);


            var basketCart = pendingEntries;
            // A new collection is built on each change so the list view always shows the current
            // contents of pendingEntries.
            CartItemsList.ItemsSource = new ObservableCollection<TimeSheetModel>(pendingEntries);
            TestandPackagePriceVis.IsVisible = true;
            // Reloading after each save replaces both lists and empties ProjectsToSearch. TaskID
            // and the stored project name stay set for the next entry.
            GetProjectMaster();
            GetProjectTasks();
            // Only hours and comments are cleared. Project, task and date carry over to the next
            // entry.
            NoOfHrs.Text = null;
            Comments.Text = null;
        }
        public async void OnCancelCartItemTappedCommand(object Sender, EventArgs argsl)
        {


            // The tapped button's BindingContext is the row's TimeSheetModel.
            var rowEntry = (Sender as Xamarin.Forms.Button)?.BindingContext as TimeSheetModel;
            // Entries are found by ID, which is unique within the list.
            var entryToRemove = pendingEntries.SingleOrDefault(x => x.ID == rowEntry.ID);

            // SingleOrDefault would throw if two entries shared an ID. The ID rule in
            // OnbuttonSaveclicked keeps them distinct.
            pendingEntries.Remove(entryToRemove);
            CartItemsList.ItemsSource = new ObservableCollection<TimeSheetModel>(pendingEntries);


        }
        long newEntryId;
        int rowIndex;
        public async void OnSendItemsCommand(object Sender, EventArgs argsl)
        {

            // The upload is started without awaiting it, so this handler returns at once.
            OnSendTappedCommandFunc();

        }
        /// <summary>
        /// Nothing is sent while offline. Online, each pending entry is inserted by its own call,
        /// in list order.
        /// </summary>
        public async void OnSendTappedCommandFunc()
        {

            if (CrossConnectivity.Current.IsConnected)
            {


                try
                {
                    bool accepted = false;

                    foreach (var item in pendingEntries)
                    {

                        // A result of 0 counts as a rejection. It shows an alert and hides the
                        // cart panel, but the loop goes on with the remaining entries.
                        if (await RestService.For<IAPIServices>(baseURl).InsertTimeSheets_Table(item) == 0)
                        {

                            UserDialogs.Instance.Alert("You Cannot Upload Your Time Sheet On These Selected Times As You Have Uploaded Your Time Sheet", null, null);

                            UserDialogs.Instance.HideLoading();
                            TestandPackagePriceVis.IsVisible = false;
                        }
                        else
                        {
                            accepted = true;
                        }
                    }
                    // Once any entry is accepted, the message post, the alerts, closing the popup
                    // and opening the dashboard happen once for the whole upload.
                    if (accepted)
                    {
                        // This step runs once for the whole upload if at least one entry was
                        // accepted, even when others were rejected.
                        var client = new HttpClient();

                        // Posts with no body. The message text and the user's phone tag travel as
                        // query parameters on the stored notification base address.
                        await client.PostAsync(Settings.StorePushNotificationURLText + @"/AzureNotificationService/Notifications/Post?pns=gcm&message=Your Time Sheet For The Day has been Sent For Approval Successfully ||http://203.0.113.10/PromotionalNotificationImages/ArtistMaster/BalloonSculpting/login.png|&to_tag=" + Settings.StoreUserPhoneNo, null);


                        UserDialogs.Instance.Alert("Your TimeSheet For the Day Uploaded Successfully", null, null);
                        notificationManager.SendNotification("TimeSheet Request", "Your TimeSheet For the Day Uploaded Successfully");

                        UserDialogs.Instance.HideLoading();

                        // Neither navigation call is awaited. The popup is closed first and the
                        // dashboard pushed after it.
                        Navigation.PopPopupAsync(false);

                        Navigation.PushPopupAsync(new TimeSheetDashBoard() { });


                    }

                }
                catch (WebException we)
                {

                    // An exception ends the loop at that entry, and inserts that already succeeded
                    // are not undone here. Web, authorization and HTTP failures all show the same
                    // connectivity message.
                    UserDialogs.Instance.HideLoading();
                    UserDialogs.Instance.Alert("Not able to save due to poor or no internet. Please kindly check your internet connection and try again", null, null);
                }
                catch (System.UnauthorizedAccessException ex)
                {

                    UserDialogs.Instance.HideLoading();
                    UserDialogs.Instance.Alert("Not able to save due to poor or no internet. Please kindly check your internet connection and try again", null, null);
                }
                


                catch (System.Net.Http.HttpRequestException ex)
                {
                    UserDialogs.Instance.HideLoading();

                    UserDialogs.Instance.Alert("Not able to save due to poor or no internet. Please kindly check your internet connection and try again", null, null);
                }
                catch (Refit.ApiException ex)
                {

                    // A Refit ApiException, raised when the API answers with an error status,
                    // shows a support message instead of the connectivity one.
                    UserDialogs.Instance.HideLoading();
                    UserDialogs.Instance.Alert("Error while saving data, Please contact us at support@timesheets.example", null, null);
                }



            }
            else
            {

                // The pending entries stay in the list, so the user can send again once connected.
                UserDialogs.Instance.Alert("Please check your Internet Connection", null, null);



            }

        }

    }
}
