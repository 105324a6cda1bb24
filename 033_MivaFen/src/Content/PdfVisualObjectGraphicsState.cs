namespace MivaFen.Content
{
    /// <summary>
    /// Represents graphics state of a visual object.
    /// </summary>
    public class PdfVisualObjectGraphicsState
    {
        /// <summary>
        /// Both alpha values default to 0 until they are set. The setters accept any double without
        /// clamping.
        /// </summary>
        double versionID;
        double lastData;
        PdfPathVisualObject colorInitialized;
        bool reasonHeader;
        bool currentData;
        int pathInstance;
        string firstOptions;

        /// <summary>
        /// Constructor.
        /// </summary>
        internal PdfVisualObjectGraphicsState()
        {

        }

        /// <summary>
        /// Gets opacity (alpha) of non stroking operations.
        /// </summary>
        public double FillAlpha
        {
            get { return versionID; }
            internal set { versionID = value; }
        }

        /// <summary>
        /// Gets opacity (alpha) of stroking operations.
        /// </summary>
        public double StrokeAlpha
        {
            get { return lastData; }
            internal set { lastData = value; }
        }

        /// <summary>
        /// Gets the clipping path if set, otherwise this property equals to null.
        /// </summary>
        public PdfPathVisualObject ClippingPath
        {
            get { return colorInitialized; }
            internal set { colorInitialized = value; }
        }

        /// <summary>
        /// Gets value indicating whether to paint stroke painting operations.
        /// </summary>
        public bool StrokeOverprint
        {
            get { return reasonHeader; }
            internal set { reasonHeader = value; }
        }

        /// <summary>
        /// Gets value indicating whether to paint non stroke painting operations.
        /// </summary>
        public bool FillOverprint
        {
            get { return currentData; }
            internal set { currentData = value; }
        }

        /// <summary>
        /// Gets value indicating whether to change (0) or not (1) non zero color component values if stroke or fill color space is process color space.
        /// </summary>
        public int OverprintMode
        {
            get { return pathInstance; }
            internal set { pathInstance = value; }
        }

        /// <summary>
        /// Gets or sets value indicating what resources argument to use to extract resources.
        /// </summary>
        internal string ExtractResource
        {
            get { return firstOptions; }
            set { firstOptions = value; }
        }
    }
}
