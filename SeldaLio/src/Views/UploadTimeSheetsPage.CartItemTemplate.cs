/*
 * Builds the visual row for one cart entry of the time-sheet upload popup as a Xamarin.Forms
 * ViewCell, whose bindings resolve against the entry placed in the cell's BindingContext. A card
 * frame holds a one-row grid showing the entry's Project, Task and NoOfHrs values plus a small
 * cancel button. Cancelling is wired two ways: tapping the frame runs a command found on the
 * popup's element named "This" with the whole entry as parameter, and the button raises a Clicked
 * handler on the popup with the entry's ID as its CommandParameter.
 */
namespace SeldaLio.Views
{
	public partial class UploadTimeSheetsPage : global::Rg.Plugins.Popup.Pages.PopupPage
	{
		private sealed partial class CartItemTemplate {
			/// <summary>
			/// Owning popup; it must be assigned before LoadDataTemplate runs, because the method
			/// dereferences it both to look up "This" and to attach the button's Clicked handler,
			/// so a null value throws a NullReferenceException.
			/// </summary>
			internal UploadTimeSheetsPage root;
			/// <summary>
			/// Each call creates a fresh, unshared control tree, so every cell gets its own labels,
			/// button and gesture recognizer bound to its own entry.
			/// </summary>
			internal object LoadDataTemplate() {
                var viewCell = new global::Xamarin.Forms.ViewCell();
                var stackLayout = new global::Xamarin.Forms.StackLayout();
                var frame = new global::Xamarin.Forms.Frame();
                var tapGestureRecognizer = new global::Xamarin.Forms.TapGestureRecognizer();
                var grid = new global::Xamarin.Forms.Grid();
                var projectLabel = new global::Xamarin.Forms.Label();
                var taskLabel = new global::Xamarin.Forms.Label();
                var hoursLabel = new global::Xamarin.Forms.Label();
                var button = new global::Xamarin.Forms.Button();

                stackLayout.Padding = new global::Xamarin.Forms.Thickness(5);
                frame.Padding = new global::Xamarin.Forms.Thickness(5);
                frame.HasShadow = true;
                frame.BorderColor = global::Xamarin.Forms.Color.FromRgb(130, 180, 49);
                frame.BackgroundColor = global::Xamarin.Forms.Color.White;
                frame.WidthRequest = 250d;

                // The cell's own BindingContext is the entry, so the command path is rooted at the
                // element named "This" and read from that element's BindingContext instead.
                tapGestureRecognizer.SetBinding(global::Xamarin.Forms.TapGestureRecognizer.CommandProperty, new global::Xamarin.Forms.Binding("BindingContext.OnCancelCartItemTappedCommand", source: root.FindByName("This")));
                // The path "." binds the entire entry object, not one property, as the tap
                // command's parameter.
                tapGestureRecognizer.SetBinding(global::Xamarin.Forms.TapGestureRecognizer.CommandParameterProperty, new global::Xamarin.Forms.Binding("."));
                frame.GestureRecognizers.Add(tapGestureRecognizer);

                // Column widths are 60, star, 50 and 20; with the frame's 250 width request minus
                // 5 padding per side, 240 remains, leaving about 110 for the task column before
                // any column spacing.
                grid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition { Height = global::Xamarin.Forms.GridLength.Auto });
                grid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition { Width = new global::Xamarin.Forms.GridLength(60) });
                grid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition { Width = global::Xamarin.Forms.GridLength.Star });
                grid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition { Width = new global::Xamarin.Forms.GridLength(50) });
                grid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition { Width = new global::Xamarin.Forms.GridLength(20) });

                // In the narrow 60-wide column the project name stays on one line and is cut off
                // at its end.
                projectLabel.MaxLines = 1;
                global::Xamarin.Forms.Grid.SetRow(projectLabel, 0);
                global::Xamarin.Forms.Grid.SetColumn(projectLabel, 0);
                projectLabel.Margin = new global::Xamarin.Forms.Thickness(5, 0, 0, 0);
                projectLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding("Project"));
                projectLabel.VerticalOptions = global::Xamarin.Forms.LayoutOptions.CenterAndExpand;
                projectLabel.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Start;
                projectLabel.LineBreakMode = global::Xamarin.Forms.LineBreakMode.TailTruncation;
                projectLabel.TextColor = global::Xamarin.Forms.Color.Black;
                projectLabel.FontSize = 12d;
                grid.Children.Add(projectLabel);

                // Task text may wrap to four lines before truncation, so this column sets the
                // row's height under the Auto row definition.
                taskLabel.MaxLines = 4;
                global::Xamarin.Forms.Grid.SetRow(taskLabel, 0);
                global::Xamarin.Forms.Grid.SetColumn(taskLabel, 1);
                taskLabel.Margin = new global::Xamarin.Forms.Thickness(5, 0, 0, 0);
                taskLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding("Task"));
                taskLabel.VerticalOptions = global::Xamarin.Forms.LayoutOptions.CenterAndExpand;
                taskLabel.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center;
                taskLabel.LineBreakMode = global::Xamarin.Forms.LineBreakMode.TailTruncation;
                taskLabel.TextColor = global::Xamarin.Forms.Color.Black;
                taskLabel.FontSize = 12d;
                grid.Children.Add(taskLabel);

                hoursLabel.MaxLines = 1;
                global::Xamarin.Forms.Grid.SetRow(hoursLabel, 0);
                global::Xamarin.Forms.Grid.SetColumn(hoursLabel, 2);
                hoursLabel.Margin = new global::Xamarin.Forms.Thickness(5, 0, 0, 0);
                hoursLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding("NoOfHrs"));
                hoursLabel.VerticalOptions = global::Xamarin.Forms.LayoutOptions.CenterAndExpand;
                hoursLabel.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center;
                hoursLabel.LineBreakMode = global::Xamarin.Forms.LineBreakMode.TailTruncation;
                hoursLabel.TextColor = global::Xamarin.Forms.Color.Black;
                hoursLabel.FontSize = 12d;
                grid.Children.Add(hoursLabel);

                // This handler is attached directly to the popup rather than bound as a command,
                // and the binding below passes the entry's ID, not the whole entry as the frame
                // tap does.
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
                button.Padding = new global::Xamarin.Forms.Thickness(0d);
                grid.Children.Add(button);

                // The grid becomes the frame's content, the frame sits inside the padded stack
                // layout, and that layout is the cell's view.
                frame.Content = grid;
                stackLayout.Children.Add(frame);
                viewCell.View = stackLayout;
                return viewCell;
			}
		}
	}
}
