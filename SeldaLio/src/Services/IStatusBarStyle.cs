/*
 * Lets shared code switch status bar text color, chosen by a dark-theme flag.
 */
namespace SeldaLio.Services
{
    public interface IStatusBarStyle
    {
        void ChangeTextColor(bool darkTheme);
    }
}
