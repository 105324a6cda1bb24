/*
 * Draws onto a strip surface of int pixels, where Bitmap holds one int array per row. Each request
 * picks a row by subtracting Bounds.Y1 and passes a column relative to Bounds.X1 to
 * @lock.CleanFunction, with no byte-offset scaling. Scanline segments, ready ARGB colour runs and
 * rectangle copies from another int strip surface all end in that call.
 */
using MivaFen.Render.Win;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    internal class ActivityEditor : WindowList
    {
        private readonly PdfStripRenderingSurface<int> surface;

        internal ActivityEditor(PdfStripRenderingSurface<int> surface)
        {
            this.surface = surface;
        }

        internal override void FindFunction(ServerDesigner scanline)
        {
            int y = scanline.PrintToolbar;
            int count = scanline.DisposeAddin();
            // Segment indices run from 1 to count inclusive; y picks the one destination row that
            // all segments share.
            for (int i = 1; i <= count; i++)
            {
                QueueFactory segment = scanline.containerAvailable[i];
                int[][] rows = this.surface.Bitmap;
                @lock.CleanFunction(rows[(y - this.surface.Bounds.Y1)], (segment.activeMessage - this.surface.Bounds.X1), segment.nextReason, scanline.nodeDisposed, scanline.childFont, segment.activeLock);
            }
        }

        internal override void ExtractOutline(int x, int y, int count, int[] colors, int colorOffset, byte[] mask, int maskOffset)
        {
            int[][] rows = this.surface.Bitmap;
            // Colours go straight through with their own offset; no packing buffer is needed
            // because the rows already hold ints.
            this.@lock.CleanFunction(rows[(y - this.surface.Bounds.Y1)], (x - this.surface.Bounds.X1), count, colors, colorOffset, mask, maskOffset);
        }

        internal override void ConnectToolbox(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface maskSurface, int maskRow)
        {
            int[][] sourceRows = ((PdfStripRenderingSurface<int>)source).Bitmap;
            int maskX = sourceX;
            int maskStep = 0;
            byte[][] maskRows;
            // With no mask, maskStep stays 0, so every row reads the single 0xff row; with a mask,
            // maskStep 1 selects mask row j.
            if (maskSurface == null)
            {
                maskRow = 0;
                maskX = 0;
                maskRows = new byte[1][];
                maskRows[0] = new byte[source.Width];
                for (int i = 0; i < maskRows[0].Length; i++)
                {
                    maskRows[0][i] = 0xff;
                }
            }
            else
            {
                maskStep = 1;
                maskRows = ((PdfGray8StripRenderingSurface)maskSurface).Bitmap;
            }
            for (int j = 0; j < height; j++)
            {
                int[][] rows = this.surface.Bitmap;
                // The source row is chosen relative to source.Bounds.Y1, but sourceX is passed
                // unchanged.
                this.@lock.CleanFunction(rows[(j + destY - this.surface.Bounds.Y1)], (destX - this.surface.Bounds.X1), width, sourceRows[(j + sourceY - source.Bounds.Y1)], sourceX, maskRows[j * maskStep], maskX);
            }
        }
    }
}
