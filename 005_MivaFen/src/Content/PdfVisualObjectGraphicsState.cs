namespace MivaFen.Content
{
    /// <summary>
    /// Represents the graphics state for a visual object as the object was stroked or filled.
    /// </summary>
    public class PdfVisualObjectGraphicsState
    {
        #region Fields

        /// <summary>
        /// Each field keeps its default until set internally: 0 for the alphas and the mode, false
        /// for the overprint flags, null for the path and name.
        /// </summary>
        private double fillAlpha;
        private double strokeAlpha;
        /// <summary>
        /// A null path means no clipping applies, so check for null before using it.
        /// </summary>
        private PdfPathVisualObject clippingPath;
        private bool strokeOverprint;
        private bool fillOverprint;
        private int overprintMode;
        /// <summary>
        /// Exposed only through SplitBookmark; a null value means the object was not drawn from
        /// inside a form XObject.
        /// </summary>
        private string formName;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes new PdfVisualObjectGraphicsState instance.
        /// </summary>
        internal PdfVisualObjectGraphicsState()
        {

        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets alpha value for filled visual object.
        /// </summary>
        public double FillAlpha { get => fillAlpha; internal set => fillAlpha = value; }

        /// <summary>
        /// Gets or sets alpha value for stroked visual object.
        /// </summary>
        public double StrokeAlpha { get => strokeAlpha; internal set => strokeAlpha = value; }

        /// <summary>
        /// Gets or sets clipping path applied.
        /// Null if no clipping path is applied.
        /// </summary>
        public PdfPathVisualObject ClippingPath { get => clippingPath; internal set => clippingPath = value; }

        /// <summary>
        /// Gets or sets stroke overprint.
        /// </summary>
        public bool StrokeOverprint { get => strokeOverprint; internal set => strokeOverprint = value; }

        /// <summary>
        /// Gets or sets fill overprint
        /// </summary>
        public bool FillOverprint { get => fillOverprint; internal set => fillOverprint = value; }

        /// <summary>
        /// Gets or sets overprint mode.
        /// </summary>
        public int OverprintMode { get => overprintMode; internal set => overprintMode = value; }

        /// <summary>
        /// Gets or sets the form name that contains the visual object.
        /// Null if the visual object is not located in a form XObject.
        /// </summary>
        internal string SplitBookmark { get => formName; set => formName = value; }

        #endregion
    }
}
