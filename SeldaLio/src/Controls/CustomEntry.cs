using Xamarin.Forms;

namespace SeldaLio.Controls
{
    /// <summary>An Entry drawn in the app's own style on the device.</summary>
    public class CustomEntry : Entry
    {
    }
}
