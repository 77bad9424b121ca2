// Stand-in for the Xamarin.Essentials members that SeldaLio calls: on net10.0 the served package is a
// reference assembly whose device members throw. What the device would answer comes from the public
// static settings below: the display is a phone's, the location is unknown and a picker is cancelled
// until a test or the start sets them. Preferences share the Plugin.Settings file; SecureStorage, the
// device's keystore-backed store, is kept in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using Plugin.Settings;

namespace Xamarin.Essentials
{
    public struct DisplayInfo
    {
        public DisplayInfo(double width, double height, double density)
        {
            Width = width;
            Height = height;
            Density = density;
        }

        public double Width { get; }

        public double Height { get; }

        public double Density { get; }
    }

    public static class DeviceDisplay
    {
        /// <summary>The display in physical pixels and its density; a phone's by default.</summary>
        public static DisplayInfo MainDisplayInfo { get; set; } = new DisplayInfo(1080, 2340, 2.625);
    }

    public static class Preferences
    {
        public static bool Get(string key, bool defaultValue) => CrossSettings.Current.GetValueOrDefault(key, defaultValue);

        public static void Set(string key, bool value) => CrossSettings.Current.AddOrUpdateValue(key, value);

        public static void Set(string key, string value) => CrossSettings.Current.AddOrUpdateValue(key, value);
    }

    public static class SecureStorage
    {
        static readonly Dictionary<string, string> Values = new Dictionary<string, string>();

        public static Task<string> GetAsync(string key)
        {
            lock (Values)
                return Task.FromResult(Values.TryGetValue(key, out var value) ? value : null);
        }

        public static Task SetAsync(string key, string value)
        {
            lock (Values)
                Values[key] = value;
            return Task.CompletedTask;
        }
    }

    public enum NetworkAccess
    {
        Unknown,
        None,
        Local,
        ConstrainedInternet,
        Internet
    }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess => NetworkInterface.GetIsNetworkAvailable() ? NetworkAccess.Internet : NetworkAccess.None;
    }

    public class FilePickerFileType
    {
        public static readonly FilePickerFileType Pdf = new FilePickerFileType();
    }

    public class PickOptions
    {
        public static PickOptions Default => new PickOptions();

        public string PickerTitle { get; set; }

        public FilePickerFileType FileTypes { get; set; }
    }

    public class FileResult
    {
        public FileResult(string fullPath)
        {
            FullPath = fullPath;
            FileName = Path.GetFileName(fullPath);
        }

        public string FileName { get; }

        public string FullPath { get; }

        public Task<Stream> OpenReadAsync() => Task.FromResult<Stream>(File.OpenRead(FullPath));
    }

    public static class FilePicker
    {
        /// <summary>The file the user picks next; null cancels.</summary>
        public static string FilePath { get; set; }

        public static Task<FileResult> PickAsync(PickOptions options = null) =>
            Task.FromResult(FilePath == null ? null : new FileResult(FilePath));
    }

    public enum GeolocationAccuracy
    {
        Default,
        Lowest,
        Low,
        Medium,
        High,
        Best
    }

    public class GeolocationRequest
    {
        public GeolocationRequest(GeolocationAccuracy accuracy, TimeSpan timeout)
        {
            DesiredAccuracy = accuracy;
            Timeout = timeout;
        }

        public GeolocationAccuracy DesiredAccuracy { get; }

        public TimeSpan Timeout { get; }
    }

    public class Location
    {
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }

        public double Longitude { get; }
    }

    public static class Geolocation
    {
        /// <summary>Where the device is; null while unknown.</summary>
        public static Location Location { get; set; }

        public static Task<Location> GetLocationAsync(GeolocationRequest request) => Task.FromResult(Location);
    }

    public class Placemark
    {
        public string AdminArea { get; set; }
        public string CountryCode { get; set; }
        public string CountryName { get; set; }
        public string FeatureName { get; set; }
        public string Locality { get; set; }
        public string PostalCode { get; set; }
        public string SubAdminArea { get; set; }
        public string SubLocality { get; set; }
        public string SubThoroughfare { get; set; }
        public string Thoroughfare { get; set; }
    }

    public static class Geocoding
    {
        /// <summary>The address of Geolocation.Location; null while unknown.</summary>
        public static Placemark Placemark { get; set; }

        public static Task<IEnumerable<Placemark>> GetPlacemarksAsync(double latitude, double longitude) =>
            Task.FromResult<IEnumerable<Placemark>>(Placemark == null ? new Placemark[0] : new[] { Placemark });
    }

    public class FeatureNotSupportedException : NotSupportedException
    {
    }

    public class PermissionException : UnauthorizedAccessException
    {
    }

    public static class Permissions
    {
    }
}
