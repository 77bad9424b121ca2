/*
 * Handles two parts of the expense request popup: picking a PDF file and narrowing the project
 * list by typed text. The PDF handler builds a PDF-only picker, passes it to PickAndShow and then
 * reveals PdfiiVis. The search stores its text in the shared SearchKeyword field, which
 * MatchesKeyword reads for each project, and then replaces ProjectList.ItemsSource with the
 * result.
 */
using FFImageLoading;
using SeldaLio.Controls;
using SeldaLio.Models;
using Plugin.FilePicker;
using Plugin.FilePicker.Abstractions;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Refit;
using Rg.Plugins.Popup.Pages;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace SeldaLio.Views
{
    public partial class RaiseExpenseRequestPage : PopupPage
    {
        private async void UploadPdfFile(object sender, EventArgs e)
        {
            try
            {
                var pickOptions = new PickOptions
                {
                    PickerTitle = "Please select a pdf",
                    FileTypes = FilePickerFileType.Pdf
                };

                // The call is not awaited, so the next line runs as soon as PickAndShow returns.
                PickAndShow(pickOptions);
                PdfiiVis.IsVisible = true;
            }
            catch (Exception)
            {
                UserDialogs.Instance.Toast("Oops!Something went wrong. Try again or write to us at support@company.example");
            }
        }

        private async Task FilterProjectList(string SearchString)
        {
            try
            {
                // Null text leaves the list unchanged, while empty or blank text restores the full
                // list below.
                if (SearchString != null)
                {
                    SearchKeyword = SearchString.ToUpper();

                    if (string.IsNullOrWhiteSpace(SearchKeyword))
                    {
                        ProjectList.ItemsSource = AllProjects;
                        SearchBarVis = false;
                        return;
                    }
                    // Matches are taken from ProjectsToSearch, while the reset uses
                    // AllProjects.
                    var matchingProjects = ProjectsToSearch.Where(project => MatchesKeyword(project)).ToList();
                    // Example: typing "ab" stores "AB", and a project named "Cabin" matches
                    // because both sides are lower-cased before comparing.
                    if (matchingProjects.Count() > 0)
                    {
                        ProjectList.ItemsSource = new ObservableCollection<LocatorModel>(matchingProjects);
                    }
                    else
                    {
                        UserDialogs.Instance.Toast("No result found");
                        // When nothing matches, the list is cleared rather than left showing the
                        // previous results.
                        ProjectList.ItemsSource = null;
                        return;
                    }
                }

            }

            catch (Exception)
            {
                // Any failure, such as a project whose name is null, leaves the list empty.
                ProjectList.ItemsSource = null;
            }
        }

        /// <summary>
        /// Both sides are lower-cased, so the match ignores case whatever SearchKeyword holds.
        /// </summary>
        private bool MatchesKeyword(LocatorModel project)
        {
            return project.ProjectName.ToLower()
                .Contains(SearchKeyword.ToLower());
        }
    }
}
