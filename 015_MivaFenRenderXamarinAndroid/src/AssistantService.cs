/*
 * Writes into a gray strip surface whose pixels take two bytes each, gray then alpha. Packed ARGB
 * input is reduced to that form, either one value at a time or as a whole run in a reusable
 * scratch buffer. Span runs, pixel runs and block copies from another surface are all handed row
 * by row to lastSession.AttachSelection, which writes into the destination row. Row and column
 * positions are made relative to the surface bounds by subtracting Y1 and X1.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    internal class AssistantService : LineSettings
    {
        private PdfGray8StripRenderingSurface surface;
        private byte[] buffer;
        private const int BufferPixelCount = 65536;

        internal AssistantService(PdfGray8StripRenderingSurface surface)
        {
            this.surface = surface;
            // This holds two bytes for each of 65536 pixels, so one UpdateStream call must not
            // pass more than 65536 pixels.
            buffer = new byte[131072];
        }

        internal override int ReduceAssistant(int argb)
        {
            byte alpha = (byte)((argb >> 24) & 0xff);
            byte red = (byte)((argb >> 16) & 0xff);
            byte green = (byte)((argb >> 8) & 0xff);
            byte blue = (byte)(argb & 0xff);
            // Gray is the plain mean of the three channels with no weighting, and alpha goes into
            // the high byte of the result. For example, 0x80FF0000 gives alpha 0x80 and gray (255
            // + 0 + 0) / 3 = 85, so the method returns 0x8055.
            byte gray = (byte)((red + green + blue) / 3);
            return (alpha << 8) | gray;
        }

        internal override void DisableQueue(PackageSet span)
        {
            int y = span.CheckStore;
            int count = span.NavigateImage();
            int i = 1;
            PackageInvoker invoker;
            byte[][] rows = surface.Bitmap;
            // Span entries run from index 1 to count inclusive. Each run's source bytes come from
            // span.nextLock starting at keywordsInitialized, passed along with
            // span.activeGenerator.
            for (; i <= count; i++)
            {
                invoker = span.previousVariable[i];
                lastSession.AttachSelection(rows[y - surface.Bounds.Y1], invoker.logCount - surface.Bounds.X1, invoker.activeCaption, span.activeGenerator, span.nextLock, invoker.keywordsInitialized);
            }
        }

        internal override void UpdateStream(int x, int y, int count, int[] pixels, int offset, byte[] mask, int maskOffset)
        {
            byte red;
            byte green;
            byte blue;
            byte alpha;
            byte[][] rows;
            for (int i = 0; i < count; i++)
            {
                alpha = (byte)((pixels[offset + i] >> 24) & 0xff);
                red = (byte)((pixels[offset + i] >> 16) & 0xff);
                green = (byte)((pixels[offset + i] >> 8) & 0xff);
                blue = (byte)(pixels[offset + i] & 0xff);
                // Pixel i occupies buffer[2i] for gray and buffer[2i+1] for alpha. SaveView's
                // source offset of sourceX * 2 assumes the same layout.
                buffer[2 * i + 0] = (byte)((red + green + blue) / 3);
                buffer[2 * i + 1] = alpha;
            }
            rows = surface.Bitmap;
            // The source offset is 0 into the scratch buffer, since the loop fills it from index 0.
            this.lastSession.AttachSelection(rows[y - surface.Bounds.Y1], x - surface.Bounds.X1, count, buffer, 0, mask, maskOffset);
        }

        internal override void SaveView(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskStart)
        {
            byte[][] sourceRows = (source as SolutionHelper).Bitmap;
            int maskX = sourceX;
            int maskStep = 0;
            byte[][] maskRows, destRows;
            // With no mask, one row of 0xff bytes, source.generatorID long, is used for every row,
            // because maskStep 0 keeps row * maskStep at 0. With a mask, maskStep 1 picks mask row
            // number row, counted from 0, starting at column sourceX.
            if (mask == null)
            {
                maskStart = 0;
                maskX = 0;
                maskRows = new byte[1][];
                maskRows[0] = new byte[source.generatorID];
                for (int i = 0; i < source.generatorID; i++)
                {
                    maskRows[0][i] = 0xff;
                }
            }
            else
            {
                maskStep = 1;
                maskRows = (mask as PdfGray8StripRenderingSurface).Bitmap;
            }
            destRows = surface.Bitmap;
            for (int row = 0; row < height; row++)
            {
                // The source row is chosen relative to the source's own Y1, and its column is
                // passed as the byte offset sourceX * 2.
                this.lastSession.AttachSelection(destRows[row + destY - surface.Bounds.Y1], destX - surface.Bounds.X1, width, sourceRows[row + sourceY - source.Bounds.Y1], sourceX * 2, maskRows[row * maskStep], maskX);
            }
        }
    }
}
