/*
 * Blends spans of 32-bit pixels into a PdfStripRenderingSurface<byte>, whose Bitmap is an array of
 * row arrays. The row is picked by y - Bounds.Y1 and the byte offset inside it is (x - X1) * 4, so
 * no row stride is multiplied in. Each override hands the row array, that offset, the source bytes
 * and the coverage to managerCache.ListClient.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    internal class PathStream : FunctionManager
    {
        private PdfStripRenderingSurface<byte> rasterSurface;
        private byte[] byteCache;

        internal PathStream(PdfStripRenderingSurface<byte> surface)
        {
            rasterSurface = surface;
            // byteCache holds one converted span of up to LineWidth (65536) pixels at four bytes
            // each; a larger count would index past it.
            byteCache = new byte[LineWidth * 4];
        }

        internal override void LoadRegistry(ViewOptions surface)
        {
            int num = surface.OrderComponent;
            int num2 = surface.CheckActivity();
            int num3 = 1;
            // Entries run from index 1 up to and including the count CheckActivity returns, all on
            // row OrderComponent. With X1 100 and dataSet 110, the offset is 40 bytes into that
            // row.
            while (num3<=num2)
            {
                PackageProvider puzzleDescriptor = surface.fontCache[num3];
                managerCache.ListClient(rasterSurface.Bitmap[num - rasterSurface.Bounds.Y1], (puzzleDescriptor.dataSet - rasterSurface.Bounds.X1) * 4, puzzleDescriptor.keywordsList, surface.idCache,surface.activeContainer, puzzleDescriptor.lineList);
                num3++;
            }
        }

        private const int LineWidth = 65536;

        internal override void AddOutline(int x, int y, int count, int[] pixels, int offset, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < count; i++)
            {
                // Each ARGB int is split into bytes in the order R, G, B, A at offsets 0 to 3. For
                // example, 0x80FF2010 becomes FF 20 10 80.
                byteCache[4 * i + 3] = (byte)((pixels[offset + i] >> 24) & 0xff);
                byteCache[4 * i] = (byte)((pixels[offset + i] >> 16) & 0xff);
                byteCache[4 * i + 1] = (byte)((pixels[offset + i] >> 8) & 0xff);
                byteCache[4 * i + 2] =(byte)( pixels[offset + i]    & 0xff);
                
            }
            this.managerCache.ListClient(this.rasterSurface.Bitmap[y- this.rasterSurface.Bounds.Y1], (x - this.rasterSurface.Bounds.X1) * 4, count, this.byteCache, 0, mask, maskOffset);
        }

        internal override void ReduceMemory(PdfRenderingSurface surface, int sourceX, int sourceY, int length, int rows, int targetX, int targetY, IMaskRenderingSurface maskSurface, int maskX)
        {
            byte[][] bitmap = (surface as PdfStripRenderingSurface<byte>).Bitmap;
            int num = sourceX;
            int width = 0;
            byte[][] maskBitmap;
            // Without a mask, a single all-255 row gives full coverage. The row multiplier stays 0
            // and num is 0, so every row reads mask row 0 from offset 0, and length must not
            // exceed surface.Width.
            if (maskSurface == null)
            {
                maskX = 0;
                num = 0;
                maskBitmap = new byte[1][];
                maskBitmap[0] = new byte[surface.Width];
                for (int j = 0; j < maskBitmap[0].Length; j++)
                {
                    maskBitmap[0][j] = 255;
                }
            }
            else
            {
                // With a mask, a multiplier of 1 makes k * width select mask row k, read from
                // offset sourceX.
                width = 1;
                maskBitmap = (maskSurface as PdfGray8StripRenderingSurface).Bitmap;
            }

            for (int k = 0; k < rows; k++)
            {
                // The source row is k + sourceY - surface.Bounds.Y1, read from byte sourceX * 4.
                // The destination row is k + targetY - Y1, written from byte (targetX - X1) * 4.
                this.managerCache.ListClient(this.rasterSurface.Bitmap[k + targetY - rasterSurface.Bounds.Y1], (targetX - this.rasterSurface.Bounds.X1) * 4, length, bitmap[k + sourceY - surface.Bounds.Y1], sourceX * 4, maskBitmap[k * width], num);
            }
                    
        }
    }
}
