/*
 * Writes into a PdfByteRenderingSurface whose destination offsets advance three bytes per pixel,
 * through managerCollection.ProcessAction. Coverage spans are passed with the clip's single color.
 * Per-pixel ARGB colors are first unpacked into 4-byte groups. Rectangles from another byte
 * surface are read at four bytes per pixel under an optional gray mask.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    using MivaFen.Rendering.RenderingSurfaces;

    internal class NodeSerializer : ReferenceEventArgs
    {
        private PdfByteRenderingSurface _surface;
        /// <summary>
        /// Scratch row of four bytes per pixel, so its 65536 bytes hold 16384 pixels per SortQueue
        /// call.
        /// </summary>
        private byte[] _buf;
        private const int _maxScanLineNumber = 16384;

        internal NodeSerializer(PdfByteRenderingSurface surface)
        {
            this._surface = surface;
            this._buf = new byte[65536];
        }

        internal override void SearchClient(VectorType clip)
        {
            int y = clip.RebuildSymbol;
            int n = clip.DisconnectDialog();
            for (int i = 1; i <= n; i++)
            {
                OptionsManager span = clip._manager[i];
                // The destination offset is the pixel index times 3, so pixel 205 starts at byte
                // 615.
                this.managerCollection.ProcessAction(
                    this._surface.Bitmap,
                    ((y - this._surface.Bounds.Y1) * this._surface.Width + (span._x - this._surface.Bounds.X1)) * 3,
                    span._len,
                    clip._color_handle,
                    clip._text,
                    span._index);
            }
        }

        internal override void SortQueue(int x, int y, int length, int[] color, int colorIndex, byte[] alpha, int alphaIndex)
        {
            // Each color is unpacked with R at byte 0, G at 1, B at 2 and alpha at 3; 0x80102030
            // becomes 0x10, 0x20, 0x30, 0x80.
            for (int i = 0; i < length; i++)
            {
                this._buf[4 * i + 3] = (byte)((color[colorIndex + i] >> 24) & 0xFF);
                this._buf[4 * i] = (byte)((color[colorIndex + i] >> 16) & 0xFF);
                this._buf[4 * i + 1] = (byte)((color[colorIndex + i] >> 8) & 0xFF);
                this._buf[4 * i + 2] = (byte)(color[colorIndex + i] & 0xFF);
            }

            this.managerCollection.ProcessAction(
                this._surface.Bitmap,
                ((y - this._surface.Bounds.Y1) * this._surface.Width + (x - this._surface.Bounds.X1)) * 3,
                length,
                this._buf,
                0,
                alpha,
                alphaIndex);
        }

        internal override void AddConnection(PdfRenderingSurface surface, int px, int py, int xLength, int yLength, int x, int y, IMaskRenderingSurface maskSurface, int maskIndex)
        {
            // The source surface is read at four bytes per pixel, hence the factor of 4 on its
            // offset while the destination uses 3.
            byte[] contentRenderingBuffer = (surface as PdfByteRenderingSurface).Bitmap;

            int maskBufferOffset1 = px;
            int maskBufferOffset2 = surface.Width;

            byte[] maskRenderingBuffer;

            // Without a mask, a single 255-filled row with zero offsets stands in, so every row
            // reads full coverage from index 0.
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

            // One ProcessAction call is made per row of the rectangle.
            for (int t = 0; t < yLength; t++)
            {
                this.managerCollection.ProcessAction(
                                  this._surface.Bitmap,
                                  ((t + y - this._surface.Bounds.Y1) * this._surface.Width + (x - this._surface.Bounds.X1)) * 3,
                                  xLength,
                                  contentRenderingBuffer,
                                  ((t + py - surface.Bounds.Y1) * surface.Width + (px - surface.Bounds.X1)) * 4,
                                  maskRenderingBuffer,
                                  t * maskBufferOffset2 + maskBufferOffset1);
            }
        }
    }
}
