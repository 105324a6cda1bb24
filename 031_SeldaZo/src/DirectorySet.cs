/*
 * Blends colours into a byte-array surface at three bytes per pixel, handing the work to
 * activeFont.PublishStub. ChangeDialog first unpacks ARGB colours into a four-byte-per-pixel
 * buffer, NavigateDialog draws the spans of one scan line, and TestGroup composites a group
 * surface whose pixels are four bytes wide. All destination offsets are taken relative to
 * surface.Bounds.
 */
using System.Windows;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    internal class DirectorySet : ConnectionType
    {
        PdfByteRenderingSurface surface;

        byte[] buffer;

        const int bufferPixels = 16384;

        internal DirectorySet(PdfByteRenderingSurface surface)
        {
            this.surface = surface;

            // Four bytes per pixel, so ChangeDialog can take at most 16384 pixels before indexing
            // past the end.
            buffer = new byte[bufferPixels * 4];
        }

        internal override void NavigateDialog(PageSettings line)
        {
            int id = line.EditPath;
            int count = line.IncreaseNode();

            for (int i = 1; i <= count; i++)
            {
                var di = line.nextId[i];

                // Destination offset scales by 3: Bounds (10,20), Width 100, pixel (15,22) gives
                // ((2*100)+5)*3 = 615.
                activeFont.PublishStub(this.surface.Bitmap,
                    ((id - this.surface.Bounds.Y1) * this.surface.Width + (di.firstFont - this.surface.Bounds.X1)) * 3, di.categoryMap, line.childValues,
                    line.pathInstance, di.fontInstance);
            }
        }

        internal override void ChangeDialog(int x, int y, int count, int[] colors, int colorsOffset, byte[] alpha, int alphaOffset)
        {
            for (int i = 0; i < count; i++)
            {
                // Each pixel is laid out red, green, blue, alpha at bytes 0–3, with alpha written
                // first into byte 3.
                this.buffer[4 * i + 3] = (byte)((colors[colorsOffset + i] >> 24) & 0xff);
                this.buffer[4 * i] = (byte)((colors[colorsOffset + i] >> 16) & 0xff);
                this.buffer[4 * i + 1] = (byte)((colors[colorsOffset + i] >> 8) & 0xff);
                this.buffer[4 * i + 2] = (byte)(colors[colorsOffset + i] & 0xff);
            }

            // The buffer is filled from index zero, so it is read from index zero.
            this.activeFont.PublishStub(this.surface.Bitmap,
                ((y - this.surface.Bounds.Y1) * this.surface.Width + (x - this.surface.Bounds.X1)) * 3,
                count, this.buffer, 0, alpha, alphaOffset);
        }

        internal override void TestGroup(PdfRenderingSurface groupSurface, int groupX, int groupY, int width, int height,
            int x, int y, IMaskRenderingSurface mask, int maskOffset)
        {
            byte[] groupBits = ((PdfByteRenderingSurface)groupSurface).Bitmap;

            int group_offset = groupX;
            int stride = groupSurface.Width;
            byte[] maskBits;

            // With no mask, one row of 255 is built and stride and offset are zeroed, so every row
            // reads that same opaque row.
            if (mask == null)
            {
                group_offset = 0;
                stride = 0;
                maskBits = new byte[groupSurface.Width];

                for (int i = 0; i < groupSurface.Width; i++)
                {
                    maskBits[i] = 255;
                }
            }
            else
            {
                maskBits = ((PdfGray8RenderingSurface)mask).Bitmap;
            }

            for (int row = 0; row < height; row++)
            {
                // Destination moves 3 bytes per pixel but the group source moves 4, so the two
                // offsets scale differently.
                this.activeFont.PublishStub(this.surface.Bitmap, ((row + y - this.surface.Bounds.Y1) * this.surface.Width + (x - this.surface.Bounds.X1)) * 3,
                    width, groupBits, ((row + groupY - groupSurface.Bounds.Y1) * groupSurface.Width + groupX) * 4, maskBits, row * stride + group_offset);
            }
        }
    }
}
