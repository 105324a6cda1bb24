/*
 * Blends into a strip surface whose Bitmap holds one byte array per row, with two bytes per pixel
 * (gray then alpha), so every x offset is doubled. ARGB colors become the mean of red, green and
 * blue, packed by ShowBuilder or written as pairs into grayBuffer by IncreaseServer. Each path
 * then indexes the row array by y - Y1 and leaves the blending to categoryID.ExitEditor.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;
namespace MivaFen.Render.Uwp {
    internal class OptionsLayout : NetworkToken {
        private ReferenceAttribute surface;

        /// <summary>
        /// 131072 bytes hold 65536 gray/alpha pairs, the most one IncreaseServer call can take.
        /// </summary>
        private byte[] grayBuffer;
        private const int BufferPixelCount = 65536;

        internal OptionsLayout(ReferenceAttribute surface) {
            this.surface = surface;
            grayBuffer = new byte[131072];
        }

        /// <summary>
        /// For example, 0xFF102030 gives gray (16 + 32 + 48) / 3 = 32 and result 0xFF20.
        /// </summary>
        internal override int ShowBuilder (int color) {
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
                categoryID.ExitEditor(surface.Bitmap[y - surface.Bounds.Y1], (context.lineSet - surface.Bounds.X1) * 2,
                        context.colorInitialized, scanline.rootAddress, scanline.outputAvailable, context.cancelInitialized);
            }
        }

        internal override void IncreaseServer (int x, int y, int count, int[] pixels, int pixelOffset, byte[] coverage, int coverageOffset) {
            for (int i = 0; i < count; i++)
            {
                byte a = (byte)((pixels[pixelOffset + i] >> 24) & 0xff);
                byte r = (byte)((pixels[pixelOffset + i] >> 16) & 0xff);
                byte g = (byte)((pixels[pixelOffset + i] >> 8) & 0xff);
                byte b = (byte)(pixels[pixelOffset + i] & 0xff);
                grayBuffer[2 * i] = (byte)((r + g + b) / 3);
                grayBuffer[2 * i + 1] = a;
            }

            byte[][] pixelMap = surface.Bitmap;
            // The buffer is filled from index 0, so it is read from 0.
            this.categoryID.ExitEditor(pixelMap[y - surface.Bounds.Y1], (x - surface.Bounds.X1) * 2,
                    count, grayBuffer, 0, coverage, coverageOffset);
        }

        internal override void FindMenu (PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int targetX, int targetY, IMaskRenderingSurface mask, int maskX) {
            byte[][] sourcePixelMap = (source as ReferenceAttribute).Bitmap;
            int maskMapWidth = sourceX;
            int maskMapXFactor = 0;

            byte[][] maskPixelMap;
            // Without a mask, every row reads one all-0xff row from index 0, because the factor
            // and start are zero.
            if (mask == null) {
                maskX = 0;
                maskMapWidth = 0;
                maskPixelMap = new byte[1][];
                maskPixelMap[0] = new byte[source.Width];
                for (int i = 0; i < maskPixelMap[0].Length; i++) {
                    maskPixelMap[0][i] = 0xff;
                }
            }
            else {
                // With a mask, row l of the copy uses mask row l from column sourceX. Mask rows
                // are counted from the copy's first row, not from sourceY.
                maskMapXFactor = 1;
                maskPixelMap = (mask as PdfGray8StripRenderingSurface).Bitmap;
            }
            byte[][] pixelMap = surface.Bitmap;
            // Source offsets are doubled like the target offsets, since both surfaces store two
            // bytes per pixel.
            for (int l = 0; l < height; l++) {
                this.categoryID.ExitEditor(pixelMap[(l + targetY) - surface.Bounds.Y1], (targetX - surface.Bounds.X1) * 2,
                        width, sourcePixelMap[(l + sourceY) - source.Bounds.Y1], (sourceX - source.Bounds.X1) * 2, maskPixelMap[l * maskMapXFactor], maskMapWidth);
            }
        }
	 }
}
