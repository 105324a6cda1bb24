/*
 * Blends rendered pixels into a strip surface whose rows are separate byte arrays, at three bytes
 * per destination pixel. Each override finds the row as y minus the surface's top bound and the
 * byte offset as three times x minus its left bound. It then hands that row and offset, with the
 * pixel data, to parentLock.BatchBuildTemplate.
 */
namespace SeldaZo
{
    internal class ConditionQueue : BookmarkSite
    {
        MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface;
        byte[] lineBuffer;
        const int MaxPixels = 256 << 8;

        internal ConditionQueue(MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface)
        {
            this.surface = surface;
            // Holds 262144 bytes, which is four for each of MaxPixels (65536) pixels;
            // DisablePackage fills it from index zero.
            this.lineBuffer = new byte[256 << 10];
        }

        internal override void UnregisterBuilder(MethodSerializer scanline)
        {
            int y = scanline.OrderMenu;
            {
                int count = scanline.DisposeTextFile();

                // Spans are read from index 1 up to and including the count that DisposeTextFile
                // returns.
                for (int i = 1; i <= count; i++)
                {
                    LineTable span = scanline.syncObjectList[i];
                    this.parentLock.BatchBuildTemplate(this.surface.Bitmap[y - this.surface.Bounds.Y1], (span.dataPosition - this.surface.Bounds.X1) * 3, span.activeNode, scanline.sessionToken, scanline.reasonHandle, span.previousVersion);
                }
            }
        }

        internal override void DisablePackage(int x, int y, int length, int[] source, int sourceOffset, byte[] covers, int coverOffset)
        {
            for (int i = 0; i < length; i++)
            {
                // Each int is split so that bits 24-31 land at byte 3 and bits 16-23, 8-15 and 0-7
                // land at bytes 0, 1 and 2; 0x11223344 becomes 22 33 44 11.
                this.lineBuffer[4 * i + 3] = (byte)((source[sourceOffset + i] >> 24) & 255);
                this.lineBuffer[4 * i] = (byte)((source[sourceOffset + i] >> 16) & 255);
                this.lineBuffer[4 * i + 1] = (byte)((source[sourceOffset + i] >> 8) & 255);
                this.lineBuffer[4 * i + 2] = (byte)((source[sourceOffset + i] >> 0) & 255);
            }
            {
                var bitmap = this.surface.Bitmap;
                this.parentLock.BatchBuildTemplate(bitmap[y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1) * 3, length, this.lineBuffer, 0, covers, coverOffset);
            }
        }

        internal override void AllocateAction(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskOffset)
        {
            byte[][] r = ((MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte>)source).Bitmap;
            int x = sourceX;
            int sh = 0;

            byte[][] maskBmp;
            // With no mask, one row of 255s serves every line: sh stays 0, so maskBmp[i * sh] is
            // always row 0, and x is reset to read it from the start. With a mask, sh is 1, so
            // mask row i pairs with copied row i, read from sourceX.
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

            for (int i = 0; i < height; i++)
            {
                // Source bytes start at sourceX times four, which is four bytes per source pixel.
                this.parentLock.BatchBuildTemplate(this.surface.Bitmap[i + destY - this.surface.Bounds.Y1], (destX - this.surface.Bounds.X1) * 3, width, r[i + sourceY - source.Bounds.Y1], (sourceX) * 4, maskBmp[i * sh], x);
            }
        }
    }
}
