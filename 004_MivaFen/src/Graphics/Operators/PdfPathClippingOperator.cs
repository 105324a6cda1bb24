using MivaFen.Content;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Represents clip operator.
    /// </summary>
    public class PdfPathClippingOperator : PdfContentStreamOperator
    {
        /// <summary>
        /// Initializes new instance of the PdfPathClippingOperator class.
        /// </summary>
        /// <param name="operatorType">Clip operator type.</param>
        public PdfPathClippingOperator(PdfContentStreamOperatorType operatorType)
            : this(operatorType, null)
        {
        }

        /// <summary>
        /// The type is not checked to be a clip type. Whatever type is given decides the operator
        /// written. The path is kept for callers only and is never written.
        /// </summary>
        internal PdfPathClippingOperator(PdfContentStreamOperatorType operatorType, PdfPathVisualObject path)
            : base(operatorType)
        {
            clipPath = path;
        }

        /// <summary>
        /// Gets path used to define clip area.
        /// </summary>
        public PdfPathVisualObject Path
        {
            get { return clipPath; }
        }

        private PdfPathVisualObject clipPath;
    }
}
