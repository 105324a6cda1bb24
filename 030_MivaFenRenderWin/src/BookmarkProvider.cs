using System;

using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Object to fast path rendering surface drawing
    /// for colorized PDF renderer strip surface  
    /// mode "gray8alpha" surface format. 
    /// this class removes limitation in case if
    /// ANDing mask is set to one.
    /// </summary>
    internal class BookmarkProvider : MenuService
    {
        private PluginHelper surface;
        /// <summary>
        /// The buffer holds 2 bytes per pixel, gray then alpha, for up to BufferPixels values.
        /// </summary>
        private byte[] buffer;

        private const int BufferPixels = 64 * 1024;

        /// <summary>
        /// Build fast engine
        /// </summary>
        /// <param name="surface">PDF renderer surface</param>
        internal BookmarkProvider(PluginHelper surface)
        {
            this.surface = surface;
            this.buffer = new byte[BufferPixels * 2];
        }

        /// <summary>
        /// Convert color
        /// </summary>
        /// <param name="color">color</param>
        /// <returns>converted color</returns>
        internal override int CloseTextFile(int color)
        {
            // fast path conversion.
            byte alpha = (byte)(((color >> 24) & 0xff));
            // The gray value is the plain average of red, green and blue, with no channel weights.
            byte red = (byte)(((color >> 16) & 0xff));
            byte green = (byte)(((color >> 8) & 0xff));
            byte blue = (byte)(((color >> 0) & 0xff));

            // compute gray level.
            byte gray = (byte)((red + green + blue) / 3);

            // Alpha goes in bits 8 to 15 and gray in bits 0 to 7. For example, 0x80FF0000 gives
            // gray 85 and a result of 0x8055.
            return (alpha << 8) | gray;
        }

        /// <summary>
        /// Eval scanline and transit it to the surface.
        /// </summary>
        /// <param name="bucket">bucket</param>
        internal override void SearchContext(QueueDictionary bucket)
        {
            int y = bucket.AddDomain;
            int count = bucket.UpdateTreeNode();

	        byte[][] targetBitmap = this.surface.Bitmap;

            for (int i = 1; i <= count; i++)
            {
                SolutionHelper span = bucket.filterCollection[i];

                // The byte offset is the x offset times 2, because each pixel is 2 bytes.
                containerSet.SelectConnection(targetBitmap[y - this.surface.Bounds.Y1],
                    (span.namesList - this.surface.Bounds.X1) * 2, 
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
            // convert values.
            for (int i = 0; i < length; i++)
            {  
                byte alpha = (byte)((int)(values[offset + i] >> 24) & 0xff);
                byte red = (byte)((int)(values[offset + i] >> 16) & 0xff);
                byte green = (byte)((int)(values[offset + i] >> 8) & 0xff);
                byte blue = (byte)((int)(values[offset + i] >> 0) & 0xff);

                // Each pixel is written as gray then alpha, matching the layout CloseTextFile
                // produces.
                this.buffer[2 * i + 0] = (byte)((red + green + blue) / 3);
                this.buffer[2 * i + 1] = alpha;  
            }

            byte[][] targetBitmap = this.surface.Bitmap;

            this.containerSet.SelectConnection(targetBitmap[y - this.surface.Bounds.Y1],
                        (x - this.surface.Bounds.X1) * 2, length, 
                        this.buffer, 0, source, sourceOffset);                   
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
            byte[][] sourceBitmap = (source as PluginHelper).Bitmap;
            int maskX = sourceX;

            // With a mask present, each target row reads its own mask row. Without one, every row
            // reuses the opaque row 0.
            int maskStep = 0;
            byte[][] maskBitmap;
            if (mask == null)
            {
                maskOrigin = 0;
                maskX = 0;

                maskBitmap = new byte[1][];
                // The opaque row has source.Width entries, so width must not exceed the source
                // width.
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

            byte[][] targetBitmap = this.surface.Bitmap;

            for (int row = 0; row < height; row++)
            {
                // The source and target offsets use 2 bytes per pixel. The mask is indexed per
                // pixel, so maskX is not scaled.
                this.containerSet.SelectConnection(targetBitmap[row + targetY - this.surface.Bounds.Y1],
                    (targetX - this.surface.Bounds.X1) * 2,
                    width, sourceBitmap[row + sourceY - source.Bounds.Y1], sourceX * 2, 
                    maskBitmap[row * maskStep], maskX);                
            }
        }
    }
}
