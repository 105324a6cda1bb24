/*
 * Composites into a ToolboxInfo surface whose Bitmap is an array of byte rows at two bytes per
 * pixel, through propStoreSet.CloneDialog. Each color is reduced to a gray byte by averaging its
 * three low bytes, then paired with alpha. TestQueue does this for a single color, and
 * DisconnectQueue does it per span in a reusable staging buffer. Each call selects the row y -
 * Bounds.Y1 and passes a byte offset of (x - Bounds.X1) * 2.
 */
using MivaFen.Rendering.RenderingSurfaces;
namespace MivaFen.Render.Xamarin.Mac
{
    internal class XmlFileManager : IconDesigner
    {
        private ToolboxInfo surface;
        private byte[] buffer;
        private const int MaxPixels = 65536;

        internal XmlFileManager(ToolboxInfo surface)
        {
            this.surface = surface;
            // 131072 bytes give room for spans of up to 65536 two-byte pixels.
            this.buffer = new byte[MaxPixels * 2];
        }

        internal override int TestQueue(int color)
        {
            byte alpha = (byte)((color >> 24) & 255);
            byte red = (byte)((color >> 16) & 255);
            byte green = (byte)((color >> 8) & 255);
            byte blue = (byte)((color >> 0) & 255);
            byte gray = (byte)((red + green + blue) / 3);
            // Example: 0x40FF0000 gives gray 255 / 3 = 85 and returns 0x4055.
            return (alpha << 8) | gray;
        }

        internal override void NavigateBitmap(ProcessSerializer scanline)
        {
            int y = scanline.ToggleCommand;
            int count = scanline.OrderFile();
            for (int i = 1; i <= count; ++i)
            {
                ResourceToken run = scanline.firstPropStore[i];
                // Example: Bounds.X1 = 4 and lineMap = 10 give byte offset 12 in the selected row.
                this.propStoreSet.CloneDialog(this.surface.Bitmap[y - this.surface.Bounds.Y1], (run.lineMap - this.surface.Bounds.X1) * 2, run.nextSession, scanline.wrapperCollection, scanline.parentAddress, run.nextAddress);
            }
        }

        internal override void DisconnectQueue(int x, int y, int count, int[] colors, int colorOffset, byte[] coverage, int coverageOffset)
        {
            for (int i = 0; i < count; ++i)
            {
                byte alpha = (byte)((colors[colorOffset + i] >> 24) & 255);
                byte red = (byte)((colors[colorOffset + i] >> 16) & 255);
                byte green = (byte)((colors[colorOffset + i] >> 8) & 255);
                byte blue = (byte)((colors[colorOffset + i] >> 0) & 255);
                this.buffer[2 * i] = (byte)((red + green + blue) / 3);
                // Gray fills the even bytes and alpha the odd bytes. The buffer is filled from
                // index 0, so the source offset passed is 0.
                this.buffer[2 * i + 1] = alpha;
            }

            byte[][] rows = this.surface.Bitmap;
            this.propStoreSet.CloneDialog(rows[y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1) * 2, count, this.buffer, 0, coverage, coverageOffset);
        }

        internal override void DisconnectDevice(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskStart)
        {
            // The source must also be a ToolboxInfo; for another surface type the as-cast yields
            // null and the Bitmap read throws.
            byte[][] sourceRows = (source as ToolboxInfo).Bitmap;
            int maskOffset = sourceX;
            int maskRowStep = 0;
            byte[][] maskRows;
            // With no mask, one 0xFF row as wide as the source is reused by every row through
            // maskRowStep 0 and offset 0.
            if (mask == null)
            {
                maskStart = 0;
                maskOffset = 0;
                maskRows = new byte[1][];
                maskRows[0] = new byte[source.Width];
                for (int i = 0; i < maskRows[0].Length; ++i)
                {
                    maskRows[0][i] = 0xFF;
                }
            }
            else
            {
                maskRowStep = 1;
                maskRows = (mask as PdfGray8StripRenderingSurface).Bitmap;
            }

            // The target rows are fetched once before the loop, and each copied row then gets a
            // doubled column offset.
            byte[][] targetRows = this.surface.Bitmap;
            for (int row = 0; row < height; ++row)
            {
                this.propStoreSet.CloneDialog(targetRows[row + destY - this.surface.Bounds.Y1], (destX - this.surface.Bounds.X1) * 2, width, sourceRows[row + sourceY - source.Bounds.Y1], sourceX * 2, maskRows[row * maskRowStep], maskOffset);
            }
        }
    }
}
