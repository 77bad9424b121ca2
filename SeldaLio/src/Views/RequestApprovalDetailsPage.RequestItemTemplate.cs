/*
 * Builds in code the list cell for one leave request on the approval page: a round photo, seven
 * caption-and-value lines and a row of action buttons, all bound to the item that becomes the
 * cell's binding context. LoadDataTemplate assembles the view tree and returns it inside a
 * ViewCell. DetailLabel and ActionButton are factories that keep each text line and each button
 * uniform. Approve and Reject reach commands on the page's binding context through the element
 * named This and pass the item itself, while Accepted and Rejected bind to commands on the item.
 */
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using Xamarin.Forms;

namespace SeldaLio.Views
{
    public partial class RequestApprovalDetailsPage : ContentPage
    {
        /// <summary>
        /// Holds the owning page only so that button bindings can look up elements on it; the cell
        /// content is produced fresh on each LoadDataTemplate call.
        /// </summary>
        private sealed class RequestItemTemplate
        {
            /// <summary>
            /// Read only in LoadDataTemplate, as the place to find the element named This that
            /// serves as the Approve and Reject binding source.
            /// </summary>
            private readonly RequestApprovalDetailsPage page;

            #region Constructor
            public RequestItemTemplate(RequestApprovalDetailsPage page)
            {
                this.page = page;
            }
            #endregion

            /// <summary>
            /// Each call creates a new set of controls, so no two cells share views.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var image = new CachedImage
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Aspect = Aspect.AspectFit,
                    HeightRequest = 75,
                    Margin = new Thickness(5, 5, 0, 0)
                };
                // These attached values place the image in the single default cell of imageGrid,
                // which has no explicit rows or columns.
                Grid.SetRow(image, 0);
                Grid.SetColumn(image, 0);
                image.SetBinding(CachedImage.SourceProperty, "Attachment");
                // Crops the loaded picture to a circle before it is drawn.
                image.Transformations.Add(new CircleTransformation());

                var imageGrid = new Grid();
                imageGrid.Children.Add(image);

                var imageLayout = new StackLayout { HorizontalOptions = LayoutOptions.Start };
                Grid.SetRow(imageLayout, 0);
                Grid.SetColumn(imageLayout, 0);
                imageLayout.Children.Add(imageGrid);

                var textLayout = new StackLayout
                {
                    Margin = new Thickness(15, 0, 0, 10),
                    HorizontalOptions = LayoutOptions.Start,
                    Orientation = StackOrientation.Vertical
                };
                Grid.SetRow(textLayout, 0);
                Grid.SetColumn(textLayout, 1);
                // Every line except Start Date gets a trailing period, so the two dates read as
                // one sentence.
                textLayout.Children.Add(DetailLabel("Raised By", "StaffName", null, true));
                textLayout.Children.Add(DetailLabel("Building ", "Building", null, true));
                // The format shows the day and month as two digits and the year as four, joined by
                // dashes.
                textLayout.Children.Add(DetailLabel("Start Date", "SDateOfLeave", "{0:dd-MM-yyyy}", false));
                textLayout.Children.Add(DetailLabel("End Date", "EDateOfLeave", "{0:dd-MM-yyyy}", true));
                textLayout.Children.Add(DetailLabel("Reason", "LeaveReason", null, true));
                textLayout.Children.Add(DetailLabel("No Of Days", "NoOfDays", null, true));
                textLayout.Children.Add(DetailLabel("Status", "MobileStatus", null, true));

                // Approve alone sits in column 0 of buttonsGrid; the other three buttons go to
                // column 2.
                var approveButton = ActionButton("Approve", 0, 10, Color.Black, Color.FromRgb(63, 196, 103), 35);
                approveButton.SetBinding(VisualElement.IsVisibleProperty, "showAccept");
                // The binding source is the page element named This, so the path
                // BindingContext.ApproveCommand resolves against that element's binding context
                // rather than the item's.
                approveButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.ApproveCommand", source: page.FindByName<object>("This")));
                // The path "." hands the whole item to the command, so the command knows which
                // request was tapped.
                approveButton.SetBinding(Button.CommandParameterProperty, ".");

                var acceptedButton = ActionButton("Accepted", 2, 10, Color.Black, Color.FromRgb(69, 150, 231), 35);
                acceptedButton.SetBinding(VisualElement.IsVisibleProperty, "HideAccept");
                // No command parameter is bound, so the command is taken from the item and runs
                // without one.
                acceptedButton.SetBinding(Button.CommandProperty, "SingleAcceptCommand");

                var rejectButton = ActionButton("Reject", 2, 10, Color.Black, Color.FromRgb(227, 85, 75), 35);
                rejectButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.Reject", source: page.FindByName<object>("This")));
                rejectButton.SetBinding(Button.CommandParameterProperty, ".");
                rejectButton.SetBinding(VisualElement.IsVisibleProperty, "ShowReject");

                // Styled apart from the others: red text on white, font size 14 and height 40
                // instead of 10 and 35.
                var rejectedButton = ActionButton("Rejected", 2, 14, Color.Red, Color.White, 40);
                rejectedButton.SetBinding(VisualElement.IsVisibleProperty, "HideReject");
                rejectedButton.SetBinding(Button.CommandProperty, "SingleRejectCommand");

                // Two star columns split the width equally, with a fixed 35-unit gap between them.
                var buttonsGrid = new Grid
                {
                    ColumnSpacing = 1,
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto }
                    },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = new GridLength(35) },
                        new ColumnDefinition { Width = GridLength.Star }
                    }
                };
                // Accepted, Reject and Rejected share one cell; their visibility bindings decide
                // which of them show, and a later child draws over an earlier one.
                buttonsGrid.Children.Add(approveButton);
                buttonsGrid.Children.Add(acceptedButton);
                buttonsGrid.Children.Add(rejectButton);
                buttonsGrid.Children.Add(rejectedButton);

                var buttonsLayout = new StackLayout { Spacing = 0 };
                // Row 1 of detailsGrid holds no child, so its Auto height collapses and the
                // buttons sit directly under the text.
                Grid.SetRow(buttonsLayout, 2);
                Grid.SetColumn(buttonsLayout, 1);
                buttonsLayout.Children.Add(buttonsGrid);

                // The 0.2 and 0.8 star widths divide the row 1:4 between photo and text.
                var detailsGrid = new Grid
                {
                    RowSpacing = 0,
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto }
                    },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(0.2, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(0.8, GridUnitType.Star) }
                    }
                };
                detailsGrid.Children.Add(imageLayout);
                detailsGrid.Children.Add(textLayout);
                detailsGrid.Children.Add(buttonsLayout);

                var frame = new Frame
                {
                    Padding = new Thickness(8, 8, 8, 5),
                    HasShadow = false,
                    BorderColor = Color.LightGray,
                    CornerRadius = 15,
                    Content = detailsGrid
                };

                var rootLayout = new StackLayout
                {
                    Padding = new Thickness(5),
                    Margin = new Thickness(0)
                };
                rootLayout.Children.Add(frame);

                // The ViewCell wrapper lets a ListView host this layout as one row.
                return new ViewCell { View = rootLayout };
            }

            /// <summary>
            /// Builds "caption : value" as one label, adding a closing period when endWithPeriod is
            /// true; format may be null, in which case the value is shown unformatted.
            /// </summary>
            private static Label DetailLabel(string caption, string path, string format, bool endWithPeriod)
            {
                var captionSpan = new Span { Text = caption, TextColor = Color.Black, FontSize = 14 };
                // A dynamic resource follows the app's resource dictionary, so a later change to
                // that font entry updates the label.
                captionSpan.SetDynamicResource(Span.FontFamilyProperty, "FontGilroyBold");

                var valueSpan = new Span { TextColor = Color.Black, FontAttributes = FontAttributes.Bold, FontSize = 14 };
                valueSpan.SetBinding(Span.TextProperty, new Binding(path, stringFormat: format));
                valueSpan.SetDynamicResource(Span.FontFamilyProperty, "FontGilroyMedium");

                var text = new FormattedString();
                text.Spans.Add(captionSpan);
                // This separator span sets no color, size or font, so it uses the label's
                // defaults.
                text.Spans.Add(new Span { Text = " : " });
                text.Spans.Add(valueSpan);
                if (endWithPeriod)
                {
                    text.Spans.Add(new Span { Text = "." });
                }

                return new Label { FormattedText = text };
            }

            /// <summary>
            /// Creates a bold button of the given look and places it in row 0 at the given column
            /// of buttonsGrid, which has only that one row.
            /// </summary>
            private static Button ActionButton(string text, int column, double fontSize, Color textColor, Color backgroundColor, double height)
            {
                var button = new Button
                {
                    Text = text,
                    FontSize = fontSize,
                    FontAttributes = FontAttributes.Bold,
                    TextColor = textColor,
                    BackgroundColor = backgroundColor,
                    HeightRequest = height
                };
                button.SetDynamicResource(Button.FontFamilyProperty, "FontGilroyMedium");
                Grid.SetColumn(button, column);
                Grid.SetRow(button, 0);
                return button;
            }
        }
    }
}
