// Stand-in for Acr.UserDialogs (not served by NuGet here): the device's dialogs and toasts.
// It prints what it would show and keeps the last alert and toast for whoever reads them.
using System;

namespace Acr.UserDialogs
{
    public interface IUserDialogs
    {
        void ShowLoading(string title = null);
        void HideLoading();
        IDisposable Loading(string title = null);
        IDisposable Alert(string message, string title = null, string okText = null);
        void Toast(string message);
    }

    public class UserDialogs : IUserDialogs
    {
        public static IUserDialogs Instance { get; } = new UserDialogs();

        /// <summary>The message of the last alert shown.</summary>
        public static string LastAlert { get; set; }

        /// <summary>The message of the last toast shown.</summary>
        public static string LastToast { get; set; }

        public void ShowLoading(string title = null) => Console.WriteLine($"[loading] {title}");

        public void HideLoading()
        {
        }

        public IDisposable Loading(string title = null)
        {
            ShowLoading(title);
            return new Closed();
        }

        public IDisposable Alert(string message, string title = null, string okText = null)
        {
            LastAlert = message;
            Console.WriteLine($"[alert] {title} {message}".Replace("  ", " "));
            return new Closed();
        }

        public void Toast(string message)
        {
            LastToast = message;
            Console.WriteLine($"[toast] {message}");
        }

        class Closed : IDisposable
        {
            public void Dispose()
            {
            }
        }
    }
}
