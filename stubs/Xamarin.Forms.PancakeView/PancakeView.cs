// Stand-in for the Xamarin.Forms.PancakeView package (not served by NuGet here): a ContentView with the
// bindable properties that SeldaLio sets. No renderer draws it here.
namespace Xamarin.Forms.PancakeView
{
    public class PancakeView : ContentView
    {
        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(CornerRadius), typeof(PancakeView), default(CornerRadius));

        public CornerRadius CornerRadius
        {
            get => (CornerRadius)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }

        public bool HasShadow { get; set; }

        public Color BorderColor { get; set; }

        public float BorderThickness { get; set; }
    }
}
