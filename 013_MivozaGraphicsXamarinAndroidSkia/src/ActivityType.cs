using MivaFen.Graphics;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    internal class ActivityType
    {
        // x, y coordinates and red, green, blue color values
        internal double lastNode, nextReason, captionPosition, lineInstance, variableCollection;
    }
}
