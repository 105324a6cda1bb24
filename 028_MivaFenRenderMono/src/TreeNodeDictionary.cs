/*
 * Writes pixel runs into a surface with two bytes per pixel, a gray byte followed by an alpha
 * byte, through activeHandler.ListLine. Packed int colors are reduced to gray by averaging red,
 * green and blue with integer division, both for single colors and for runs. Rectangles from
 * another surface of the same type are passed along row by row.
 */
using System.Diagnostics.CodeAnalysis;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
    internal class TreeNodeDictionary : TextFileTable
    {
        #region Treenodedictionary

        private PaneType surface;

        private byte[] lineBuffer;

        private const int MaxLineWidth = 0x10000;

        internal TreeNodeDictionary(PaneType surface)
        {
            this.surface = surface;
            this.lineBuffer = new byte[MaxLineWidth * 2];
            return;
        }

        #endregion Treenodedictionary

        #region Implementation

        internal override int BatchBuildActivity(int color)
        {
            // Returns alpha in bits 8 to 15 and the gray average in bits 0 to 7. Example:
            // 0xFF306090 gives (48 + 96 + 144) / 3 = 96, so the result is 0xFF60.
            byte alpha = (byte)((color & 0xFF000000) >> 24);
            byte red = (byte)((color & 0x00FF0000) >> 16);
            byte green = (byte)((color & 0x0000FF00) >> 8);
            byte blue = (byte)(color & 0x000000FF);
            byte gray = (byte)((red + green + blue) / 3);
            return (alpha << 8) | gray;
        }

        internal override void RegisterMethod(MenuItemFactory span)
        {
            int y = span.ToggleReference;
            int count = span.DeployNetwork();
            // The segment walk matches TextFileConverter, visiting indices 1 through the count,
            // with byte offsets doubled for two bytes per pixel.
            for (int i = 1; i <= count; i++)
            {
                NetworkDesigner segment = span.syncObjectList[i];
                this.activeHandler.ListLine(this.surface.Bitmap[y - this.surface.Bounds.Y1],
                                                 (segment.namesAvailable - this.surface.Bounds.X1) * 2,
                                                 segment.captionCache, span.reasonInitialized, span.wrapperLength, segment.namesID);
            }
            return;
        }

        internal override void Delete(int x, int y, int count, int[] pixels, int offset, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < count; i++)
            {
                byte alpha = (byte)((pixels[offset + i] & 0xFF000000) >> 24);
                byte red = (byte)((pixels[offset + i] & 0x00FF0000) >> 16);
                byte green = (byte)((pixels[offset + i] & 0x0000FF00) >> 8);
                byte blue = (byte)((pixels[offset + i] & 0x000000FF));
                // Each pixel pair stores gray first and alpha second, the reverse of the packed
                // int's alpha-first order. Example: 0xFF306090 is stored as 0x60, 0xFF. A count
                // above 0x10000 overruns lineBuffer.
                this.lineBuffer[2 * i] = (byte)((red + green + blue) / 3);
                this.lineBuffer[2 * i + 1] = alpha;
            }
            byte[][] rows = this.surface.Bitmap;
            this.activeHandler.ListLine(rows[y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1) * 2, count,
                                              this.lineBuffer, 0, mask, maskOffset);
            return;
        }

        internal override void RebuildTextFile(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY,
                                              IMaskRenderingSurface mask, int maskX)
        {
            byte[][] sourceRows = (source as PaneType).Bitmap;
            int maskOffset = sourceX;
            int maskRowStep = 0;
            byte[][] maskRows;
            byte[][] destRows;
            // With no mask, a single row of 255s sized to source.parentColor is reused for every
            // row, because maskRowStep stays 0 and maskOffset is 0.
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
            }
            else
            {
                maskRowStep = 1;
                maskRows = (mask as PdfGray8StripRenderingSurface).Bitmap;
            }
            destRows = this.surface.Bitmap;
            for (int i = 0; i < height; i++)
            {
                // The source offset is sourceX * 2 without subtracting source.Bounds.X1, while the
                // destination offset is taken relative to this surface's Bounds.
                this.activeHandler.ListLine(destRows[i + destY - this.surface.Bounds.Y1], (destX - this.surface.Bounds.X1) * 2,
                                                  width, sourceRows[i + sourceY - source.Bounds.Y1],
                                                  sourceX * 2, maskRows[i * maskRowStep], maskOffset);
            }
            return;
        }

        #endregion Implementation
    }
}
