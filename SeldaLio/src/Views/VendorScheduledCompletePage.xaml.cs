/*
 * Xamarin.Forms page code-behind that only loads its XAML-declared layout.
 */
using Xamarin.Forms;

namespace SeldaLio.Views
{
    public partial class VendorScheduledCompletePage : ContentPage
    {
        public VendorScheduledCompletePage()
        {
            // Named XAML elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
