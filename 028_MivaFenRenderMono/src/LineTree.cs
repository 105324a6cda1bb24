/*
 * Base of every resampler here. It holds the source image, the mapper that yields source
 * positions, the opacity and the bytes per source pixel. It defines two virtual steps, both empty
 * here: AllocateMethod for setup and HideTeltanex for filling a span of output pixels.
 */
using MivaFen.Content;

namespace MivaFen.Render.Mono
{
    internal class LineTree
    {
        protected const int activeNode = 256;
        protected const int logCount = 8;
        protected const int valuesSet = 255;
        protected MenuTree containerLength;
        protected PdfVisualImage nextGenerator;
        /// <summary>
        /// Half a pixel in 1/256 units (128), subtracted from each mapped source position.
        /// </summary>
        protected int lineCache;
        protected int idCollection;
        /// <summary>
        /// Half a pixel, added to the requested output coordinates before they reach the mapper.
        /// </summary>
        protected double keywordsInitialized;
        protected double firstManager;
        /// <summary>
        /// Bytes per source pixel, set by each subclass to 1, 3 or 4.
        /// </summary>
        protected int sessionMap;
        protected byte parentFilter;

        internal LineTree(PdfVisualImage image, MenuTree mapper, byte opacity)
        {
            this.nextGenerator = image;
            this.containerLength = mapper;
            this.parentFilter = opacity;
            this.keywordsInitialized = this.firstManager = 0.5;
            this.lineCache = this.idCollection = 128;
        }

        /// <summary>
        /// Replacing the mapper here changes which positions the next span reads.
        /// </summary>
        internal MenuTree EnableAssembly
        {
            get { return this.containerLength; }
            set { this.containerLength = value; }
        }

        internal PdfVisualImage GenerateImage
        {
            get { return this.nextGenerator; }
        }

        internal virtual void AllocateMethod()
        {
        }

        /// <summary>
        /// Fills count pixels of pixels starting at offset, for the output span that begins at x,
        /// y.
        /// </summary>
        internal virtual void HideTeltanex(int[] pixels, int offset, int x, int y, int count)
        {
        }
    }
}
