/*
 * Builds, in code, the list cell template for a chat page, where each cell stacks six message
 * views: text, photo and document, each in an own-message and another-user variant. Each variant
 * is a three-row grid (user name, content, time) inside a rounded Frame. That frame is wrapped in
 * a padded StackLayout whose visibility is bound to a per-variant property of the item. Side
 * padding puts own messages on the right and others on the left. Document icons take their tap
 * command from the page's binding context and pass the tapped item as the parameter.
 */
using FFImageLoading.Forms;

using SeldaLio.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SeldaLio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SlackChatsPage : ContentPage
    {
        private static readonly Color OwnBubbleColor = Color.FromHex("#DBDBDB");
        private static readonly Color UserNameColor = Color.FromHex("#206102");

        /// <summary>
        /// Every cell the list creates gets all six views. Only the bound visibility flags hide the
        /// ones that do not fit the current item.
        /// </summary>
        private DataTemplate CreateChatItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var messages = new StackLayout { VerticalOptions = LayoutOptions.EndAndExpand };
                // Thickness runs left, top, right, bottom, so 60 on the left and 12 on the right
                // pushes own text bubbles rightward, and the next line mirrors that. Photo and
                // document variants use 190 on one side for a narrower bubble.
                messages.Children.Add(CreateTextMessage(new Thickness(60, 4, 12, 4), "SameUser", true));
                messages.Children.Add(CreateTextMessage(new Thickness(12, 4, 60, 4), "DiffUser", false));
                messages.Children.Add(CreatePhotoMessage(new Thickness(190, 4, 12, 4), "SameUserPhoto", true));
                messages.Children.Add(CreatePhotoMessage(new Thickness(12, 4, 190, 4), "DiffUserPhoto", false));
                messages.Children.Add(CreateDocumentMessage(new Thickness(190, 4, 12, 4), "SameUserDoc", true));
                messages.Children.Add(CreateDocumentMessage(new Thickness(12, 4, 190, 4), "DiffUserDoc", false));

                var root = new StackLayout { VerticalOptions = LayoutOptions.EndAndExpand };
                root.Children.Add(messages);

                return new ViewCell { View = root };
            });
        }

        private View CreateTextMessage(Thickness padding, string visibilityPath, bool ownMessage)
        {
            // The Auto content row grows with the message text, unlike the fixed 200 and 150 rows
            // used for photos and documents.
            var grid = CreateMessageGrid(GridLength.Auto);
            grid.Children.Add(CreateUserNameLabel());

            var message = new Label
            {
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                FontSize = 14
            };
            message.SetBinding(Label.TextProperty, "Messages");
            Grid.SetRow(message, 1);
            grid.Children.Add(message);

            grid.Children.Add(CreateTimeLabel());

            // Only text bubbles get a background fill; the photo and document builders set
            // BorderColor instead.
            var frame = new Frame
            {
                Padding = new Thickness(8),
                CornerRadius = 15,
                BackgroundColor = ownMessage ? OwnBubbleColor : Color.SkyBlue,
                Content = grid
            };

            return WrapMessage(frame, padding, visibilityPath);
        }

        private View CreatePhotoMessage(Thickness padding, string visibilityPath, bool ownMessage)
        {
            var grid = CreateMessageGrid(new GridLength(200));
            grid.Children.Add(CreateUserNameLabel());

            var photo = new CachedImage { HeightRequest = 210, WidthRequest = 150 };
            // The image source comes from the item's PhotoUrl property.
            photo.SetBinding(CachedImage.SourceProperty, "PhotoUrl");
            Grid.SetRow(photo, 1);
            grid.Children.Add(photo);

            grid.Children.Add(CreateTimeLabel());

            var frame = new Frame
            {
                Padding = new Thickness(8),
                CornerRadius = 15,
                BorderColor = ownMessage ? OwnBubbleColor : Color.SkyBlue,
                Content = grid
            };

            return WrapMessage(frame, padding, visibilityPath);
        }

        private View CreateDocumentMessage(Thickness padding, string visibilityPath, bool ownMessage)
        {
            var grid = CreateMessageGrid(new GridLength(150));
            grid.Children.Add(CreateUserNameLabel());
            // All four icons share row 1 and sit on top of one another, so the item's pdfvis,
            // wordvis, excelvis and pptvis flags decide which one shows. The Word icon file name
            // differs between own and other messages.
            grid.Children.Add(CreateDocumentIcon("pdfsample", "pdfvis", "BindingContext.OpenPDfCommand"));
            grid.Children.Add(CreateDocumentIcon(ownMessage ? "word" : "WD", "wordvis", "BindingContext.OpenDOCCommand"));
            grid.Children.Add(CreateDocumentIcon("excel", "excelvis", "BindingContext.OpenExcelCommand"));
            grid.Children.Add(CreateDocumentIcon("sampleppt", "pptvis", "BindingContext.OpenPptCommand"));
            grid.Children.Add(CreateTimeLabel());

            var frame = new Frame
            {
                Padding = new Thickness(8),
                CornerRadius = 15,
                BorderColor = ownMessage ? OwnBubbleColor : Color.SkyBlue,
                Content = grid
            };

            return WrapMessage(frame, padding, visibilityPath);
        }

        private CachedImage CreateDocumentIcon(string file, string visibilityPath, string commandPath)
        {
            var icon = new CachedImage
            {
                Source = ImageSource.FromFile(file),
                HeightRequest = 100,
                WidthRequest = 100
            };
            icon.SetBinding(VisualElement.IsVisibleProperty, visibilityPath);
            Grid.SetRow(icon, 1);

            var tap = new TapGestureRecognizer();
            // Because of source: this, the path BindingContext.X resolves against the page's own
            // binding context rather than the cell's item. The parameter binding "." has no
            // source, so it yields the cell's item, and the command receives the tapped message.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: this));
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            icon.GestureRecognizers.Add(tap);

            return icon;
        }

        private static Grid CreateMessageGrid(GridLength contentRowHeight)
        {
            // Row 0 holds the user name, row 1 the content and row 2 the time. The helpers below
            // place their labels by these indexes.
            return new Grid
            {
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = contentRowHeight },
                    new RowDefinition { Height = GridLength.Auto }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
        }

        private static Label CreateUserNameLabel()
        {
            var label = new Label
            {
                TextColor = UserNameColor,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontSize = 12
            };
            label.SetBinding(Label.TextProperty, "UserName");
            Grid.SetRow(label, 0);
            return label;
        }

        private static Label CreateTimeLabel()
        {
            var label = new Label
            {
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                FontSize = 12
            };
            // The hh part gives a 12-hour clock and tt adds the AM/PM marker, so 14:05 shows as
            // 02:05 PM.
            label.SetBinding(Label.TextProperty, new Binding("Time", stringFormat: "{0:hh:mm tt}"));
            Grid.SetRow(label, 2);
            return label;
        }

        private static View WrapMessage(Frame frame, Thickness padding, string visibilityPath)
        {
            // Visibility is bound on this container rather than the frame, so a hidden variant and
            // its padding are skipped by the cell's stack layout.
            var container = new StackLayout { Padding = padding };
            container.SetBinding(VisualElement.IsVisibleProperty, visibilityPath);
            container.Children.Add(frame);
            return container;
        }
    }
}
