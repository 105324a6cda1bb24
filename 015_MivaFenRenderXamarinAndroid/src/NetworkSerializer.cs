/*
 * Gives ViewList's bilinear palette sampler one-byte palette indices: CopyFunction returns byte y
 * * Width + x of the first strip, and the image's palette is passed to the base.
 */
using MivaFen.Core;
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.Android
{
    internal class NetworkSerializer : ViewList
    {
        internal NetworkSerializer(PdfVisualImage image, AspectSet interpolator, byte opacity)
            : base(image, interpolator, image.Palette, opacity)
        {
            wrapperInitialized = 1;
        }

        internal override int CopyFunction(int x, int y)
        {
            byte[] intentPath = (lineMap.ImageStream as PdfImageStream).Strips[0];
            return intentPath[y * lineMap.Width + x];
        }
    }
}
