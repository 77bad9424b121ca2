/*
 * Xamarin.Forms page whose layout is built from its paired XAML.
 */
using Xamarin.Forms;

namespace SeldaLio.Views
{
    public partial class UserNotificationsPage : ContentPage
    {
        public UserNotificationsPage()
        {
            InitializeComponent();
        }
    }
}
