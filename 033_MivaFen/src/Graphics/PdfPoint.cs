using System;
using System.Globalization;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a point in a two-dimensional plane.
    /// </summary>
    public class PdfPoint
    {
        internal double m_x;
        internal double m_y;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfPoint"/> class.
        /// </summary>
        public PdfPoint()
        {
            m_x = 0;
            m_y = 0;
        }

        /// <summary>
        /// Constructor, initializes X and Y coordinates
        /// </summary>
        /// <param name="x">X coordinate value</param>
        /// <param name="y">Y coordinate value</param>
        public PdfPoint(double x, double y)
        {
            m_x = x;
            m_y = y;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfPoint"/> class.
        /// </summary>
        /// <param name="point">point to copy</param>
        public PdfPoint(PdfPoint point)
        {
            if (point == null)
            {
                throw new ArgumentNullException("point");
            }
            m_x = point.m_x;
            m_y = point.m_y;
        }

        /// <summary>
        /// The x-coordinate of this PdfPoint.
        /// </summary>
        public double X
        {
            get { return m_x; }
            set { m_x = value; }
        }

        /// <summary>
        /// The y-coordinate of this PdfPoint.
        /// </summary>
        public double Y
        {
            get { return m_y; }
            set { m_y = value; }
        }

        /// <summary>
        /// Gets string representation for the point.
        /// </summary>
        /// <returns>string representation for the point</returns>
        public override string ToString()
        {
            // Invariant culture keeps '.' as the decimal separator; up to eight decimals, trailing
            // zeros dropped.
            return String.Format(CultureInfo.InvariantCulture, "X: {0:0.########}; Y: {1:0.########}", m_x, m_y);
        }


    } //end of class PdfPoint
}
