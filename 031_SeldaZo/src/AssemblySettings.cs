/*
 * Writes runs into a byte surface with one byte per pixel, turning packed 32-bit colors into the
 * average of their three lower bytes plus the top byte as alpha. Per-row spans from a
 * ReferenceProvider, runs of packed colors, and blocks copied from another surface all end in the
 * inherited generatorDisposed object's SearchEditor. Each call gets a target offset computed from
 * the surface bounds and width. Runs of packed colors are first staged in a reusable buffer with
 * two bytes per pixel.
 */
using MivaFen.Graphics;

namespace SeldaZo
{
    /// <summary>
    /// Implements methods for building runs in a destination image with ColorType.Gray8 color format.
    /// </summary>
    class AssemblySettings : OutlineResolver
    {
        private MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface logPosition;
        /// <summary>
        /// Staging buffer for PublishComponent, with gray at even indexes and alpha at odd ones. It
        /// has room for 16384 pixels, so a run must not be longer.
        /// </summary>
        private byte[] managerInitialized;

        private const int pathHeader = 16384;

        internal AssemblySettings(MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface logPosition)
        {
            this.logPosition = logPosition;
            managerInitialized = new byte[16384 * 2];
        }

        /// <summary>
        /// Example: 0x80FF0000 gives alpha 0x80 and gray (255+0+0)/3 = 85, returned as 0x8055, with
        /// alpha in the high byte and gray in the low one.
        /// </summary>
        internal override int SelectControl(int logPosition)
        {
            byte alpha = (byte)((logPosition >> 24) & 0xFF);
            byte red = (byte)((logPosition >> 16) & 0xFF);
            byte green = (byte)((logPosition >> 8) & 0xFF);
            byte blue = (byte)((logPosition >> 0) & 0xFF);

            // Integer division truncates, so 255, 255 and 254 average to 254.
            byte gray = (byte)((red + green + blue) / 3);

            return ((alpha << 8) | gray);
        }

        internal override void ProcessAssistant(ReferenceProvider logPosition)
        {
            int row = logPosition.UncheckGroup;

            // Spans are read from index 1 through the count inclusive, so index 0 of nextHandler
            // is never read.
            for (int count = logPosition.CleanContext(), j = 1; j <= count; j++)
            {
                ResourceDesigner span = logPosition.nextHandler[j];
                // The target offset is the pixel's index within the surface bounds: rows past Y1
                // times Width, plus columns past X1.
                generatorDisposed.SearchEditor(this.logPosition.Bitmap,
                              (row - this.logPosition.Bounds.Y1) * this.logPosition.Width + span.logPosition - this.logPosition.Bounds.X1,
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
                this.managerInitialized[2 * i + 0] = (byte)((red + green + blue) / 3);
                this.managerInitialized[2 * i + 1] = alpha;
            }
            // The destination offset is unscaled (1 byte per pixel), while the staging offset is
            // 0 because the run was staged from the start of the buffer.
            this.generatorDisposed.SearchEditor(this.logPosition.Bitmap,
                                 (managerInitialized - this.logPosition.Bounds.Y1) * this.logPosition.Width +
                                 logPosition - this.logPosition.Bounds.X1, pathHeader, this.managerInitialized,
                                 0, generatorDisposed, nextPath);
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

            // Without a mask, stride and offset are zero, so every row reads the same all-0xff
            // scanline.
            if (addressInstance == null)
            {
                filterMap = 0;
                maskOffset = 0;
                maskStride = 0;

                scanline = new byte[logPosition.Width];
                for (int index = 0; index < logPosition.Width; index++)
                    scanline[index] = 0xff;
            }
            else
            {
                // A given mask must be a PdfGray8RenderingSurface or the cast throws. Row i of the
                // mask starts i source widths past the source x.
                scanline = ((MivaFen.Rendering.RenderingSurfaces.PdfGray8RenderingSurface)addressInstance).Bitmap;
            }

            // Copies lockMap rows of firstWindow pixels each. Source offsets count two bytes per
            // pixel and target offsets count one.
            for (int i = 0; i < lockMap; i++)
            {
                this.generatorDisposed.SearchEditor(this.logPosition.Bitmap,
                             (i + nextPath - this.logPosition.Bounds.Y1) * this.logPosition.Width + generatorDisposed -
                             this.logPosition.Bounds.X1,
                             firstWindow, destination,
                             ((i + pathHeader - logPosition.Bounds.Y1) * logPosition.Width + managerInitialized) * 2,
                             scanline, i * maskStride + maskOffset);
            }
        }
    }
}
