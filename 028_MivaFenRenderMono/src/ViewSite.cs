/*
 * Base for pixel samplers that read a PdfVisualImage through a TeltanexConverter and fill runs of
 * ARGB pixels. Subclasses override DisableTreeNode, and the base versions of both virtual methods
 * do nothing.
 */
using MivaFen.Core;
using MivaFen.Content;

namespace MivaFen.Render.Mono
{
    internal class ViewSite
    {
        /// <summary>
        /// 256, 8 and 255 match the 8-bit fixed-point steps that subclasses use: one unit, the
        /// shift and the fraction mask.
        /// </summary>
        protected const int rootQuery = 256;

        protected const int firstVariable = 8;

        protected const int versionMap = 255;

        protected TeltanexConverter previousAddress;

        protected PdfVisualImage pathInitialized;

        protected int lastNode;

        protected int previousGenerator;

        protected double outputCache;

        protected double fontLength;

        protected int lockPosition;

        protected byte generatorSet;

        internal TeltanexConverter EditAssistant
        {
            get
            {
                return previousAddress;
            }
            set
            {
                previousAddress = value;
            }
        }

        internal PdfVisualImage SaveIcon => pathInitialized;

        internal ViewSite(PdfVisualImage image, TeltanexConverter transform, byte alpha)
        {
            pathInitialized = image;
            previousAddress = transform;
            generatorSet = alpha;
            // Half-pixel offsets, given as 0.5 in pixel units and as 128 in 8-bit fixed point.
            outputCache = (fontLength = 0.5);
            lastNode = (previousGenerator = 128);
        }

        internal virtual void EditComponent()
        {
        }

        internal virtual void DisableTreeNode(int[] pixels, int start, int x, int y, int count)
        {
        }
    }
}
