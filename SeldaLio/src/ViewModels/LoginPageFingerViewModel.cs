/*
 * An empty Prism bindable view model that holds no state and runs no logic.
 */
using FFImageLoading;
using Prism.Mvvm;

namespace SeldaLio.ViewModels
{
    public class LoginPageFingerViewModel : BindableBase
    {
        public LoginPageFingerViewModel()
        {

        }
    }
}
