// Stand-in for Rg.Plugins.Popup's ScaleAnimation: the settings a popup is shown with; nothing is animated here.
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Enums
{
    public enum MoveAnimationOptions
    {
        None,
        Center,
        Left,
        Right,
        Top,
        Bottom
    }
}

namespace Rg.Plugins.Popup.Animations
{
    /// <summary>
    /// Settings start at zero, null or None here; the library's constructor gives them defaults.
    /// </summary>
    public class ScaleAnimation : IPopupAnimation
    {
        public uint DurationIn { get; set; }
        public uint DurationOut { get; set; }
        public Easing EasingIn { get; set; }
        public Easing EasingOut { get; set; }
        public bool HasBackgroundAnimation { get; set; }
        public Enums.MoveAnimationOptions PositionIn { get; set; }
        public Enums.MoveAnimationOptions PositionOut { get; set; }
        public double ScaleIn { get; set; }
        public double ScaleOut { get; set; }
    }
}
