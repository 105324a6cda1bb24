using MivaFen.Content;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Represents clipping path content stream operator.
    /// </summary>
    public class PdfPathClippingOperator : PdfContentStreamOperator
    {
        /// <summary>
        /// Null when built through the public constructor; it has no setter.
        /// </summary>
        private PdfPathVisualObject path;

        /// <summary>
        /// Initializes new instance of PdfPathClippingOperator class.
        /// </summary>
        /// <param name="operatorType">Painting operator type.</param>
        public PdfPathClippingOperator(PdfContentStreamOperatorType operatorType) : this(operatorType, null)
        { }

        /// <summary>
        /// The operator type is supplied by the caller, so one class covers every clipping variant.
        /// </summary>
        internal PdfPathClippingOperator(PdfContentStreamOperatorType operatorType, PdfPathVisualObject path) : base(operatorType)
        {
            this.path = path;
        }

        /// <summary>
        /// Gets path which must be used for current clipping.
        /// </summary>
        /// <value>
        /// <see cref="PdfPathVisualObject"/><br/>
        /// Path which to use for clip area painting.
        /// </value>
        public PdfPathVisualObject Path
        {
            get
            {
                return path;
            }
        }
    }
}
