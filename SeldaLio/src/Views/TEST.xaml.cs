/*
 * Code-behind for a Xamarin.Forms page whose content comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SeldaLio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TEST : ContentPage
    {
        public TEST()
        {
            // Builds the XAML-declared controls, which are unset before this call.
            InitializeComponent();
        }
    }
}
