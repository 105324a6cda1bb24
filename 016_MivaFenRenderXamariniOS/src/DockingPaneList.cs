/*
 * Writes rendered spans, edge runs and copied surface areas into a TextFileQueue bitmap whose
 * pixels take two bytes each, gray then alpha. Colours arrive as 32-bit ARGB integers and become
 * gray through the integer mean of red, green and blue. Each write goes through
 * variableCount.NavigateActivity. The destination row is the y value minus the surface's
 * Bounds.Y1, and the byte offset is twice the x distance from Bounds.X1.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class DockingPaneList : ContextStream
    {
        
        internal DockingPaneList(TextFileQueue surface)
        {
            this.surface = surface;
            // The 131072 bytes hold 65536 gray-alpha pixels, so a span passed to PrintXmlFile
            // cannot be longer than that.
            this.buffer = new byte[131072];
        }
        
        /// <summary>
        /// Packs alpha into the high byte and gray into the low byte. For example, 0x80FF0000 gives
        /// alpha 0x80 and gray 255 / 3 = 85, returning 0x8055.
        /// </summary>
        internal override int EnableToolbox(int color)
        {
            byte alpha = (byte)(color >> 24 & 255);
            byte red = (byte)(color >> 16 & 255);
            byte green = (byte)(color >> 8 & 255);
            byte blue = (byte)(color & 255);
            byte gray = (byte)((int)(red + green + blue) / 3);
            return (int)alpha << 8 | (int)gray;
        }
        
        internal override void DeleteCommand(DeviceResolver resolver)
        {
            // Edge entries are read from index 1 through the count returned by SelectEditor, all
            // on row AttachAction.
            int row = resolver.AttachAction;
            int count = resolver.SelectEditor();
            int index = 1;
            byte[][] bitmap = this.surface.Bitmap;
            while (index <= count)
            {
                DialogSite edge = resolver.timerMap[index];
                this.variableCount.NavigateActivity(bitmap[row - this.surface.Bounds.Y1], (edge.messageAvailable - this.surface.Bounds.X1) * 2, edge.fontAvailable, resolver.nextCaption, resolver.lockList, edge.rootPath);
                index++;
            }
        }
        
        internal override void PrintXmlFile(int x, int y, int count, int[] pixels, int pixelOffset, byte[] coverage, int coverageOffset)
        {
            for (int i = 0; i < count; i++)
            {
                byte alpha = (byte)(pixels[pixelOffset + i] >> 24 & 255);
                byte red = (byte)(pixels[pixelOffset + i] >> 16 & 255);
                byte green = (byte)(pixels[pixelOffset + i] >> 8 & 255);
                byte blue = (byte)(pixels[pixelOffset + i] & 255);
                // Each pixel is stored as gray at the even index and alpha at the odd index after
                // it.
                this.buffer[2 * i] = (byte)((int)(red + green + blue) / 3);
                this.buffer[2 * i + 1] = alpha;
            }
            byte[][] bitmap = this.surface.Bitmap;
            // The converted pixels start at index 0 of the buffer, so they are read from 0.
            this.variableCount.NavigateActivity(bitmap[y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1) * 2, count, this.buffer, 0, coverage, coverageOffset);
        }
        
        internal override void NavigateComponent(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskOffset)
        {
            byte[][] bitmap = (source as TextFileQueue).Bitmap;
            int maskX = sourceX;
            int maskRowStep = 0;
            byte[][] maskRows;
            // Without a mask, a single row of 255 bytes, previousKeywords long, stands for full
            // coverage. A row step of 0 makes every copied row use it, starting at column 0.
            if (mask == null)
            {
                maskX = 0;
                maskRows = new byte[1][];
                maskRows[0] = new byte[source.previousKeywords];
                for (int i = 0; i < source.previousKeywords; i++)
                {
                    maskRows[0][i] = byte.MaxValue;
                }
            }
            else
            {
                // With a mask, row i of the mask bitmap serves copied row i and is read from
                // column sourceX.
                maskRowStep = 1;
                maskRows = (mask as PdfGray8StripRenderingSurface).Bitmap;
            }
            byte[][] targetBitmap = this.surface.Bitmap;
            for (int i = 0; i < height; i++)
            {
                this.variableCount.NavigateActivity(targetBitmap[i + destY - this.surface.Bounds.Y1], (destX - this.surface.Bounds.X1) * 2, width, bitmap[i + sourceY - source.Bounds.Y1], (sourceX - source.Bounds.X1) * 2, maskRows[i * maskRowStep], maskX);
            }
        }
        
        private TextFileQueue surface;
        
        private byte[] buffer;
        
        private const int BufferPixels = 65536;
    }
}
