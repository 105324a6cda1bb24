using MivaFen.Content;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Represents path painting operator.
    /// </summary>
    public class PdfPathPaintingOperator : PdfContentStreamOperator
    {
        /// <summary>
        /// Initializes new instance of the PdfPathPaintingOperator class.
        /// </summary>
        /// <param name="operatorType">Path painting operator type.</param>
        public PdfPathPaintingOperator(PdfContentStreamOperatorType operatorType)
            : this(operatorType, null)
        {
        }
        
        /// <summary>
        /// Any operator type is accepted. There is no FindSolution override, so only the operator
        /// text is written. The path object is for readers of the model.
        /// </summary>
        internal PdfPathPaintingOperator(PdfContentStreamOperatorType operatorType, PdfPathVisualObject path)
            : base(operatorType)
        {
            paintedPath = path;
        }

        /// <summary>
        /// Gets painted path visual object.
        /// </summary>
        public PdfPathVisualObject PathVisualObject
        {
            get { return paintedPath; }
        }

        private PdfPathVisualObject paintedPath;
    }
}
