/*
 * Builds, in code, the chat list's message cell. CreateMessageCell stacks six bubble variants:
 * text, photo and document, each once per side. Every bubble starts from CreateBubbleGrid's name
 * row, fills the middle row, gets a time row from AddTimeLabel, and is handed to WrapInBubble,
 * which frames it and binds its visibility to a flag on the message. Most bindings resolve against
 * the cell's binding context, the message item; only the document icons' commands are taken from
 * the page's own binding context.
 */
using FFImageLoading.Forms;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SeldaLio.Views
{
    public partial class ChatPage : PopupPage
    {
        /// <summary>
        /// Gray marks the user's own messages and sky-blue marks others'; green is used only for
        /// the sender name label.
        /// </summary>
        private static readonly Color BubbleGray = Color.FromHex("#DBDBDB");
        private static readonly Color NameGreen = Color.FromHex("#206102");

        /// <summary>
        /// Each call builds a new tree of views, so no view is shared between cells; only the
        /// static colors are.
        /// </summary>
        private ViewCell CreateMessageCell()
        {
            var messages = new StackLayout { VerticalOptions = LayoutOptions.EndAndExpand };
            // Each bubble type is added twice: the wide left margin (60 or 190) pushes a gray
            // bubble of one's own to the right side, the wide right margin pushes a sky-blue one of
            // others to the left. The message's flags leave only its own side and type showing.
            messages.Children.Add(CreateTextBubble(new Thickness(60, 4, 12, 4), BubbleGray, "SameUser"));
            messages.Children.Add(CreateTextBubble(new Thickness(12, 4, 60, 4), Color.SkyBlue, "DiffUser"));
            // Photo and document bubbles reserve 190 units on the far side instead of 60, so they
            // come out narrower than text bubbles.
            messages.Children.Add(CreatePhotoBubble(new Thickness(190, 4, 12, 4), BubbleGray, "SameUserPhoto"));
            messages.Children.Add(CreatePhotoBubble(new Thickness(12, 4, 190, 4), Color.SkyBlue, "DiffUserPhoto"));
            messages.Children.Add(CreateDocumentBubble(new Thickness(190, 4, 12, 4), BubbleGray, "SameUserDoc"));
            messages.Children.Add(CreateDocumentBubble(new Thickness(12, 4, 190, 4), Color.SkyBlue, "DiffUserDoc"));

            var root = new StackLayout { VerticalOptions = LayoutOptions.EndAndExpand };
            root.Children.Add(messages);
            return new ViewCell { View = root };
        }

        /// <summary>
        /// Only text bubbles pass true to WrapInBubble, so their color fills the frame. The Auto
        /// middle row lets the height grow with the message text.
        /// </summary>
        private static StackLayout CreateTextBubble(Thickness padding, Color background, string visibilityPath)
        {
            var grid = CreateBubbleGrid(GridLength.Auto);
            var message = new Label
            {
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                FontSize = 14
            };
            message.SetBinding(Label.TextProperty, "Messages");
            grid.Children.Add(message, 0, 1);
            AddTimeLabel(grid);
            return WrapInBubble(grid, padding, background, true, visibilityPath);
        }

        private static StackLayout CreatePhotoBubble(Thickness padding, Color border, string visibilityPath)
        {
            // A fixed 200-unit middle row holds the photo, and the frame is outlined in the color
            // rather than filled.
            var grid = CreateBubbleGrid(new GridLength(200));
            var photo = new CachedImage { HeightRequest = 210, WidthRequest = 150 };
            photo.SetBinding(CachedImage.SourceProperty, "PhotoUrl");
            grid.Children.Add(photo, 0, 1);
            AddTimeLabel(grid);
            return WrapInBubble(grid, padding, border, false, visibilityPath);
        }

        /// <summary>
        /// Unlike the other builders this one is an instance method, because CreateDocumentIcon
        /// binds to the page itself.
        /// </summary>
        private StackLayout CreateDocumentBubble(Thickness padding, Color border, string visibilityPath)
        {
            var grid = CreateBubbleGrid(new GridLength(150));
            // All four icons sit in the same cell (0,1). Each icon's visibility follows its own
            // flag, so the item's flags choose the one that shows; if two flags are true, the
            // icons overlap.
            grid.Children.Add(CreateDocumentIcon("pdfsample", "pdfvis", "OpenPDfCommand"), 0, 1);
            grid.Children.Add(CreateDocumentIcon("images", "wordvis", "OpenDOCCommand"), 0, 1);
            grid.Children.Add(CreateDocumentIcon("sampleexcel", "excelvis", "OpenExcelCommand"), 0, 1);
            grid.Children.Add(CreateDocumentIcon("sampleppt", "pptvis", "OpenPptCommand"), 0, 1);
            AddTimeLabel(grid);
            return WrapInBubble(grid, padding, border, false, visibilityPath);
        }

        private CachedImage CreateDocumentIcon(string source, string visibilityPath, string commandName)
        {
            var icon = new CachedImage { Source = source, HeightRequest = 150, WidthRequest = 100 };
            icon.SetBinding(VisualElement.IsVisibleProperty, visibilityPath);

            var tap = new TapGestureRecognizer();
            // With the page as source and path "BindingContext.X", the command is read from the
            // page's view model. The "." parameter then passes the message item itself to that
            // command.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext." + commandName, source: this));
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            icon.GestureRecognizers.Add(tap);
            return icon;
        }

        private static Grid CreateBubbleGrid(GridLength middleRow)
        {
            // Row 0 holds the name, row 1 the content and row 2 the time, all in a single
            // star-width column.
            var grid = new Grid { RowSpacing = 0 };
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = middleRow });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            var name = new Label
            {
                TextColor = NameGreen,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontSize = 12
            };
            name.SetBinding(Label.TextProperty, "UserName");
            grid.Children.Add(name, 0, 0);
            return grid;
        }

        private static void AddTimeLabel(Grid grid)
        {
            var time = new Label
            {
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                FontSize = 12
            };
            // The "hh:mm tt" format gives 12-hour time, so 14:05 shows as 02:05 with the culture's
            // PM designator.
            time.SetBinding(Label.TextProperty, new Binding("Time", stringFormat: "{0:hh:mm tt}"));
            grid.Children.Add(time, 0, 2);
        }

        private static StackLayout WrapInBubble(Grid content, Thickness padding, Color color, bool filled, string visibilityPath)
        {
            // A filled bubble gets the color as its background. Otherwise only the border takes
            // the color, and the background keeps the Frame default.
            var frame = new Frame { Padding = 8, CornerRadius = 15, Content = content };
            if (filled)
                frame.BackgroundColor = color;
            else
                frame.BorderColor = color;

            var container = new StackLayout { Padding = padding };
            // Visibility is bound on the padded container rather than the frame, so a hidden
            // variant also drops its margin from the stack.
            container.SetBinding(VisualElement.IsVisibleProperty, visibilityPath);
            container.Children.Add(frame);
            return container;
        }
    }
}
