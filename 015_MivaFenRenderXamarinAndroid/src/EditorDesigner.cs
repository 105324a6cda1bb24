using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Base class for transferring colors to a rendering surface.
    /// </summary>
    internal class EditorDesigner
    {
        /// <summary>
        /// Set by users before any transfer method runs; the base class never assigns it.
        /// </summary>
        internal ResourceContext addressInstance;
        /// <summary>
        /// Transfers the cells of a scanline.
        /// </summary>
        /// <param name="line">Reference to the scanline.</param>
        internal virtual void ResolveClient(StoreManager line)
        {
        }

        /// <summary>
        /// Writes one span of packed A,R,G,B colours, scaled per pixel by coverage bytes; does
        /// nothing by default.
        /// </summary>
        internal virtual void ReplaceServer(int x, int y, int width, int[] colors, int offset, byte[] covers, int coversOffset)
        {
        }

        /// <summary>
        /// Copies a rectangle from another surface, optionally weighted by a grey mask; does
        /// nothing by default.
        /// </summary>
        internal virtual void ReduceVector(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int x, int y,
            IMaskRenderingSurface mask, int maskX)
        {
        }

        /// <summary>
        /// Gets reference to the mask surface.
        /// </summary>
        internal virtual IMaskRenderingSurface ProcessAssistant()
        {
            return null;
        }

        /// <summary>
        /// Convert integer rgb color to single channel resulting color.
        /// </summary>
        internal virtual int DisposeResource(int color)
        {
            // By default the colour passes through unchanged.
            return color;
        }
    }
}
