/*
 * Blends rendered pixels into a surface held as one flat byte array, four bytes per pixel, row
 * after row. Every override turns x and y into the byte index ((y - top) * Width + (x - left)) *
 * 4. It then hands the array and that index to parentLock.AttachAssembly, and whole-surface copies
 * go row by row with an optional mask.
 */
namespace SeldaZo
{
    internal class FunctionSite : BookmarkSite
    {
        MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface surface;
        byte[] lineBuffer;
        const int MaxPixels = 128 << 8;

        internal FunctionSite(MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface surface)
        {
            this.surface = surface;
            // Holds 131072 bytes, which is four for each of MaxPixels (32768) pixels;
            // DisablePackage fills it from index zero.
            this.lineBuffer = new byte[256 << 9];
        }

        internal override void UnregisterBuilder(MethodSerializer scanline)
        {
            int y = scanline.OrderMenu;
            int count = scanline.DisposeTextFile();

            for (int i = 1; i <= count; i++)
            {
                LineTable span = scanline.syncObjectList[i];
                // Example: with bounds starting at 0, 0 and a Width of 100, a span at x 5 on row 2
                // starts at byte (2 * 100 + 5) * 4 = 820.
                this.parentLock.AttachAssembly(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.Width + (span.dataPosition - this.surface.Bounds.X1)) * 4, span.activeNode, scanline.sessionToken, scanline.reasonHandle, span.previousVersion);
            }
        }

        internal override void DisablePackage(int x, int y, int length, int[] source, int sourceOffset, byte[] covers, int coverOffset)
        {
            for (int i = 0; i < length; i++)
            {
                // Bits 24-31 go to byte 3, and bits 16-23, 8-15 and 0-7 go to bytes 0, 1 and 2;
                // 0x11223344 becomes 22 33 44 11.
                this.lineBuffer[4 * i + 3] = (byte)((source[sourceOffset + i] >> 24) & 255);
                this.lineBuffer[4 * i] = (byte)((source[sourceOffset + i] >> 16) & 255);
                this.lineBuffer[4 * i + 1] = (byte)((source[sourceOffset + i] >> 8) & 255);
                this.lineBuffer[4 * i + 2] = (byte)((source[sourceOffset + i] >> 0) & 255);
            }
            {
                var bitmap = this.surface.Bitmap;
                this.parentLock.AttachAssembly(bitmap, ((y - this.surface.Bounds.Y1) * this.surface.Width + (x - this.surface.Bounds.X1)) * 4, length, this.lineBuffer, 0, covers, coverOffset);
            }
        }

        internal override void AllocateAction(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskOffset)
        {
            byte[] r = ((MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface)source).Bitmap;
            int x = sourceX;
            int sh = source.Width;

            byte[] maskBmp;
            if (mask == null)
            {
                maskOffset = 0;
                x = 0;
                // With no mask, sh and x are both 0, so i * sh + x reads the start of the one row
                // of 255s on every line.
                sh = 0;
                maskBmp = new byte[source.Width];
                for (int j = 0; j < maskBmp.Length; j++)
                {
                    maskBmp[j] = 255;
                }
            }
            else
            {
                // The mask uses the source's row stride: row i starts at i * source.Width and is
                // read from sourceX.
                maskBmp = ((MivaFen.Rendering.RenderingSurfaces.PdfGray8RenderingSurface)mask).Bitmap;
            }

            for (int i = 0; i < height; i++)
            {
                this.parentLock.AttachAssembly(this.surface.Bitmap, ((i + destY - this.surface.Bounds.Y1) * this.surface.Width + (destX - this.surface.Bounds.X1)) * 4, width, r, ((i + sourceY - source.Bounds.Y1) * source.Width + (sourceX - source.Bounds.X1)) * 4, maskBmp, i * sh + x);
            }
        }
    }
}
