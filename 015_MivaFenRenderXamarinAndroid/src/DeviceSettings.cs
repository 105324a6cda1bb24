/*
 * Feeds one-byte-per-pixel palette indices from the strip cached by its DialogTable base, passing
 * the image palette down. CopyFunction clamps x below activeReason and y below messageID, then
 * reads byte y * Width + x.
 */
using MivaFen.Content;
namespace MivaFen.Render.Xamarin.Android
{
    internal class DeviceSettings : DialogTable
    {
        internal DeviceSettings(PdfVisualImage image, AspectSet interpolator, ProcessStream filter, byte opacity)
            : base(image, interpolator, filter, image.Palette, opacity)
        {
            wrapperInitialized = 1;
        }

        internal override int CopyFunction(int x, int y)
        {
            if (x < 0)
                x = 0;
            if (x >= activeReason)
                x = activeReason - 1;
            if (y < 0)
                y = 0;
            if (y >= messageID)
                y = messageID - 1;

            return handlerAvailable[y * lineMap.Width + x];
        }
    }
}
