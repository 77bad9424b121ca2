using System;
using SeldaLio.Services;

namespace SeldaLio.Droid
{
    /// <summary>
    /// Closes the app for the home page's back button: on a device the activity finishes; here
    /// the start's run ends.
    /// </summary>
    public class CloseApplication : ICloseApplication
    {
        public void closeApplication()
        {
            Console.WriteLine("[closed]");
            Environment.Exit(0);
        }

        public void onHomePressed()
        {
        }

        public void onHomeLongPressed()
        {
        }
    }
}
