/*
 * Blends spans of 32-bit pixels into a PdfByteRenderingSurface, whose Bitmap is one contiguous
 * byte array with four bytes per pixel and rows Width pixels wide, starting at Bounds (X1, Y1).
 * Each of the three overrides computes the byte offset ((y - Y1) * Width + (x - X1)) * 4 and
 * passes it, with the source bytes and coverage, to managerCache.ListClient, which writes the
 * pixels.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    internal class MethodToken : FunctionManager
    {
        private PdfByteRenderingSurface rasterSurface;
        private byte[] byteCache;

        internal MethodToken(PdfByteRenderingSurface surface)
        {
            rasterSurface = surface;
            // byteCache holds one converted span of up to LineWidth (32768) pixels at four bytes
            // each; a larger count would index past it.
            byteCache = new byte[LineWidth * 4];
        }

        internal override void LoadRegistry(ViewOptions surface)
        {
            int num = surface.OrderComponent;
            int num2 = surface.CheckActivity();
            int num3 = 1;
            // Entries are read from index 1 up to and including the count CheckActivity returns,
            // all on row OrderComponent. Example: X1 100, Y1 50, Width 200, row 52 and dataSet 110
            // give ((2 * 200) + 10) * 4 = 1640.
            while (num3<=num2)
            {
                PackageProvider puzzleDescriptor = surface.fontCache[num3];
                managerCache.ListClient(rasterSurface.Bitmap, ((num - rasterSurface.Bounds.Y1) * rasterSurface.Width + (puzzleDescriptor.dataSet - rasterSurface.Bounds.X1)) * 4, puzzleDescriptor.keywordsList, surface.idCache,surface.activeContainer, puzzleDescriptor.lineList);
                num3++;
            }
        }
        private const int LineWidth = 32768;

        internal override void AddOutline(int x, int y, int count, int[] pixels, int offset, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < count; i++)
            {
                // The bytes of each pixel int are written red, green, blue, alpha; for example
                // 0xFF336699 becomes 33 66 99 FF.
                byteCache[4 * i + 3] = (byte)((pixels[offset + i] >> 24) & 0xff);
                byteCache[4 * i] = (byte)((pixels[offset + i] >> 16) & 0xff);
                byteCache[4 * i + 1] = (byte)((pixels[offset + i] >> 8) & 0xff);
                byteCache[4 * i + 2] =(byte)( pixels[offset + i]    & 0xff);
                
            }

            this.managerCache.ListClient(this.rasterSurface.Bitmap, ((y - this.rasterSurface.Bounds.Y1) * this.rasterSurface.Width + (x - this.rasterSurface.Bounds.X1)) * 4, count, this.byteCache, 0, mask, maskOffset);
        }

        internal override void ReduceMemory(PdfRenderingSurface surface, int sourceX, int sourceY, int length, int rows, int targetX, int targetY, IMaskRenderingSurface maskSurface, int maskX)
        {
            byte[] bitmap = (surface as PdfByteRenderingSurface).Bitmap;
            int num = sourceX;
            int width = surface.Width;
            byte[] maskBitmap;
            // Without a mask, one row of surface.Width bytes set to 255 gives full coverage. With
            // width and num at 0, every row reads that same buffer from offset 0, so length must
            // not exceed surface.Width.
            if (maskSurface == null)
            {
                maskX = 0;
                num = 0;
                width = 0;
                maskBitmap = new byte[surface.Width];
                for (int j = 0; j < maskBitmap.Length; j++)
                {
                    maskBitmap[j] = 255;
                }
            }
            else
            {
                maskBitmap = (maskSurface as PdfGray8RenderingSurface).Bitmap;
            }
            for (int k = 0; k < rows; k++)
            {
                // The source offset uses the source surface's own Width and Bounds.Y1 for row k +
                // sourceY. The mask offset advances by the source Width per row, starting at
                // sourceX.
                this.managerCache.ListClient(this.rasterSurface.Bitmap, ((k + targetY - this.rasterSurface.Bounds.Y1) * this.rasterSurface.Width + (targetX - this.rasterSurface.Bounds.X1)) * 4, length, bitmap, ((k + sourceY - surface.Bounds.Y1) * surface.Width + sourceX) * 4, maskBitmap, k * width + num);
            }

        }
    }
}
