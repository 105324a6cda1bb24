/*
 * Writes runs into a byte surface holding gray and alpha in two bytes per pixel. A packed 32-bit
 * color becomes the average of its three lower bytes plus its top byte as alpha, either singly
 * through SelectControl or for whole runs staged in a reusable buffer. Per-row spans from a
 * ReferenceProvider, staged runs and blocks copied from another two-byte surface all reach the
 * inherited generatorDisposed object's SortAddin, with byte offsets scaled by 2.
 */
using MivaFen.Graphics;

namespace SeldaZo
{
    /// <summary>
    /// Implements methods for assembly of runs in a client image with a gray and alpha color format.
    /// </summary>
    class SymbolSet : OutlineResolver
    {
        private MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface logPosition;
        /// <summary>
        /// Staging buffer with gray at even and alpha at odd indexes, with room for 16384 pixels.
        /// </summary>
        private byte[] managerInitialized;

        private const int pathHeader = 16384;

        internal SymbolSet(MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface logPosition)
        {
            this.logPosition = logPosition;
            managerInitialized = new byte[16384 * 2];
        }

        internal override int SelectControl(int logPosition)
        {
            byte alpha = (byte)((logPosition >> 24) & 0xFF);
            byte red = (byte)((logPosition >> 16) & 0xFF);
            byte green = (byte)((logPosition >> 8) & 0xFF);
            byte blue = (byte)((logPosition >> 0) & 0xFF);

            // Example: 0x40102030 gives gray (16+32+48)/3 = 32 and alpha 0x40, returned as 0x4020.
            byte gray = (byte)((red + green + blue) / 3);

            return ((alpha << 8) | gray);
        }

        internal override void ProcessAssistant(ReferenceProvider logPosition)
        {
            int row = logPosition.UncheckGroup;

            // Spans 1 through the count are read inclusive. Offsets are the pixel index within the
            // bounds times two.
            for (int count = logPosition.CleanContext(), j = 1; j <= count; j++)
            {
                ResourceDesigner span = logPosition.nextHandler[j];
                generatorDisposed.SortAddin(this.logPosition.Bitmap,
                    ((row - this.logPosition.Bounds.Y1) * this.logPosition.Width + span.logPosition - this.logPosition.Bounds.X1) * 2,
                    span.managerInitialized, logPosition.keywordsList, logPosition.nextReason, span.pathHeader);
            }
        }

        internal override void PublishComponent(int logPosition, int managerInitialized, int pathHeader,
                                     int[] firstWindow, int lockMap, byte[] generatorDisposed, int nextPath)
        {
            for (int i = 0; i < pathHeader; i++)
            {
                byte red, green, blue, alpha;
                alpha = (byte)((firstWindow[lockMap + i] >> 24) & 0xFF);
                red = (byte)((firstWindow[lockMap + i] >> 16) & 0xFF);
                green = (byte)((firstWindow[lockMap + i] >> 8) & 0xFF);
                blue = (byte)((firstWindow[lockMap + i] >> 0) & 0xFF);
                // Integer division truncates, so 255, 255 and 254 average to 254.
                this.managerInitialized[2 * i + 0] = (byte)((red + green + blue) / 3);
                this.managerInitialized[2 * i + 1] = alpha;
            }

            this.generatorDisposed.SortAddin(this.logPosition.Bitmap,
                ((managerInitialized - this.logPosition.Bounds.Y1) * this.logPosition.Width + logPosition - this.logPosition.Bounds.X1) * 2,
                pathHeader, this.managerInitialized, lockMap * 2, generatorDisposed, nextPath);
        }

        internal override void BatchBuildPage(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface logPosition, int managerInitialized, int pathHeader,
                                       int firstWindow, int lockMap, int generatorDisposed, int nextPath,
                                       MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface addressInstance,
                                       int filterMap)
        {
            var destination = ((MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface)logPosition).Bitmap;
            int maskOffset = managerInitialized;
            int maskStride = logPosition.Width;
            byte[] scanline;

            // Without a mask, zero stride and offset make every row reuse one all-0xff scanline. A
            // given mask must be a PdfGray8RenderingSurface or the cast throws.
            if (addressInstance == null)
            {
                filterMap = 0;
                maskOffset = 0;
                maskStride = 0;

                scanline = new byte[logPosition.Width];
                for (int index = 0; index < scanline.Length; index++)
                    scanline[index] = 0xff;
            }
            else
            {
                scanline = ((MivaFen.Rendering.RenderingSurfaces.PdfGray8RenderingSurface)addressInstance).Bitmap;
            }

            // Copies lockMap rows of firstWindow pixels at two bytes per pixel on both sides. Mask
            // row i starts i source widths past the source x.
            for (int i = 0; i < lockMap; i++)
            {
                this.generatorDisposed.SortAddin(this.logPosition.Bitmap,
                             ((i + nextPath - this.logPosition.Bounds.Y1) * this.logPosition.Width + generatorDisposed -
                              this.logPosition.Bounds.X1) * 2,
                             firstWindow, destination,
                             ((i + pathHeader - logPosition.Bounds.Y1) * logPosition.Width + managerInitialized) * 2,
                             scanline, i * maskStride + maskOffset);
            }
        }
    }
}
