using System;
using SeldaLio.Services;

namespace SeldaLio.Droid
{
    /// <summary>
    /// The local notifications of the Android head. Showing a notification in the status bar is the
    /// device's part: here it is printed. A sent notification is received at once.
    /// </summary>
    public class AndroidNotificationManager : INotificationManager
    {
        public event EventHandler NotificationReceived;

        public void Initialize()
        {
        }

        public void SendNotification(string title, string message, DateTime? notifyTime = null)
        {
            Console.WriteLine($"[notification] {title}: {message}");
            ReceiveNotification(title, message);
        }

        public void ReceiveNotification(string title, string message)
        {
            NotificationReceived?.Invoke(null, new NotificationEventArgs { Title = title, Message = message });
        }
    }
}
