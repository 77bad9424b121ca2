/*
 * Supplies the item template for the project list. Each cell shows the item's bound ProjectName
 * above a thin gray rule. The cell font is looked up through a search that tries the page's
 * resources first and then the application's.
 */
#pragma warning disable 1591

namespace SeldaLio.Views {
	
	
	public partial class UploadTimeSheetsPage : global::Rg.Plugins.Popup.Pages.PopupPage {
		
		/// <summary>
		/// Called once per cell by the ListView's DataTemplate, so each row gets fresh views. Row 0
		/// sizes to the name and row 1 is fixed at one unit for the rule.
		/// </summary>
		private global::Xamarin.Forms.ViewCell CreateProjectCell() {
			var projectGrid = new global::Xamarin.Forms.Grid {
				Padding = new global::Xamarin.Forms.Thickness(5),
				RowSpacing = 0
			};
			projectGrid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition { Height = global::Xamarin.Forms.GridLength.Auto });
			projectGrid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition { Height = new global::Xamarin.Forms.GridLength(1) });
			projectGrid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition { Width = global::Xamarin.Forms.GridLength.Auto });

			var projectNameLabel = new global::Xamarin.Forms.Label {
				Margin = new global::Xamarin.Forms.Thickness(10, 5, 0, 0)
			};
			// Becomes null when the key is found nowhere, or when the found value is not a string.
			projectNameLabel.FontFamily = FindStaticResource("FontAvenir") as string;
			// Resolves against each list item as its binding context, so bound items need a
			// ProjectName property.
			projectNameLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding("ProjectName"));
			projectNameLabel.FontSize = 16;
			global::Xamarin.Forms.Grid.SetRow(projectNameLabel, 0);
			global::Xamarin.Forms.Grid.SetColumn(projectNameLabel, 0);
			projectNameLabel.VerticalOptions = global::Xamarin.Forms.LayoutOptions.CenterAndExpand;
			projectNameLabel.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand;
			projectGrid.Children.Add(projectNameLabel);

			var separator = new global::Xamarin.Forms.BoxView {
				Margin = new global::Xamarin.Forms.Thickness(0, 5, 0, 5),
				BackgroundColor = global::Xamarin.Forms.Color.Gray,
				HeightRequest = 1,
				VerticalOptions = global::Xamarin.Forms.LayoutOptions.End
			};
			global::Xamarin.Forms.Grid.SetRow(separator, 1);
			global::Xamarin.Forms.Grid.SetColumn(separator, 0);
			projectGrid.Children.Add(separator);

			var container = new global::Xamarin.Forms.StackLayout {
				Padding = new global::Xamarin.Forms.Thickness(10, 0, 10, 5)
			};
			container.Children.Add(projectGrid);

			return new global::Xamarin.Forms.ViewCell { View = container };
		}
		
		/// <summary>
		/// Searches the page's Resources before Application.Current's, so a page-level key hides an
		/// application-level one of the same name. Returns null when neither holds the key or when
		/// there is no current application.
		/// </summary>
		private object FindStaticResource(string key) {
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return value;
			var application = global::Xamarin.Forms.Application.Current;
			if (application?.Resources != null && application.Resources.TryGetValue(key, out value))
				return value;
			return null;
		}
	}
}
