/*
 * Builds the home page's staff list template: each cell is a styled card showing either a circular
 * staff photo or a placeholder image, three bound text lines and a calendar icon. Every tappable
 * part gets its own recognizer from CreatePhoneTap. Each recognizer runs one command taken from
 * the page's binding context and passes the tapped staff item as the parameter. The template must
 * come from a HomePage instance, because the tap bindings use the page itself as their source.
 */
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;

namespace SeldaLio.Views
{
    public partial class HomePage : ContentPage
    {
        private DataTemplate CreateStaffTemplate()
        {
            // The factory lambda runs for each cell the list creates, so every cell gets its own
            // views and recognizers. The page, used as the tap binding source, is the only object
            // the cells share.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    Padding = new Thickness(8),
                    RowSpacing = 0
                };
                // Three text rows of 30, 25 and 25 units stack to 80, which the 60-unit photo and
                // the icon span. With the 8-unit padding on each side, the grid is 96 units tall.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25) });
                // The photo column is fixed at 80, the icon column at 50, and the star column
                // takes the rest. For example, if the grid is given 360 units of width, 16 go to
                // padding and the text column gets 344 - 130 = 214.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(80) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });

                var staffPhoto = new CachedImage
                {
                    Margin = new Thickness(5, 0, 0, 0),
                    Aspect = Aspect.AspectFill,
                    HeightRequest = 60,
                    WidthRequest = 60,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Transformations = { new CircleTransformation() }
                };
                Grid.SetColumn(staffPhoto, 0);
                Grid.SetRow(staffPhoto, 0);
                Grid.SetRowSpan(staffPhoto, 3);
                // The real photo and the placeholder sit in the same cell. The item's StaffVis and
                // NoStaffVis must stay opposite, or both images or neither will show.
                staffPhoto.SetBinding(VisualElement.IsVisibleProperty, new Binding("StaffVis"));
                staffPhoto.SetBinding(CachedImage.SourceProperty, new Binding("PhotoURL"));
                staffPhoto.GestureRecognizers.Add(CreatePhoneTap());
                grid.Children.Add(staffPhoto);

                // The placeholder has a fixed file source and no source binding, so it looks the
                // same for every item that lacks a photo.
                var emptyPhoto = new CachedImage
                {
                    Margin = new Thickness(5, 0, 0, 0),
                    Source = ImageSource.FromFile("emptyprofile"),
                    Aspect = Aspect.AspectFill,
                    HeightRequest = 60,
                    WidthRequest = 60,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Transformations = { new CircleTransformation() }
                };
                Grid.SetColumn(emptyPhoto, 0);
                Grid.SetRow(emptyPhoto, 0);
                Grid.SetRowSpan(emptyPhoto, 3);
                emptyPhoto.SetBinding(VisualElement.IsVisibleProperty, new Binding("NoStaffVis"));
                emptyPhoto.GestureRecognizers.Add(CreatePhoneTap());
                grid.Children.Add(emptyPhoto);

                var nameLabel = new Label
                {
                    Margin = new Thickness(0, 2, 0, 0),
                    FontSize = 15,
                    FontAttributes = FontAttributes.Bold,
                    TextColor = Color.Black,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
                // The lbFooter style is applied as a dynamic resource, so the label follows later
                // changes to that resource. The font size, colour and weight set directly on the
                // label take precedence over any setters in the style.
                nameLabel.SetDynamicResource(VisualElement.StyleProperty, "lbFooter");
                Grid.SetRow(nameLabel, 0);
                Grid.SetColumn(nameLabel, 1);
                grid.Children.Add(nameLabel);

                var shortLabel = new Label
                {
                    Margin = new Thickness(0, 5, 0, 0),
                    FontSize = 14,
                    TextColor = Color.Black,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                shortLabel.SetBinding(Label.TextProperty, new Binding("Short"));
                shortLabel.SetDynamicResource(VisualElement.StyleProperty, "lbFooter");
                Grid.SetRow(shortLabel, 1);
                Grid.SetColumn(shortLabel, 1);
                grid.Children.Add(shortLabel);

                var phoneLabel = new Label
                {
                    Margin = new Thickness(0, 5, 0, 0),
                    FontSize = 12,
                    TextColor = Color.Black,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                phoneLabel.SetBinding(Label.TextProperty, new Binding("PhoneNo"));
                phoneLabel.SetDynamicResource(VisualElement.StyleProperty, "lbFooter");
                Grid.SetRow(phoneLabel, 2);
                Grid.SetColumn(phoneLabel, 1);
                grid.Children.Add(phoneLabel);

                // The icon binds nothing from the item. Tapping it runs the same command as
                // tapping the photos.
                var calendarIcon = new CachedImage
                {
                    HeightRequest = 25,
                    WidthRequest = 25,
                    Source = ImageSource.FromFile("CalIcon.png"),
                    Aspect = Aspect.AspectFit,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(calendarIcon, 2);
                Grid.SetRow(calendarIcon, 0);
                Grid.SetRowSpan(calendarIcon, 3);
                calendarIcon.GestureRecognizers.Add(CreatePhoneTap());
                grid.Children.Add(calendarIcon);

                // The stack that wraps the grid also gets a recognizer, so the text area responds
                // to taps even though the labels have none of their own.
                var innerStack = new StackLayout
                {
                    Padding = new Thickness(0)
                };
                innerStack.GestureRecognizers.Add(CreatePhoneTap());
                innerStack.Children.Add(grid);

                var outerStack = new StackLayout
                {
                    Padding = new Thickness(0),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                outerStack.Children.Add(innerStack);

                var card = new PancakeView
                {
                    Margin = new Thickness(0, 12, 0, 0),
                    Content = outerStack
                };
                // The card's look comes from the FrameTotal resource. Only its top margin of 12,
                // which spaces the cards apart, is set here.
                card.SetDynamicResource(VisualElement.StyleProperty, "FrameTotal");

                return new ViewCell { View = card };
            });
        }

        /// <summary>
        /// The command binding uses the page as its source, so the path reaches the page's
        /// BindingContext rather than the cell's item. If that context has no openPhoneCommand, the
        /// command stays null and taps do nothing. The "." parameter binding follows the
        /// recognizer's inherited binding context, which is the cell's item, so the command
        /// receives the tapped staff entry.
        /// </summary>
        private TapGestureRecognizer CreatePhoneTap()
        {
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.openPhoneCommand", source: this));
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            return tap;
        }
    }
}
