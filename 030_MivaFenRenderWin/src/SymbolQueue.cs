/*
 * Writes to a byte surface with 3 bytes per destination pixel, fed from rows of 4-byte pixels.
 * Join unpacks ARGB ints into red, green, blue, alpha bytes in lineBuffer. ListMethod copies from
 * another byte surface whose pixels take 4 bytes. Every destination index is a pixel index from
 * the surface bounds times 3, and the bytes go through the filterLength helper's ExitDialog.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    internal class SymbolQueue : SolutionLayout
    {
        private PdfByteRenderingSurface surface;

        private byte[] lineBuffer;

        private const int MaxLineLength = 16384;

        internal SymbolQueue(PdfByteRenderingSurface surface)
        {
            this.surface = surface;

            // Four bytes per pixel for at most MaxLineLength pixels in one Join call.
            lineBuffer = new byte[MaxLineLength << 2];
        }

        internal override void AttachLine(ConnectionInfo scanline)
        {
            int _outer = scanline.CheckSolution;
            int _repeatInner = scanline.BatchBuildDeployment();
            for (int _inner = 1; _inner <= _repeatInner; _inner++)
            {
                XmlFile _run = scanline.logAvailable[_inner];
                // With bounds origin (0, 0), a row width of 100 and a run at (5, 2), the byte
                // offset is (2 * 100 + 5) * 3 = 615.
                filterLength.ExitDialog(
                    captionLength: surface.Bitmap,
                    previousUrl: ((_outer - surface.Bounds.Y1) * surface.managerCache + (_run.captionLength - surface.Bounds.X1)) * 3,
                    childCancel: _run.previousUrl,
                    wrapperDisposed: scanline.categoryID,
                    childCategory: scanline.currentOptions,
                    filterLength: _run.childCancel
                );
            }
        }

        internal override void Join(int x, int y, int length, int[] pixels, int pixelOffset, byte[] mask, int maskOffset)
        {
            for (int _startIndex = 0; _startIndex < length; _startIndex++)
            {
                // Alpha goes to byte 3 and red, green, blue to bytes 0 to 2, so 0x80102030 is laid
                // out as 10 20 30 80 in hex.
                lineBuffer[4 * _startIndex + 3] = ((byte)((pixels[pixelOffset + _startIndex] >> 24) & 0xFF));
                lineBuffer[4 * _startIndex] = ((byte)(((pixels[pixelOffset + _startIndex]) >> 0x10) & 0xFF));
                lineBuffer[4 * _startIndex + 1] = ((byte)((pixels[pixelOffset + _startIndex] >> 0x8) & 0xFF));
                lineBuffer[4 * _startIndex + 2] = ((byte)(pixels[pixelOffset + _startIndex] & 0xFF));
            }
            this.filterLength.ExitDialog(
                surface.Bitmap,
                ((y - surface.Bounds.Y1) * surface.managerCache + (x - surface.Bounds.X1)) * 3,
                length,
                lineBuffer,
                pixelOffset << 2,
                mask,
                maskOffset
            );
        }

        internal override void ListMethod(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destinationX, int destinationY, IMaskRenderingSurface mask, int maskOffset)
        {
            byte[] _bitmap = (source as PdfByteRenderingSurface).Bitmap;
            int _u = sourceX;
            int _tW = source.managerCache;

            byte[] _mask;

            // With no mask, one 0xFF row is reused for every row by setting the row step and
            // column start to 0.
            if (mask == null)
            {
                maskOffset = 0;
                _u = 0;
                _tW = 0;
                _mask = new byte[source.managerCache];
                for (int _l = 0; _l < source.managerCache; _l++)
                {
                    _mask[_l] = 0xFF;
                }
            }
            else
            {
                _mask = (mask as PdfGray8RenderingSurface).Bitmap;
            }

            for (int _v = 0; _v < height; _v++)
            {
                // The source byte offset is the source pixel index times 4.
                this.filterLength.ExitDialog(
                    surface.Bitmap,
                    ((_v + destinationY - surface.Bounds.Y1) * surface.managerCache + (destinationX - surface.Bounds.X1)) * 3,
                    width,
                    _bitmap,
                    ((_v + sourceY - source.Bounds.Y1) * source.managerCache + sourceX) << 2,
                    _mask,
                    _v * _tW + _u
                );
            }
        }
    }
}
