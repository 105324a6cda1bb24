using System.IO;
using MivaFen.Common;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Represents operator that begins a new subpath by moving the current point to coordinates (x, y), 
    /// omitting any connecting line segment. 
    /// </summary>
    public class PdfMoveToOperator : PdfContentStreamOperator
    {
        /// <summary>
        /// Initializes a new instance of the PdfMoveToOperator class.
        /// </summary>
        public PdfMoveToOperator()
            : base(PdfContentStreamOperatorType.MoveTo)
        { }

        /// <summary>
        /// Initializes a new instance of the PdfMoveToOperator class.
        /// </summary>
        /// <param name="x">X coordinate.</param>
        /// <param name="y">Y coordinate.</param>
        public PdfMoveToOperator(double x, double y)
            : base(PdfContentStreamOperatorType.MoveTo)
        {
            m_X = x;
            m_Y = y;
        }

        /// <summary>
        /// Gets or sets x coordinate.
        /// </summary>
        public double X
        {
            get
            {
                return m_X;
            }
            set
            {
                m_X = value;
            }
        }

        /// <summary>
        /// Gets or sets y coordinate.
        /// </summary>
        public double Y
        {
            get
            {
                return m_Y;
            }
            set
            {
                m_Y = value;
            }
        }

        /// <summary>
        /// The operands are written as x then y, followed by the operator keyword.
        /// </summary>
        internal override void DisableConfig(Stream stream)
        {
            ManagerForm.UpdateForm(stream, new double[] { m_X, m_Y });
            
            base.DisableConfig(stream);
        }

        private double m_X;
        private double m_Y;
    }
}
