/*
 * Sends pixels to a strip surface of int rows, one packed int per pixel, through
 * pathMap.PublishDisk. ViewImage handles coverage spans with pixel offsets, and CloneDirectory
 * passes a packed int row through unchanged. ToggleGroup copies rows from another int strip
 * surface, optionally through a Gray8 strip mask.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
    internal class LineSettings : DialogDictionary
    {
        private PdfStripRenderingSurface<int> targetSurface;

        internal LineSettings(PdfStripRenderingSurface<int> targetSurface)
        {
            this.targetSurface = targetSurface;
        }

        internal override void ViewImage(TemplateScope e)
        {
            int y0 = e.HideStub;
            int n = e.UncheckImage();
            ContextInvoker p;

            for (int i = 1; i <= n; i++)
            {
                p = e.syncObjectSet[i];
                // Offsets are in pixels relative to the surface Bounds, since each pixel is one
                // int.
                this.pathMap.PublishDisk(this.targetSurface.Bitmap[y0 - this.targetSurface.Bounds.Y1], p.parentUserData - this.targetSurface.Bounds.X1, p.urlEnabled, e.fontHandle, e.keywordsPosition, p.categoryHeader);
            }
        }

        internal override void CloneDirectory(int DestStart, int y0, int lineLength, int[] scanLineRaster, int StartPos, byte[] StripRaster, int StripStart)
        {
            this.pathMap.PublishDisk(this.targetSurface.Bitmap[y0 - this.targetSurface.Bounds.Y1], DestStart - this.targetSurface.Bounds.X1, lineLength, scanLineRaster, StartPos, StripRaster, StripStart);
        }

        internal override void ToggleGroup(PdfRenderingSurface SrcSurface, int SrcX, int lineLength, int DestStart,
            int y0, int StripStart, int StripPos, IMaskRenderingSurface MaskSurface, int MaskIndex)
        {
            // As used below, y0 serves as the row count, lineLength as the first source row,
            // DestStart as the width, and StripStart and StripPos as the target x and y.
            int[][] srcRaster = (SrcSurface as PdfStripRenderingSurface<int>).Bitmap;

            int xoffsetSrc = SrcX;
            int maskOffset = 0;
            byte[][] maskRaster;

            // No mask: a single all-255 row of source width is reused for every row, because
            // maskOffset 0 selects row 0 and xoffsetSrc 0 starts it at the left.
            if (MaskSurface == null)
            {
                maskOffset = 0;
                xoffsetSrc = 0;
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
                // Source and target both index by pixel, so SrcX is passed unscaled.
                this.pathMap.PublishDisk(this.targetSurface.Bitmap[i + StripPos - this.targetSurface.Bounds.Y1], StripStart - this.targetSurface.Bounds.X1, DestStart, srcRaster[i + lineLength - SrcSurface.Bounds.Y1], SrcX, maskRaster[i * maskOffset], xoffsetSrc);
            }
        }
    }
}
