/*
 * Filters the page's project list by search text and builds the cell template that shows each
 * project's name. SearchDetailsList points ProjectList.ItemsSource at AllProjects, at a filtered
 * ObservableCollection drawn from ProjectsToSearch, or at null. It also sets SearchKeyword and
 * SearchBarVis, which the rest of the page shares. The cells from CreateProjectItemTemplate bind
 * to ProjectName, the same property the search matches on.
 */
using Acr.UserDialogs;
using SeldaLio.Controls;
using SeldaLio.Helpers;
using SeldaLio.Models;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms.PancakeView;
using FFImageLoading.Forms;
using PanCardView;

namespace SeldaLio.Views
{
    public partial class RaiseLocatorRequestPage
    {
        /// <summary>
        /// The method contains no await, so it runs to completion synchronously. Any exception
        /// while filtering clears the list instead of propagating.
        /// </summary>
        async Task SearchDetailsList(string SearchString)
        {
            try
            {
                // Null returns early and leaves both ItemsSource and SearchKeyword as they were,
                // unlike blank text, which resets the list.
                if (SearchString == null)
                {
                    return;
                }

                // Both sides are lowered in the Where, so the case applied here does not change
                // matching; the upper-cased keyword stays in SearchKeyword.
                SearchKeyword = SearchString.ToUpper();

                // Blank or whitespace-only text restores AllProjects and hides the search bar
                // instead of filtering.
                if (string.IsNullOrWhiteSpace(SearchKeyword))
                {
                    ProjectList.ItemsSource = AllProjects;
                    SearchBarVis = false;
                    return;
                }

                // Matches by substring against ProjectsToSearch, not the list restored for blank
                // text, so "ab" matches "Lab Move".
                List<LocatorModel> result = ProjectsToSearch.Where(name => name.ProjectName != null && name.ProjectName.ToLower().Contains(SearchKeyword.ToLower())).ToList();
                if (result.Count() > 0)
                {
                    ProjectList.ItemsSource = new ObservableCollection<LocatorModel>(result);
                }
                else
                {
                    // When nothing matches, a toast is shown and the list is cleared, so neither
                    // stale results nor AllProjects remain visible.
                    UserDialogs.Instance.Toast("No result found");
                    ProjectList.ItemsSource = null;
                }
            }
            catch (Exception ex)
            {
                ProjectList.ItemsSource = null;
            }
        }

        private DataTemplate CreateProjectItemTemplate()
        {
            // The factory runs once per cell, so each cell gets its own grid, label and separator.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    Padding = new Thickness(5),
                    RowSpacing = 0
                };
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                var projectName = new Label
                {
                    Margin = new Thickness(10, 5, 0, 0),
                    FontSize = 16,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                object font;
                // Page resources are checked before application resources. If neither holds
                // FontAvenir, the label keeps its default font. The value is cast to
                // OnPlatform<string>, whose implicit conversion yields the font name for the
                // current platform.
                if ((Resources != null && Resources.TryGetValue("FontAvenir", out font))
                    || (Application.Current != null && Application.Current.Resources.TryGetValue("FontAvenir", out font)))
                {
                    projectName.FontFamily = (OnPlatform<string>)font;
                }
                // Binds to ProjectName, the same property SearchDetailsList filters on.
                projectName.SetBinding(Label.TextProperty, "ProjectName");
                Grid.SetRow(projectName, 0);
                Grid.SetColumn(projectName, 0);
                grid.Children.Add(projectName);

                var separator = new BoxView
                {
                    Margin = new Thickness(0, 5, 0, 5),
                    BackgroundColor = Color.Gray,
                    HeightRequest = 1,
                    VerticalOptions = LayoutOptions.End
                };
                Grid.SetRow(separator, 1);
                Grid.SetColumn(separator, 0);
                grid.Children.Add(separator);

                // Wrapping the grid adds 10 units of side padding on top of the grid's own padding
                // of 5.
                var stack = new StackLayout
                {
                    Padding = new Thickness(10, 0, 10, 5)
                };
                stack.Children.Add(grid);

                return new ViewCell { View = stack };
            });
        }
    }
}
