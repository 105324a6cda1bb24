/*
 * Blends rendered pixels into a strip surface of separate row arrays holding two bytes per pixel.
 * It passes each destination row and the byte offset (x - left) * 2 to parentLock.UncheckActivity.
 * Packed int colors become gray and alpha byte pairs in lineBuffer before blending.
 * UncheckBookmark turns one color into a 16-bit value, with the top byte high and the mean of the
 * other three low.
 */
namespace SeldaZo
{
    internal class SymbolSite : BookmarkSite
    {
        NodeToken surface;
        byte[] lineBuffer;
        const int MaxPixels = 256 << 8;

        internal SymbolSite(NodeToken surface)
        {
            this.surface = surface;
            // Holds 131072 bytes, which is two for each of MaxPixels (65536) pixels.
            this.lineBuffer = new byte[256 << 9];
        }

        internal override int UncheckBookmark(int color)
        {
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
                // Spans run from index 1 up to the count that DisposeTextFile returns, and each
                // passes its start, its length and one value.
                this.parentLock.UncheckActivity(this.surface.Bitmap[y - this.surface.Bounds.Y1], (span.dataPosition - this.surface.Bounds.X1) * 2, span.activeNode, scanline.sessionToken, scanline.reasonHandle, span.previousVersion);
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
                // Gray is the integer mean of bits 16-23, 8-15 and 0-7, stored before the top
                // byte; 0x80306090 gives 96 and then 128.
                this.lineBuffer[2 * i] = (byte)((r + g + b) / 3);
                this.lineBuffer[2 * i + 1] = a;
            }

            {
                var bitmap = this.surface.Bitmap;
                // Both the destination and this buffer hold two bytes per pixel, so x - left is
                // doubled.
                this.parentLock.UncheckActivity(bitmap[y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1) * 2, length, this.lineBuffer, sourceOffset * 2, covers, coverOffset);
            }
        }

        internal override void AllocateAction(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskOffset)
        {
            byte[][] r = ((NodeToken)source).Bitmap;
            int x = sourceX;
            int sh = 0;

            byte[][] maskBmp;
            if (mask == null)
            {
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
                // Whole-surface copies read each source row from sourceX * 2. With a mask, mask
                // row i is read from sourceX; without one, sh and x are 0, so one row of 255s
                // serves every line.
                this.parentLock.UncheckActivity(bitmap[i + destY - this.surface.Bounds.Y1], (destX - this.surface.Bounds.X1) * 2, width, r[i + sourceY - source.Bounds.Y1], (sourceX) * 2, maskBmp[i * sh], x);
            }
        }
    }
}
