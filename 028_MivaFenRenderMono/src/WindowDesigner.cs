/*
 * Sends pixels to a byte surface held as one contiguous array with four bytes per pixel, through
 * pathMap.PublishDisk. ViewImage handles coverage spans, and CloneDirectory first repacks a row of
 * packed ints into four-byte groups. ToggleGroup copies rows from another surface of this kind,
 * optionally through a Gray8 mask.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
    internal class WindowDesigner : DialogDictionary
    {
        private PdfByteRenderingSurface targetSurface;
        /// <summary>
        /// Scratch row for CloneDirectory, so lineLength must not exceed 32768 pixels.
        /// </summary>
        private byte[] ScanLineRaster;
        private const int maximumScanLineSize = 32768;

        internal WindowDesigner(PdfByteRenderingSurface targetSurface)
        {
            this.targetSurface = targetSurface;

            this.ScanLineRaster = new byte[maximumScanLineSize * 4];
        }

        internal override void ViewImage(TemplateScope e)
        {
            int y0 = e.HideStub;
            int n = e.UncheckImage();
            ContextInvoker p;

            for (int i = 1; i <= n; i++)
            {
                p = e.syncObjectSet[i];
                // The pixel offset from the Bounds origin is multiplied by 4 to get a byte offset.
                this.pathMap.PublishDisk(this.targetSurface.Bitmap, ((y0 - this.targetSurface.Bounds.Y1) * this.targetSurface.Width + (p.parentUserData - this.targetSurface.Bounds.X1)) * 4, p.urlEnabled, e.fontHandle, e.keywordsPosition, p.categoryHeader);
            }
        }

        internal override void CloneDirectory(int DestStart, int y0, int lineLength, int[] scanLineRaster, int StartPos, byte[] StripRaster, int StripStart)
        {
            for (int i = 0; i < lineLength; i++)
            {
                // Bytes 0-2 of each group take bits 16-23, 8-15 and 0-7, and byte 3 takes bits
                // 24-31.
                this.ScanLineRaster[i * 4 + 3] = (byte)((scanLineRaster[StartPos + i] >> 24) & 0xff);
                this.ScanLineRaster[i * 4] = (byte)((scanLineRaster[StartPos + i] >> 16) & 0xff);
                this.ScanLineRaster[i * 4 + 1] = (byte)((scanLineRaster[StartPos + i] >> 8) & 0xff);
                this.ScanLineRaster[i * 4 + 2] = (byte)((scanLineRaster[StartPos + i]) & 0xff);
            }

            this.pathMap.PublishDisk(this.targetSurface.Bitmap, ((y0 - this.targetSurface.Bounds.Y1) * this.targetSurface.Width + (DestStart - this.targetSurface.Bounds.X1)) * 4, lineLength, this.ScanLineRaster, StartPos * 4, StripRaster, StripStart);
        }

        internal override void ToggleGroup(PdfRenderingSurface SrcSurface, int SrcX, int lineLength, int DestStart,
            int y0, int StripStart, int StripPos, IMaskRenderingSurface MaskSurface, int MaskIndex)
        {
            // As used below, y0 is the row count, lineLength the first source row, DestStart the
            // width, and StripStart and StripPos the target x and y.
            byte[] srcRaster = (SrcSurface as PdfByteRenderingSurface).Bitmap;

            int xoffsetSrc = SrcX;
            int srcWidth = SrcSurface.Width;
            byte[] maskRaster;
            if (MaskSurface == null)
            {
                // Without a mask, a single all-255 row is used, and srcWidth 0 with xoffsetSrc 0
                // keeps every row's mask index at 0.
                MaskIndex = 0;
                xoffsetSrc = 0;
                srcWidth = 0;
                maskRaster = new byte[SrcSurface.Width];
                for (int i = 0; i < maskRaster.Length; i++)
                {
                    maskRaster[i] = 255;
                }
            }
            else
            {
                maskRaster = (MaskSurface as PdfGray8RenderingSurface).Bitmap;
            }

            for (int i = 0; i < y0; i++)
            {
                // The source offset is in bytes, four per pixel; the mask advances one byte per
                // pixel and one source Width per row.
                this.pathMap.PublishDisk(this.targetSurface.Bitmap, ((i + StripPos - this.targetSurface.Bounds.Y1) * this.targetSurface.Width + (StripStart - this.targetSurface.Bounds.X1)) * 4, DestStart, srcRaster, ((i + lineLength - SrcSurface.Bounds.Y1) * SrcSurface.Width + SrcX) * 4, maskRaster, i * srcWidth + xoffsetSrc);
            }
        }
    }
}
