/*
 * Declares a platform notification service that is initialized, sends notifications with an
 * optional time, and exposes received ones through an event.
 */
using System;

namespace SeldaLio.Services
{
    public interface INotificationManager
    {
        event EventHandler NotificationReceived;

        void Initialize();

        void SendNotification(string title, string message, DateTime? notifyTime = null);

        void ReceiveNotification(string title, string message);
    }
}
