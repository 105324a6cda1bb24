using System;

namespace MivaFen.Graphics
{
    /// <summary>
    /// PDFPoint structure.
    /// </summary>
    public class PdfPoint
    {
        /// <summary>
        /// Internal so that PdfMatrix can rewrite coordinates in place. PdfPoint is a class, so
        /// every holder of the same object sees such changes.
        /// </summary>
        internal double m_x;
        internal double m_y;

        /// <summary>
        /// Constructor.
        /// </summary>
        public PdfPoint()
        {
            this.m_x = 0.0;
            this.m_y = 0.0;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="x">X coordinate value.</param>
        /// <param name="y">Y coordinate value.</param>
        public PdfPoint(double x, double y)
        {
            this.m_x = x;
            this.m_y = y;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="point">PdfPoint to copy.</param>
        public PdfPoint(PdfPoint point)
        {
            // A null source throws instead of yielding the origin.
            if (point == null)
            {
                throw new ArgumentNullException(Xamarin.Android.FunctionResolver.OpenNode(76599));
            }

            this.m_x = point.m_x;
            this.m_y = point.m_y;
        }

        /// <summary>
        /// X coordinate value.
        /// </summary>
        public double X
        {
            get
            {
                return this.m_x;
            }
            set
            {
                this.m_x = value;
            }
        }

        /// <summary>
        /// Y coordinate value.
        /// </summary>
        public double Y
        {
            get
            {
                return this.m_y;
            }
            set
            {
                this.m_y = value;
            }
        }

        /// <summary>
        /// Same as ToString of base class.
        /// </summary>
        /// <returns>The point number sequence. X,Y.</returns>
        public override string ToString()
        {
            // The invariant culture keeps the decimal separator a period in every locale.
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, Xamarin.Android.FunctionResolver.OpenNode(76526), this.m_x, this.m_y);
        }
    }
}
