/*
 * Builds the whole time-sheet popup in code. It has a banner header, a two-column form of entries
 * and pickers with an Add button, and a framed list of added entries with a Send button. It also
 * has a project-selection overlay, which sits over the form because both share one AbsoluteLayout.
 */
using SeldaLio.ViewModels;
using SeldaLio.Controls;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using System;
using Acr.UserDialogs;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Essentials;
using FFImageLoading.Forms;
using System.Linq;

namespace SeldaLio.Views
{
    public partial class UploadTimeSheetsPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Holds the page itself; it is also registered as "This" in the page's own name scope.
        /// </summary>
        private UploadTimeSheetsPage This;
        private CustomEntry UserName;
        private CustomEntry Building;
        private CustomEntry Floor;
        private BorderlessDatePicker DatePic;
        private Label NameProject;
        private CustomEntry NoOfHrs;
        private BorderlessPicker TaskList;
        private CustomEntry Approval;
        private CustomEditor Comments;
        private ListView CartItemsList;
        private StackLayout TestandPackagePriceVis;
        private SearchBar SearchString;
        private ListView ProjectList;
        /// <summary>
        /// Holds the darkened backdrop and the project list. It is the later child of the root
        /// AbsoluteLayout, so it covers the whole form.
        /// </summary>
        private Grid ProjectListPopupVis;

        /// <summary>
        /// Builds the page in code; the project popup is added to the root after the form, so it
        /// draws on top of it.
        /// </summary>
        private void InitializeComponent()
        {
            var fontAvenir = (OnPlatform<string>)Application.Current.Resources["FontAvenir"];
            var fontGilroyMedium = (OnPlatform<string>)Application.Current.Resources["FontGilroyMedium"];
            var accentColor = Color.FromRgb(231, 39, 68);

            void OnTap(View view, EventHandler handler)
            {
                var tap = new TapGestureRecognizer();
                tap.Tapped += handler;
                view.GestureRecognizers.Add(tap);
            }

            Frame FieldFrame(int row, View content)
            {
                var frame = new Frame
                {
                    HasShadow = false,
                    Padding = new Thickness(5),
                    CornerRadius = 10,
                    BorderColor = Color.LightGray,
                    Content = content
                };
                Grid.SetRow(frame, row);
                Grid.SetColumn(frame, 0);
                Grid.SetColumnSpan(frame, 2);
                return frame;
            }

            CustomEntry FieldEntry(string placeholder)
            {
                return new CustomEntry
                {
                    Placeholder = placeholder,
                    FontFamily = fontAvenir,
                    FontSize = 14
                };
            }

            Label SectionLabel(string text, int row)
            {
                var label = new Label
                {
                    Margin = new Thickness(10),
                    Text = text
                };
                label.SetDynamicResource(VisualElement.StyleProperty, "lbLastUpdateGlobal");
                Grid.SetRow(label, row);
                Grid.SetColumn(label, 0);
                Grid.SetColumnSpan(label, 2);
                return label;
            }

            Label ColumnHeader(string text, int column, int maxLines)
            {
                var label = new Label
                {
                    MaxLines = maxLines,
                    Margin = new Thickness(5, 0, 0, 0),
                    Text = text,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.Center,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    TextColor = Color.Black,
                    FontSize = 12
                };
                Grid.SetRow(label, 0);
                Grid.SetColumn(label, column);
                return label;
            }

            This = this;
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, new Xamarin.Forms.Internals.NameScope());
            Xamarin.Forms.Internals.NameScope.GetNameScope(this).RegisterName("This", this);
            BackgroundColor = Color.White;
            CloseWhenBackgroundIsClicked = false;
            HasSystemPadding = true;

            // Header
            var bannerImage = new CachedImage
            {
                Aspect = Aspect.AspectFill,
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Source = "BrilalixBanner",
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            OnTap(bannerImage, ClosePopup);

            var closeImage = new CachedImage
            {
                Margin = new Thickness(30, 10, 10, 60),
                Aspect = Aspect.AspectFit,
                HeightRequest = 36,
                HorizontalOptions = LayoutOptions.End,
                Source = "Close",
                WidthRequest = 25
            };
            Grid.SetRow(closeImage, 0);
            OnTap(closeImage, ClosePopup);

            var titleLabel = new Label { Text = "Upload Time Sheets" };
            Grid.SetRow(titleLabel, 1);
            if (Device.RuntimePlatform == Device.Android)
                titleLabel.Style = (Style)Application.Current.Resources["lbHeaderAndroid"];
            else if (Device.RuntimePlatform == Device.iOS)
                titleLabel.Style = (Style)Application.Current.Resources["lbHeaderiOS"];
            OnTap(titleLabel, ClosePopup);

            var descriptionLabel = new Label
            {
                TextColor = Color.White,
                FontSize = 13,
                HorizontalOptions = LayoutOptions.Start,
                FontFamily = fontGilroyMedium,
                Text = "A timesheet is a data table which an employer can use to track the time a particular employee has worked during a certain period."
            };
            Grid.SetRow(descriptionLabel, 2);

            var headerStack = new StackLayout
            {
                Margin = new Thickness(35, 10, 0, 20),
                VerticalOptions = LayoutOptions.End,
                Children = { titleLabel, descriptionLabel }
            };

            var headerGrid = new Grid { RowSpacing = 0 };
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100) });
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            headerGrid.Children.Add(bannerImage);
            headerGrid.Children.Add(closeImage);
            headerGrid.Children.Add(headerStack);

            var headerView = new Xamarin.Forms.PancakeView.PancakeView
            {
                Padding = new Thickness(0),
                CornerRadius = new CornerRadius(0, 0, 60, 0),
                Content = headerGrid
            };
            Grid.SetRow(headerView, 0);

            // Form
            var formGrid = new Grid
            {
                RowSpacing = 5,
                Padding = new Thickness(10)
            };
            Grid.SetRow(formGrid, 1);
            for (int i = 0; i < 14; i++)
                formGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            formGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            formGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            formGrid.Children.Add(SectionLabel("Contact Details", 0));

            UserName = FieldEntry("Raised By");
            formGrid.Children.Add(FieldFrame(1, UserName));

            Building = FieldEntry("Building");
            formGrid.Children.Add(FieldFrame(2, Building));

            formGrid.Children.Add(SectionLabel("Time Sheets", 3));

            Floor = FieldEntry("Floor");
            formGrid.Children.Add(FieldFrame(4, Floor));

            var dateLabel = new Label
            {
                Text = "Date",
                FontFamily = fontAvenir
            };
            Grid.SetRow(dateLabel, 5);
            Grid.SetColumn(dateLabel, 0);
            formGrid.Children.Add(dateLabel);

            DatePic = new BorderlessDatePicker
            {
                TextColor = Color.Black,
                FontFamily = fontAvenir,
                FontSize = 14
            };
            var dateFrame = FieldFrame(6, DatePic);
            dateFrame.HeightRequest = 40;
            formGrid.Children.Add(dateFrame);

            NameProject = new Label
            {
                FontFamily = fontAvenir,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                FontSize = 15
            };
            OnTap(NameProject, FrameRequestCommand);
            var projectFrame = FieldFrame(7, NameProject);
            projectFrame.HeightRequest = 40;
            formGrid.Children.Add(projectFrame);

            NoOfHrs = FieldEntry("No. of Hours");
            formGrid.Children.Add(FieldFrame(8, NoOfHrs));

            TaskList = new BorderlessPicker
            {
                FontSize = 14,
                HeightRequest = 40,
                FontFamily = fontAvenir,
                Title = "Select Task *"
            };
            TaskList.SelectedIndexChanged += SelectTaskCommand;
            TaskList.SetBinding(Picker.ItemsSourceProperty, "TaskList");
            TaskList.ItemDisplayBinding = new Binding("Task");
            TaskList.SetBinding(Picker.SelectedItemProperty, "Task");
            formGrid.Children.Add(FieldFrame(9, TaskList));

            Approval = FieldEntry("Approver");
            Approval.IsReadOnly = true;
            formGrid.Children.Add(FieldFrame(10, Approval));

            Comments = new CustomEditor
            {
                HeightRequest = 50,
                Placeholder = "Comments",
                FontFamily = fontAvenir,
                FontSize = 14
            };
            formGrid.Children.Add(FieldFrame(11, Comments));

            var addButton = new Button
            {
                BackgroundColor = accentColor,
                TextColor = Color.White,
                FontFamily = fontGilroyMedium,
                Text = "Add"
            };
            addButton.Clicked += OnbuttonSaveclicked;
            Grid.SetRow(addButton, 12);
            Grid.SetColumn(addButton, 0);
            Grid.SetColumnSpan(addButton, 2);
            formGrid.Children.Add(addButton);

            // Added entries
            var listHeaderGrid = new Grid();
            Grid.SetColumnSpan(listHeaderGrid, 2);
            listHeaderGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            listHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(90) });
            listHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            listHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(90) });
            listHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20) });
            listHeaderGrid.Children.Add(ColumnHeader("Project Name", 0, 1));
            listHeaderGrid.Children.Add(ColumnHeader("Task", 1, 4));
            listHeaderGrid.Children.Add(ColumnHeader("No Of hours", 2, 1));

            CartItemsList = new ListView
            {
                HeightRequest = 150,
                ItemTemplate = new DataTemplate(new CartItemTemplate { root = this }.LoadDataTemplate)
            };
            var cartItemsStack = new StackLayout { Children = { CartItemsList } };
            Grid.SetRow(cartItemsStack, 1);
            Grid.SetColumn(cartItemsStack, 0);
            Grid.SetColumnSpan(cartItemsStack, 2);

            var sendButton = new Button
            {
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                FontSize = 13,
                Margin = new Thickness(0, 10, 10, 10),
                Text = "Send",
                TextColor = Color.Black,
                FontAttributes = FontAttributes.Bold,
                BackgroundColor = accentColor
            };
            sendButton.Clicked += OnSendItemsCommand;
            var sendStack = new StackLayout
            {
                Padding = new Thickness(5, 0, 0, 0),
                Orientation = StackOrientation.Horizontal,
                Spacing = 2,
                Children = { sendButton }
            };
            Grid.SetRow(sendStack, 2);
            Grid.SetColumn(sendStack, 1);

            var entriesGrid = new Grid
            {
                RowSpacing = 5,
                ColumnSpacing = 1
            };
            entriesGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            entriesGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            entriesGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            entriesGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            entriesGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            entriesGrid.Children.Add(listHeaderGrid);
            entriesGrid.Children.Add(cartItemsStack);
            entriesGrid.Children.Add(sendStack);

            var entriesFrame = new Frame
            {
                BackgroundColor = Color.FromRgb(242, 242, 242),
                Content = entriesGrid
            };

            TestandPackagePriceVis = new StackLayout
            {
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.End,
                BackgroundColor = Color.White,
                Children = { entriesFrame }
            };
            Grid.SetColumn(TestandPackagePriceVis, 0);
            Grid.SetColumnSpan(TestandPackagePriceVis, 2);
            Grid.SetRow(TestandPackagePriceVis, 13);
            formGrid.Children.Add(TestandPackagePriceVis);

            var contentGrid = new Grid();
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.Children.Add(headerView);
            contentGrid.Children.Add(formGrid);

            var mainStack = new StackLayout
            {
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children = { new ScrollView { Content = contentGrid } }
            };
            AbsoluteLayout.SetLayoutBounds(mainStack, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(mainStack, AbsoluteLayoutFlags.All);

            // Project selection popup
            var popupTitleLabel = new Label
            {
                Margin = new Thickness(30, 0, 0, 0),
                Text = "Select Project",
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.Black,
                FontSize = 18,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(popupTitleLabel, 0);
            Grid.SetColumn(popupTitleLabel, 0);

            var popupCloseImage = new CachedImage
            {
                Margin = new Thickness(5, 0, 10, 0),
                Source = "closeclose",
                HeightRequest = 55,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(popupCloseImage, 0);
            Grid.SetColumn(popupCloseImage, 1);
            OnTap(popupCloseImage, CloseProjectListPopup);

            var popupDivider = new BoxView
            {
                Margin = new Thickness(10, 0, 10, 0),
                HeightRequest = 1,
                BackgroundColor = Color.Black
            };
            Grid.SetRow(popupDivider, 1);
            Grid.SetColumn(popupDivider, 0);
            Grid.SetColumnSpan(popupDivider, 2);

            var popupHeaderGrid = new Grid();
            popupHeaderGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            popupHeaderGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
            popupHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            popupHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60) });
            popupHeaderGrid.Children.Add(popupTitleLabel);
            popupHeaderGrid.Children.Add(popupCloseImage);
            popupHeaderGrid.Children.Add(popupDivider);

            var popupHeaderStack = new StackLayout
            {
                HeightRequest = 50,
                Children = { popupHeaderGrid }
            };

            SearchString = new SearchBar
            {
                Margin = new Thickness(10, 0, 10, 5),
                CancelButtonColor = Color.Black,
                BackgroundColor = Color.White,
                PlaceholderColor = Color.Gray,
                Placeholder = "Search By Project Name",
                FontSize = 14
            };
            SearchString.TextChanged += OnSearchTappedCommand;
            Grid.SetRow(SearchString, 0);
            Grid.SetColumn(SearchString, 0);

            var searchGrid = new Grid();
            searchGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            searchGrid.Children.Add(SearchString);

            var searchStack = new StackLayout
            {
                HeightRequest = 60,
                Spacing = 0,
                BackgroundColor = Color.White,
                Children = { searchGrid }
            };
            Grid.SetColumnSpan(searchStack, 2);

            var searchOuterGrid = new Grid();
            searchOuterGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            searchOuterGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
            searchOuterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            searchOuterGrid.Children.Add(searchStack);

            var searchOuterStack = new StackLayout
            {
                HeightRequest = 50,
                Children = { searchOuterGrid }
            };

            ProjectList = new ListView
            {
                HasUnevenRows = true,
                ItemTemplate = new DataTemplate(CreateProjectCell)
            };
            ProjectList.ItemTapped += onProjectTappedCommand;

            var projectListStack = new StackLayout
            {
                Padding = new Thickness(0, 5, 0, 10),
                Children = { ProjectList }
            };

            var popupFrame = new Frame
            {
                BorderColor = Color.White,
                Padding = new Thickness(0),
                BackgroundColor = Color.White,
                Content = new StackLayout
                {
                    Children = { popupHeaderStack, searchOuterStack, projectListStack }
                }
            };

            var popupStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Padding = new Thickness(10, 5, 10, 5),
                Children = { popupFrame }
            };

            var overlay = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Black,
                Opacity = 0.7
            };

            ProjectListPopupVis = new Grid();
            AbsoluteLayout.SetLayoutBounds(ProjectListPopupVis, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(ProjectListPopupVis, AbsoluteLayoutFlags.All);
            ProjectListPopupVis.Children.Add(overlay);
            ProjectListPopupVis.Children.Add(popupStack);

            var rootLayout = new AbsoluteLayout();
            rootLayout.Children.Add(mainStack);
            rootLayout.Children.Add(ProjectListPopupVis);

            Content = rootLayout;
        }
    }
}
