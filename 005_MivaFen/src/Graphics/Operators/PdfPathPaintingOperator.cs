using MivaFen.Common;
using MivaFen.Content;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Represents operator that paints or ends the current path.
    /// </summary>
    public class PdfPathPaintingOperator : PdfContentStreamOperator
    {
        /// <summary>
        /// Initializes a new instance of the PdfPathPaintingOperator class.
        /// </summary>
        public PdfPathPaintingOperator(PdfContentStreamOperatorType operatorType)
            :this(operatorType, null)
        { }

        /// <summary>
        /// The path is null when the public constructor is used; the operator type chooses which
        /// paint or end-path variant this is.
        /// </summary>
        internal PdfPathPaintingOperator(PdfContentStreamOperatorType operatorType, PdfPathVisualObject pathVisualObject)
            :base(operatorType) 
        {
            m_PathVisualObject = pathVisualObject;
        }

        /// <summary>
        /// Gets the path.
        /// </summary>
        public PdfPathVisualObject PathVisualObject
        {
            get
            {
                return m_PathVisualObject;
            }
        }

        private PdfPathVisualObject m_PathVisualObject;
    }
}
