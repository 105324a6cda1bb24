/*
 * Blends color into a byte surface whose pixels take two bytes each, gray then alpha, as
 * grayBuffer and the doubled source offset in FindMenu show. ARGB input is reduced to gray by the
 * plain mean of red, green and blue. ShowBuilder packs the result into one int, and IncreaseServer
 * writes it pair by pair into grayBuffer. FormatAssembly, IncreaseServer and FindMenu each compute
 * a row-major target offset from the surface bounds and leave the blending to
 * categoryID.OrderTextFile, with one call per span or per row.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
namespace MivaFen.Render.Uwp {
    internal class DialogConverter : NetworkToken {
        private PdfByteRenderingSurface surface;

        /// <summary>
        /// Holds gray/alpha pairs, so its 32768 bytes fit 16384 pixels, and IncreaseServer must not
        /// be given a larger count.
        /// </summary>
        private byte[] grayBuffer;
        private const int BufferPixelCount = 16384;

        internal DialogConverter(PdfByteRenderingSurface surface) {
            this.surface = surface;
            grayBuffer = new byte[32768];
        }

        /// <summary>
        /// For example, 0x80FF0000 gives a = 0x80, r = 255, g = b = 0 and gray = 255 / 3 = 85, so
        /// the result is 0x8055. The &amp; 0xff masks undo sign extension from the shifts.
        /// </summary>
        internal override int ShowBuilder(int color) {
            byte a = (byte)((color >> 24) & 0xff);
            byte r = (byte)((color >> 16) & 0xff);
            byte g = (byte)((color >> 8) & 0xff);
            byte b = (byte)(color & 0xff);
            byte y = (byte)((r + g + b) / 3);
            return ((a << 8) | y);
        }

        internal override void FormatAssembly(ToolboxType scanline) {
            int y = scanline.TestNetwork;
            int count = scanline.ConnectView();
            for (int i = 1; i <= count; i++) {
                DomainQueue context = scanline.syncObjectToken[i];
                categoryID.OrderTextFile(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.Width + (context.lineSet - surface.Bounds.X1)),
                        context.colorInitialized, scanline.rootAddress, scanline.outputAvailable, context.cancelInitialized);
            }
        }

        internal override void IncreaseServer(int x, int y, int count, int[] pixels, int pixelOffset, byte[] coverage, int coverageOffset) {
            {
                byte a, r, g, b;
                for (int i = 0; i < count; i++) {
                    a = (byte)((pixels[pixelOffset + i] >> 24) & 0xff);
                    r = (byte)((pixels[pixelOffset + i] >> 16) & 0xff);
                    g = (byte)((pixels[pixelOffset + i] >> 8) & 0xff);
                    b = (byte)(pixels[pixelOffset + i] & 0xff);
                    grayBuffer[2 * i] = (byte)((r + g + b) / 3);
                    grayBuffer[2 * i + 1] = a;
                }
            }

            this.categoryID.OrderTextFile(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.Width + (x - surface.Bounds.X1)),
                    count, grayBuffer, 0, coverage, coverageOffset);
        }

        internal override void FindMenu(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int targetX, int targetY, IMaskRenderingSurface mask, int maskX) {
            byte[] sourcePixelMap = (source as PdfByteRenderingSurface).Bitmap;
            // With a mask, row l reads it at l * source.Width + sourceX, so the mask shares the
            // source's width and column origin.
            int maskMapWidth = sourceX;
            int maskMapXFactor = source.Width;

            byte[] maskPixelMap;
            // Without a mask, every row uses one all-0xff row of source.Width bytes. Stride and
            // start are zeroed so each row reads it from index 0.
            if (mask == null) {
                maskX = 0;
                maskMapWidth = 0;
                maskMapXFactor = 0;
                maskPixelMap = new byte[source.Width];
                for (int i = 0; i < source.Width; i++) {
                    maskPixelMap[i] = 0xff;
                }
            }
            else {
                maskPixelMap = (mask as PdfGray8RenderingSurface).Bitmap;
            }
            // The source offset is doubled because source pixels take two bytes each.
            for (int l = 0; l < height; l++) {
                this.categoryID.OrderTextFile(
                        surface.Bitmap,
                        (((l + targetY) - surface.Bounds.Y1) * surface.Width
                                + (targetX - surface.Bounds.X1)),
                        width, sourcePixelMap,
                        ((((l + sourceY) - source.Bounds.Y1) * source.Width + (sourceX - source.Bounds.X1)) * 2), maskPixelMap,
                        (l * maskMapXFactor + maskMapWidth));
            }
        }
    }
}
