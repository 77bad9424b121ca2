/*
 * Builds in code the list cell for a leave dashboard popup. The cell is a rounded frame around a
 * two-column grid: the left column shows a document preview and the right column lists leave
 * details bound to the cell's binding context. Boolean properties on the bound item control
 * visibility, so alternative previews and detail lines share a slot and the item decides which
 * appear. Small helpers build the labels and spans. Header styles and fonts are looked up in the
 * page resources first, then the application resources.
 */
using System;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Animations;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;

using FFImageLoading.Forms;

using SeldaLio.Services;
using SeldaLio.ViewModels;

using SeldaLio.Helpers;
using Xamarin.Essentials;

namespace SeldaLio.Views
{
    public partial class LeaveDashBoard : PopupPage
    {
        /// <summary>
        /// Grey fill shared by every document button, whichever document variant it belongs to.
        /// </summary>
        private static readonly Color DocumentButtonColor = Color.FromRgb(162, 168, 163);

        private ViewCell CreateLeaveCell()
        {
            var grid = new Grid { RowSpacing = 0 };
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // Star widths split the free space 0.4 to 1, so 350 units of width give the preview
            // column 100 and the details 250.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.4, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            // All three stacks occupy row 0, column 0, and each is shown only while its bound flag
            // is true. The photo and PDF variants wire their button to open the document; the "No
            // Document" one gets padding 2 and no handler.
            grid.Children.Add(CreateDocumentStack("PhotoVis", "images", "view", 0, true));
            grid.Children.Add(CreateDocumentStack("PhotoNotVis", "npic", "No Document", 2, false));
            grid.Children.Add(CreateDocumentStack("PDFVis", "pdfsample", "view", 0, true));

            var details = new StackLayout
            {
                Margin = new Thickness(15, 0, 0, 10),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical
            };
            Grid.SetRow(details, 0);
            Grid.SetColumn(details, 1);

            // A null visibility path leaves the label without an IsVisible binding, so this line
            // always shows.
            details.Children.Add(CreateDetailLabel(null,
                CreateHeaderSpan("Leave Type"),
                new Span { Text = " : " },
                CreateBoundSpan("Short", Color.Black)));

            details.Children.Add(CreateDetailLabel(null,
                CreateHeaderSpan("Start Date"),
                new Span { Text = " : " },
                CreateBoundSpan("SDateOfLeave", Color.Black, "{0:dd MMM yyyy}")));

            details.Children.Add(CreateDetailLabel(null,
                CreateHeaderSpan("End Date"),
                new Span { Text = " : " },
                CreateBoundSpan("EDateOfLeave", Color.Black, "{0:dd MMM yyyy}")));

            // The day count has two alternatives: this bound count while NoHalfbit is true, or the
            // two Halfbit lines below.
            details.Children.Add(CreateDetailLabel("NoHalfbit",
                CreateHeaderSpan("No.Of Days"),
                new Span { Text = " : " },
                CreateBoundSpan("NoOfDays", Color.Black),
                new Span { Text = "  " }));

            // Value styling with fixed text rather than a binding, so a half-day entry always
            // reads 0.5 whatever NoOfDays holds.
            var halfDaySpan = CreateValueSpan(Color.Black);
            halfDaySpan.Text = "0.5";
            details.Children.Add(CreateDetailLabel("Halfbit",
                CreateHeaderSpan("No.Of Days"),
                new Span { Text = " : " },
                halfDaySpan));

            details.Children.Add(CreateDetailLabel("Halfbit",
                CreateHeaderSpan("Am/Pm"),
                new Span { Text = " : " },
                CreateBoundSpan("AMPMText", Color.Black),
                new Span { Text = "  " }));

            details.Children.Add(CreateDetailLabel(null,
                CreateHeaderSpan("Leave Reason"),
                new Span { Text = " : " },
                CreateBoundSpan("LeaveReason", Color.Black)));

            // The reject reason appears only while the item's Rejectbit flag is true.
            details.Children.Add(CreateDetailLabel("Rejectbit",
                CreateHeaderSpan("Reject Reason"),
                new Span { Text = " : " },
                CreateBoundSpan("RejectReason", Color.Black)));

            details.Children.Add(new BoxView { HeightRequest = 1, BackgroundColor = Color.Gray });

            // These three labels bind the same ApprovalStatus text in green, dark orange and red.
            // The ApproveGreen, ApproveYellow and ApproveRed flags decide which colours are shown.
            details.Children.Add(CreateDetailLabel("ApproveGreen", CreateBoundSpan("ApprovalStatus", Color.Green)));
            details.Children.Add(CreateDetailLabel("ApproveYellow", CreateBoundSpan("ApprovalStatus", Color.DarkOrange)));
            details.Children.Add(CreateDetailLabel("ApproveRed", CreateBoundSpan("ApprovalStatus", Color.Red)));

            details.Children.Add(new Frame
            {
                BorderColor = Color.Gray,
                Padding = new Thickness(10),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Content = new Label
                {
                    Text = "Cancel",
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                }
            });

            grid.Children.Add(details);

            var frame = new Frame
            {
                HasShadow = false,
                Margin = new Thickness(5),
                Padding = new Thickness(8, 8, 8, 5),
                BorderColor = Color.LightGray,
                CornerRadius = 20,
                Content = grid
            };

            // Each call builds a fresh view tree, so no views are shared between cells.
            return new ViewCell { View = frame };
        }

        /// <summary>
        /// Builds one preview variant: an image above a button, shown while visibilityPath is true.
        /// opensDocument decides whether the button gets a click handler and a document parameter.
        /// </summary>
        private StackLayout CreateDocumentStack(string visibilityPath, string imageFile, string buttonText, double buttonPadding, bool opensDocument)
        {
            var stack = new StackLayout { HorizontalOptions = LayoutOptions.Start };
            stack.SetBinding(VisualElement.IsVisibleProperty, visibilityPath);
            Grid.SetRow(stack, 0);
            Grid.SetColumn(stack, 0);

            var documentGrid = new Grid();

            var image = new CachedImage
            {
                Source = ImageSource.FromFile(imageFile),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Aspect = Aspect.AspectFit,
                HeightRequest = 75,
                Margin = new Thickness(5, 5, 0, 0)
            };
            Grid.SetRow(image, 0);
            Grid.SetColumn(image, 0);
            // The image spans rows 0 to 2 and the button sits in row 3. The grid adds these rows
            // implicitly because none are defined.
            Grid.SetRowSpan(image, 3);
            documentGrid.Children.Add(image);

            var button = new Button { TextColor = Color.White };
            button.SetBinding(VisualElement.StyleProperty, "lbHeaderAndroid");
            // Locally set values such as this colour, size and text take precedence over anything
            // the bound style supplies.
            button.BackgroundColor = DocumentButtonColor;
            button.FontSize = 12;
            button.VerticalOptions = LayoutOptions.Center;
            button.Text = buttonText;
            button.HorizontalOptions = LayoutOptions.FillAndExpand;
            button.CornerRadius = 10;
            button.Padding = new Thickness(buttonPadding);
            if (opensDocument)
            {
                button.Clicked += Onbuttonclicked;
                // Photo and PDF buttons both pass the item's MedicalUrl as the command parameter,
                // which the click handler can read from the button.
                button.SetBinding(Button.CommandParameterProperty, "MedicalUrl");
            }
            button.HeightRequest = 27;
            button.Margin = new Thickness(0);
            Grid.SetRow(button, 3);
            Grid.SetColumn(button, 0);
            documentGrid.Children.Add(button);

            stack.Children.Add(documentGrid);
            return stack;
        }

        /// <summary>
        /// Adds the spans in argument order. When visibilityPath is null, no binding is made and
        /// the label keeps its default visibility.
        /// </summary>
        private Label CreateDetailLabel(string visibilityPath, params Span[] spans)
        {
            var formatted = new FormattedString();
            foreach (var span in spans)
            {
                formatted.Spans.Add(span);
            }

            var label = new Label();
            if (visibilityPath != null)
            {
                label.SetBinding(VisualElement.IsVisibleProperty, visibilityPath);
            }
            label.FormattedText = formatted;
            return label;
        }

        private Span CreateHeaderSpan(string text)
        {
            // The style is looked up at build time. If the key is missing or is not a Style, it is
            // null and only the explicit settings apply.
            return new Span
            {
                Text = text,
                FontAttributes = FontAttributes.Bold,
                Style = FindResource("lbHeaderAndroid") as Style,
                TextColor = Color.Black,
                FontSize = 15
            };
        }

        private Span CreateValueSpan(Color textColor)
        {
            return new Span
            {
                FontFamily = FindResource("FontAvenir") as string,
                TextColor = textColor,
                FontAttributes = FontAttributes.Bold,
                FontSize = 14
            };
        }

        private Span CreateBoundSpan(string path, Color textColor, string stringFormat = null)
        {
            var span = CreateValueSpan(textColor);
            // With a null stringFormat the bound value is shown through its default string
            // conversion. The date spans pass a format that gives day, short month name and
            // four-digit year.
            span.SetBinding(Span.TextProperty, path, stringFormat: stringFormat);
            return span;
        }

        /// <summary>
        /// Page resources are checked before application resources, so a page-level key overrides
        /// an application-wide one. It returns null when neither dictionary has the key or
        /// Application.Current is null.
        /// </summary>
        private object FindResource(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
            {
                return value;
            }
            if (Application.Current != null && Application.Current.Resources != null
                && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            return null;
        }
    }
}
