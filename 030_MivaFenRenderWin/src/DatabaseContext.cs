/*
 * Copies pixel spans into a PdfByteRenderingSurface whose Bitmap is one flat byte array, four
 * bytes per pixel in rows of ps.Width pixels with Bounds.X1/Y1 as origin. Each override turns page
 * coordinates into the byte offset ((y - Y1) * Width + (x - X1)) * 4 and hands the span and its
 * mask bytes to colorDisposed.SplitReference.
 */
using MivaFen.Rendering.RenderingSurfaces;
namespace MivaFen.Render.Win
{
    internal class DatabaseContext : ToolboxEditor
    {
        private PdfByteRenderingSurface ps;

        private byte[] line;

        private const int lineLength = 32768;
       
        internal DatabaseContext(PdfByteRenderingSurface ps)
        {
            this.ps = ps;
            // 131072 bytes fit one packed row of 32768 pixels at four bytes each, the widest span
            // ListProject can unpack.
            this.line = new byte[131072];
        }
        
        internal override void HideBuilder(DockingPaneStream ins)
        {
            int row = ins.NavigateAspect;
            int cnt = ins.OrderImage();
            for (int i = 1; i <= cnt; i++)
            {
                BookmarkTree strip = ins.pathPosition[i];
                // Strips are read from index 1 through cnt. Example: row 10, Y1 0, Width 100,
                // strip x 5, X1 0 gives byte offset (10 * 100 + 5) * 4 = 4020.
                colorDisposed.SplitReference(this.ps.Bitmap, ((row - this.ps.Bounds.Y1) * this.ps.Width + (strip.versionAvailable - this.ps.Bounds.X1)) * 4, strip.generator, ins.urlToken, ins.nameCollection, strip.parentCaption);
            }
        }
        internal override void ListProject(int left, int top, int width, int[] mapping, int pixelOffset, byte[] tableEntries, int tableOffset)
        {
            for (int i = 0; i < width; i++)
            {
                // Unpacks ARGB ints into bytes ordered R, G, B, A, for example 0x80FF0000 becomes
                // FF 00 00 80.
                this.line[4 * i + 3] = (byte)((mapping[pixelOffset + i] >> 24) & 255);
                this.line[4 * i] = (byte)((mapping[pixelOffset + i] >> 16) & 255);
                this.line[4 * i + 1] = (byte)((mapping[pixelOffset + i] >> 8) & 255);
                this.line[4 * i + 2] = (byte)(mapping[pixelOffset + i] & 255);
            }
            this.colorDisposed.SplitReference(this.ps.Bitmap, ((top - this.ps.Bounds.Y1) * this.ps.Width + (left - this.ps.Bounds.X1)) * 4, width, this.line, 0, tableEntries, tableOffset);
        }
        internal override void FormatBookmark(PdfRenderingSurface ss, int x, int y, int width, int pixelOffset, int tableOffset, int bitmapOffset, IMaskRenderingSurface mask, int maskOffset)
        {
            byte[] ptr = (ss as PdfByteRenderingSurface).Bitmap;
            int offset = x;
            int num = ss.Width;
            byte[] array;
            // With no mask, one row of 255s is built and the mask stride num and offset are
            // zeroed, so every copied row reuses that row; with a mask, row i starts at i *
            // ss.Width + x.
            if (mask == null)
            {
                maskOffset = 0;
                offset = 0;
                num = 0;
                array = new byte[ss.Width];
                for (int i = 0; i < array.Length; i++)
                {
                    array[i] = 255;
                }
            }
            else
            {
                array = (mask as PdfGray8RenderingSurface).Bitmap;
            }
            // pixelOffset is the row count: destination row i + bitmapOffset at column tableOffset
            // receives width pixels from source row i + y at column x.
            for (int i = 0; i < pixelOffset; i++)
            {
                this.colorDisposed.SplitReference(this.ps.Bitmap, ((i + bitmapOffset - this.ps.Bounds.Y1) * this.ps.Width + (tableOffset - this.ps.Bounds.X1)) * 4, width, ptr, ((i + y - ss.Bounds.Y1) * ss.Width + x) * 4, array, i * num + offset);
            }
        }
    }
}
