using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Retrieves image mask values.
    /// </summary>
    internal class DockingPaneFactory
    {
        /// <summary>
        /// Width of the IMask.
        /// </summary>
        private int width;

        /// <summary>
        /// Height of the IMask.
        /// </summary>
        private int height;

        /// <summary>
        /// Default value to return when clipping is not enabled for the pixel.
        /// </summary>
        private int defaultValue;

        /// <summary>
        /// Value above which clipping is enabled for the pixel.
        /// </summary>
        private int threshold;

        /// <summary>
        /// The IMask colors.
        /// </summary>
        internal IMaskRenderingSurface filterAvailable;

        /// <summary>
        /// Creates new instance of a PdfMaskColorRetriever class.
        /// </summary>
        internal DockingPaneFactory()
        {
            width = 0;

            height = 0;

            defaultValue = 0;

            threshold = 0;

            filterAvailable = null;
        }

        /// <summary>
        /// Sets all fields through FreeTextFile, so both setup paths store the same state.
        /// </summary>
        internal DockingPaneFactory(IMaskRenderingSurface mask, int width, int height, int defaultValue, int threshold)
        {
            FreeTextFile(mask, width, height, defaultValue, threshold);
        }

        /// <summary>
        /// Returns the mask value for the pixel.
        /// </summary>
        /// <param name="x">The X pixel coordinate.</param>
        /// <param name="y">The Y pixel coordinate.</param>
        /// <returns>The mask value.</returns>
        internal int FormatStream(int x, int y)
        {
            // Throws if no mask has been assigned, as after the parameterless constructor.
            return filterAvailable.GetIndexForPixel(x, y, width, height, defaultValue);
        }

        /// <summary>
        /// Returns the mask values for a line.
        /// </summary>
        /// <param name="y">The line index.</param>
        /// <returns>The mask values.</returns>
        internal byte[] InsertStream(int y)
        {
            // The mask surface produces the whole line, using the stored height.
            return filterAvailable.GetMaskLine(y, height);
        }

        /// <summary>
        /// Initializes the mask retriever.
        /// </summary>
        /// <param name="mask">The IMask.</param>
        /// <param name="width">The width of the IMask.</param>
        /// <param name="height">The height of the IMask.</param>
        /// <param name="defaultValue">The default value to return when clipping is not enabled for the pixel.</param>
        /// <param name="threshold">The value above which clipping is enabled for the pixel.</param>
        internal void FreeTextFile(IMaskRenderingSurface mask, int width, int height, int defaultValue, int threshold)
        {
            // The threshold is stored here but never read in this class.
            filterAvailable = mask;

            this.width = width;

            this.height = height;

            this.defaultValue = defaultValue;

            this.threshold = threshold;
        }
    }
}
