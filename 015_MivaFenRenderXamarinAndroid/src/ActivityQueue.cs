/*
 * Base for span generators that sample a PDF image through an interpolator and write packed ARGB
 * ints. Each subclass sets wrapperInitialized to its bytes per source pixel and overrides
 * PublishDirectory, which does nothing here. ExitCondition lets the interpolator be swapped.
 */
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.Android
{
    internal class ActivityQueue
    {
        /// <summary>
        /// One unit in the 1/256 fixed point that subclasses use; each bilinear weight is a product
        /// of this minus a fraction, or of the fraction itself.
        /// </summary>
        protected const int addressEnabled = 256;
        protected const int categoryEnabled = 8;
        protected const int keywordsAvailable = 255;

        protected AspectSet childUserData;
        protected PdfVisualImage lineMap;
        protected int uriHeader;
        protected int propStorePosition;
        protected double reasonEnabled;
        protected double nextWrapper;
        protected int wrapperInitialized;
        protected byte categoryInitialized;

        internal ActivityQueue(PdfVisualImage image, AspectSet interpolator, byte opacity)
        {
            lineMap = image;
            childUserData = interpolator;
            categoryInitialized = opacity;
            // Subclasses add 0.5 to span starts, and 128 is 0.5 in 1/256 units, which they
            // subtract before bilinear sampling.
            reasonEnabled = nextWrapper = 0.5;
            uriHeader = propStorePosition = 128;
        }
        internal AspectSet ExitCondition
        {
            get { return childUserData; }
            set { childUserData = value; }
        }
        internal PdfVisualImage BatchBuildDirectory { get { return lineMap; } }
        internal virtual void ClearQueue()
        {
        }

        internal virtual void PublishDirectory(int[] buffer, int offset, int startX, int startY, int count)
        {
        }
    }
}
