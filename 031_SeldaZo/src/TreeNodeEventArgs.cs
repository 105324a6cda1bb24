/*
 * Writes runs into a byte surface with three bytes per pixel, while colors are handled as
 * four-byte values. Per-row spans from a ReferenceProvider, staged runs of packed 32-bit colors
 * and blocks copied from a four-byte surface all reach the inherited generatorDisposed object's
 * CopyAddin. Target offsets are scaled by 3 and source offsets by 4.
 */
using MivaFen.Graphics;

namespace SeldaZo
{
    /// <summary>
    /// Implements methods for building of runs in a destination image with
    /// ColorType.Rgb24 color format.
    /// </summary>
    internal class TreeNodeEventArgs : OutlineResolver
    {
        private MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface logPosition;
        /// <summary>
        /// Staging buffer of four bytes per pixel for up to 16384 pixels, although the target uses
        /// three bytes per pixel.
        /// </summary>
        private byte[] managerInitialized;

        private const int pathHeader = 16384;

        internal TreeNodeEventArgs(MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface logPosition)
        {
            this.logPosition = logPosition;
            managerInitialized = new byte[16384 * 4];
        }

        internal override void ProcessAssistant(ReferenceProvider logPosition)
        {
            int row = logPosition.UncheckGroup;

            // Spans 1 through the count are read inclusive. The target offset is the pixel index
            // within the bounds times three.
            for (int count = logPosition.CleanContext(), j = 1; j <= count; j++)
            {
                ResourceDesigner span = logPosition.nextHandler[j];
                generatorDisposed.CopyAddin(this.logPosition.Bitmap,
                    ((row - this.logPosition.Bounds.Y1) * this.logPosition.Width + span.logPosition - this.logPosition.Bounds.X1) * 3,
                    span.managerInitialized, logPosition.keywordsList, logPosition.nextReason, span.pathHeader);
            }
        }

        internal override void PublishComponent(int logPosition, int managerInitialized, int pathHeader,
                                     int[] firstWindow, int lockMap, byte[] generatorDisposed, int nextPath)
        {
            for (int i = 0; i < pathHeader; i++)
            {
                // Byte 3 gets bits 24–31, and bytes 0–2 get bits 16–23, 8–15 and 0–7, so
                // 0x80FF4020 becomes FF 40 20 80.
                this.managerInitialized[4 * i + 3] = (byte)((firstWindow[lockMap + i] >> 24) & 0xFF);
                this.managerInitialized[4 * i + 0] = (byte)((firstWindow[lockMap + i] >> 16) & 0xFF);
                this.managerInitialized[4 * i + 1] = (byte)((firstWindow[lockMap + i] >> 8) & 0xFF);
                this.managerInitialized[4 * i + 2] = (byte)((firstWindow[lockMap + i] >> 0) & 0xFF);
            }

            // The target offset counts three bytes per pixel, while the staged data uses four.
            this.generatorDisposed.CopyAddin(this.logPosition.Bitmap,
                ((managerInitialized - this.logPosition.Bounds.Y1) * this.logPosition.Width + logPosition - this.logPosition.Bounds.X1) * 3,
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

            // With no mask, zero stride and offset make every row reuse one all-0xff scanline. A
            // given mask must be a PdfGray8RenderingSurface or the cast throws.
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
                scanline = ((MivaFen.Rendering.RenderingSurfaces.PdfGray8RenderingSurface)addressInstance).Bitmap;
            }

            // Copies lockMap rows of firstWindow pixels. Target offsets scale by three, and source
            // offsets, with the source bounds subtracted, scale by four. Mask row i starts i
            // source widths past the source x.
            for (int i = 0; i < lockMap; i++)
            {
                this.generatorDisposed.CopyAddin(this.logPosition.Bitmap,
                             ((i + nextPath - this.logPosition.Bounds.Y1) * this.logPosition.Width + generatorDisposed -
                              this.logPosition.Bounds.X1) * 3,
                             firstWindow, destination,
                             ((i + pathHeader - logPosition.Bounds.Y1) * logPosition.Width + managerInitialized - logPosition.Bounds.X1) * 4,
                             scanline, i * maskStride + maskOffset);
            }
        }
    }
}
