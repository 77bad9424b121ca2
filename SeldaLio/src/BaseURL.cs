using SeldaLio.Helpers;

namespace SeldaLio
{
    /// <summary>
    /// The backend's base address, without a trailing slash. The start stores it in the settings.
    /// </summary>
    public class BaseURL
    {
        public static string BaseAPIURL => Settings.StoreBaseAPIURLText;
    }
}
