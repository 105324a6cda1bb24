/*
 * Sends pixels to a byte surface stored as one contiguous array, where each pixel takes two bytes:
 * a grey value followed by the top byte of the packed color. DisableAddin and CloneDirectory
 * reduce packed colors to that form, and ViewImage hands coverage spans to pathMap.PrintGroup.
 * ToggleGroup copies rows from another such surface with an optional Gray8 mask.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
    internal class OutlineResolver : DialogDictionary
    {
        private PdfByteRenderingSurface targetSurface;
        /// <summary>
        /// Scratch row for CloneDirectory at two bytes per pixel, so lineLength must not exceed
        /// 16384.
        /// </summary>
        private byte[] ScanLineRaster;
        private const int maximumScanLineSize = 16384;

        internal OutlineResolver(PdfByteRenderingSurface targetSurface)
        {
            this.targetSurface = targetSurface;

            this.ScanLineRaster = new byte[maximumScanLineSize * 2];
        }

        /// <summary>
        /// Returns the top byte shifted into bits 8-15 over the plain mean of the lower three
        /// bytes; for example, 0x80FF0000 gives grey 255/3 = 85 and the result 0x8055.
        /// </summary>
        internal override int DisableAddin(int P)
        {
            byte k = (byte)((P >> 24) & 0xff);
            byte r = (byte)((P >> 16) & 0xff);
            byte g = (byte)((P >> 8) & 0xff);
            byte b = (byte)((P) & 0xff);

            byte grey = (byte)((r + g + b) / 3);

            return (k << 8) | grey;
        }

        internal override void ViewImage(TemplateScope e)
        {
            int y0 = e.HideStub;
            int n = e.UncheckImage();
            ContextInvoker p;

            for (int i = 1; i <= n; i++)
            {
                p = e.syncObjectSet[i];
                // The target offset is row times Width plus column from the Bounds origin, counted
                // in pixels.
                this.pathMap.PrintGroup(this.targetSurface.Bitmap, (y0 - this.targetSurface.Bounds.Y1) * this.targetSurface.Width + (p.parentUserData - this.targetSurface.Bounds.X1), p.urlEnabled, e.fontHandle, e.keywordsPosition, p.categoryHeader);
            }
        }

        internal override void CloneDirectory(int DestStart, int y0, int lineLength, int[] scanLineRaster, int StartPos, byte[] StripRaster, int StripStart)
        {
            byte r;
            byte g;
            byte b;
            byte k;

            for (int i = 0; i < lineLength; i++)
            {
                k = (byte)((scanLineRaster[StartPos + i] >> 24) & 0xff);
                r = (byte)((scanLineRaster[StartPos + i] >> 16) & 0xff);
                g = (byte)((scanLineRaster[StartPos + i] >> 8) & 0xff);
                b = (byte)((scanLineRaster[StartPos + i]) & 0xff);

                // Integer mean, so 10, 11 and 11 give 10.
                this.ScanLineRaster[i * 2] = (byte)((r + g + b) / 3);
                this.ScanLineRaster[i * 2 + 1] = k;
            }

            this.pathMap.PrintGroup(this.targetSurface.Bitmap, (y0 - this.targetSurface.Bounds.Y1) * this.targetSurface.Width + (DestStart - this.targetSurface.Bounds.X1), lineLength, this.ScanLineRaster, 0, StripRaster, StripStart);
        }

        internal override void ToggleGroup(PdfRenderingSurface SrcSurface, int SrcX, int lineLength, int DestStart,
            int y0, int StripStart, int StripPos, IMaskRenderingSurface MaskSurface, int MaskIndex)
        {
            // As used below, y0 acts as the row count, lineLength as the first source row,
            // DestStart as the width, and StripStart and StripPos as the target x and y.
            byte[] srcRaster = (SrcSurface as PdfByteRenderingSurface).Bitmap;

            int xoffsetSrc = SrcX;
            int srcWidth = SrcSurface.Width;
            byte[] maskRaster;
            if (MaskSurface == null)
            {
                // No mask: a single all-255 row stands in, and srcWidth 0 with xoffsetSrc 0 keeps
                // every row's mask index at 0.
                MaskIndex = 0;
                xoffsetSrc = 0;
                srcWidth = 0;
                maskRaster = new byte[SrcSurface.Width];
                for (int i = 0; i < SrcSurface.Width; i++)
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
                // The source offset is in bytes, two per pixel, while the mask offset advances one
                // byte per pixel and one Width per row.
                this.pathMap.PrintGroup(this.targetSurface.Bitmap, (i + StripPos - this.targetSurface.Bounds.Y1) * this.targetSurface.Width + (StripStart - this.targetSurface.Bounds.X1), DestStart, srcRaster, ((i + lineLength - SrcSurface.Bounds.Y1) * SrcSurface.Width + SrcX) * 2, maskRaster, i * srcWidth + xoffsetSrc);
            }
        }
    }
}
