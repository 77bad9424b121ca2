/*
 * Resource dictionary filled from its build-compiled XAML when InitializeComponent runs in
 * construction.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SeldaLio.ThemeResources
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DarkTheme : ResourceDictionary
	{
		public DarkTheme ()
		{
			InitializeComponent ();
		}
	}
}
