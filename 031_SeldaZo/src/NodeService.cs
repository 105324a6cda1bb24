/*
 * Blends rendered pixels into a surface held as one flat int array, one int per pixel. Each
 * override computes the index (y - top) * Width + (x - left) with no byte scaling and hands the
 * array to parentLock.AttachAssembly. Colors already arrive as ints, so DisablePackage passes its
 * source array and offset straight through, with no line buffer.
 */
namespace SeldaZo
{
    internal class NodeService : BookmarkSite
    {
        MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface surface;

        internal NodeService(MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface surface)
        {
            this.surface = surface;
        }

        internal override void UnregisterBuilder(MethodSerializer scanline)
        {
            int y = scanline.OrderMenu;
            int count = scanline.DisposeTextFile();

            for (int i = 1; i <= count; i++)
            {
                LineTable span = scanline.syncObjectList[i];
                // Spans run from index 1 to the count that DisposeTextFile returns, and each
                // passes its start, its length and one value of its own. Example: with Width 100
                // and bounds at 0, 0, x 5 on row 2 is index 205.
                this.parentLock.AttachAssembly(this.surface.Bitmap, (y - this.surface.Bounds.Y1) * this.surface.Width + (span.dataPosition - this.surface.Bounds.X1), span.activeNode, scanline.sessionToken, scanline.reasonHandle, span.previousVersion);
            }
        }

        internal override void DisablePackage(int x, int y, int length, int[] source, int sourceOffset, byte[] covers, int coverOffset)
        {
            {
                this.parentLock.AttachAssembly(this.surface.Bitmap, (y - this.surface.Bounds.Y1) * this.surface.Width + (x - this.surface.Bounds.X1), length, source, sourceOffset, covers, coverOffset);
            }
        }

        internal override void AllocateAction(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskOffset)
        {
            int[] r = ((MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface)source).Bitmap;
            int x = sourceX;
            int sh = source.Width;

            byte[] maskBmp;
            if (mask == null)
            {
                maskOffset = 0;
                x = 0;
                // A null mask gives one row of 255s, read from index 0 on every line because sh
                // and x are both 0. A real mask is read with source.Width as its row stride,
                // starting at sourceX.
                sh = 0;
                maskBmp = new byte[source.Width];
                for (int j = 0; j < source.Width; j++)
                {
                    maskBmp[j] = 255;
                }
            }
            else
            {
                maskBmp = ((MivaFen.Rendering.RenderingSurfaces.PdfGray8RenderingSurface)mask).Bitmap;
            }

            for (int i = 0; i < height; i++)
            {
                this.parentLock.AttachAssembly(this.surface.Bitmap, (i + destY - this.surface.Bounds.Y1) * this.surface.Width + (destX - this.surface.Bounds.X1), width, r, (i + sourceY - source.Bounds.Y1) * source.Width + (sourceX - source.Bounds.X1), maskBmp, i * sh + x);
            }
        }
    }
}
