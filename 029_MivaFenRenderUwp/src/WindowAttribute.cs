/*
 * Base for the span writers, with empty FormatSolution, ClearConfig and SplitDeployment, a
 * RegisterWindow that returns null and an OrderConnection that returns its input.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    internal class WindowAttribute
    {
        /// <summary>
        /// The overrides in ResourceScope and VectorManager call this helper for every row, so it
        /// must be assigned before they run.
        /// </summary>
        internal ComponentHelper nextVariable;

        public WindowAttribute()
        {
        }

        internal virtual void FormatSolution(EmulatorInfo maskLineCount)
        {
        }

        internal virtual void ClearConfig(int x, int y, int count, int[] cmyk, int scanLineOffset, byte[] maskLine, int snapToMask)
        {
        }

        internal virtual void SplitDeployment(PdfRenderingSurface renderingSurface,
                                     int opacityX,
                                     int opacityY,
                                     int opacityWidth,
                                     int opacityHeight,
                                     int renderingSurfaceX,
                                     int renderingSurfaceY,
                                     IMaskRenderingSurface maskSurface,
                                     int maskColor)
        {
        }

        internal virtual IMaskRenderingSurface RegisterWindow()
        {
            return null;
        }

        /// <summary>
        /// ResourceScope overrides this to pack alpha and gray; here the color passes through
        /// unchanged.
        /// </summary>
        internal virtual int OrderConnection(int s)
        {
            return s;
        }
    }
}
