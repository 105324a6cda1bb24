/*
 * Writes spans into a strip surface whose bitmap is an array of byte rows at four bytes per pixel,
 * handing each pixel operation to variableCollection.AddClient. The row is chosen as y - Bounds.Y1
 * and the byte column as (x - Bounds.X1) * 4. Spans come from a DirectoryOptions row, from packed
 * int colors, or from another byte strip surface with an optional gray strip mask.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class PluginLoader : EditorEventArgs
    {
        private PdfStripRenderingSurface<byte> surface;
        private byte[] buffer;
        private const int bufferPixelCount = 65536;

        internal PluginLoader(PdfStripRenderingSurface<byte> surface)
        {
            this.surface = surface;
            // Scratch space for SplitAddin: 262144 bytes hold 65536 pixels at four bytes each, the
            // most one call can carry.
            this.buffer = new byte[262144];
        }

        internal override void DeleteBitmap(DirectoryOptions row)
        {
            var y = row.CloneRegistry;
            var count = row.ProcessBookmark();
            
            // Segments run from index 1 through the count returned by ProcessBookmark.
            for (var i = 1; i <= count; i++)
            {
                var segment = row.propStoreCache[i];
                variableCollection.AddClient(this.surface.Bitmap[y - this.surface.Bounds.Y1], (segment.managerMap - this.surface.Bounds.X1) * 4, segment.logCache, row.currentTimer, row.messageToken, segment.optionsSet);
            }
        }

        internal override void SplitAddin(int x, int y, int count, int[] colors, int colorOffset, byte[] alpha, int alphaOffset)
        {
            // The top byte goes to slot 3 and the next three bytes to slots 0, 1 and 2, so
            // 0x80FF2010 becomes FF 20 10 80.
            for (var i = 0; i < count; i++)
            {
                this.buffer[4 * i + 3] = (byte)((colors[colorOffset + i] >> 24) & 0xff);
                this.buffer[4 * i] = (byte)((colors[colorOffset + i] >> 16) & 0xff);
                this.buffer[4 * i + 1] = (byte)((colors[colorOffset + i] >> 8) & 0xff);
                this.buffer[4 * i + 2] = (byte)((colors[colorOffset + i]) & 0xff);
            }

            // The colors are unpacked from buffer index 0, so they are read from offset 0.
            this.variableCollection.AddClient(this.surface.Bitmap[y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1) * 4, count, this.buffer, 0, alpha, alphaOffset);
        }

        internal override void ChangeTextFile(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface maskSurface, int maskOffset)
        {
            var sourceRows = ((PdfStripRenderingSurface<byte>)source).Bitmap;
            var maskX = sourceX;

            var mask = 0;
            byte[][] maskRows;

            // With no mask, one row of 255s sized to source.node gives full coverage. mask stays
            // 0, so maskRows[i * mask] is always that row, read from index 0.
            if (maskSurface == null)
            {
                maskOffset = 0;
                maskX = 0;
                maskRows = new byte[1][];
                maskRows[0] = new byte[source.node];

                for (var i = 0; i < source.node; i++)
                {
                    maskRows[0][i] = 255;
                }

            }
            else
            {
                // With a mask, mask becomes 1, so row i of the gray surface is used, read from
                // column sourceX.
                mask = 1;
                maskRows = ((PdfGray8StripRenderingSurface)maskSurface).Bitmap;
            }

            for (var i = 0; i < height; i++)
            {
                // The source row is chosen relative to source.Bounds.Y1, and its byte column is
                // sourceX * 4.
                this.variableCollection.AddClient(this.surface.Bitmap[i + destY - this.surface.Bounds.Y1], (destX - this.surface.Bounds.X1) * 4, width, sourceRows[i + sourceY - source.Bounds.Y1], sourceX * 4, maskRows[i * mask], maskX);
            }
        }
    }
}
