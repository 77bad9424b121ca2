using Xamarin.Forms;

namespace SeldaLio.Controls
{
    /// <summary>A TimePicker drawn without its underline on the device.</summary>
    public class BorderlessTimePicker : TimePicker
    {
    }
}
