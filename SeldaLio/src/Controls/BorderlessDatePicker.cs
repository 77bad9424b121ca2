using Xamarin.Forms;

namespace SeldaLio.Controls
{
    /// <summary>A DatePicker drawn without its underline on the device.</summary>
    public class BorderlessDatePicker : DatePicker
    {
    }
}
