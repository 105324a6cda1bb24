using System.IO;
using System.Linq;
using MivaFen.Common;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Represents operator that moves to the start of the next line, offset from the start of the current line by (TX, TY).
    /// As a side effect, this operator shall set the leading parameter in the text state. 
    /// </summary>
    public class PdfMoveTextPositionSetLeadingOperator : PdfContentStreamOperator
    {
        /// <summary>
        /// Initializes a new instance of the PdfMoveTextPositionSetLeadingOperator class.
        /// </summary>
        public PdfMoveTextPositionSetLeadingOperator()
            : base(PdfContentStreamOperatorType.MoveTextPositionSetLeading) 
        { }

        /// <summary>
        /// Initializes a new instance of the PdfMoveTextPositionSetLeadingOperator class.
        /// </summary>
        /// <param name="tx">X translation component.</param>
        /// <param name="ty">Y translation component.</param>
        public PdfMoveTextPositionSetLeadingOperator(double tx, double ty)
            : base(PdfContentStreamOperatorType.MoveTextPositionSetLeading) 
        {
            m_TX = tx;
            m_TY = ty;
        }

        /// <summary>
        /// Gets or sets X translation component.
        /// </summary>
        public double TX
        {
            get
            {
                return m_TX;
            }
            set
            {
                m_TX = value;
            }
        }

        /// <summary>
        /// Gets or sets Y translation component.
        /// </summary>
        public double TY
        {
            get
            {
                return m_TY;
            }
            set
            {
                m_TY = value;
            }
        }

        /// <summary>
        /// The operands are written as tx then ty, the same as the plain move-text operator; only
        /// the operator type written by the base differs.
        /// </summary>
        internal override void DisableConfig(Stream stream)
        {
            // No sign or range is enforced on ty, even though this operator also sets the leading
            // in the text state.
            ManagerForm.UpdateForm(stream, new double[] { m_TX, m_TY });

            base.DisableConfig(stream);
        }

        private double m_TX;
        private double m_TY;
    }
}
