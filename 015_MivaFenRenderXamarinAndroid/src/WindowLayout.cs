/*
 * Reads one-byte palette indexes from an 8-bit indexed image; the base class receives the image
 * palette.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Android
{
    internal class WindowLayout : LineEditor
    {
        internal WindowLayout(PdfVisualImage visualImage, 
            ReferenceCollection backgroundImagePlacement, byte backgroundImageAlpha) : 
            base(visualImage, backgroundImagePlacement, 
                visualImage.Palette, backgroundImageAlpha)
        {
            logLength = 1;
        }

        internal override int BatchBuildDockingPane(int length, int weight)
        {
            byte[] imageData = (nodeCache.ImageStream as PdfImageStream).Strips[0];
            // Reads row weight and column length with Width bytes per row, and applies no clamping
            // and no mirroring, so both must be in range.
            return imageData[weight*nodeCache.Width + length];
        }

    }
}
