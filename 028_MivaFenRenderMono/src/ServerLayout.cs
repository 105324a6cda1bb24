/*
 * Holds shared state and no-op hooks for the pixel renderers: image, transform, alpha, bytes per
 * pixel and fixed-point offsets. Subclasses override FindDialog to fill runs of ARGB pixels and
 * RemoveMethod to precompute values from the transform.
 */
using MivaFen;
using MivaFen.Content;

namespace MivaFen.Render.Mono
{
    internal class ServerLayout
    {
        protected const int categoryEnabled = 256;
        protected const int activeId = 8;
        protected const int idDisposed = 255;

        protected ToolboxSet lastPropStore;
        protected PdfVisualImage dataHandle;
        protected int rootHandler;
        protected int reasonHeader;
        protected double reasonPosition = 0.5;
        protected double activeTimer = 0.5;
        /// <summary>
        /// Bytes per source pixel, set by each subclass constructor.
        /// </summary>
        protected int colorDisposed;
        protected byte manager;

        internal ServerLayout(PdfVisualImage image, ToolboxSet transform, byte alpha)
        {
            dataHandle = image;
            lastPropStore = transform;
            manager = alpha;
            // 128 is half a pixel in the 1/256-pixel units the renderers use for source positions.
            rootHandler = reasonHeader = 128;
        }

        /// <summary>
        /// Callers can swap the transform here. FindDialog also replaces it after every pixel.
        /// </summary>
        internal ToolboxSet NavigateActivator
        {
            get
            {
                return lastPropStore;
            }

            set
            {
                lastPropStore = value;
            }
        }

        internal PdfVisualImage CleanEmulator
        {
            get
            {
                return dataHandle;
            }
        }

        internal virtual void RemoveMethod()
        {
        }

        internal virtual void FindDialog(int[] pixels, int offset, int x, int y, int count)
        {
        }
    }
}
