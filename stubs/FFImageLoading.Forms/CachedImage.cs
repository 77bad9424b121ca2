// Stand-in for FFImageLoading.Forms (not served by NuGet here): an Image with the members SeldaLio sets.
// Nothing is downloaded, cached, transformed or drawn here.
using System;
using System.Collections.Generic;
using FFImageLoading.Cache;
using FFImageLoading.Work;

namespace FFImageLoading.Cache
{
    public enum CacheType
    {
        Memory,
        Disk,
        All,
        None
    }
}

namespace FFImageLoading.Work
{
    public interface ITransformation
    {
    }
}

namespace FFImageLoading.Forms
{
    public class CachedImage : Xamarin.Forms.Image
    {
        public List<ITransformation> Transformations { get; set; } = new List<ITransformation>();
        public TimeSpan? CacheDuration { get; set; }
        public CacheType? CacheType { get; set; }
        public bool DownsampleToViewSize { get; set; }
        public double DownsampleHeight { get; set; }
        public bool DownsampleUseDipUnits { get; set; }
        public bool? BitmapOptimizations { get; set; }
        public int RetryCount { get; set; }
        public int RetryDelay { get; set; }
    }
}
