/*
 * Builds the whole chat page in code: a black title bar bound to the group photo and name, a
 * message list above a text entry and send button, and an attachment sheet layered over the chat.
 * InitializeComponent runs once from the constructor. It registers the page in its name scope,
 * turns on Prism view-model autowiring, then calls the Create methods that build each part. Every
 * binding, tap command and visibility flag is a path resolved against the autowired view model, so
 * the page holds no chat state of its own. The message rows come from a DataTemplate whose loader
 * calls back into the page.
 */
using System;

using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using SeldaLio.Controls;
using Prism.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace SeldaLio.Views
{
    public partial class SlackChatsPage : ContentPage
    {
        /// <summary>
        /// Set to the page itself during InitializeComponent, matching the name "This" registered
        /// in the name scope.
        /// </summary>
        private SlackChatsPage This;

        public SlackChatsPage()
        {
            // Must stay the constructor's only call, because the page has no content, title view
            // or view model until it runs.
            InitializeComponent();
        }

        /// <summary>
        /// Builds a message row from the page's item template, CreateChatItemTemplate.
        /// </summary>
        private sealed class MessageTemplateLoader
        {
            internal object[] parentValues;
            internal SlackChatsPage root;

            /// <summary>
            /// Runs each time the list needs a new row. It takes a fresh template from the page and
            /// builds its content, so rows never share view instances.
            /// </summary>
            internal object LoadDataTemplate() => root.CreateChatItemTemplate().CreateContent();
        }

        private void InitializeComponent()
        {
            var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("This", this);
            if (StyleId == null)
            {
                StyleId = "This";
            }
            This = this;

            ViewModelLocator.SetAutowireViewModel(this, true);
            BackgroundImageSource = "whatsapp";

            NavigationPage.SetTitleView(this, CreateTitleView());

            var rootLayout = new AbsoluteLayout();
            rootLayout.Children.Add(CreateChatLayout(rootLayout));
            rootLayout.Children.Add(CreateAttachmentOverlay());

            Content = rootLayout;
        }

        private View CreateTitleView()
        {
            // Star columns split the width in the ratio 0.2 : 0.8, so a 300-unit-wide title gets a
            // 60-unit photo column and a 240-unit name column.
            var titleGrid = new Grid { RowSpacing = 0 };
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.2, GridUnitType.Star) });
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.8, GridUnitType.Star) });

            var groupPhoto = new CachedImage
            {
                Aspect = Aspect.AspectFill,
                HeightRequest = 45,
                WidthRequest = 45,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0, 0, 10, 0)
            };
            Grid.SetRow(groupPhoto, 0);
            Grid.SetColumn(groupPhoto, 0);
            // The image resolves "PhotoUrl" against the page's binding context.
            // CircleTransformation then crops the loaded image into a circle.
            groupPhoto.SetBinding(CachedImage.SourceProperty, "PhotoUrl");
            groupPhoto.Transformations.Add(new CircleTransformation());
            titleGrid.Children.Add(groupPhoto);

            var groupNameLabel = new Label
            {
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                FontAttributes = FontAttributes.Bold,
                FontSize = 16
            };
            Grid.SetRow(groupNameLabel, 0);
            Grid.SetColumn(groupNameLabel, 1);
            groupNameLabel.SetBinding(Label.TextProperty, "GroupName");
            titleGrid.Children.Add(groupNameLabel);

            var titleContent = new StackLayout
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Padding = new Thickness(0, 8, 5, 0)
            };
            titleContent.Children.Add(titleGrid);

            var titleBar = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 60,
                BackgroundColor = Color.Black
            };
            titleBar.Children.Add(titleContent);

            // The black bar is wrapped in one more plain StackLayout, and that wrapper is what
            // becomes the navigation title view.
            var titleView = new StackLayout();
            titleView.Children.Add(titleBar);
            return titleView;
        }

        private View CreateChatLayout(AbsoluteLayout rootLayout)
        {
            var chatLayout = new StackLayout
            {
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // Proportional bounds (0,0,1,1) with all flags set make the chat layout exactly fill
            // the AbsoluteLayout at any size.
            AbsoluteLayout.SetLayoutBounds(chatLayout, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(chatLayout, AbsoluteLayoutFlags.All);

            var messagesList = new ListView
            {
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None
            };
            messagesList.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "MessagesList");

            var messageTemplate = new DataTemplate();
            var templateLoader = new MessageTemplateLoader();
            // The loader keeps the page in root, which LoadDataTemplate uses to build every row.
            templateLoader.parentValues = new object[] { messageTemplate, messagesList, chatLayout, rootLayout, this };
            templateLoader.root = this;
            ((IDataTemplate)messageTemplate).LoadTemplate = templateLoader.LoadDataTemplate;
            messagesList.ItemTemplate = messageTemplate;
            chatLayout.Children.Add(messagesList);

            var inputGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Padding = new Thickness(12, 5, 7, 5),
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                BackgroundColor = Color.FromRgb(242, 242, 242)
            };
            inputGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // Splits the bar 0.85 : 0.15 between the entry frame and the send button; on 400 units
            // that is 340 and 60 before padding.
            inputGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.85, GridUnitType.Star) });
            inputGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.15, GridUnitType.Star) });

            var entryFrame = new Frame
            {
                CornerRadius = 10,
                BackgroundColor = Color.White,
                HasShadow = true,
                Padding = new Thickness(-1)
            };
            Grid.SetRow(entryFrame, 0);
            Grid.SetColumn(entryFrame, 0);

            var entryGrid = new Grid { RowSpacing = 0 };
            entryGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // Inside the frame, the text entry takes 90% of the width and the attach icon the
            // remaining 10%.
            entryGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.90, GridUnitType.Star) });
            entryGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.10, GridUnitType.Star) });

            var messageEntry = new CustomEntry
            {
                FontSize = 15,
                TextColor = Color.Black,
                Placeholder = "Type your message here",
                Margin = new Thickness(10, 0, 0, 0)
            };
            Grid.SetRow(messageEntry, 0);
            Grid.SetColumn(messageEntry, 0);
            // Two-way by Entry's default, so "LiveChatText" on the view model always holds the
            // text being typed.
            messageEntry.SetBinding(Entry.TextProperty, "LiveChatText");
            entryGrid.Children.Add(messageEntry);

            var attachImage = new CachedImage
            {
                Source = "attachphotos",
                HeightRequest = 30,
                WidthRequest = 30,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(2, 5, 10, 5)
            };
            Grid.SetRow(attachImage, 0);
            Grid.SetColumn(attachImage, 1);
            // Tapping the paperclip runs the view model's "OpenPopUpCommand"; the overlay appears
            // only if that command changes "UploadDocsVis".
            AddTapCommand(attachImage, "OpenPopUpCommand");
            entryGrid.Children.Add(attachImage);

            entryFrame.Content = entryGrid;
            inputGrid.Children.Add(entryFrame);

            var sendLayout = new StackLayout { Padding = new Thickness(3, 0, 0, 0) };
            Grid.SetRow(sendLayout, 0);
            Grid.SetColumn(sendLayout, 1);

            var sendButton = new ImageButton
            {
                Source = "sendicon",
                HeightRequest = 40,
                WidthRequest = 40
            };
            // "chatSendCommand" is bound as written, lowercase first letter included, and must
            // match the view model member name exactly.
            sendButton.SetBinding(ImageButton.CommandProperty, "chatSendCommand");
            sendLayout.Children.Add(sendButton);
            inputGrid.Children.Add(sendLayout);

            chatLayout.Children.Add(inputGrid);
            return chatLayout;
        }

        private View CreateAttachmentOverlay()
        {
            var overlayGrid = new Grid();
            // The whole overlay, dim layer and sheet together, is shown or hidden by this one flag
            // on the view model.
            overlayGrid.SetBinding(IsVisibleProperty, "UploadDocsVis");
            AbsoluteLayout.SetLayoutBounds(overlayGrid, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(overlayGrid, AbsoluteLayoutFlags.All);

            // From (0,0) to (1,0) runs the gradient left to right. The first stop sits at 0.1, so
            // the leftmost tenth is solid teal before blending toward pink at the right edge.
            var background = new LinearGradientBrush
            {
                StartPoint = new Point(0, 0),
                EndPoint = new Point(1, 0)
            };
            background.GradientStops.Add(new GradientStop(Color.FromRgb(72, 177, 191), 0.1f));
            background.GradientStops.Add(new GradientStop(Color.FromRgb(255, 221, 225), 1f));
            overlayGrid.Background = background;

            // A half-opaque black layer fills the same grid cell over the gradient, darkening it
            // behind the sheet.
            var dimLayer = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Black,
                Opacity = 0.5
            };
            overlayGrid.Children.Add(dimLayer);

            var sheetLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Padding = new Thickness(10, 5, 10, 60)
            };
            // The sheet, its content and its frame are bound to the same "UploadDocsVis" flag as
            // the overlay, so they all show and hide together.
            sheetLayout.SetBinding(IsVisibleProperty, "UploadDocsVis");

            var sheetScroll = new ScrollView();

            var sheetContent = new StackLayout();
            sheetContent.SetBinding(IsVisibleProperty, "UploadDocsVis");

            var sheetFrame = new Frame
            {
                CornerRadius = 20,
                Padding = new Thickness(0),
                BackgroundColor = Color.White
            };
            sheetFrame.SetBinding(IsVisibleProperty, "UploadDocsVis");

            var sheetStack = new StackLayout();

            var headerLayout = new StackLayout();
            var headerGrid = new Grid();
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            // The header row is a fixed 30 high; the title takes all remaining width and the close
            // icon a fixed 60.
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60) });

            var headerLabel = new Label
            {
                Margin = new Thickness(30, 0, 0, 0),
                Text = "Select Attachment",
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.Black,
                FontSize = 18,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(headerLabel, 0);
            Grid.SetColumn(headerLabel, 0);
            headerGrid.Children.Add(headerLabel);

            var closeImage = new CachedImage
            {
                Margin = new Thickness(5, 0, 10, 0),
                Source = "closeclose",
                HeightRequest = 55,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(closeImage, 0);
            Grid.SetColumn(closeImage, 1);
            // The close icon is bound to the view-model member named "closeSignUpNewUserPopupVis".
            AddTapCommand(closeImage, "closeSignUpNewUserPopupVis");
            headerGrid.Children.Add(closeImage);

            headerLayout.Children.Add(headerGrid);
            sheetStack.Children.Add(headerLayout);

            var optionsLayout = new StackLayout { Padding = new Thickness(10, 10, 10, 25) };
            var optionsGrid = new Grid { Padding = new Thickness(20) };
            optionsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            optionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            optionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            optionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            // The five options fill the three-column grid by row and column: Camera, Gallery and
            // PDF in row 0, then Excel and Word in row 1, which leaves row 1 column 2 empty.
            optionsGrid.Children.Add(CreateAttachmentOption("icon1", "Camera", "CameraTappedCommand", 0, 0));
            optionsGrid.Children.Add(CreateAttachmentOption("icon2", "Gallery", "GalleryTappedCommand", 0, 1));
            optionsGrid.Children.Add(CreateAttachmentOption("pdfsample", "PDF", "PDFRecordTappedCommand", 0, 2));
            optionsGrid.Children.Add(CreateAttachmentOption("excel", "Excel", "ExcelTappedCommand", 1, 0));
            optionsGrid.Children.Add(CreateAttachmentOption("word", "Word", "WordTappedCommand", 1, 1));

            optionsLayout.Children.Add(optionsGrid);
            sheetStack.Children.Add(optionsLayout);

            sheetFrame.Content = sheetStack;
            sheetContent.Children.Add(sheetFrame);
            sheetScroll.Content = sheetContent;
            sheetLayout.Children.Add(sheetScroll);
            overlayGrid.Children.Add(sheetLayout);

            return overlayGrid;
        }

        /// <summary>
        /// Returns one framed tile with an icon above a label. Its grid position is already set
        /// from row and column, so the caller only has to add it.
        /// </summary>
        private View CreateAttachmentOption(string icon, string text, string commandPath, int row, int column)
        {
            var optionFrame = new Frame
            {
                Padding = new Thickness(10),
                CornerRadius = 10,
                BorderColor = Color.LightGray
            };
            Grid.SetRow(optionFrame, row);
            Grid.SetColumn(optionFrame, column);

            var optionGrid = new Grid();
            optionGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            optionGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            optionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var optionImage = new CachedImage
            {
                Source = icon,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Aspect = Aspect.AspectFit,
                HeightRequest = 50,
                WidthRequest = 50,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(optionImage, 0);
            Grid.SetColumn(optionImage, 0);
            // The icon and the label each get their own recognizer for the same command, so a tap
            // on either runs it; a tap on the frame padding runs nothing.
            AddTapCommand(optionImage, commandPath);
            optionGrid.Children.Add(optionImage);

            var optionLabel = new Label
            {
                Text = text,
                TextColor = Color.Black,
                FontSize = 16,
                FontFamily = (OnPlatform<string>)Application.Current.Resources["FontAvenir"],
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(optionLabel, 1);
            Grid.SetColumn(optionLabel, 0);
            AddTapCommand(optionLabel, commandPath);
            optionGrid.Children.Add(optionLabel);

            optionFrame.Content = optionGrid;
            return optionFrame;
        }

        /// <summary>
        /// The command path is bound on the recognizer, not the view, and is resolved against the
        /// binding context it inherits from the view it is added to.
        /// </summary>
        private static void AddTapCommand(View view, string commandPath)
        {
            var tapGesture = new TapGestureRecognizer();
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            view.GestureRecognizers.Add(tapGesture);
        }
    }
}
