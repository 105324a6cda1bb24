/*
 * Writes to a byte surface that stores each pixel as a gray byte followed by an alpha byte. Colors
 * come in as packed ARGB ints and are turned to gray by averaging red, green and blue. AttachLine,
 * Join and ListMethod work out the destination pixel index from the surface bounds and row width,
 * then hand the bytes to the filterLength helper's FindBitmap, which must be set before any of
 * them runs.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    internal class PackageScope : SolutionLayout
    {
        private PdfByteRenderingSurface surface;

        /// <summary>
        /// Holds one converted row as gray/alpha pairs, so Join can take at most MaxLineLength
        /// pixels per call.
        /// </summary>
        private byte[] lineBuffer;

        private const int MaxLineLength = 16384;

        internal PackageScope(PdfByteRenderingSurface surface)
        {
            this.surface = surface;
            lineBuffer = new byte[MaxLineLength << 1];
        }

        internal override int PublishAssembly(int color)
        {
            byte _byA = (byte)((color >> 24) & 0xFF);
            byte _byR = (byte)((color >> 0x10) & 0xFF);
            byte _byG = (byte)((color >> 0x8) & 0xFF);
            byte _byB = ((byte)(color & 0xFF));

            // Gray is the plain mean of the three channels, e.g. R 48, G 96, B 144 gives 96.
            var _gray = (byte)((_byR + _byG + _byB) / 3);

            // Alpha is kept above gray: 0xFF306090 becomes 0xFF60.
            return (_byA << 8) | _gray;
        }

        internal override void AttachLine(ConnectionInfo scanline)
        {
            int _outer = scanline.CheckSolution;
            int _repeatInner = scanline.BatchBuildDeployment();
            for (int _inner = 1; _inner <= _repeatInner; _inner++)
            {
                XmlFile _run = scanline.logAvailable[_inner];
                // The destination index is relative to the surface's top-left bound: with X1 10,
                // Y1 20 and a row width of 100, the pixel (15, 22) lands at 2 * 100 + 5 = 205.
                filterLength.FindBitmap(
                    captionLength: surface.Bitmap,
                    previousUrl: (_outer - surface.Bounds.Y1) * surface.managerCache + (_run.captionLength - surface.Bounds.X1),
                    childCancel: _run.previousUrl,
                    wrapperDisposed: scanline.categoryID,
                    childCategory: scanline.currentOptions,
                    filterLength: _run.childCancel
                );
            }
        }

        internal override void Join(int x, int y, int length, int[] pixels, int pixelOffset, byte[] mask, int maskOffset)
        {
            {
                byte _byA, _byR, _byG, _byB;
                int _j = 0;
                for (; _j < length; _j++)
                {
                    _byA = ((byte)(((pixels[pixelOffset + _j]) >> 24) & 0xFF));
                    _byR = ((byte)(((pixels[pixelOffset + _j]) >> 0x10) & 0xFF));
                    _byG = ((byte)(((pixels[pixelOffset + _j]) >> 0x8) & 0xFF));
                    _byB = ((byte)((pixels[pixelOffset + _j]) & 0xFF));
                    // Gray goes to the even byte and alpha to the odd byte of each pair.
                    lineBuffer[2 * _j] = ((byte)((_byR + _byG + _byB) / 3));
                    lineBuffer[2 * _j + 1] = (_byA);
                }
            }
            this.filterLength.FindBitmap(
                surface.Bitmap,
                (y - surface.Bounds.Y1) * surface.managerCache + (x - surface.Bounds.X1),
                length,
                lineBuffer,
                0,
                mask,
                maskOffset
            );
        }

        internal override void ListMethod(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destinationX, int destinationY, IMaskRenderingSurface mask, int maskOffset)
        {
            {
                byte[] _bitmap = (source as PdfByteRenderingSurface).Bitmap;
                int _u = sourceX;
                int _tW = source.managerCache;

                byte[] _mask;

                // Without a mask, one row of 0xFF is built and both the row step and the column
                // start are set to 0, so every row reads the same full-coverage mask from index 0.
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

                // The source offset is doubled because each source pixel takes two bytes, while
                // the mask index moves one source row per row.
                for (int _v = 0; _v < height; _v++)
                {
                    this.filterLength.FindBitmap(
                        surface.Bitmap,
                        (_v + destinationY - surface.Bounds.Y1) * surface.managerCache + (destinationX - surface.Bounds.X1),
                        width,
                        _bitmap,
                        ((_v + sourceY - source.Bounds.Y1) * source.managerCache + sourceX) << 1,
                        _mask,
                        _v * _tW + _u
                    );
                }

            }
        }
    }
}
