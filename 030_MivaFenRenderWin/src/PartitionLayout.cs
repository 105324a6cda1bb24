using System;

using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Object to fast path rendering surface drawing
    /// for colorized PDF renderer strip surface  
    /// mode "32bit argb" surface format. 
    /// this class removes limitation in case if
    /// ANDing mask is set to one.
    /// </summary>
    internal class PartitionLayout : MenuService
    {
        private PdfStripRenderingSurface<byte> surface;
        /// <summary>
        /// The buffer holds 4 bytes per pixel. Allocate can convert at most BufferPixels values in
        /// one call.
        /// </summary>
        private byte[] buffer;

        private const int BufferPixels = 64 * 1024;

        /// <summary>
        /// Build fast engine
        /// </summary>
        /// <param name="surface">PDF renderer surface</param>
        internal PartitionLayout(PdfStripRenderingSurface<byte> surface)
        {
            this.surface = surface;
            this.buffer = new byte[BufferPixels * 4];
        }

        /// <summary>
        /// Eval scanline and transit it to the surface.
        /// </summary>
        /// <param name="bucket">bucket</param>
        internal override void SearchContext(QueueDictionary bucket)
        {
            int y = bucket.AddDomain;
            // The span entries are used from index 1 through count inclusive.
            for (int count = bucket.UpdateTreeNode(), i = 1; i <= count; i++)
            {
                SolutionHelper span = bucket.filterCollection[i];
                // The row is chosen by y relative to the strip's top. The byte offset is the x
                // offset times 4.
                containerSet.ReduceConnection(this.surface.Bitmap[y - this.surface.Bounds.Y1],
                    (span.namesList - this.surface.Bounds.X1) * 4, span.nextUri,
                    bucket.reasonLength, bucket.pathInitialized, span.nameInstance);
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
                // A packed ARGB value is stored as bytes R, G, B, A. For example, 0x80FF0000
                // becomes FF 00 00 80.
                this.buffer[4 * i + 3] = (byte)((int)(values[offset + i] >> 24) & 0xff);  
                this.buffer[4 * i + 0] = (byte)((int)(values[offset + i] >> 16) & 0xff); 
                this.buffer[4 * i + 1] = (byte)((int)(values[offset + i] >> 8) & 0xff);  
                this.buffer[4 * i + 2] = (byte)((int)(values[offset + i] >> 0) & 0xff);               
            }

            this.containerSet.ReduceConnection(this.surface.Bitmap[y - this.surface.Bounds.Y1],
                        (x - this.surface.Bounds.X1) * 4, length, this.buffer, 0, 
                        source, sourceOffset);                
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
            byte[][] sourceBitmap = (source as PdfStripRenderingSurface<byte>).Bitmap;
            int maskX = sourceX;

            // With a mask present, each target row reads its own mask row. Without one, every row
            // reuses row 0.
            int maskStep = 0;
            byte[][] maskBitmap;
            if (mask == null)
            {
                maskOrigin = 0;
                maskX = 0;

                // Without a mask, a single fully opaque row of source.Width stands in for one, so
                // width must not exceed the source width.
                maskBitmap = new byte[1][];
                maskBitmap[0] = new byte[source.Width];
                for (int i = 0; i < maskBitmap[0].Length; i++)
                {
                    maskBitmap[0][i] = 255;
                } 
            }
            else
            {
                maskStep = 1;
                maskBitmap = (mask as PdfGray8StripRenderingSurface).Bitmap;
            }                

            for (int row = 0; row < height; row++)
            {
                this.containerSet.ReduceConnection(this.surface.Bitmap[row + targetY - this.surface.Bounds.Y1],
                    (targetX - this.surface.Bounds.X1) * 4, width, 
                            sourceBitmap[row + sourceY - source.Bounds.Y1], sourceX * 4, 
                            maskBitmap[row * maskStep], maskX);                
            }
        }
    }
}
