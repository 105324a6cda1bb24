/*
 * Writes rendered spans, edge runs and copied surface areas into a byte strip surface with four
 * bytes per pixel. All writes go through variableCount.ExitOptions. The row is the y value minus
 * Bounds.Y1, and the byte offset is four times the x distance from Bounds.X1.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class EditorSet : ContextStream
    {
        
        internal EditorSet(PdfStripRenderingSurface<byte> surface)
        {
            this.surface = surface;
            // The 262144 bytes are room for 65536 four-byte pixels, the longest span PrintXmlFile
            // can convert.
            this.buffer = new byte[262144];
        }
        
        internal override void DeleteCommand(DeviceResolver resolver)
        {
            int row = resolver.AttachAction;
            int count = resolver.SelectEditor();
            // Edge entries are read from index 1 through the count returned by SelectEditor, all
            // on row AttachAction.
            for (int i = 1; i <= count; i++)
            {
                DialogSite edge = resolver.timerMap[i];
                this.variableCount.ExitOptions(this.surface.Bitmap[row - this.surface.Bounds.Y1], (edge.messageAvailable - this.surface.Bounds.X1) * 4, edge.fontAvailable, resolver.nextCaption, resolver.lockList, edge.rootPath);
            }
        }
        
        internal override void PrintXmlFile(int x, int y, int count, int[] pixels, int pixelOffset, byte[] coverage, int coverageOffset)
        {
            for (int i = 0; i < count; i++)
            {
                // An ARGB integer is unpacked in red, green, blue, alpha order. For example,
                // 0x80102030 becomes the bytes 0x10, 0x20, 0x30, 0x80.
                this.buffer[4 * i + 3] = (byte)(pixels[pixelOffset + i] >> 24 & 255);
                this.buffer[4 * i] = (byte)(pixels[pixelOffset + i] >> 16 & 255);
                this.buffer[4 * i + 1] = (byte)(pixels[pixelOffset + i] >> 8 & 255);
                this.buffer[4 * i + 2] = (byte)(pixels[pixelOffset + i] & 255);
            }
            // The buffer is filled from index 0 and is read from index 0.
            this.variableCount.ExitOptions(this.surface.Bitmap[y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1) * 4, count, this.buffer, 0, coverage, coverageOffset);
        }
        
        internal override void NavigateComponent(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskOffset)
        {
            byte[][] bitmap = (source as PdfStripRenderingSurface<byte>).Bitmap;
            int maskX = sourceX;
            int maskRowStep = 0;
            byte[][] maskRows;
            // With no mask, one all-255 row previousKeywords long is reused for every copied row
            // through a row step of 0. With a mask, mask row i is read from column sourceX.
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
                maskRowStep = 1;
                maskRows = (mask as PdfGray8StripRenderingSurface).Bitmap;
            }
            for (int i = 0; i < height; i++)
            {
                this.variableCount.ExitOptions(this.surface.Bitmap[i + destY - this.surface.Bounds.Y1], (destX - this.surface.Bounds.X1) * 4, width, bitmap[i + sourceY - source.Bounds.Y1], (sourceX - source.Bounds.X1) * 4, maskRows[i * maskRowStep], maskX);
            }
        }
        
        private PdfStripRenderingSurface<byte> surface;
        
        private byte[] buffer;
        
        private const int BufferPixels = 65536;
    }
}
