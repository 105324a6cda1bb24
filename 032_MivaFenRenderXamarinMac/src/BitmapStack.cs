/*
 * Writes spans into a byte surface whose bitmap is one flat array with three bytes per pixel,
 * handing each pixel operation to variableCollection.PublishDatabase. Every method turns surface
 * coordinates into a flat offset as ((y - Bounds.Y1) * node + x - Bounds.X1) * 3, so node serves
 * as the row stride in pixels. Spans come from a DirectoryOptions row, from packed int colors, or
 * from another byte surface with four bytes per pixel and an optional gray mask.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class BitmapStack : EditorEventArgs
    {
        private PdfByteRenderingSurface surface;
        private byte[] buffer;
        private const int bufferPixelCount = 16384;

        internal BitmapStack(PdfByteRenderingSurface surface)
        {
            this.surface = surface;
            // Scratch space for SplitAddin: 65536 bytes hold 16384 pixels at four bytes each, so
            // one call may carry at most that many pixels.
            this.buffer = new byte[65536];
        }

        internal override void DeleteBitmap(DirectoryOptions row)
        {
            var y = row.CloneRegistry;
            var count = row.ProcessBookmark();

            // Segments are read from index 1 through the count returned by ProcessBookmark, not
            // from 0.
            for (var i = 1; i <= count; i++)
            {
                var segment = row.propStoreCache[i];
                variableCollection.PublishDatabase(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.node + segment.managerMap - this.surface.Bounds.X1) * 3, segment.logCache, row.currentTimer, row.messageToken, segment.optionsSet);
            }
        }

        internal override void SplitAddin(int x, int y, int count, int[] colors, int colorOffset, byte[] alpha, int alphaOffset)
        {
            // Unpacks each packed color by sending the top byte to slot 3 and the next three bytes
            // to slots 0, 1 and 2, so 0x80FF2010 becomes FF 20 10 80.
            for (var i = 0; i < count; i++)
            {
                this.buffer[4 * i + 3] = (byte)((colors[colorOffset + i] >> 24) & 0xff);
                this.buffer[4 * i] = (byte)((colors[colorOffset + i] >> 16) & 0xff);
                this.buffer[4 * i + 1] = (byte)((colors[colorOffset + i] >> 8) & 0xff);
                this.buffer[4 * i + 2] = (byte)((colors[colorOffset + i]) & 0xff);
            }

            this.variableCollection.PublishDatabase(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.node + x - this.surface.Bounds.X1) * 3, count, this.buffer, 0, alpha, alphaOffset);
        }

        internal override void ChangeTextFile(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface maskSurface, int maskOffset)
        {
            var sourcePixels = ((PdfByteRenderingSurface)source).Bitmap;
            var maskX = sourceX;
            var mask = source.node;

            byte[] maskPixels;

            // With no mask, one row of 255s, one entry per source pixel, gives full coverage.
            // Setting the stride mask to 0 makes every row read that same row from index 0.
            if (maskSurface == null)
            {
                maskOffset = 0;
                maskX = 0;
                mask = 0;

                maskPixels = new byte[source.node];

                for (var i = 0; i < source.node; i++)
                {
                    maskPixels[i] = 255;
                }
            }
            else
            {
                // With a mask, each row is found by stepping source.node bytes, starting at column
                // sourceX.
                maskPixels = ((PdfGray8RenderingSurface)maskSurface).Bitmap;
            }

            for (var i = 0; i < height; i++)
            {
                // Source offsets count four bytes per pixel and destination offsets count three.
                this.variableCollection.PublishDatabase(this.surface.Bitmap, ((i + destY - this.surface.Bounds.Y1) * this.surface.node + destX - this.surface.Bounds.X1) * 3, width, sourcePixels, ((i + sourceY - source.Bounds.Y1) * source.node + sourceX) * 4, maskPixels, i * mask + maskX);
            }
        }
    }
}
