/*
 * Shared state for the row samplers: the placement steps an 8.8 fixed-point source position, and
 * subclasses read it, index the image by logLength bytes per pixel, and pack colours with
 * lockCollection.
 */
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Base for row samplers. It holds the image, the placement, the overall alpha and the bytes
    /// per pixel, and subclasses fill colour rows in CleanTeltanex.
    /// </summary>
    internal class MemoryStack
    {
        protected const int handlerList = 256;
        protected const int sessionCache = 8;
        protected const int cancelCollection = 255;

        protected ReferenceCollection iLine;
        protected PdfVisualImage nodeCache;
        /// <summary>
        /// 128 is half a pixel in 8.8 units; the bilinear samplers subtract it from each position.
        /// </summary>
        protected int logMap;
        protected int syncObjectAvailable;
        /// <summary>
        /// Pixel-centre offset added to the start coordinates given to the placement.
        /// </summary>
        protected double uriPosition;
        protected double previousFont;
        /// <summary>
        /// Bytes per pixel, set by each subclass constructor.
        /// </summary>
        protected int logLength;
        /// <summary>
        /// Overall alpha, 0..255.
        /// </summary>
        protected byte lockCollection;

        internal MemoryStack(PdfVisualImage pdfVisualImage, 
            ReferenceCollection backgroundImagePlacement, byte backgroundImageAlpha)
        {
            nodeCache = pdfVisualImage;
            iLine = backgroundImagePlacement;
            lockCollection = backgroundImageAlpha;
            uriPosition = previousFont = 0.5;
            logMap = syncObjectAvailable = 128;
        }

        internal ReferenceCollection GenerateRegistry
        {
            get { return iLine; }
            set { iLine = value; }
        }

        internal PdfVisualImage ResolveConnection
        {
            get { return nodeCache; }
        }

        internal virtual void ExitBookmark()
        {
        }

        internal virtual void CleanTeltanex(int[] color, int alpha, int len, int weight, int count)
        {
        }
    }
}
