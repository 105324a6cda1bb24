/*
 * Writes rendered output into a PdfByteRenderingSurface through the blending routine
 * managerCollection.ShowVector. It handles three inputs: scanline coverage spans from a VectorType
 * with the clip's single color, runs of per-pixel ARGB colors, and rectangles copied from another
 * byte surface under an optional gray mask. Per-pixel colors are reduced to a gray byte and an
 * alpha byte before blending. Every destination offset is the pixel's row and column relative to
 * the surface's Bounds origin, folded into one index with the surface Width.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    using System;
    using MivaFen.Rendering.RenderingSurfaces;

    internal class BookmarkDictionary : ReferenceEventArgs
    {
        private PdfByteRenderingSurface _surface;
        /// <summary>
        /// Scratch row for SortQueue holding a gray byte and an alpha byte per pixel, so its 32768
        /// bytes cover at most 16384 pixels in one call.
        /// </summary>
        private byte[] _bs;
        private const int _maxScanLineNumber = 16384;

        internal BookmarkDictionary(PdfByteRenderingSurface surface)
        {
            this._surface = surface;
            this._bs = new byte[32768];
        }

        internal override int PrintCondition(int color)
        {
            // Averages R, G and B into one gray byte and places alpha in the byte above it, giving
            // a 16-bit value; for 0x80FF0000 the gray is 255 / 3 = 85 and the result is 0x8055.
            byte entryA = (byte)((color >> 24) & 0xFF);
            byte entryR = (byte)((color >> 16) & 0xFF);
            byte entryG = (byte)((color >> 8) & 0xFF);
            byte entryB = (byte)(color & 0xFF);
            byte entryGray = (byte)((entryR + entryG + entryB) / 3);
            return (Convert.ToInt32(entryA) << 8) | entryGray;
        }

        internal override void SearchClient(VectorType clip)
        {
            int y = clip.RebuildSymbol;
            int n = clip.DisconnectDialog();
            // Spans are stored from index 1 up to the count, so the loop starts at 1; each span's
            // _index points into the clip's coverage buffer.
            for (int i = 1; i <= n; i++)
            {
                OptionsManager span = clip._manager[i];
                this.managerCollection.ShowVector(
                    this._surface.Bitmap,
                    (y - this._surface.Bounds.Y1) * this._surface.Width + (span._x - this._surface.Bounds.X1),
                    span._len,
                    clip._color_handle,
                    clip._text,
                    span._index);
            }
        }

        internal override void SortQueue(int x, int y, int length, int[] color, int colorIndex, byte[] alpha, int alphaIndex)
        {
            for (int i = 0; i < length; i++)
            {
                byte entryA = (byte)((color[colorIndex + i] >> 24) & 0xFF);
                byte entryR = (byte)((color[colorIndex + i] >> 16) & 0xFF);
                byte entryG = (byte)((color[colorIndex + i] >> 8) & 0xFF);
                byte entryB = (byte)(color[colorIndex + i] & 0xFF);
                // Pairs are laid out gray first, then alpha, two bytes per pixel from the start of
                // the scratch row.
                this._bs[2 * i] = (byte)((entryR + entryG + entryB) / 3);
                this._bs[2 * i + 1] = entryA;
            }
            this.managerCollection.ShowVector(
                this._surface.Bitmap,
                (y - this._surface.Bounds.Y1) * this._surface.Width + (x - this._surface.Bounds.X1),
                length,
                this._bs,
                0,
                alpha,
                alphaIndex);
        }

        internal override void AddConnection(PdfRenderingSurface surface, int px, int py, int xLength, int yLength, int x, int y, IMaskRenderingSurface maskSurface, int maskIndex)
        {
            // The source is read at two bytes per pixel, matching the gray-and-alpha pairs, which
            // is why its offset below is doubled.
            byte[] contentRenderingBuffer = (surface as PdfByteRenderingSurface).Bitmap;

            int maskBufferOffset1 = px;
            int maskBufferOffset2 = surface.Width;

            byte[] maskRenderingBuffer;

            // Without a mask, a single row of full coverage (255) stands in, and zeroing both
            // offsets makes every row read from its start.
            if (maskSurface == null)
            {
                maskIndex = 0;
                maskBufferOffset1 = 0;
                maskBufferOffset2 = 0;

                maskRenderingBuffer = new byte[surface.Width];
                for (int i = 0; i < surface.Width; i++)
                {
                    maskRenderingBuffer[i] = 255;
                }
            }
            else
            {
                maskRenderingBuffer = (maskSurface as PdfGray8RenderingSurface).Bitmap;
            }
            // Row t of the destination, starting at (x, y + t), takes row py + t of the source
            // from column px and mask row t * Width + px.
            for (int t = 0; t < yLength; t++)
            {
                this.managerCollection.ShowVector(
                    this._surface.Bitmap,
                    (t + y - this._surface.Bounds.Y1) * this._surface.Width + (x - this._surface.Bounds.X1),
                    xLength,
                    contentRenderingBuffer,
                    ((t + py - surface.Bounds.Y1) * surface.Width + (px - surface.Bounds.X1)) * 2,
                    maskRenderingBuffer,
                    t * maskBufferOffset2 + maskBufferOffset1);
            }
        }
    }
}
