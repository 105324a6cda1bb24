/*
 * Draws into a byte surface holding two bytes per pixel, gray first and alpha second, located at
 * (row - Bounds.Y1) * logInstance + (column - Bounds.X1). Solid spans, per-pixel color runs and
 * rectangle copies from a surface of the same kind are each turned into offsets and handed to the
 * inherited firstCancel.SaveOptions. Colors are first reduced to the average of their three
 * channel bytes.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
    class CommandEditor : ConditionAttribute
    {
        PdfByteRenderingSurface surface;
        byte[] pixelBuffer;

        /// <summary>
        /// Limits a SaveCommand run to 16384 pixels, at two bytes each in pixelBuffer; a larger
        /// count would index past the buffer.
        /// </summary>
        const int MaxPixels = 16384;

        internal CommandEditor(PdfByteRenderingSurface surface)
        {
            this.surface = surface;
            pixelBuffer = new byte[MaxPixels * 2];
        }

        /// <summary>
        /// Averages the three color bytes into gray and returns alpha in bits 8 to 15 with gray
        /// below it. Example: 0x80FF0000 gives channels 255, 0 and 0, gray 85 and the result
        /// 0x8055.
        /// </summary>
        internal override int DisableDisk(int argb)
        {
            byte alpha = (byte)((argb >> 24) & 0xFF);
            byte g = (byte)((argb >> 16) & 0xFF);
            byte b = (byte)((argb >> 8) & 0xFF);
            byte r = (byte)((argb) & 0xFF);
            byte gray = (byte)((r + b + g) / 3);
            return (alpha << 8) | gray;
        }

        /// <summary>
        /// span.ConnectWindow serves as the row, and each of the count cells, indexed from 1,
        /// supplies a start column and a pixel count.
        /// </summary>
        internal override void TestFile(ControlQueue span)
        {
            int x = span.ConnectWindow, count = span.ConnectCommand();
            for (int i = 1; i <= count; i++)
            {
                ProcessCollection px = span.nodeID[i];
                firstCancel.SaveOptions(this.surface.Bitmap, (((x - this.surface.Bounds.Y1) * this.surface.logInstance) + (px.lineInstance - this.surface.Bounds.X1)), px.sessionMap, span.childFilter, span.managerAvailable, px.versionInitialized);
            }
        }

        internal override void SaveCommand(int x, int y, int count, int[] colors, int colorOffset, byte[] coverage, int coverageOffset)
        {
            int i = 0;
            for (; i < count; i++)
            {
                byte alpha = (byte)((colors[colorOffset + i] >> 24) & 0xFF);
                byte r = (byte)((colors[colorOffset + i] >> 16) & 0xFF);
                byte g = (byte)((colors[colorOffset + i] >> 8) & 0xFF);
                byte b = (byte)((colors[colorOffset + i]) & 0xFF);
                this.pixelBuffer[2 * i] = (byte)((r + g + b) / 3);
                this.pixelBuffer[2 * i + 1] = alpha;
            }

            this.firstCancel.SaveOptions(this.surface.Bitmap, ((((y - this.surface.Bounds.Y1) * this.surface.logInstance)) + (x - this.surface.Bounds.X1)), count, this.pixelBuffer, 0, coverage, coverageOffset);
        }

        /// <summary>
        /// Copies height rows of width pixels each. Source offsets step by the source's logInstance
        /// and are doubled because each pixel takes two bytes.
        /// </summary>
        internal override void AllocateTeltanex(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskY)
        {
            var img = (source as PdfByteRenderingSurface).Bitmap;
            int maskX = sourceX;
            var count = source.logInstance;
            byte[] maskBits;
            // Without a mask, one row of 255s is used instead, and count 0 makes every row read
            // that same row from offset 0.
            if (mask == null)
            {
                maskY = 0;
                maskX = 0;
                count = 0;

                maskBits = new byte[source.logInstance];

                for (int i = 0; i < source.logInstance; i++)
                {
                    maskBits[i] = 255;
                }
            }
            else
            {
                // With a mask, the Gray8 surface is read at i * source.logInstance + sourceX, so
                // it has to share the source's row width.
                maskBits = (mask as PdfGray8RenderingSurface).Bitmap;
            }

            for (int i = 0; i < height; i++)
            {
                this.firstCancel.SaveOptions(this.surface.Bitmap, ((((i + destY - this.surface.Bounds.Y1) * (this.surface.logInstance)) + (destX - this.surface.Bounds.X1))), width, img, (((i + sourceY - source.Bounds.Y1) * (source.logInstance)) + sourceX) * 2, maskBits, ((i * count) + maskX));
            }
        }
    }
}
