using System.IO;
using System.Linq;
using MivaFen.Common;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Represents operator that moves to the start of the next line, offset from the start of the current line by (TX, TY)
    /// </summary>
    public class PdfMoveTextPositionOperator : PdfContentStreamOperator
    {
        /// <summary>
        /// Initializes a new instance of the PdfMoveTextPositionOperator class.
        /// </summary>
        public PdfMoveTextPositionOperator()
            : base(PdfContentStreamOperatorType.MoveTextPosition)
        { }

        /// <summary>
        /// Initializes a new instance of the PdfMoveTextPositionOperator class.
        /// </summary>
        /// <param name="tx">X translation component.</param>
        /// <param name="ty">Y translation component.</param>
        public PdfMoveTextPositionOperator(double tx, double ty)
            : base(PdfContentStreamOperatorType.MoveTextPosition)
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
        /// The operands are written as tx then ty. Both are offsets from the start of the current
        /// line, not absolute coordinates.
        /// </summary>
        internal override void DisableConfig(Stream stream)
        {
            ManagerForm.UpdateForm(stream, new double[] { m_TX, m_TY });

            base.DisableConfig(stream);
        }

        private double m_TX;
        private double m_TY;
    }
}
