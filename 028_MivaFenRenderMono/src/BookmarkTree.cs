/*
 * Sends pixels to a strip surface whose Bitmap holds one byte array per row with three bytes per
 * pixel, passing every write through pathMap.RegisterAspect. ViewImage handles coverage spans, and
 * CloneDirectory first converts a row of packed ints into four-byte groups. ToggleGroup copies a
 * rectangle from another strip surface of the same kind, optionally through a Gray8 strip mask.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
    internal class BookmarkTree : DialogDictionary
    {
        private PdfStripRenderingSurface<byte> targetSurface;
        /// <summary>
        /// Scratch row reused by every CloneDirectory call, so lineLength must not exceed 65536
        /// pixels.
        /// </summary>
        private byte[] ScanLineRaster;
        private const int maximumScanLineSize = 65536;

        internal BookmarkTree(PdfStripRenderingSurface<byte> targetSurface)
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
                // Row index and byte offset are taken relative to the surface Bounds; the byte
                // offset is the pixel column times 3.
                this.pathMap.RegisterAspect(this.targetSurface.Bitmap[y0 - this.targetSurface.Bounds.Y1], (p.parentUserData - this.targetSurface.Bounds.X1) * 3, p.urlEnabled, e.fontHandle, e.keywordsPosition, p.categoryHeader);
            }
        }

        internal override void CloneDirectory(int DestStart, int y0, int lineLength, int[] scanLineRaster, int StartPos, byte[] StripRaster, int StripStart)
        {
            for (int i = 0; i < lineLength; i++)
            {
                // Packed int bits 16-23, 8-15 and 0-7 go to bytes 0, 1 and 2 of the group, and
                // bits 24-31 go to byte 3.
                this.ScanLineRaster[i * 4 + 3] = (byte)((scanLineRaster[StartPos + i] >> 24) & 0xff);
                this.ScanLineRaster[i * 4] = (byte)((scanLineRaster[StartPos + i] >> 16) & 0xff);
                this.ScanLineRaster[i * 4 + 1] = (byte)((scanLineRaster[StartPos + i] >> 8) & 0xff);
                this.ScanLineRaster[i * 4 + 2] = (byte)((scanLineRaster[StartPos + i]) & 0xff);
            }

            this.pathMap.RegisterAspect(this.targetSurface.Bitmap[y0 - this.targetSurface.Bounds.Y1], (DestStart - this.targetSurface.Bounds.X1) * 3, lineLength, this.ScanLineRaster, 0, StripRaster, StripStart);
        }

        internal override void ToggleGroup(PdfRenderingSurface SrcSurface, int SrcX, int lineLength, int DestStart,
            int y0, int StripStart, int StripPos, IMaskRenderingSurface MaskSurface, int MaskIndex)
        {
            // As used in the loop below, y0 is the row count, lineLength the first source row,
            // DestStart the span width, StripStart the target x and StripPos the target y.
            byte[][] srcRaster = (SrcSurface as PdfStripRenderingSurface<byte>).Bitmap;

            int xoffsetSrc = SrcX;
            int maskOffset = 0;
            byte[][] maskRaster;

            if (MaskSurface == null)
            {
                maskOffset = 0;
                xoffsetSrc = 0;
                // Without a mask, one all-255 row of source width stands in, and maskOffset 0 with
                // xoffsetSrc 0 makes every row read it from the start.
                maskRaster = new byte[1][];
                maskRaster[0] = new byte[SrcSurface.Width];
                for (int i = 0; i < maskRaster[0].Length; i++)
                {
                    maskRaster[0][i] = 255;
                }
            }
            else
            {
                maskOffset = 1;
                maskRaster = (MaskSurface as PdfGray8StripRenderingSurface).Bitmap;
            }

            for (int i = 0; i < y0; i++)
            {
                // The source is read at four bytes per pixel, starting at SrcX*4.
                this.pathMap.RegisterAspect(this.targetSurface.Bitmap[i + StripPos - this.targetSurface.Bounds.Y1], (StripStart - this.targetSurface.Bounds.X1) * 3, DestStart, srcRaster[i + lineLength - SrcSurface.Bounds.Y1], SrcX * 4, maskRaster[i * maskOffset], xoffsetSrc);
            }
        }
    }
}
