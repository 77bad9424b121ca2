/*
 * Xamarin.Forms page whose content comes entirely from its paired XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SeldaLio.Views
{
    public partial class VendorScheduledCompletedPage : ContentPage
    {
        public VendorScheduledCompletedPage()
        {
            // Builds the XAML-defined controls; named elements are null until this runs.
            InitializeComponent();
        }
    }
}
