using System.IO;
using System.Linq;
using MivaFen.Common;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Represents operator that appends a straight line segment from the current point to the point (x, y).
    /// The new current point is (x, y).
    /// </summary>
    public class PdfLineToOperator : PdfContentStreamOperator
    {
        /// <summary>
        /// Initializes a new instance of the PdfLineToOperator class.
        /// </summary>
        public PdfLineToOperator()
            : base(PdfContentStreamOperatorType.LineTo) 
        { }

        /// <summary>
        /// Initializes a new instance of the PdfLineToOperator class.
        /// </summary>
        /// <param name="x">X coordinate.</param>
        /// <param name="y">Y coordinate.</param>
        public PdfLineToOperator(double x, double y)
            : base(PdfContentStreamOperatorType.LineTo)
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
        /// Operands are written in order x then y, followed by the operator keyword that the base
        /// call writes.
        /// </summary>
        internal override void DisableConfig(Stream stream)
        {
            // The values are written unchanged. Nothing checks for NaN or infinity here.
            ManagerForm.UpdateForm(stream, new double[] { m_X, m_Y });

            base.DisableConfig(stream);
        }

        private double m_X;
        private double m_Y;
    }
}
