/*
 * Mutable 2D point with double coordinates. The fields are internal so PdfMatrix can read and
 * overwrite them directly when it transforms in place, and every holder of the same PdfPoint then
 * sees the change.
 */
using System;
using System.Globalization;

namespace MivaFen.Graphics
{
    public class PdfPoint 
    {
        public PdfPoint()
        {
            m_x = 0.0;
            m_y = 0.0;
        }

        public PdfPoint(double x, double y)
        {
            m_x = x;
            m_y = y;
        }

        public PdfPoint(PdfPoint point)
        {
            //copy constructor
            if (point == null)
            {
                throw new ArgumentNullException("point");
            }
            m_x = point.m_x;
            m_y = point.m_y;
        }

        public double X
        {
            get
            {
                return m_x;
            }
            set
            {
                m_x = value;
            }
        }

        public double Y
        {
            get
            {
                return m_y;
            }
            set
            {
                m_y = value;
            }
        }

        /// <summary>
        /// Uses the invariant culture and up to eight decimals, dropping trailing zeros, so (1.5,
        /// 2) prints as X: 1.5; Y: 2.
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "X: {0:0.########}; Y: {1:0.########}", this.m_x, this.m_y);
        }

        internal double m_x;
        internal double m_y;
    }
}
