/*
 * Writes pixel spans into a TextFileResolver bitmap kept as an array of row arrays, each pixel
 * taking two bytes: the integer mean of the three low bytes of a packed color, then its top byte.
 * Each override picks the row as y - Bounds.Y1 and the byte as (x - Bounds.X1) * 2 before
 * colorDisposed.SplitDockingPane copies the span with its mask bytes.
 */
using MivaFen.Rendering.RenderingSurfaces;
namespace MivaFen.Render.Win
{
    internal class ResourceDictionary : ToolboxEditor
    {
        private TextFileResolver ps;

        private byte[] line;

        private const int lineLength = 65536;

        internal ResourceDictionary(TextFileResolver ps)
        {
            this.ps = ps;
            // 131072 bytes hold 65536 pixels at two bytes each, the widest span ListProject can
            // pack.
            this.line = new byte[131072];
        }
        
        /// <summary>
        /// Packs a 32-bit color into (top byte &lt;&lt; 8) | gray, where gray is the integer mean
        /// of the lower three bytes. Example: 0x80FF0000 gives (255 + 0 + 0) / 3 = 85, so 0x8055.
        /// </summary>
        internal override int SaveNode(int rgb)
        {
            byte blue = (byte)((rgb >> 24) & 255);
            byte red = (byte)((rgb >> 16) & 255);
            byte green = (byte)((rgb >> 8) & 255);
            byte blue8 = (byte)(rgb & 255);
            byte gray = (byte)((red + green + blue8) / 3);
            return (blue << 8) | gray;
        }
        
        internal override void HideBuilder(DockingPaneStream ins)
        {
            int row = ins.NavigateAspect;
            int cnt = ins.OrderImage();
            for (int i = 1; i <= cnt; i++)
            {
                BookmarkTree strip = ins.pathPosition[i];
                // Strips 1 through cnt are written into the same row array, each starting two
                // bytes per pixel from Bounds.X1.
                colorDisposed.SplitDockingPane(this.ps.Bitmap[row - this.ps.Bounds.Y1], (strip.versionAvailable - this.ps.Bounds.X1) * 2, strip.generator, ins.urlToken, ins.nameCollection, strip.parentCaption);
            }
        }
        
        internal override void ListProject(int left, int top, int width, int[] mapping, int pixelOffset, byte[] tableEntries, int tableOffset)
        {
            for (int i = 0; i < width; i++)
            {
                byte blue = (byte)((mapping[pixelOffset + i] >> 24) & 255);
                byte red = (byte)((mapping[pixelOffset + i] >> 16) & 255);
                byte green = (byte)((mapping[pixelOffset + i] >> 8) & 255);
                byte blue8 = (byte)(mapping[pixelOffset + i] & 255);
                // Example: 0xFF336699 yields (51 + 102 + 153) / 3 = 102 as byte 2i and 0xFF as
                // byte 2i + 1.
                this.line[2 * i] = (byte)((red + green + blue8) / 3);
                this.line[2 * i + 1] = blue;
            }
            byte[][] ptr = this.ps.Bitmap;
            colorDisposed.SplitDockingPane(ptr[top - this.ps.Bounds.Y1], (left - this.ps.Bounds.X1) * 2, width, this.line, 0, tableEntries, tableOffset);
        }
        
        internal override void FormatBookmark(PdfRenderingSurface ss, int x, int y, int width, int pixelOffset, int tableOffset, int bitmapOffset, IMaskRenderingSurface mask, int maskOffset)
        {
            byte[][] ptr = (ss as TextFileResolver).Bitmap;
            int num = x;
            int num2 = 0;
            byte[][] array;
            // With no mask, one row of 255s is made and num2 stays 0, so array[i * num2] always
            // picks that row and num 0 starts at its first byte; with a mask, num2 of 1 selects
            // mask row i and x is the starting column.
            if (mask == null)
            {
                maskOffset = 0;
                num = 0;
                array = new byte[1][];
                array[0] = new byte[ss.Width];
                for (int i = 0; i < array[0].Length; i++)
                {
                    array[0][i] = 255;
                }
            }
            else
            {
                num2 = 1;
                array = (mask as PdfGray8StripRenderingSurface).Bitmap;
            }
            byte[][] ptr2 = this.ps.Bitmap;
            // pixelOffset is the row count: destination row i + bitmapOffset at byte (tableOffset
            // - X1) * 2 receives width pixels from source row i + y starting at byte x * 2.
            for (int i = 0; i < pixelOffset; i++)
            {
                this.colorDisposed.SplitDockingPane(ptr2[i + bitmapOffset - this.ps.Bounds.Y1], (tableOffset - this.ps.Bounds.X1) * 2, width, ptr[i + y - ss.Bounds.Y1], x * 2, array[i * num2], num);
            }
        }
    }
}
