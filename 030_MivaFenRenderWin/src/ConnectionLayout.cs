/*
 * Writes coverage into a one-byte-per-pixel gray strip mask and exposes it through TestProcess.
 * FindFunction copies each segment's bytes from scanline.childFont, starting at the segment's
 * activeLock, into the scanline's mask row; Buffer.BlockCopy counts bytes, which here equal
 * pixels.
 */
using MivaFen.Render.Win;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    internal class ConnectionLayout : WindowList
    {
        private readonly PdfGray8StripRenderingSurface mask;

        internal ConnectionLayout(PdfGray8StripRenderingSurface mask)
        {
            this.mask = mask;
        }

        internal override IMaskRenderingSurface TestProcess()
        {
            return this.mask;
        }

        internal override void FindFunction(ServerDesigner scanline)
        {
            int y = scanline.PrintToolbar;
            int count = scanline.DisposeAddin();
            for (int i = 1; i <= count; i++)
            {
                QueueFactory segment = scanline.containerAvailable[i];
                byte[][] rows = this.mask.Bitmap;
                System.Buffer.BlockCopy(scanline.childFont, segment.activeLock, rows[(y - this.mask.Bounds.Y1)], (segment.activeMessage - this.mask.Bounds.X1), segment.nextReason);
            }
        }
    }
}
