using Xamarin.Forms;

namespace SeldaLio.Controls
{
    /// <summary>A Picker drawn without its underline on the device.</summary>
    public class BorderlessPicker : Picker
    {
    }
}
