using Xamarin.Forms;

namespace SeldaLio.Views
{
    public partial class VendorScheduledCompletedPage : ContentPage
    {
        public VendorScheduledCompletedPage()
        {
            // Builds the XAML layout; Prism's AutowireViewModel then supplies the binding context.
            InitializeComponent();
        }
    }
}
