/*
 * An empty Prism view model with no state and no behavior.
 */
namespace SeldaLio.ViewModels
{
    public class TESTViewModel : Prism.Mvvm.BindableBase
    {
        public TESTViewModel()
        {
        }
    }
}
