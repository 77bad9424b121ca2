// Stand-ins for the device plugins that SeldaLio calls (Plugin.Media, Plugin.FilePicker,
// Plugin.Connectivity, Plugin.Fingerprint; none is served by NuGet here). What a user would pick or
// answer on the device comes from the public static settings below; with none set, the picker is
// cancelled (null) and no fingerprint sensor is available.
using System.IO;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using Plugin.Fingerprint.Abstractions;
using Plugin.Media.Abstractions;

namespace Plugin.Media.Abstractions
{
    public enum PhotoSize
    {
        Small,
        Medium,
        Large,
        Full
    }

    public class PickMediaOptions
    {
        public PhotoSize PhotoSize { get; set; }
    }

    public class StoreCameraMediaOptions
    {
        public PhotoSize PhotoSize { get; set; }
        public int CompressionQuality { get; set; }
    }

    public class MediaFile
    {
        readonly string _path;

        public MediaFile(string path)
        {
            _path = path;
        }

        public Stream GetStream() => File.OpenRead(_path);
    }

    public interface IMedia
    {
        bool IsCameraAvailable { get; }
        bool IsPickPhotoSupported { get; }
        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);
        Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null);
    }
}

namespace Plugin.Media
{
    public static class CrossMedia
    {
        /// <summary>The photo file the user takes or picks next; null cancels.</summary>
        public static string PhotoPath { get; set; }

        public static IMedia Current { get; } = new Media();

        class Media : IMedia
        {
            public bool IsCameraAvailable => true;

            public bool IsPickPhotoSupported => true;

            public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options) => Task.FromResult(Photo());

            public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null) => Task.FromResult(Photo());

            static MediaFile Photo() => PhotoPath == null ? null : new MediaFile(PhotoPath);
        }
    }
}

namespace Plugin.FilePicker.Abstractions
{
    public class FileData
    {
        public string FileName { get; set; }
        public string FilePath { get; set; }
        public byte[] DataArray { get; set; }
    }

    public interface IFilePicker
    {
        Task<FileData> PickFile();
    }
}

namespace Plugin.FilePicker
{
    using Plugin.FilePicker.Abstractions;

    public static class CrossFilePicker
    {
        /// <summary>The file the user picks next; null cancels.</summary>
        public static string FilePath { get; set; }

        public static IFilePicker Current { get; } = new Picker();

        class Picker : IFilePicker
        {
            public Task<FileData> PickFile() => Task.FromResult(FilePath == null ? null : new FileData
            {
                FileName = Path.GetFileName(FilePath),
                FilePath = FilePath,
                DataArray = File.ReadAllBytes(FilePath)
            });
        }
    }
}

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static Abstractions.IConnectivity Current { get; } = new Connectivity();

        class Connectivity : Abstractions.IConnectivity
        {
            public bool IsConnected => NetworkInterface.GetIsNetworkAvailable();
        }
    }
}

namespace Plugin.Connectivity.Abstractions
{
    public interface IConnectivity
    {
        bool IsConnected { get; }
    }
}

namespace Plugin.Fingerprint.Abstractions
{
    public class AuthenticationRequestConfiguration
    {
        public AuthenticationRequestConfiguration(string title, string reason)
        {
            Title = title;
            Reason = reason;
        }

        public string Title { get; }
        public string Reason { get; }
    }

    public class FingerprintAuthenticationResult
    {
        public bool Authenticated { get; set; }
    }

    public interface IFingerprint
    {
        Task<bool> IsAvailableAsync();
        Task<FingerprintAuthenticationResult> AuthenticateAsync(AuthenticationRequestConfiguration authRequestConfig);
    }
}

namespace Plugin.Fingerprint
{
    public static class CrossFingerprint
    {
        /// <summary>Whether the device has a sensor with an enrolled finger.</summary>
        public static bool Available { get; set; }

        /// <summary>Whether the user's finger is accepted.</summary>
        public static bool Accepts { get; set; }

        public static IFingerprint Current { get; } = new Fingerprint();

        class Fingerprint : IFingerprint
        {
            public Task<bool> IsAvailableAsync() => Task.FromResult(Available);

            /// <summary>Answers as a device's prompt does: later, once the user has touched the sensor.</summary>
            public async Task<FingerprintAuthenticationResult> AuthenticateAsync(AuthenticationRequestConfiguration authRequestConfig)
            {
                await Task.Delay(200);
                return new FingerprintAuthenticationResult { Authenticated = Available && Accepts };
            }
        }
    }
}
