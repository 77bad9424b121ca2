/*
 * Shows a popup for editing one timesheet entry and sends the changed entry back to the API. The
 * constructor fills the date, hours, task and project name from values kept in Settings, then
 * starts loading the project list and the task list without waiting for either. Tapping the
 * project frame shows a searchable project list, and tapping a project writes its name to the
 * label and to Settings. Choosing from the task picker replaces the stored task. The send handler
 * builds a TimeSheetModel from the controls and closes the popup only when the update call returns
 * a positive result.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Acr.UserDialogs;
using SeldaLio.Helpers;
using SeldaLio.Models;
using SeldaLio.Services;
using Prism.Services;
using Refit;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SeldaLio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditTimeSheet : PopupPage
    {
        /// <summary>
        /// Backing fields for SearchList and SearchBarVis, which pass them by reference to
        /// SetProperty.
        /// </summary>
        public bool _SearchList;
        string SearchKeyword;
        public bool _SearchBarVis;

        public EditTimeSheet()
        {
            InitializeComponent();
            // TaskID starts as the stored task, so it is what gets sent if the picker is never
            // changed.
            TaskID = Settings.StoreAnyText;
            // The picker opens on the tapped entry's own date, so an edit that leaves it keeps the day.
            DatePic.Date = Settings.StoreTimeSheetDate;
            NoOfHrs.Text = Settings.StoreNoOfHours.ToString();
      
            // Both loads are started without await, so the constructor returns before either
            // request finishes and the lists fill in afterwards.
            GetProjectMaster();
            GetProjectTasks();
            // The project list overlay stays hidden until the project frame is tapped.
            ProjectListPopupVis.IsVisible = false;
            // The save reads NameProject.Text, so this stored name is sent unless another project
            // is tapped.
            NameProject.Text = Settings.StoreProjectNameText;
        }

        /// <summary>
        /// Base address used for every Refit client this page creates.
        /// </summary>
        string BaseURl = BaseURL.BaseAPIURL;

        public void FrameRequestCommand(object sender, EventArgs e)
        {
            ProjectListPopupVis.IsVisible = true;
        }


        #region Task

        public bool SearchList
        {
            get { return _SearchList; }
            set { SetProperty(ref _SearchList, value); }
        }

        void OnPropertyChanged(Func<string> p)
        {
        }

        /// <summary>
        /// Passes the new search text to the async overload without awaiting it.
        /// </summary>
        void OnSearchTappedCommand(object sender, TextChangedEventArgs e)
        {
            OnSearchTappedCommand(e.NewTextValue);
        }


        public async Task OnSearchTappedCommand(string SearchString)
        {
            try
            {
                // Null text leaves the list as it is.
                if (SearchString != null)
                {
                    // The keyword is uppercased here but both sides are lowercased when compared,
                    // so matching ignores case: "lab" matches "Lab Work".
                    SearchKeyword = SearchString.ToUpper();

                    if (string.IsNullOrWhiteSpace(SearchKeyword))
                    {
                        // Empty or whitespace text restores the full project list.
                        ProjectList.ItemsSource = AllProjects;
                        SearchBarVis = false;
                    }
                    else
                    {
                        // ProjectsToSearch is null until GetProjectMaster succeeds, so a search
                        // before then throws and the catch below clears the list.
                        var matches = ProjectsToSearch.Where(project => project.ProjectName.ToLower().Contains(SearchKeyword.ToLower())).ToList();
                        if (matches.Count() > 0)
                            ProjectList.ItemsSource = new ObservableCollection<LocatorModel>(matches);
                        else
                        {
                            // With no match the user gets a toast and the list is emptied rather
                            // than left showing old results.
                            UserDialogs.Instance.Toast("No result found");
                            ProjectList.ItemsSource = null;
                        }

                    }
                }
            }
            catch (Exception)
            {
                ProjectList.ItemsSource = null;
            }
        }

        public bool SearchBarVis
        {
            get { return _SearchBarVis; }
            set { SetProperty(ref _SearchBarVis, value); }
        }

        void SetProperty(ref bool searchBarVis, bool value)
        { }

        public string TaskID;
        TimeSpan StartTime;
        TimeSpan EndTime;
        DateTime Date = DateTime.Today;

        public void onProjectTappedCommand(object sender, ItemTappedEventArgs e)
        {
            // Only ProjectName is copied from the tapped item.
            var project = e.Item as LocatorModel;

            var myitem = new LocatorModel()
            {
                ProjectName = project.ProjectName,
            };


            // Keeping the name in Settings lets the constructor show it again the next time this
            // popup opens.
            Settings.StoreProjectNameText = myitem.ProjectName;

            NameProject.Text = myitem.ProjectName;

            ProjectListPopupVis.IsVisible = false;

        }


        public void CloseProjectListPopup(object sender, EventArgs e)
        {

            ProjectListPopupVis.IsVisible = false;
        }

        /// <summary>
        /// GetProjectMaster assigns the same fetched collection to both, so they hold the same
        /// items.
        /// </summary>
        public ObservableCollection<LocatorModel> ProjectsToSearch { get; private set; }
        public ObservableCollection<LocatorModel> AllProjects { get; private set; }


        public ObservableCollection<LocatorModel> List2 { get; private set; }


        public async Task GetProjectMaster()
        {
            try
            {
                var newlist = new List<LocatorModel>();

                UserDialogs.Instance.ShowLoading();
                // A new Refit client is created for each call from the base address.
                var getData = await RestService.For<IAPIServices>(BaseURl).GetProjectMasterList();

                if (getData.Count() == 0)
                {
                    ProjectList.ItemsSource = null;
                    UserDialogs.Instance.HideLoading();
                }

                else
                {
                    // The list, the full set and the search source all take the same returned
                    // collection.
                    ProjectList.ItemsSource = getData;
                    AllProjects = getData;
                    ProjectsToSearch = getData;
                    UserDialogs.Instance.HideLoading();
                }

                // HideLoading runs once more after either branch.
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception)
            {
                UserDialogs.Instance.HideLoading();
                // Any failure, including a bad response, is reported as a connection problem.
                UserDialogs.Instance.Alert("Please check your Internet connection");
            }
        }

        public void ClosePopup(object sender, EventArgs e)
        {
            // Closes the popup without saving.
            Navigation.PopPopupAsync();
        }

 

        #endregion


        public ObservableCollection<TimeSheetModel> ProjectTasks { get; private set; }
          
        public async Task GetProjectTasks()
        {
            try
            {
                var newlist = new List<TimeSheetModel>();

                UserDialogs.Instance.ShowLoading();
                var getData = await RestService.For<IAPIServices>(BaseURl).GetProjectTasks();

                if (getData.Count() == 0)
                {
                    TaskList.ItemsSource = null;
                    UserDialogs.Instance.HideLoading();
                }

                else
                {
                    // Copies the tasks into newlist in the order returned.
                    foreach (var newItem in getData)
                    {
                        Picker picker = new Picker();

                        picker.Title = "Select ID";
                        picker.TitleColor = Color.Red;

                        picker.Items.Add(newItem.Task);
                     
                        newlist.Add(newItem);
                    }


                    // TaskList and ProjectTasks are built from the same newlist, so a picker index maps
                    // to the same task in ProjectTasks.
                    TaskList.ItemsSource = (new ObservableCollection<TimeSheetModel>(newlist));
                    ProjectTasks = new ObservableCollection<TimeSheetModel>(newlist);

                    UserDialogs.Instance.HideLoading();
                }

                UserDialogs.Instance.HideLoading();
            }
            catch (Exception)
            {
                UserDialogs.Instance.HideLoading();
            }
        }

        void SelectTaskCommand(object sender, EventArgs e)
        {
            // The sender is the task picker, whose SelectedIndex points into ProjectTasks.
            int selectedIndex = ((Picker)sender).SelectedIndex;

            // SelectedIndex is -1 when nothing is selected, which would be out of range for ProjectTasks.
            if (selectedIndex != -1)
            {
                
                // Only the Task string is kept, and it replaces the stored task value.
                TaskID = ProjectTasks[selectedIndex].Task;             
            }
        }


        #region Task Command

        public async void OnSendItemsCommand(Object Sender, EventArgs argsl)
        {
            // Not awaited; the called method catches its own errors and shows alerts.
            OnSendTappedCommandFunc();
        }

        public async void OnSendTappedCommandFunc()
        {
            try
            {
                // Date is today at midnight, so these add time-of-day offsets to today rather than
                // to the picked date: with StartTime of 09:30 the result is today 09:30, and with
                // zero spans both equal midnight today.
                var startDateTime = Date.Add(StartTime);
                var endDateTime = Date.Add(EndTime);
                // The entry's date string comes from the date picker as yyyy-MM-dd, separate from
                // the start and end values.
                var myitem = new TimeSheetModel()
                {
                    ID = Settings.StoreAnnID,
                    Date = DatePic.Date.ToString("yyyy-MM-dd"),
                    Project = NameProject.Text,
                    Task = TaskID,
                    StartTime = startDateTime,
                    EndTime = endDateTime,
                    NoOfHrs =(float)Convert.ToDecimal(NoOfHrs.Text),
                    

                };
                // Convert.ToDecimal inside the initializer throws FormatException for empty or
                // non-numeric hours, which skips this call and lands in the mandatory-fields
                // alert.
                var updateResult = await RestService.For<IAPIServices>(BaseURl).UpdateTimeSheets(myitem);

                // A result of zero or less counts as a failed update and keeps the popup open.
                if (updateResult <= 0)
                {
                    UserDialogs.Instance.Alert("Error");
                }
                else
                {
                    UserDialogs.Instance.Alert("Your TimeSheet For The Day Updated Successfully");
                    // Closes the popup without animation after a successful update.
                    Navigation.PopPopupAsync(false);
                }

            }
            catch (UnauthorizedAccessException)
            {
                UserDialogs.Instance.Alert("Error while saving data, Please contact us at support@officeapp.example");
            }
            catch (WebException)
            {
                // WebException and HttpRequestException both give the same connectivity message.
                UserDialogs.Instance.Alert("Not able to save due to poor or no internet. Please kindly check your internet connection and try again");
            }
            catch (HttpRequestException)
            {
                UserDialogs.Instance.Alert("Not able to save due to poor or no internet. Please kindly check your internet connection and try again");
            }
            catch (ApiException)
            {
                // Refit raises ApiException when the server answers with an error status.
                UserDialogs.Instance.Alert("Error while saving data, Please contact us at support@officeapp.example");
            }
            catch (FormatException)
            {
                UserDialogs.Instance.Alert("Please Enter All Mandatory Fields");
            }

        }
        #endregion


    }
}
