namespace SeldaLio.Views
{
	public partial class UploadTimeSheetsPage : global::Rg.Plugins.Popup.Pages.PopupPage
	{
		private sealed partial class CartItemTemplate {
			internal UploadTimeSheetsPage root;
			/// <summary>
			/// Builds one list cell per timesheet entry: a padded card holding a one-row grid of
			/// project, task, hours and a remove button. Each call returns a fresh cell, so no view
			/// is shared between rows.
			/// </summary>
			internal object LoadDataTemplate() {
                var viewCell = new global::Xamarin.Forms.ViewCell();
                var stackLayout = new global::Xamarin.Forms.StackLayout();
                var frame = new global::Xamarin.Forms.Frame();
                var tapGestureRecognizer = new global::Xamarin.Forms.TapGestureRecognizer();
                var grid = new global::Xamarin.Forms.Grid();
                var label = new global::Xamarin.Forms.Label();
                var label_1 = new global::Xamarin.Forms.Label();
                var label_2 = new global::Xamarin.Forms.Label();
                var button = new global::Xamarin.Forms.Button();

                stackLayout.Padding = new global::Xamarin.Forms.Thickness(5);
                frame.Padding = new global::Xamarin.Forms.Thickness(5);
                frame.HasShadow = true;
                frame.BorderColor = global::Xamarin.Forms.Color.FromRgb(130, 180, 49);
                frame.BackgroundColor = global::Xamarin.Forms.Color.White;
                frame.WidthRequest = 250d;

                // The command is read from the page's BindingContext through the element named
                // "This", not from the row item, so the row's own context does not hide the page
                // command. If no element has that name, the binding source is null and tapping the
                // card does nothing.
                tapGestureRecognizer.SetBinding(global::Xamarin.Forms.TapGestureRecognizer.CommandProperty, new global::Xamarin.Forms.Binding("BindingContext.OnCancelCartItemTappedCommand", source: root.FindByName("This")));
                // "." passes the whole row item as the parameter, while the button passes only its
                // ID, so the two removal paths hand over different values.
                tapGestureRecognizer.SetBinding(global::Xamarin.Forms.TapGestureRecognizer.CommandParameterProperty, new global::Xamarin.Forms.Binding("."));
                frame.GestureRecognizers.Add(tapGestureRecognizer);

                grid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition { Height = global::Xamarin.Forms.GridLength.Auto });
                // The fixed widths total 130 units (60 for project, 50 for hours, 20 for the
                // button). The task column takes whatever remains, so on a 250-wide card it gets
                // about 110 before padding and margins.
                grid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition { Width = new global::Xamarin.Forms.GridLength(60) });
                grid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition { Width = global::Xamarin.Forms.GridLength.Star });
                grid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition { Width = new global::Xamarin.Forms.GridLength(50) });
                grid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition { Width = new global::Xamarin.Forms.GridLength(20) });

                label.MaxLines = 1;
                global::Xamarin.Forms.Grid.SetRow(label, 0);
                global::Xamarin.Forms.Grid.SetColumn(label, 0);
                label.Margin = new global::Xamarin.Forms.Thickness(5, 0, 0, 0);
                label.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding("Project"));
                label.VerticalOptions = global::Xamarin.Forms.LayoutOptions.CenterAndExpand;
                label.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Start;
                label.LineBreakMode = global::Xamarin.Forms.LineBreakMode.TailTruncation;
                label.TextColor = global::Xamarin.Forms.Color.Black;
                label.FontSize = 12d;
                grid.Children.Add(label);

                // Task is the only field allowed to wrap, up to 4 lines, because its star column
                // is the only one that can grow in height meaningfully. The others keep to 1 line
                // to fit their fixed widths.
                label_1.MaxLines = 4;
                global::Xamarin.Forms.Grid.SetRow(label_1, 0);
                global::Xamarin.Forms.Grid.SetColumn(label_1, 1);
                label_1.Margin = new global::Xamarin.Forms.Thickness(5, 0, 0, 0);
                label_1.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding("Task"));
                label_1.VerticalOptions = global::Xamarin.Forms.LayoutOptions.CenterAndExpand;
                label_1.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center;
                label_1.LineBreakMode = global::Xamarin.Forms.LineBreakMode.TailTruncation;
                label_1.TextColor = global::Xamarin.Forms.Color.Black;
                label_1.FontSize = 12d;
                grid.Children.Add(label_1);

                label_2.MaxLines = 1;
                global::Xamarin.Forms.Grid.SetRow(label_2, 0);
                global::Xamarin.Forms.Grid.SetColumn(label_2, 2);
                label_2.Margin = new global::Xamarin.Forms.Thickness(5, 0, 0, 0);
                label_2.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding("NoOfHrs"));
                label_2.VerticalOptions = global::Xamarin.Forms.LayoutOptions.CenterAndExpand;
                label_2.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center;
                label_2.LineBreakMode = global::Xamarin.Forms.LineBreakMode.TailTruncation;
                label_2.TextColor = global::Xamarin.Forms.Color.Black;
                label_2.FontSize = 12d;
                grid.Children.Add(label_2);

                // The button raises a Clicked event into the page's own handler rather than
                // running a bound command. Because of that, the CommandParameter set below reaches
                // the handler only if it reads it from the sender.
                button.Clicked += root.OnCancelCartItemTappedCommand;
                global::Xamarin.Forms.Grid.SetRow(button, 0);
                global::Xamarin.Forms.Grid.SetColumn(button, 3);
                button.SetBinding(global::Xamarin.Forms.Button.CommandParameterProperty, new global::Xamarin.Forms.Binding("ID"));
                button.Text = "❎";
                button.FontAttributes = global::Xamarin.Forms.FontAttributes.Bold;
                button.BackgroundColor = global::Xamarin.Forms.Color.White;
                button.TextColor = global::Xamarin.Forms.Color.Black;
                button.HeightRequest = 30d;
                button.FontSize = 12d;
                // With zero padding, the cross glyph can fit inside the 20-unit column.
                button.Padding = new global::Xamarin.Forms.Thickness(0d);
                grid.Children.Add(button);

                frame.Content = grid;
                stackLayout.Children.Add(frame);
                viewCell.View = stackLayout;
                return viewCell;
			}
		}
	}
}
