/*
 * Adds two bindable properties to Editor so a page can set a clear-button mode and a horizontal
 * text alignment on a multi-line field. The class only stores these values; it draws nothing
 * itself.
 */
using Xamarin.Forms;

namespace SeldaLio.Controls
{
    /// <summary>An Editor with the clear button and text alignment that the pages set, as an Entry has.</summary>
    public class CustomEditor : Editor
    {
        /// <summary>
        /// Defaults to Never, so an editor that does not set it reports no clear button.
        /// </summary>
        public static readonly BindableProperty ClearButtonVisibilityProperty =
            BindableProperty.Create(nameof(ClearButtonVisibility), typeof(ClearButtonVisibility), typeof(CustomEditor), ClearButtonVisibility.Never);

        /// <summary>
        /// Defaults to Start, so text begins at the leading edge unless a page sets another
        /// TextAlignment.
        /// </summary>
        public static readonly BindableProperty HorizontalTextAlignmentProperty =
            BindableProperty.Create(nameof(HorizontalTextAlignment), typeof(TextAlignment), typeof(CustomEditor), TextAlignment.Start);

        public ClearButtonVisibility ClearButtonVisibility
        {
            get => (ClearButtonVisibility)GetValue(ClearButtonVisibilityProperty);
            set => SetValue(ClearButtonVisibilityProperty, value);
        }

        public TextAlignment HorizontalTextAlignment
        {
            get => (TextAlignment)GetValue(HorizontalTextAlignmentProperty);
            set => SetValue(HorizontalTextAlignmentProperty, value);
        }
    }
}
