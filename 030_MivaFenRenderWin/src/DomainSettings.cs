using System;

using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Object to fast path rendering surface drawing
    /// for colorized PDF renderer "32bit argb" surface mode.
    /// This class removes limitation in case if
    /// ANDing mask is set to one.
    /// </summary>
    internal class DomainSettings : MenuService
    {
        private PdfByteRenderingSurface surface;
        /// <summary>
        /// The buffer holds 4 bytes per pixel, for up to BufferPixels values per call.
        /// </summary>
        private byte[] buffer;

        private const int BufferPixels = 32 * 1024;

        /// <summary>
        /// Build fast engine
        /// </summary>
        /// <param name="surface">PDF renderer surface</param>
        internal DomainSettings(PdfByteRenderingSurface surface)
        {
            this.surface = surface;
            this.buffer = new byte[BufferPixels * 4];
        }

        /// <summary>
        /// Eval scanline and transit it to the surface.
        /// 4 bytes per pixel
        /// </summary>
        /// <param name="bucket">bucket</param>
        internal override void SearchContext(QueueDictionary bucket)
        {
            int y = bucket.AddDomain;
            for (int count = bucket.UpdateTreeNode(), i = 1; i <= count; i++)
            {
                SolutionHelper span = bucket.filterCollection[i];
                // The surface is one flat array, so the offset is ((rowIndex * Width) +
                // columnIndex) * 4. For example, Y1 10, X1 0, Width 100, y 12, x 5 gives 820.
                containerSet.ReduceConnection(this.surface.Bitmap, 
                    ((y - this.surface.Bounds.Y1) * this.surface.Width + (span.namesList - this.surface.Bounds.X1)) * 4,
                        span.nextUri, bucket.reasonLength, bucket.pathInitialized, span.nameInstance);
            }
        }

        /// <summary>
        /// Fast path source-paint procedure.
        /// </summary>
        /// <param name="x">x</param>
        /// <param name="y">y</param>
        /// <param name="length">length</param>
        /// <param name="values">values</param>
        /// <param name="offset">source origin</param>
        /// <param name="source">source binary</param>
        /// <param name="sourceOffset">source extension</param>
	    internal override void Allocate(int x, int y, int length, int[] values, int offset,
            byte[] source, int sourceOffset)
        {
            for (int i = 0; i < length; i++)
            {
                // The byte order is R, G, B, A, the same as the strip variant.
                this.buffer[4 * i + 3] = (byte)((int)(values[offset + i] >> 24) & 0xff);  
                this.buffer[4 * i + 0] = (byte)((int)(values[offset + i] >> 16) & 0xff); 
                this.buffer[4 * i + 1] = (byte)((int)(values[offset + i] >> 8) & 0xff);  
                this.buffer[4 * i + 2] = (byte)((int)(values[offset + i] >> 0) & 0xff);               
            }

            this.containerSet.ReduceConnection(this.surface.Bitmap, 
                        ((y - this.surface.Bounds.Y1) * this.surface.Width + (x - this.surface.Bounds.X1)) * 4, 
                        length, this.buffer, 0, source, sourceOffset);                

        }

        /// <summary>
        /// Fast path source-over procedure.
        /// </summary>
        /// <param name="source">source surface</param>
        /// <param name="sourceX">source x</param>
        /// <param name="sourceY">source y</param>
        /// <param name="width">width</param>
        /// <param name="height">height</param>
        /// <param name="targetX">target x</param>
        /// <param name="targetY">target y</param>
        /// <param name="mask">mask surface</param>
        /// <param name="maskOrigin">mask origin</param>
        internal override void EnableEmulator(PdfRenderingSurface source, int sourceX, int sourceY,
            int width, int height, int targetX, int targetY, IMaskRenderingSurface mask,
            int maskOrigin)
        {
            byte[] sourceBitmap = (source as PdfByteRenderingSurface).Bitmap;
            int maskX = sourceX;
            // A mask row spans the source width, so row r starts at r * source.Width.
            int maskStep = source.Width;

            byte[] maskBitmap;
            if (mask == null)
            {
                maskOrigin = 0;
                maskX = 0;
                // A step of 0 makes every row read the single opaque row built below.
                maskStep = 0;

                maskBitmap = new byte[source.Width];
                for (int i = 0; i < maskBitmap.Length; i++)
                {
                    maskBitmap[i] = 255;
                }                
            }
            else
            {
                maskBitmap = (mask as PdfGray8RenderingSurface).Bitmap;
            }

            for (int row = 0; row < height; row++)
            {
                // The target and source offsets follow the same flat row-major rule, at 4 bytes
                // per pixel.
                this.containerSet.ReduceConnection(this.surface.Bitmap,
                    ((row + targetY - this.surface.Bounds.Y1) * this.surface.Width +
                            (targetX - this.surface.Bounds.X1)) * 4, width, sourceBitmap,
                            ((row + sourceY - source.Bounds.Y1) * source.Width + (sourceX - source.Bounds.X1)) * 4,
                            maskBitmap, row * maskStep + maskX);                
            }
        }
    }
}
