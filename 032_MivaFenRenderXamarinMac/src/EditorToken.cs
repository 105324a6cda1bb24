/*
 * Base state for image span generators: the source image, the coordinate interpolator, a constant
 * alpha and default sampling offsets. Subclasses override FindPartition to prepare per-transform
 * values and JoinDomain to fill a span of packed pixels; here both do nothing.
 */
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class EditorToken
    {
        protected const int nextCancel = 1 << 8;

        protected const int queryMap = 1 << 3;

        protected const int captionCache = nextCancel - 1;

        protected VectorSerializer messageCount;

        protected PdfVisualImage idInstance;

        protected int manager;

        protected int handlerEnabled;

        protected double nodeInitialized;

        protected double wrapperAvailable;

        protected int currentUri;

        protected byte lineSet;

        internal EditorToken(PdfVisualImage image, VectorSerializer interpolator, byte alpha)
        {
            idInstance = image;
            messageCount = interpolator;
            lineSet = alpha;
            // Half-pixel offsets; 128 is the same half pixel in 1/256 units, which subclasses add
            // to sample positions.
            nodeInitialized = wrapperAvailable = .5;
            manager = handlerEnabled = 1 << 7;
        }

        internal VectorSerializer BuildPage
        {
            get { return messageCount; }
            set { messageCount = value; }
        }

        internal PdfVisualImage InsertTextFile
        { get { return idInstance; } }

        internal virtual void FindPartition()
        {
        }

        internal virtual void JoinDomain(int[] span, int offset, int x, int y, int length)
        {
        }
    }
}
