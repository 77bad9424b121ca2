using SeldaLio.ViewModels;
using Xamarin.Forms.Xaml;

namespace SeldaLio.Views
{
    /// <summary>
    /// Shows the device's current address, which CartPageViewModel looks up when it is created.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CartPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        public CartPage()
        {
            InitializeComponent();
            BindingContext = new CartPageViewModel();
        }
    }
}
