/*
 * Converts bounds-relative coordinates into flat offsets in one integer-pixel surface's bitmap and
 * passes each run to previousVersion.RebuildXmlFile. Every method uses the offset (y - Bounds.Y1)
 * * Width + (x - Bounds.X1).
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
   internal class PluginTable : OutlineCollection
   {
      private PdfIntRenderingSurface surface;

      internal PluginTable(PdfIntRenderingSurface surface) { this.surface = surface; }

      internal override void SearchToolbox(DriveStack span)
      {
         int y = span.AttachDialog;
         // Segments are read from index 1 through the SplitLine count inclusive, so index 0 is
         // skipped.
         for (int count = span.SplitLine(), i = 1; i <= count; i++)
         {
            FormAttribute segment = span.versionAvailable[i];
            // Example: Bounds at (0,10), Width 100, y 12 and wrapper 5 give 2 * 100 + 5 = 205.
            previousVersion.RebuildXmlFile(surface.Bitmap, (y - surface.Bounds.Y1) * surface.Width + (segment.wrapper - surface.Bounds.X1), segment.pathEnabled, span.userDataID, span.firstQuery, segment.sessionSet);
         }
      }

      internal override void ListActivity(int x, int y, int length, int[] source, int sourceOffset, byte[] mask, int maskOffset) { this.previousVersion.RebuildXmlFile(this.surface.Bitmap, (y - this.surface.Bounds.Y1) * this.surface.Width + (x - this.surface.Bounds.X1), length, source, sourceOffset, mask, maskOffset); }

      internal override void SelectToolbox(PdfRenderingSurface sourceSurface, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface maskSurface, int maskOffset)
      {
         // sourceSurface must be a PdfIntRenderingSurface, or this cast yields null.
         int[] sourcePixels = (sourceSurface as PdfIntRenderingSurface).Bitmap;
         int maskX = sourceX;
         int maskStride = sourceSurface.Width;
         byte[] maskPixels;
         if (maskSurface == null)
         {
            // With no mask, stride zero makes every row reuse one row of opaque 255 bytes.
            maskX = 0;
            maskStride = 0;
            maskPixels = new byte[sourceSurface.Width];
            int i = 0;
            while (i < sourceSurface.Width)
            {
               maskPixels[i] = 255;
               i++;
            }
         }
         else
         {
            maskPixels = (maskSurface as PdfGray8RenderingSurface).Bitmap;
         }
         for (int row = 0; row < height; row++)
         {
            // The mask offset advances by the source width per row.
            this.previousVersion.RebuildXmlFile(this.surface.Bitmap, (row + destY - this.surface.Bounds.Y1) * this.surface.Width + (destX - this.surface.Bounds.X1), width, sourcePixels, (row + sourceY - sourceSurface.Bounds.Y1) * sourceSurface.Width + sourceX, maskPixels, row * maskStride + maskX);
         }
      }
   }
}
