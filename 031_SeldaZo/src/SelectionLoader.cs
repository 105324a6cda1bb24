/*
 * Blends rendered pixels into a gray strip surface whose rows are separate byte arrays, one byte
 * per destination pixel. Packed int colors are reduced to gray and alpha byte pairs in lineBuffer
 * before blending. UncheckBookmark reduces a single color to a 16-bit value in a similar way.
 * Every override passes the destination row and x - left to parentLock.CloseTeltanex.
 */
namespace SeldaZo
{
    internal class SelectionLoader : BookmarkSite
    {
        MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface surface;
        byte[] lineBuffer;
        const int MaxPixels = 256 << 8;

        internal SelectionLoader(MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface surface)
        {
            this.surface = surface;
            // Holds 131072 bytes, which is two for each of MaxPixels (65536) pixels.
            this.lineBuffer = new byte[256 << 9];
        }

        internal override int UncheckBookmark(int color)
        {
            // Keeps the top byte as the high byte and puts the integer mean of the low three bytes
            // below it: 0xFF306090 gives 255 * 256 + (48 + 96 + 144) / 3 = 65376.
            byte r = (byte)((color >> 24) & 255);
            byte g = (byte)((color >> 16) & 255);
            byte b = (byte)((color >> 8) & 255);
            byte a = (byte)((color >> 0) & 255);

            byte ga = (byte)((g + b + a) / 3);

            return (((r) << 8) + (ga));
        }

        internal override void UnregisterBuilder(MethodSerializer scanline)
        {
            int y = scanline.OrderMenu;
            int count = scanline.DisposeTextFile();

            for (int i = 1; i <= count; i++)
            {
                LineTable span = scanline.syncObjectList[i];
                // The destination offset is not scaled, because this surface holds one byte per
                // pixel.
                this.parentLock.CloseTeltanex(this.surface.Bitmap[y - this.surface.Bounds.Y1], span.dataPosition - this.surface.Bounds.X1, span.activeNode, scanline.sessionToken, scanline.reasonHandle, span.previousVersion);
            }
        }

        internal override void DisablePackage(int x, int y, int length, int[] source, int sourceOffset, byte[] covers, int coverOffset)
        {
            byte r, g, b, a;
            for (int i = 0; i < length; i++)
            {
                a = (byte)((source[sourceOffset + i] >> 24) & 255);
                r = (byte)((source[sourceOffset + i] >> 16) & 255);
                g = (byte)((source[sourceOffset + i] >> 8) & 255);
                b = (byte)((source[sourceOffset + i] >> 0) & 255);
                // Gray is the integer mean of R, G and B, and alpha is stored next to it. The
                // buffer is read from offset zero.
                this.lineBuffer[2 * i] = (byte)((r + g + b) / 3);
                this.lineBuffer[2 * i + 1] = a;
            }

            {
                var bitmap = this.surface.Bitmap;
                // The source buffer holds two bytes per pixel, while the destination offset counts
                // single bytes.
                this.parentLock.CloseTeltanex(bitmap[y - this.surface.Bounds.Y1], x - this.surface.Bounds.X1, length, this.lineBuffer, 0, covers, coverOffset);
            }
        }

        internal override void AllocateAction(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskOffset)
        {
            // Source rows are read from sourceX * 2, two bytes per source pixel.
            byte[][] r = ((NodeToken)source).Bitmap;
            int x = sourceX;
            int sh = 0;

            byte[][] maskBmp;
            if (mask == null)
            {
                // Without a mask, sh and x are both 0, so every line reads the one row of 255s
                // from its start. With a mask, mask row i goes with copied row i, read from
                // sourceX.
                maskOffset = 0;
                x = 0;
                maskBmp = new byte[1][];
                maskBmp[0] = new byte[source.Width];
                for (int j = 0; j < maskBmp[0].Length; j++)
                {
                    maskBmp[0][j] = 255;
                }
            }
            else
            {
                sh = 1;
                maskBmp = ((MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface)mask).Bitmap;
            }

            var bitmap = this.surface.Bitmap;
            for (int i = 0; i < height; i++)
            {
                this.parentLock.CloseTeltanex(bitmap[i + destY - this.surface.Bounds.Y1], destX - this.surface.Bounds.X1, width, r[i + sourceY - source.Bounds.Y1], (sourceX) * 2, maskBmp[i * sh], x);
            }
        }
    }
}
