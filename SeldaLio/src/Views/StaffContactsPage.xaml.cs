/*
 * Code-behind for a Xamarin.Forms page whose content is declared in its XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SeldaLio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StaffContactsPage : ContentPage
    {
        public StaffContactsPage()
        {
            // Builds the XAML-declared controls; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
