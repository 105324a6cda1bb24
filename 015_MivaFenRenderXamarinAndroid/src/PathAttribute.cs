/*
 * Exposes the packed one-bit-per-pixel bytes of a black-and-white surface as a readable stream,
 * copying straight from its Bitmap.
 */
using System.IO;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Stream over PdfBlackWhiteRenderingSurface data.
    /// </summary>
    internal class PathAttribute : WindowTree
    {
        /// <inheritdoc />
        internal PathAttribute(PdfBlackWhiteRenderingSurface surface) : base(surface)
        {
            // Rows are padded to whole bytes: width 10 takes (10+7)/8 = 2 bytes, times imgHei
            // rows.
            childUri = ((surface.imgWid + 7) / 8) * surface.imgHei;
        }

        /// <see cref = "Stream.Read" />
        public override int Read(byte[] buffer, int offset, int count)
        {
            if (childUri == 0 || windowPosition == childUri)
            {
                return 0;
            }

            // Clamps to the bytes left, so the last read may return fewer than count.
            int toRead = (int)System.Math.Min(childUri - windowPosition, count);

            PdfBlackWhiteRenderingSurface s = previousGenerator as PdfBlackWhiteRenderingSurface;

            System.Array.Copy(s.Bitmap, (int)windowPosition, buffer, offset, toRead);

            windowPosition += toRead;

            return toRead;
        }
    }
}
