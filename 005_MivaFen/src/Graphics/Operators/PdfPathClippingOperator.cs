using System.IO;
using MivaFen.Common;
using MivaFen.Content;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Represents operator that sets current path as clipping path.
    /// </summary>
    public class PdfPathClippingOperator : PdfContentStreamOperator
    {
        /// <summary>
        /// Initializes a new instance of the PdfPathClippingOperator class.
        /// </summary>
        public PdfPathClippingOperator(PdfContentStreamOperatorType operatorType)
            : this(operatorType, null)
        { }

        /// <summary>
        /// The path is null when the public constructor is used. The operator type is passed
        /// through unchecked, so one class covers several clipping variants.
        /// </summary>
        internal PdfPathClippingOperator(PdfContentStreamOperatorType operatorType, PdfPathVisualObject pathVisualObject)
            : base(operatorType) 
        {
            m_PathVisualObject = pathVisualObject;
        }

        /// <summary>
        /// Gets the path.
        /// </summary>
        public PdfPathVisualObject Path
        {
            get
            {
                return m_PathVisualObject;
            }
        }

        private PdfPathVisualObject m_PathVisualObject;
    }
}
