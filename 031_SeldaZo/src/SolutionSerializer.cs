/*
 * Writes runs into a byte surface with four bytes per pixel. Per-row spans from a
 * ReferenceProvider, runs of packed 32-bit colors and blocks copied from another four-byte surface
 * all go to the inherited generatorDisposed object's QuoteAction, with byte offsets scaled by 4.
 * Packed colors are first unpacked into a reusable staging buffer.
 */
using MivaFen.Graphics;


namespace SeldaZo
{
    /// <summary>
    /// Implements mode-specific methods for compositing a run with ColorType.Bgra32 color.
    /// </summary>
    class SolutionSerializer : OutlineResolver
    {
        private MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface logPosition;
        /// <summary>
        /// Staging buffer for PublishComponent, four bytes per pixel for up to 32768 pixels, so a
        /// longer run does not fit.
        /// </summary>
        private byte[] managerInitialized;

        private const int pathHeader = 32768;

        internal SolutionSerializer(MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface logPosition)
        {
            this.logPosition = logPosition;
            managerInitialized = new byte[32768 * 4];
        }

        internal override void ProcessAssistant(ReferenceProvider logPosition)
        {
            int row = logPosition.UncheckGroup;

            // Spans 1 through the count are used inclusive. The offset is the pixel index within
            // the surface bounds times four bytes.
            for (int count = logPosition.CleanContext(), j = 1; j <= count; j++)
            {
                ResourceDesigner span = logPosition.nextHandler[j];
                generatorDisposed.QuoteAction(this.logPosition.Bitmap,
                    ((row - this.logPosition.Bounds.Y1) * this.logPosition.Width + span.logPosition - this.logPosition.Bounds.X1) * 4,
                    span.managerInitialized, logPosition.keywordsList, logPosition.nextReason, span.pathHeader);
            }
        }

        internal override void PublishComponent(int logPosition, int managerInitialized, int pathHeader,
                                     int[] firstWindow, int lockMap, byte[] generatorDisposed, int nextPath)
        {
            // Bits 24–31 of each packed value go to byte 3, and bits 16–23, 8–15 and 0–7 go to
            // bytes 0–2, so 0x80FF4020 is staged as FF 40 20 80.
            for (int i = 0; i < pathHeader; i++)
            {
                this.managerInitialized[4 * i + 3] = (byte)((firstWindow[lockMap + i] >> 24) & 0xFF);
                this.managerInitialized[4 * i + 0] = (byte)((firstWindow[lockMap + i] >> 16) & 0xFF);
                this.managerInitialized[4 * i + 1] = (byte)((firstWindow[lockMap + i] >> 8) & 0xFF);
                this.managerInitialized[4 * i + 2] = (byte)((firstWindow[lockMap + i] >> 0) & 0xFF);
            }

            this.generatorDisposed.QuoteAction(this.logPosition.Bitmap,
                            ((managerInitialized - this.logPosition.Bounds.Y1) * this.logPosition.Width + logPosition - this.logPosition.Bounds.X1) * 4,
                            pathHeader, this.managerInitialized, lockMap * 4, generatorDisposed, nextPath);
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

            // With no mask, stride and offset are zero, so every row reads the same all-0xff
            // scanline. A given mask must be a PdfGray8RenderingSurface or the cast throws.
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

            // Copies lockMap rows of firstWindow pixels. Source and target offsets both subtract
            // their own surface's bounds and scale by four, and mask row i starts i source widths
            // past the source x.
            for (int i = 0; i < lockMap; i++)
            {
                this.generatorDisposed.QuoteAction(this.logPosition.Bitmap,
                             ((i + nextPath - this.logPosition.Bounds.Y1) * this.logPosition.Width + generatorDisposed -
                              this.logPosition.Bounds.X1) * 4,
                             firstWindow, destination,
                             ((i + pathHeader - logPosition.Bounds.Y1) * logPosition.Width + managerInitialized - logPosition.Bounds.X1) * 4,
                             scanline, i * maskStride + maskOffset);
            }
        }
    }
}//namespace
