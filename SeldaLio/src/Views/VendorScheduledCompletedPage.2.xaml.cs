using Xamarin.Forms;

namespace SeldaLio.Views
{
    public partial class VendorScheduledCompletedPage : ContentPage
    {
    }
}
