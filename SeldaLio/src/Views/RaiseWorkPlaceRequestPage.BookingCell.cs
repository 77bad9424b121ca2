using Xamarin.Forms;
using Rg.Plugins.Popup.Pages;

namespace SeldaLio.Views
{
    public partial class RaiseWorkPlaceRequestPage : PopupPage
    {
        /// <summary>
        /// Builds one list row: a blue bullet followed by the booking details, centred in a
        /// single-cell grid.
        /// </summary>
        private ViewCell LoadBookingTemplate()
        {
            var grid = new Grid
            {
                Padding = new Thickness(8),
                RowSpacing = 2,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            // Looked up once and shared by both spans.
            var fontFamily = FindFont("FontGilroyMedium");

            var bullet = new Span
            {
                Text = "⦿ ",
                TextColor = Color.DeepSkyBlue,
                FontFamily = fontFamily,
                FontSize = 18
            };

            var details = new Span
            {
                FontFamily = fontFamily,
                TextColor = Color.White,
                FontSize = 14
            };
            // Binds to each row's Details property, so the template works for any item type
            // exposing it.
            details.SetBinding(Span.TextProperty, "Details");

            var formatted = new FormattedString();
            formatted.Spans.Add(bullet);
            formatted.Spans.Add(details);

            var label = new Label
            {
                FontSize = 14,
                HorizontalTextAlignment = TextAlignment.Center,
                FormattedText = formatted
            };
            Grid.SetRow(label, 0);
            Grid.SetColumn(label, 0);

            grid.Children.Add(label);

            return new ViewCell { View = grid };
        }

        private string FindFont(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return (string)value;
            // Falls back to application-wide resources when the page has none or lacks the key;
            // the indexer throws if the key is missing there too, and the cast fails if the value
            // is neither a string nor an OnPlatform of string (as the theme's fonts are).
            var font = Application.Current.Resources[key];
            return font is OnPlatform<string> onPlatform ? onPlatform : (string)font;
        }
    }
}
