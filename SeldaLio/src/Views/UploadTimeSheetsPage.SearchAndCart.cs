/*
 * Filters the project list by a case-insensitive substring of the project name, and removes rows
 * from the pending time-sheet cart. Search keeps its keyword in SearchKeyword and replaces
 * ProjectList's items, while cart edits change pendingEntries and rebind CartItemsList.
 */
using SeldaLio.Models;
using SeldaLio.Services;
using System.Linq;
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Rg.Plugins.Popup.Services;

namespace SeldaLio.Views
{
    public partial class UploadTimeSheetsPage : PopupPage
    {
        /// <summary>
        /// Both sides are lowercased, so "Site" matches keyword "SITE". The search handler repeats
        /// this test inline.
        /// </summary>
        private bool MatchesKeyword(LocatorModel project)
        {
            return project.ProjectName.ToLower().Contains(SearchKeyword.ToLower());
        }

        private async void ModifyCart_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The button's parameter is the row index as text. Non-numeric text, or an index
                // past the list's end, throws and reaches the toast below.
                rowIndex = Convert.ToInt16((sender as Button).CommandParameter.ToString());
                if (rowIndex != -30)
                {
                    // A new ObservableCollection is built from pendingEntries so the list view shows the
                    // row removal.
                    pendingEntries.RemoveAt(rowIndex);
                    CartItemsList.ItemsSource = new ObservableCollection<TimeSheetModel>(pendingEntries);
                }
            }
            catch (Exception)
            {
                // On any failure, the pending rows stay as they are and the user is asked to try again.
                UserDialogs.Instance.Toast("Please Try Again");
            }
        }

        private async Task SearchString_SearchButtonPressed(string SearchString)
        {
            try
            {
                // Uppercasing here does not change matching, since the comparison lowercases both
                // sides again. Null input gives a null keyword.
                SearchKeyword = SearchString?.ToUpper();
                // Empty or whitespace input restores the full project list and hides the search
                // bar.
                if (string.IsNullOrWhiteSpace(SearchKeyword))
                {
                    this.ProjectList.ItemsSource = AllProjects;
                    this.SearchBarVis = false;
                    return;
                }
                var matches = ProjectsToSearch.Where(project => project.ProjectName.ToLower().Contains(SearchKeyword.ToLower())).ToList();
                if (matches.Count() > 0)
                {
                    ProjectList.ItemsSource = new ObservableCollection<LocatorModel>(matches);
                }
                else
                {
                    UserDialogs.Instance.Toast("No result found");
                    // Clearing the source leaves an empty list instead of the previous results.
                    ProjectList.ItemsSource = null;
                }
            }
            catch (Exception)
            {
                ProjectList.ItemsSource = null;
            }
        }
    }
}
