/*
 * Builds the data template that draws each announcement as a styled card, with a banner image on
 * top, a date laid over it, and the name and reason below. Every visual binds by property name to
 * the item it is shown for. Fonts are looked up by resource key through GetFontResource, which the
 * template calls once per label.
 */
using FFImageLoading.Forms;
using Prism.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SeldaLio.Views
{
	public partial class HomePage : ContentPage
    {
		private DataTemplate CreateAnnouncementTemplate()
		{
			// The factory runs for each item the template realizes, so every item gets its own
			// card and bindings resolve against that item.
			return new DataTemplate(() =>
			{
				var card = new Xamarin.Forms.PancakeView.PancakeView
				{
					Margin = new Thickness(20, 5, 20, 5)
				};
				// Applied as a dynamic resource, so the card restyles if "FrameTotal" is replaced
				// later.
				card.SetDynamicResource(VisualElement.StyleProperty, "FrameTotal");

				// Row 0 is a fixed 130-unit banner, rows 1 and 2 size to their content, and row 3
				// leaves a 10-unit gap at the bottom.
				var grid = new Grid
				{
					Padding = new Thickness(0),
					RowDefinitions =
					{
						new RowDefinition { Height = new GridLength(130) },
						new RowDefinition { Height = GridLength.Auto },
						new RowDefinition { Height = GridLength.Auto },
						new RowDefinition { Height = new GridLength(10) }
					},
					ColumnDefinitions =
					{
						new ColumnDefinition { Width = GridLength.Star },
						new ColumnDefinition { Width = GridLength.Auto }
					}
				};

				var image = new CachedImage
				{
					Aspect = Aspect.AspectFill,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.FillAndExpand
				};
				image.SetBinding(CachedImage.SourceProperty, "Attachment");
				// With no row set the image stays in row 0, and spanning both columns fills the
				// card's width.
				Grid.SetColumnSpan(image, 2);
				grid.Children.Add(image);

				var dateStack = new StackLayout
				{
					Margin = new Thickness(10, 25, 0, 0),
					HorizontalOptions = LayoutOptions.StartAndExpand,
					Spacing = 0
				};
				// Sharing row 0 with the image and being added after it, the date is drawn on top
				// of the picture, which is why its text is white.
				Grid.SetRow(dateStack, 0);
				var dateLabel = new Label
				{
					FontFamily = GetFontResource("FontGilroyMedium"),
					FontSize = 20,
					TextColor = Color.White
				};
				dateLabel.SetBinding(Label.TextProperty, "ANNDateTime");
				dateStack.Children.Add(dateLabel);
				grid.Children.Add(dateStack);

				var textStack = new StackLayout
				{
					Margin = new Thickness(10, 5, 0, 10),
					HorizontalOptions = LayoutOptions.FillAndExpand,
					Spacing = 0
				};
				Grid.SetRow(textStack, 1);
				var nameLabel = new Label
				{
					FontFamily = GetFontResource("FontGilroyBold"),
					TextColor = Color.Black,
					FontSize = 14
				};
				nameLabel.SetBinding(Label.TextProperty, "Name");
				textStack.Children.Add(nameLabel);
				// Long reasons stop at three lines, ending with an ellipsis.
				var reasonLabel = new Label
				{
					FontFamily = GetFontResource("FontGilroyMedium"),
					MaxLines = 3,
					FontSize = 13,
					LineBreakMode = LineBreakMode.TailTruncation
				};
				reasonLabel.SetBinding(Label.TextProperty, "Reason");
				textStack.Children.Add(reasonLabel);
				grid.Children.Add(textStack);

				var bottomStack = new StackLayout
				{
					Margin = new Thickness(10, 5, 0, 10),
					HorizontalOptions = LayoutOptions.FillAndExpand,
					Spacing = 0
				};
				Grid.SetRow(bottomStack, 2);
				grid.Children.Add(bottomStack);

				card.Content = grid;
				return card;
			});
		}

		private string GetFontResource(string key)
		{
			object value;
			if (Resources != null && Resources.TryGetValue(key, out value))
				return (OnPlatform<string>)value;
			// Page resources win over application resources. Throws if the key is in neither, and
			// the cast throws if the value is not a platform-dependent string.
			return (OnPlatform<string>)Application.Current.Resources[key];
		}
	}


}
