/*
 * Builds the locator request form in code: a banner whose picture, close icon and heading all call
 * ClosePopup, then an 18-row grid of fields ending in a SAVE button wired to Onbuttonclicked. A
 * project picker overlay with a search bar and ProjectList covers the form. Named fields are
 * registered in the page's name scope, so FindByName can locate them.
 */
using FFImageLoading.Forms;
using SeldaLio.Controls;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace SeldaLio.Views {

    public partial class RaiseLocatorRequestPage : PopupPage {

        private CustomEntry UserName;
        private CustomEntry Building;
        private BorderlessPicker TransportList;
        private BorderlessDatePicker Date1;
        private Label NameProject;
        private CustomEntry Purpose;
        private CustomEntry Destination;
        private CustomEntry Approver;
        private BorderlessTimePicker TimeOfDeparture;
        private BorderlessTimePicker TimeOfReturn;
        private Grid ProjectListPopupVis;
        private SearchBar SearchString;
        private ListView ProjectList;

        /// <summary>
        /// Loads a project row for ProjectList's template: the cell of CreateProjectItemTemplate.
        /// </summary>
        private sealed class ProjectTemplateLoader {
            internal object[] parentValues;
            internal RaiseLocatorRequestPage root;
            /// <summary>
            /// Each call builds a fresh template and takes its content, so every row gets its own
            /// view tree.
            /// </summary>
            internal object LoadDataTemplate() => root.CreateProjectItemTemplate().CreateContent();
        }

        /// <summary>
        /// Builds the page in code; overlay is added last to draw above form.
        /// </summary>
        private void InitializeComponent() {
            var resources = Application.Current.Resources;

            Frame FieldFrame(int row, View content, double heightRequest = -1) {
                var frame = new Frame {
                    HasShadow = false,
                    Padding = new Thickness(5),
                    CornerRadius = 10,
                    BorderColor = Color.LightGray,
                    Content = content
                };
                if (heightRequest >= 0) {
                    frame.HeightRequest = heightRequest;
                }
                Grid.SetRow(frame, row);
                Grid.SetColumn(frame, 0);
                Grid.SetColumnSpan(frame, 2);
                return frame;
            }

            Label SectionHeader(int row, string text) {
                var label = new Label {
                    Margin = new Thickness(10, 10, 10, 10),
                    Text = text
                };
                label.SetDynamicResource(VisualElement.StyleProperty, "lbLastUpdateGlobal");
                Grid.SetRow(label, row);
                Grid.SetColumn(label, 0);
                Grid.SetColumnSpan(label, 2);
                return label;
            }

            Label FieldCaption(int row, string text) {
                var label = new Label {
                    Text = text,
                    FontFamily = (OnPlatform<string>)resources["FontAvenir"]
                };
                Grid.SetRow(label, row);
                Grid.SetColumn(label, 0);
                return label;
            }

            // Page
            BackgroundColor = Color.White;
            CloseWhenBackgroundIsClicked = false;
            HasSystemPadding = true;

            // Banner
            var bannerImage = new CachedImage {
                Aspect = Aspect.AspectFill,
                Margin = new Thickness(0, 0, 0, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Source = "ZomBanner",
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            var bannerTap = new TapGestureRecognizer();
            bannerTap.Tapped += ClosePopup;
            bannerImage.GestureRecognizers.Add(bannerTap);

            var closeImage = new CachedImage {
                Margin = new Thickness(30, 10, 10, 60),
                Aspect = Aspect.AspectFit,
                HeightRequest = 36,
                HorizontalOptions = LayoutOptions.End,
                Source = "Close",
                WidthRequest = 25
            };
            Grid.SetRow(closeImage, 0);
            var closeTap = new TapGestureRecognizer();
            closeTap.Tapped += ClosePopup;
            closeImage.GestureRecognizers.Add(closeTap);

            var headerLabel = new Label();
            Grid.SetRow(headerLabel, 1);
            if (Device.RuntimePlatform == Device.Android) {
                headerLabel.Style = (Style)resources["lbHeaderAndroid"];
            }
            else if (Device.RuntimePlatform == Device.iOS) {
                headerLabel.Style = (Style)resources["lbHeaderiOS"];
            }
            headerLabel.Text = "Locator Request";
            var headerTap = new TapGestureRecognizer();
            headerTap.Tapped += ClosePopup;
            headerLabel.GestureRecognizers.Add(headerTap);

            var descriptionLabel = new Label {
                TextColor = Color.White,
                FontSize = 13,
                HorizontalOptions = LayoutOptions.Start,
                FontFamily = (OnPlatform<string>)resources["FontGilroyMedium"],
                Text = "Onsite Delivery Model is defined as a way of software development and delivery when vendors send their qualified employees to the client's site."
            };
            Grid.SetRow(descriptionLabel, 2);

            var headerLayout = new StackLayout {
                Margin = new Thickness(35, 10, 0, 20),
                VerticalOptions = LayoutOptions.End
            };
            headerLayout.Children.Add(headerLabel);
            headerLayout.Children.Add(descriptionLabel);

            var bannerGrid = new Grid { RowSpacing = 0 };
            bannerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100) });
            bannerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            bannerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            bannerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            bannerGrid.Children.Add(bannerImage);
            bannerGrid.Children.Add(closeImage);
            bannerGrid.Children.Add(headerLayout);

            var bannerView = new Xamarin.Forms.PancakeView.PancakeView {
                Padding = new Thickness(0),
                CornerRadius = new CornerRadius(0, 0, 60, 0),
                Content = bannerGrid
            };
            Grid.SetRow(bannerView, 0);

            // Form
            var formGrid = new Grid {
                RowSpacing = 5,
                Padding = new Thickness(10)
            };
            Grid.SetRow(formGrid, 1);
            for (int row = 0; row < 18; row++) {
                formGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }
            formGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            formGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            formGrid.Children.Add(SectionHeader(0, "Contact Details"));

            UserName = new CustomEntry {
                IsReadOnly = true,
                Placeholder = "Raised By",
                FontFamily = (OnPlatform<string>)resources["FontAvenir"],
                FontSize = 14
            };
            formGrid.Children.Add(FieldFrame(1, UserName));

            Building = new CustomEntry {
                IsReadOnly = true,
                Placeholder = "Building",
                FontFamily = (OnPlatform<string>)resources["FontAvenir"],
                FontSize = 14
            };
            formGrid.Children.Add(FieldFrame(2, Building));

            formGrid.Children.Add(SectionHeader(3, "Request"));

            TransportList = new BorderlessPicker {
                FontSize = 15,
                HeightRequest = 40,
                FontFamily = (OnPlatform<string>)resources["FontAvenir"],
                Title = "Select Transportation Type *"
            };
            TransportList.SelectedIndexChanged += SelectTransportTypeCommand;
            TransportList.SetBinding(Picker.ItemsSourceProperty, new Binding("TransportList"));
            TransportList.ItemDisplayBinding = new Binding("Name");
            TransportList.SetBinding(Picker.SelectedItemProperty, new Binding("Name"));
            formGrid.Children.Add(FieldFrame(4, TransportList));

            formGrid.Children.Add(FieldCaption(5, "Date *"));

            Date1 = new BorderlessDatePicker {
                TextColor = Color.Black,
                FontFamily = (OnPlatform<string>)resources["FontAvenir"],
                FontSize = 14
            };
            formGrid.Children.Add(FieldFrame(6, Date1, 40));

            NameProject = new Label {
                FontFamily = (OnPlatform<string>)resources["FontAvenir"],
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                FontSize = 15
            };
            var projectTap = new TapGestureRecognizer();
            projectTap.Tapped += FrameRequestCommand;
            NameProject.GestureRecognizers.Add(projectTap);
            formGrid.Children.Add(FieldFrame(8, NameProject, 40));

            Purpose = new CustomEntry {
                Placeholder = "Purpose *",
                FontFamily = (OnPlatform<string>)resources["FontAvenir"],
                FontSize = 14
            };
            formGrid.Children.Add(FieldFrame(9, Purpose));

            Destination = new CustomEntry {
                Placeholder = "Destination *",
                FontFamily = (OnPlatform<string>)resources["FontAvenir"],
                FontSize = 14
            };
            formGrid.Children.Add(FieldFrame(10, Destination));

            Approver = new CustomEntry {
                IsReadOnly = true,
                Placeholder = "Approver",
                FontFamily = (OnPlatform<string>)resources["FontAvenir"],
                FontSize = 14
            };
            formGrid.Children.Add(FieldFrame(11, Approver));

            var commentsEditor = new CustomEditor {
                HeightRequest = 60,
                Placeholder = "Comments",
                FontFamily = (OnPlatform<string>)resources["FontAvenir"],
                FontSize = 14
            };
            formGrid.Children.Add(FieldFrame(12, commentsEditor));

            formGrid.Children.Add(FieldCaption(13, "Time Of Departure *"));

            TimeOfDeparture = new BorderlessTimePicker {
                TextColor = Color.Black,
                FontFamily = (OnPlatform<string>)resources["FontAvenir"],
                FontSize = 14
            };
            formGrid.Children.Add(FieldFrame(14, TimeOfDeparture, 40));

            formGrid.Children.Add(FieldCaption(15, "Time Of Return"));

            TimeOfReturn = new BorderlessTimePicker {
                TextColor = Color.Black,
                FontFamily = (OnPlatform<string>)resources["FontAvenir"],
                FontSize = 14
            };
            formGrid.Children.Add(FieldFrame(16, TimeOfReturn, 40));

            var saveButton = new Button {
                BackgroundColor = Color.FromRgb(231, 39, 68),
                TextColor = Color.White,
                FontFamily = (OnPlatform<string>)resources["FontGilroyMedium"],
                Text = "SAVE"
            };
            saveButton.Clicked += Onbuttonclicked;
            Grid.SetRow(saveButton, 17);
            Grid.SetColumnSpan(saveButton, 2);
            Grid.SetColumn(saveButton, 0);
            formGrid.Children.Add(saveButton);

            var pageGrid = new Grid();
            pageGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            pageGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            pageGrid.Children.Add(bannerView);
            pageGrid.Children.Add(formGrid);

            var scrollView = new ScrollView { Content = pageGrid };

            var mainLayout = new StackLayout {
                Spacing = 0,
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            AbsoluteLayout.SetLayoutBounds(mainLayout, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(mainLayout, AbsoluteLayoutFlags.All);
            mainLayout.Children.Add(scrollView);

            // Project selection overlay
            var dimLayout = new StackLayout {
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Black,
                Opacity = 0.7
            };

            var selectProjectLabel = new Label {
                Margin = new Thickness(30, 0, 0, 0),
                Text = "Select Project",
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.Black,
                FontSize = 18,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(selectProjectLabel, 0);
            Grid.SetColumn(selectProjectLabel, 0);

            var closePopupImage = new CachedImage {
                Margin = new Thickness(5, 0, 10, 0),
                Source = "closeclose",
                HeightRequest = 55,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(closePopupImage, 0);
            Grid.SetColumn(closePopupImage, 1);
            var closePopupTap = new TapGestureRecognizer();
            closePopupTap.Tapped += CloseProjectListPopup;
            closePopupImage.GestureRecognizers.Add(closePopupTap);

            var separator = new BoxView {
                Margin = new Thickness(10, 0, 10, 0),
                HeightRequest = 1,
                BackgroundColor = Color.Black
            };
            Grid.SetRow(separator, 1);
            Grid.SetColumn(separator, 0);
            Grid.SetColumnSpan(separator, 2);

            var popupHeaderGrid = new Grid();
            popupHeaderGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            popupHeaderGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
            popupHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            popupHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60) });
            popupHeaderGrid.Children.Add(selectProjectLabel);
            popupHeaderGrid.Children.Add(closePopupImage);
            popupHeaderGrid.Children.Add(separator);

            var popupHeaderLayout = new StackLayout { HeightRequest = 50 };
            popupHeaderLayout.Children.Add(popupHeaderGrid);

            SearchString = new SearchBar {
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

            var searchLayout = new StackLayout {
                HeightRequest = 60,
                Spacing = 0,
                BackgroundColor = Color.White
            };
            Grid.SetColumnSpan(searchLayout, 2);
            searchLayout.Children.Add(searchGrid);

            var searchContainerGrid = new Grid();
            searchContainerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            searchContainerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
            searchContainerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            searchContainerGrid.Children.Add(searchLayout);

            var searchContainerLayout = new StackLayout { HeightRequest = 50 };
            searchContainerLayout.Children.Add(searchContainerGrid);

            ProjectList = new ListView { HasUnevenRows = true };
            ProjectList.ItemTapped += onProjectTappedCommand;

            var projectListLayout = new StackLayout { Padding = new Thickness(0, 5, 0, 10) };

            var popupLayout = new StackLayout();
            var popupFrame = new Frame {
                BorderColor = Color.White,
                Padding = new Thickness(0),
                BackgroundColor = Color.White
            };
            var popupContainer = new StackLayout {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Padding = new Thickness(10, 5, 10, 5)
            };

            ProjectListPopupVis = new Grid();
            AbsoluteLayout.SetLayoutBounds(ProjectListPopupVis, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(ProjectListPopupVis, AbsoluteLayoutFlags.All);

            var rootLayout = new AbsoluteLayout { BackgroundColor = Color.White };

            var projectTemplateLoader = new ProjectTemplateLoader { root = this };
            var projectTemplate = new DataTemplate(projectTemplateLoader.LoadDataTemplate);
            projectTemplateLoader.parentValues = new object[] {
                projectTemplate,
                ProjectList,
                projectListLayout,
                popupLayout,
                popupFrame,
                popupContainer,
                ProjectListPopupVis,
                rootLayout,
                this
            };
            ProjectList.ItemTemplate = projectTemplate;

            projectListLayout.Children.Add(ProjectList);
            popupLayout.Children.Add(popupHeaderLayout);
            popupLayout.Children.Add(searchContainerLayout);
            popupLayout.Children.Add(projectListLayout);
            popupFrame.Content = popupLayout;
            popupContainer.Children.Add(popupFrame);

            ProjectListPopupVis.Children.Add(dimLayout);
            ProjectListPopupVis.Children.Add(popupContainer);

            rootLayout.Children.Add(mainLayout);
            rootLayout.Children.Add(ProjectListPopupVis);

            // Names
            var nameScope = Xamarin.Forms.Internals.NameScope.GetNameScope(this) ?? new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, nameScope);
            void RegisterElementName(string name, Element element) {
                nameScope.RegisterName(name, element);
                if (element.StyleId == null) {
                    element.StyleId = name;
                }
            }
            RegisterElementName("UserName", UserName);
            RegisterElementName("Building", Building);
            RegisterElementName("TransportList", TransportList);
            RegisterElementName("Date1", Date1);
            RegisterElementName("NameProject", NameProject);
            RegisterElementName("Purpose", Purpose);
            RegisterElementName("Destination", Destination);
            RegisterElementName("Approver", Approver);
            RegisterElementName("TimeOfDeparture", TimeOfDeparture);
            RegisterElementName("TimeOfReturn", TimeOfReturn);
            RegisterElementName("ProjectListPopupVis", ProjectListPopupVis);
            RegisterElementName("SearchString", SearchString);
            RegisterElementName("ProjectList", ProjectList);

            Content = rootLayout;
        }
    }
}
