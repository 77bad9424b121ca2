/*
 * Xamarin.Forms page whose only setup is loading its XAML layout.
 */
using Xamarin.Forms;

namespace SeldaLio.Views
{
    public partial class GroupPage : ContentPage
    {
        public GroupPage()
        {
            this.InitializeComponent();
        }
    }
}
