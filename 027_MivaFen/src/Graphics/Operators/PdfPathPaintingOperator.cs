using System.IO;
using MivaFen.Content;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Represents painting path content stream operator.
    /// </summary>
    public class PdfPathPaintingOperator : PdfContentStreamOperator
    {
        /// <summary>
        /// Null when built through the public constructor; the path can only be given internally.
        /// </summary>
        private PdfPathVisualObject path;

        /// <summary>
        /// Initializes new instance of PdfPathPaintingOperator.
        /// </summary>
        /// <param name="operatorType">Painting operator type.</param>
        public PdfPathPaintingOperator(PdfContentStreamOperatorType operatorType) : this(operatorType, null)
        {
            
        }

        /// <summary>
        /// The caller picks the painting variant by type; this class keeps no operands of its own.
        /// </summary>
        internal PdfPathPaintingOperator(PdfContentStreamOperatorType operatorType, PdfPathVisualObject path) : base(operatorType)
        {
            this.path = path;
        }

        /// <summary>
        /// Gets path which must be painted.
        /// </summary>
        /// <value>
        /// <see cref="PdfPathVisualObject"/><br/>
        /// Path which to paint.
        /// </value>
        public PdfPathVisualObject PathVisualObject
        {
            get 
            {
                return path;
            }
        }
    }
}
