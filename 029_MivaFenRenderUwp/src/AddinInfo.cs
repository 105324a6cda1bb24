/*
 * Blends rows of pixels onto a stored integer-pixel surface through the inherited
 * wrapperAvailable.ConnectPlugin. Each absolute (x, y) becomes an index into the surface's
 * row-major Bitmap as (y - Bounds.Y1) * Width + (x - Bounds.X1). PublishFile takes the spans a
 * ResourceQueue gathered for its current row, together with that queue's coverage bytes.
 * ShowCommand handles one run given directly, and PrintActivity copies a rectangle from another
 * int surface one row at a time, optionally through a gray mask.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    internal class AddinInfo : LineList
    {
        PdfIntRenderingSurface itemSurface;

        internal AddinInfo(PdfIntRenderingSurface bitmap)
        {
            itemSurface = bitmap;
        }

        internal override void PublishFile(ResourceQueue rb)
        {
            int startY = rb.InsertActivity;
            int itemsArrayLength = rb.CopyDevice();

            // Spans are stored from index 1 up to CopyDevice(), so index 0 is skipped. Example:
            // with Bounds.X1 = 10, Bounds.Y1 = 20, Width = 100, row 25 and span start 15, the
            // destination index is 5 * 100 + 5 = 505.
            for (int itemsArrayIndex = 1; itemsArrayIndex <= itemsArrayLength; itemsArrayIndex++)
            {
                QueueScope item = rb.messageEnabled[itemsArrayIndex];

                // keywordsToken, the absolute start x, places the span on the surface, while
                // pathAvailable, the span's start relative to the queue's first x, indexes the
                // coverage bytes in rootCategory.
                this.wrapperAvailable.ConnectPlugin(
                    itemSurface.Bitmap,
                    (startY - itemSurface.Bounds.Y1) * itemSurface.Width + (item.keywordsToken - itemSurface.Bounds.X1),
                    item.idInitialized,
                    rb.dataLength,
                    rb.rootCategory,
                    item.pathAvailable);

            }
        }

        internal override void ShowCommand(int x, int y, int length, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            this.wrapperAvailable.ConnectPlugin(
                this.itemSurface.Bitmap,
                (y - this.itemSurface.Bounds.Y1) * this.itemSurface.Width + (x - this.itemSurface.Bounds.X1),
                length,
                source,
                sourceOffset,
                mask,
                maskOffset);
        }

        internal override void PrintActivity(PdfRenderingSurface surface, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskOffset)
        {

            // The source must be a PdfIntRenderingSurface; the as cast gives null for any other
            // surface type.
            int[] cArray = (surface as PdfIntRenderingSurface).Bitmap;

            int maskTemp = sourceX;
            int widthTemp = surface.Width;

            byte[] mArray;

            // Without a mask, one row of 255s as wide as the source is built and the mask stride
            // and start are set to 0, so every row reuses that same fully opaque line.
            if (mask == null)
            {
                maskTemp = 0;
                widthTemp = 0;
                mArray = new byte[surface.Width];

                for (int index = 0; index < surface.Width; index++)
                    mArray[index] = 255;
            }
            else
            {
                mArray = (mask as PdfGray8RenderingSurface).Bitmap;
            }

            // With a mask, row h reads mask bytes from h * surface.Width + sourceX; source and
            // destination rows each step by their own surface widths.
            for (int h = 0; h < height; ++h)
                this.wrapperAvailable.ConnectPlugin(
                    this.itemSurface.Bitmap,
                    (h + destY - this.itemSurface.Bounds.Y1) * this.itemSurface.Width + (destX - this.itemSurface.Bounds.X1),
                    width,
                    cArray,
                    (h + sourceY - surface.Bounds.Y1) * surface.Width + (sourceX - surface.Bounds.X1),
                    mArray,
                    h * widthTemp + maskTemp);

        }

    }
}
