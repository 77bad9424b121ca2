using System;

namespace SeldaLio.Services
{
    /// <summary>The data of a notification that INotificationManager received.</summary>
    public class NotificationEventArgs : EventArgs
    {
        public string Title { get; set; }
        public string Message { get; set; }
    }
}
