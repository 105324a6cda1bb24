/*
 * Writes rendered pixel spans into two kinds of in-memory bitmap. CommandHelper copies
 * one-byte-per-pixel spans straight into a row of a strip surface that it also hands out as a mask
 * surface. DockingPane writes four-byte pixels into a flat, row-major byte bitmap through
 * parentNames.EnableTextFile, which takes a destination offset, a count, source data and a mask.
 * Coordinates are turned into array offsets by subtracting the surface's Bounds origin, so callers
 * pass positions in the same space as those Bounds.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
    internal class CommandHelper : TreeNodeType
    {
        private PdfGray8StripRenderingSurface surface;

        internal CommandHelper(PdfGray8StripRenderingSurface handler)
        {
            surface = handler;
        }
        /// <summary>
        /// Returns the wrapped strip surface itself, so whatever ListVector has written is what the
        /// mask surface holds.
        /// </summary>
        internal override IMaskRenderingSurface OrderVector()
        {
            return this.surface;
        }
        internal override void ListVector(NodeDesigner designer)
        {
            // Every span in this batch goes to the same destination row, row - Bounds.Y1. Entries
            // 1 through EditAssistant() of lastSession are read, and entry 0 is not.
            int row = designer.AttachQueue;
            int lines = designer.EditAssistant();
            
            for (int y = 1; y <= lines; y++)
            {
                ControlSerializer scanLine = designer.lastSession[y];

                // Each span copies dataInitialized bytes, one per pixel, from handlerMap starting
                // at currentNames to column queryToken - Bounds.X1. For example, queryToken 105
                // with X1 100 and dataInitialized 20 fills columns 5 to 24 of that row.
                System.Buffer.BlockCopy((Array)designer.handlerMap, ((int)scanLine.currentNames), (Array)surface.Bitmap[row - surface.Bounds.Y1], (((int)scanLine.queryToken) - surface.Bounds.X1), ((int)scanLine.dataInitialized));
            }
        }
    }
    internal class DockingPane : TreeNodeType
    {
        private PdfByteRenderingSurface surface;
        /// <summary>
        /// Staging area for DetachTeltanex, holding four bytes for each of up to 32768 pixels, so a
        /// call with count above 32768 indexes past its end.
        /// </summary>
        private Byte[] buffer;
        private const int BUFFER_CAPABILITY = 32768;

        internal DockingPane(PdfByteRenderingSurface handler)
        {
            this.surface = handler;
            this.buffer = new Byte[BUFFER_CAPABILITY * 4];
        }
        internal override void ListVector(NodeDesigner designer)
        {
            int row = designer.AttachQueue;
            int lines = designer.EditAssistant();

            for (int y = 1; y <= lines; y++)
            {
                ControlSerializer move = designer.lastSession[y];
                
                // The destination byte offset is (row offset times Width plus column offset) times
                // 4. For example, row - Y1 = 2, Width 100 and queryToken - X1 = 5 give (200 + 5) *
                // 4 = 820. dataInitialized pixels are written, using rootOptions, and handlerMap
                // from offset currentNames.
                this.parentNames.EnableTextFile(surface.Bitmap,
                                (int)(((row - surface.Bounds.Y1) * surface.Width) + 
                                (move.queryToken - surface.Bounds.X1)) * 4, (int)move.dataInitialized,
                                designer.rootOptions, designer.handlerMap,
                                (int)move.currentNames);
            }
        }
        internal override void DetachTeltanex(int x, int y, int count, int[] pixels, int offset, byte[] mask, int maskOffset)
        {
            // Each packed int is split into bytes: bits 16-23, 8-15 and 0-7 go to bytes 0, 1 and
            // 2, and the top byte goes to byte 3, so 0xFF102030 becomes 10 20 30 FF.
            for (int i = 0; i < count; i++)
            {
                buffer[(4 * i) + 3] = (Byte)((pixels[offset + i] >> 24) & 0xff);
                buffer[(4 * i) + 0] = (Byte)((pixels[offset + i] >> 16) & 0xff);
                buffer[(4 * i) + 1] = (Byte)((pixels[offset + i] >> 8) & 0xff);
                buffer[(4 * i) + 2] = (Byte)(pixels[offset + i] & 0xff);

            }
            // The buffer is filled from index 0 and read from index 0, so runs match for any
            // offset.
            this.parentNames.EnableTextFile(surface.Bitmap, 
                                (int)(((y - surface.Bounds.Y1) * surface.Width) + 
                                (x - surface.Bounds.X1)) * 4, 
                                count, buffer, 0,
                                mask, maskOffset);
        }
        internal override void DeployCommand(PdfRenderingSurface manager, int x0, int y0, int width, int height, int x1, int y1, IMaskRenderingSurface maskRenderingSurface, int clipMaskWidth)
        {
            // manager must be a PdfByteRenderingSurface; otherwise the as-cast gives null and
            // reading Bitmap throws.
            Byte[] data = (manager as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface).Bitmap;
            Int32 clipX0 = x0;
            Int32 clipMaskStride = manager.Width;

            Byte[] clipMaskData;

            // Without a mask, every row uses one array of manager.Width bytes that are all 255,
            // and the zero stride and zero start make each row read that array from index 0.
            if (maskRenderingSurface == null)
            {
                clipMaskWidth = 0;
                clipX0 = 0;
                clipMaskStride = 0;

                clipMaskData = new Byte[manager.Width];
                for (int i = 0; i < clipMaskData.Length; i++)
                {
                    clipMaskData[i] = 255;
                }
            }
            else
                clipMaskData = ((maskRenderingSurface as PdfGray8RenderingSurface).Bitmap);

            // Row i copies width pixels from source row y0 + i, column x0, to destination row y1 +
            // i, column x1. Each offset is taken relative to its own surface's Bounds and scaled
            // by 4 bytes per pixel. A supplied mask is read at i * manager.Width + x0, without
            // subtracting Bounds.
            for (int i = 0; i < height; i++)
            {
                this.parentNames.EnableTextFile(this.surface.Bitmap,
                                        (((i + y1 - this.surface.Bounds.Y1) * this.surface.Width) + (x1 - this.surface.Bounds.X1)) * 4,
                                        width,
                                        data,
                                        (((i + y0 - manager.Bounds.Y1) * manager.Width) + (x0 - manager.Bounds.X1)) * 4,
                                        clipMaskData,
                                        (i * clipMaskStride) + clipX0);
            }
        }
    }
}
