/*
 * Declares platform hooks for closing the app and reacting to Home presses.
 */
namespace SeldaLio.Services
{
    public interface ICloseApplication
    {
        void closeApplication();
        void onHomePressed();
        void onHomeLongPressed();
    }
}
