/*
 * Writes pixel runs into a PdfStripRenderingSurface<byte> whose rows hold 4 bytes per pixel,
 * handing each run to activeHandler.TestAspect with a destination row and byte offset. Spans, runs
 * of packed int pixels and rectangles copied from another byte surface all reach that call. Each
 * one turns surface coordinates into row and byte indices by subtracting the surface Bounds.
 */
using System.Diagnostics.CodeAnalysis;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering;

namespace MivaFen.Render.Mono
{
    internal class TextFileConverter : TextFileTable
    {
        #region Textfileconvertor

        private PdfStripRenderingSurface<byte> surface;

        private byte[] lineBuffer;

        private const int MaxLineWidth = 0x10000;

        internal TextFileConverter(PdfStripRenderingSurface<byte> surface)
        {
            this.surface = surface;
            // Scratch row for up to 0x10000 pixels at 4 bytes each. The converted bytes sit at
            // indices from 0, and TestAspect reads them from index 0.
            this.lineBuffer = new byte[MaxLineWidth * 4];
            return;
        }

        #endregion Textfileconvertor

        #region Implementation

        internal override void RegisterMethod(MenuItemFactory span)
        {
            // Segments are read from syncObjectList at indices 1 through the count returned by
            // span.DeployNetwork, all on row span.ToggleReference; index 0 is not visited.
            int y = span.ToggleReference;
            int count = span.DeployNetwork();
            for (int i = 1; i <= count; i++)
            {
                NetworkDesigner segment = span.syncObjectList[i];
                this.activeHandler.TestAspect(this.surface.Bitmap[y - this.surface.Bounds.Y1],
                                             (segment.namesAvailable - this.surface.Bounds.X1) * 4,
                                             segment.captionCache, span.reasonInitialized, span.wrapperLength, segment.namesID);
            }
            return;
        }

        internal override void Delete(int x, int y, int count, int[] pixels, int offset, byte[] mask, int maskOffset)
        {
            // Unpacks each int into lineBuffer in the byte order bits 16-23, 8-15, 0-7, then
            // 24-31. Example: 0x80112233 becomes 11 22 33 80. A count above 0x10000 would index
            // past lineBuffer.
            for (int i = 0; i < count; i++)
            {
                this.lineBuffer[4 * i + 3] = (byte)((pixels[offset + i] & 0xFF000000) >> 24);
                this.lineBuffer[4 * i] = (byte)((pixels[offset + i] & 0x00FF0000) >> 16);
                this.lineBuffer[4 * i + 1] = (byte)((pixels[offset + i] & 0x0000FF00) >> 8);
                this.lineBuffer[4 * i + 2] = (byte)((pixels[offset + i] & 0x000000FF));
            }
            this.activeHandler.TestAspect(this.surface.Bitmap[y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1) * 4, count,
                                         this.lineBuffer, 0, mask, maskOffset);
            return;
        }

        internal override void RebuildTextFile(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY,
                                              IMaskRenderingSurface mask, int maskX)
        {
            byte[][] sourceRows = (source as PdfStripRenderingSurface<byte>).Bitmap;
            int maskOffset = sourceX;
            int maskRowStep = 0;
            byte[][] maskRows;
            // Without a mask, one row of 255s as long as source.parentColor is used as the mask,
            // and maskRowStep 0 makes every row reuse it at offset 0. With a mask, row i of the
            // mask bitmap is used, starting at offset sourceX.
            if (mask == null)
            {
                maskX = 0;
                maskOffset = 0;
                maskRows = new byte[1][];
                maskRows[0] = new byte[source.parentColor];
                for (int i = 0; i < source.parentColor; i++)
                {
                    maskRows[0][i] = 255;
                }
            } else
            {
                maskRowStep = 1;
                maskRows = (mask as PdfGray8StripRenderingSurface).Bitmap;
            }
            for (int i = 0; i < height; i++)
            {
                // Source bytes start at (sourceX - source.Bounds.X1) * 4, the same bound-relative
                // indexing used for the destination.
                this.activeHandler.TestAspect(this.surface.Bitmap[i + destY - this.surface.Bounds.Y1], (destX - this.surface.Bounds.X1) * 4,
                                             width, sourceRows[i + sourceY - source.Bounds.Y1], (sourceX - source.Bounds.X1) * 4,
                                             maskRows[i * maskRowStep], maskOffset);
            }
            return;
        }

        #endregion Implementation
    }
}
