// Stand-in for the Xamarin.Essentials members that SeldaLio calls: on net10.0 the served package is a
// reference assembly whose device members throw. The device's answers are fixed values here.
namespace Xamarin.Essentials
{
    public struct DisplayInfo
    {
        public DisplayInfo(double width, double height)
        {
            Width = width;
            Height = height;
        }

        public double Width { get; }

        public double Height { get; }
    }

    public static class DeviceDisplay
    {
        /// <summary>The display in physical pixels; a phone's by default.</summary>
        public static DisplayInfo MainDisplayInfo { get; set; } = new DisplayInfo(1080, 2340);
    }
}
