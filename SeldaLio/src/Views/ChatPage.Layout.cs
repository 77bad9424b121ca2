/*
 * Builds the chat popup in code: a header with a circular group photo and name, a message ListView
 * whose rows come from CreateMessageCell, and an input row. That row holds a text entry, an attach
 * icon that raises OpenPopUpCommand, and a send button bound to chatSendCommand. A full-page grid,
 * UploadDocsVis, shares the AbsoluteLayout with the chat and holds a dimmed backdrop plus an
 * action sheet whose icons bind to upload commands on the binding context. Because it is added
 * after the chat layout, it draws on top.
 */
using System;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using SeldaLio.ViewModels;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SeldaLio.Views
{
    public partial class ChatPage : PopupPage
    {
        private ChatPage This;
        private CachedImage GroupPhoto;
        private Label GroupName;
        private ListView MessagesList;
        private Entry LiveChatText;
        private Grid UploadDocsVis;

        /// <summary>
        /// Throws InvalidCastException if BindingContext is set to anything other than a
        /// SlackChatsPageViewModel; returns null while no context is set.
        /// </summary>
        public SlackChatsPageViewModel ViewModel => (SlackChatsPageViewModel)BindingContext;
        /// <summary>
        /// Declared async void, so an exception from PopAsync does not reach the caller; it pops
        /// the most recently pushed popup.
        /// </summary>
        public async void Back(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PopAsync();
        }

        /// <summary>
        /// The named fields stay null until this runs. The action sheet's close icon both invokes
        /// its bound command and hides UploadDocsVis directly.
        /// </summary>
        private void InitializeComponent()
        {
            This = this;
            BackgroundColor = Color.White;
            CloseWhenBackgroundIsClicked = false;
            HasSystemPadding = true;

            var rootLayout = new AbsoluteLayout();

            var chatLayout = new StackLayout
            {
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            AbsoluteLayout.SetLayoutBounds(chatLayout, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(chatLayout, AbsoluteLayoutFlags.All);

            var headerLayout = new StackLayout();
            var headerRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 100
            };
            var headerContent = new StackLayout
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Padding = new Thickness(0, 8, 5, 0)
            };
            var headerGrid = new Grid { RowSpacing = 0 };
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.2, GridUnitType.Star) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.8, GridUnitType.Star) });

            GroupPhoto = new CachedImage
            {
                Aspect = Aspect.AspectFill,
                HeightRequest = 45,
                WidthRequest = 45,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0, 0, 10, 0)
            };
            GroupPhoto.Transformations.Add(new CircleTransformation());
            Grid.SetRow(GroupPhoto, 0);
            Grid.SetColumn(GroupPhoto, 0);
            headerGrid.Children.Add(GroupPhoto);

            GroupName = new Label
            {
                TextColor = Color.Black,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontAttributes = FontAttributes.Bold,
                FontSize = 16
            };
            Grid.SetRow(GroupName, 0);
            Grid.SetColumn(GroupName, 1);
            headerGrid.Children.Add(GroupName);

            headerContent.Children.Add(headerGrid);
            headerRow.Children.Add(headerContent);
            headerLayout.Children.Add(headerRow);
            chatLayout.Children.Add(headerLayout);

            MessagesList = new ListView
            {
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                ItemTemplate = new DataTemplate(CreateMessageCell)
            };
            chatLayout.Children.Add(MessagesList);

            var inputGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Padding = new Thickness(12, 0, 7, 25),
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                BackgroundColor = Color.White
            };
            inputGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            inputGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.85, GridUnitType.Star) });
            inputGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.15, GridUnitType.Star) });

            var inputFrame = new Frame
            {
                CornerRadius = 20,
                BackgroundColor = Color.FromRgb(242, 242, 242),
                HasShadow = true,
                Padding = new Thickness(-1)
            };
            Grid.SetRow(inputFrame, 0);
            Grid.SetColumn(inputFrame, 0);

            var entryGrid = new Grid { RowSpacing = 0 };
            entryGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            entryGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.90, GridUnitType.Star) });
            entryGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.10, GridUnitType.Star) });

            LiveChatText = new Entry
            {
                FontSize = 15,
                TextColor = Color.Black,
                Placeholder = " Type your message here",
                Margin = new Thickness(10, 0, 0, 0)
            };
            Grid.SetRow(LiveChatText, 0);
            Grid.SetColumn(LiveChatText, 0);
            entryGrid.Children.Add(LiveChatText);

            var attachImage = new CachedImage
            {
                Source = "attachphotos",
                HeightRequest = 30,
                WidthRequest = 30,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(2, 5, 10, 5)
            };
            var attachTap = new TapGestureRecognizer();
            attachTap.Tapped += OpenPopUpCommand;
            attachImage.GestureRecognizers.Add(attachTap);
            Grid.SetRow(attachImage, 0);
            Grid.SetColumn(attachImage, 1);
            entryGrid.Children.Add(attachImage);

            inputFrame.Content = entryGrid;
            inputGrid.Children.Add(inputFrame);

            var sendLayout = new StackLayout { Padding = new Thickness(3, 0, 0, 0) };
            Grid.SetRow(sendLayout, 0);
            Grid.SetColumn(sendLayout, 1);
            var sendButton = new ImageButton
            {
                Source = "sendicon",
                HeightRequest = 40,
                WidthRequest = 40
            };
            sendButton.SetBinding(ImageButton.CommandProperty, "chatSendCommand");
            sendLayout.Children.Add(sendButton);
            inputGrid.Children.Add(sendLayout);

            chatLayout.Children.Add(inputGrid);
            rootLayout.Children.Add(chatLayout);

            UploadDocsVis = new Grid();
            AbsoluteLayout.SetLayoutBounds(UploadDocsVis, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(UploadDocsVis, AbsoluteLayoutFlags.All);

            var overlay = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Black,
                Opacity = 0.5
            };
            UploadDocsVis.Children.Add(overlay);

            var uploadLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Padding = new Thickness(10, 5, 10, 60)
            };
            uploadLayout.SetBinding(IsVisibleProperty, "UploadDocsVis");

            var uploadScroll = new ScrollView();

            var uploadContainer = new StackLayout();
            uploadContainer.SetBinding(IsVisibleProperty, "UploadDocsVis");

            var uploadFrame = new Frame
            {
                CornerRadius = 20,
                Padding = new Thickness(0),
                BackgroundColor = Color.White
            };
            uploadFrame.SetBinding(IsVisibleProperty, "UploadDocsVis");

            var uploadContent = new StackLayout();

            var titleLayout = new StackLayout();
            var titleGrid = new Grid();
            titleGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60) });

            var titleLabel = new Label
            {
                Margin = new Thickness(30, 0, 0, 0),
                Text = "Choose Action",
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.Black,
                FontSize = 18,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(titleLabel, 0);
            Grid.SetColumn(titleLabel, 0);
            titleGrid.Children.Add(titleLabel);

            var closeImage = new CachedImage
            {
                Margin = new Thickness(5, 0, 10, 0),
                Source = "closeclose",
                HeightRequest = 55,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            var closeTap = new TapGestureRecognizer();
            closeTap.SetBinding(TapGestureRecognizer.CommandProperty, "closeSignUpNewUserPopupVis");
            closeTap.Tapped += (sender, e) => UploadDocsVis.IsVisible = false;
            closeImage.GestureRecognizers.Add(closeTap);
            Grid.SetRow(closeImage, 0);
            Grid.SetColumn(closeImage, 1);
            titleGrid.Children.Add(closeImage);

            titleLayout.Children.Add(titleGrid);
            uploadContent.Children.Add(titleLayout);

            var actionsLayout = new StackLayout { Padding = new Thickness(10, 10, 10, 25) };
            var actionsGrid = new Grid();
            actionsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            actionsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            actionsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            actionsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            actionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            actionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            actionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            AddUploadAction(actionsGrid, "cameraaa", "CameraTappedCommand", 0, 0, "Camera", 1, 0, false);
            AddUploadAction(actionsGrid, "galleryyy", "GalleryTappedCommand", 0, 1, "Gallery", 1, 1, false);
            AddUploadAction(actionsGrid, "pdfff", "PDFRecordTappedCommand", 0, 2, "Upload .pdf Files", 1, 2, true);
            AddUploadAction(actionsGrid, "EX", "ExcelTappedCommand", 3, 0, "Upload Excel Files", 4, 0, true);
            AddUploadAction(actionsGrid, "WD", "WordTappedCommand", 3, 1, "Upload Word Documents", 4, 1, true);

            actionsLayout.Children.Add(actionsGrid);
            uploadContent.Children.Add(actionsLayout);
            uploadFrame.Content = uploadContent;
            uploadContainer.Children.Add(uploadFrame);
            uploadScroll.Content = uploadContainer;
            uploadLayout.Children.Add(uploadScroll);
            UploadDocsVis.Children.Add(uploadLayout);
            rootLayout.Children.Add(UploadDocsVis);

            Content = rootLayout;
        }

        /// <summary>
        /// Rows 0/3 hold icons and rows 1/4 their labels, so action rows must differ from label
        /// rows; actionsGrid defines four rows, so row 4 is auto-added.
        /// </summary>
        private static void AddUploadAction(Grid grid, string icon, string commandPath, int iconRow, int iconColumn, string text, int textRow, int textColumn, bool twoLines)
        {
            // Only the icon carries a tap recognizer, so tapping the label text does nothing.
            var iconImage = new CachedImage
            {
                Source = icon,
                HeightRequest = 60,
                WidthRequest = 60
            };
            var iconTap = new TapGestureRecognizer();
            // The command path resolves against the inherited binding context; if no such property
            // exists, Command stays null and the tap is inert.
            iconTap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            iconImage.GestureRecognizers.Add(iconTap);
            Grid.SetRow(iconImage, iconRow);
            Grid.SetColumn(iconImage, iconColumn);
            grid.Children.Add(iconImage);

            var textLabel = new Label
            {
                Text = text,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.Black,
                FontSize = 14,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            // MaxLines stays at the default for short labels such as "Camera" and "Gallery".
            if (twoLines)
            {
                textLabel.MaxLines = 2;
            }
            Grid.SetRow(textLabel, textRow);
            Grid.SetColumn(textLabel, textColumn);
            grid.Children.Add(textLabel);
        }
    }
}
