namespace MivaFen.Content
{
    /// <summary>
    /// Represents pdf visual object graphics state.
    /// </summary>
    public class PdfVisualObjectGraphicsState
    {
        /// <summary>
        /// Alpha values are stored exactly as assigned; no range check is made here, so callers
        /// outside the class only see values set internally.
        /// </summary>
        double fillAlpha;

        double strokeAlpha;

        /// <summary>
        /// Null when no clipping path has been recorded for the visual object.
        /// </summary>
        PdfPathVisualObject clippingPath;

        string id;

        /// <summary>
        /// Internal only, so instances are created and filled by the library rather than by
        /// callers.
        /// </summary>
        internal PdfVisualObjectGraphicsState()
        {
            
        }

        /// <summary>
        /// Gets a value of fill alpha constant.
        /// </summary>
        public double FillAlpha
        {
            get
            {
                return fillAlpha;
            }

            internal set
            {
                fillAlpha = value;
            }
        }

       /// <summary>
       /// Gets a value of stroke aplha constant.
       /// </summary>
        public double StrokeAlpha
        {
            get
            {
                return strokeAlpha;
            }

            internal set
            {
                strokeAlpha = value;
            }
        }

        /// <summary>
        /// Gets a value of clipping path.
        /// </summary>
        public PdfPathVisualObject ClippingPath
        {
            get
            {
                return clippingPath;
            }

            internal set
            {
                clippingPath = value;
            }
        }

        /// <summary>
        /// Exposes the private id field under this name; the getter and setter are plain
        /// pass-throughs with no validation.
        /// </summary>
        internal string ExtGStateName
        {
            get
            {
                return id;
            }

            set
            {
                id = value;
            }
        }
    }
}
