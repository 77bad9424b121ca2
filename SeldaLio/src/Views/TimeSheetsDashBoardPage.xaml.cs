/*
 * Code-behind for a Xamarin.Forms page whose content is defined in XAML.
 */
using Xamarin.Forms;
namespace SeldaLio.Views
{
	public partial class TimeSheetsDashBoardPage : ContentPage
	{
		public TimeSheetsDashBoardPage()
		{
			// Builds the XAML-declared controls, so they exist only after this call.
			InitializeComponent ();
		}
	}
}
