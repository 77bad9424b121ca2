using Xamarin.Forms;

namespace SeldaLio.Controls
{
    /// <summary>An Entry that opens the numeric keyboard.</summary>
    public class NumericEntry : Entry
    {
        public NumericEntry()
        {
            Keyboard = Keyboard.Numeric;
        }
    }
}
