/*
 * Holds one path segment, made of a segment type and its points, and writes it back as the text of
 * a PDF path operator. The type-only constructor leaves the points null until the internal Points
 * setter fills them in. The copy constructor gives the new item its own points array. ToString
 * formats numbers with the invariant culture, so the decimal separator is always a dot. It needs
 * as many points as the operator uses: one for m and l, two for re, v and y, and three for c.
 */
using System;
using System.Globalization;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Content
{
    /// <summary>
    /// Represets PdfPathItem.
    /// </summary>
    public class PdfPathItem
    {
        // The path item type.
        private PdfPathItemType m_type;

        // The coordinates of path item.
        private PdfPoint[] m_points;

        /// <summary>
        /// Initiates a nwe instance of PdfPathItem class.
        /// </summary>
        internal PdfPathItem(PdfPathItemType pathItemType)
        {
            m_type = pathItemType;
        }

        internal PdfPathItem(PdfPathItem item)
        {
            m_type = item.Type;

            // A source with no points gives a copy whose points also stay null.
            if (item.m_points != null)
            {
                m_points = new PdfPoint[item.m_points.Length];

                for (int i = 0; i < m_points.Length; i++)
                {
                    // A new array and a new point built from each X and Y, so changing the copy's
                    // array does not change the source's array.
                    m_points[i] = new PdfPoint(item.m_points[i].X, item.m_points[i].Y);
                }
            }
        }

        /// <summary>
        /// Gets the type of PdfPathItem.
        /// </summary>
        public PdfPathItemType Type
        {
            get
            {
                return m_type;
            }
        }

        /// <summary>
        /// Gets coordinates of path item.
        /// </summary>
        public PdfPoint[] Points
        {
            // Returns the stored array itself, not a copy, so callers see and share its entries.
            get
            {
                return m_points;
            }
            internal set
            {
                m_points = value;
            }
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            string s = null;

            switch (m_type)
            {
                case PdfPathItemType.MoveTo:
                    s = string.Format(CultureInfo.InvariantCulture, "{0} {1} m", m_points[0].X, m_points[0].Y);
                    break;
                case PdfPathItemType.LineTo:
                    s = string.Format(CultureInfo.InvariantCulture, "{0} {1} l", m_points[0].X, m_points[0].Y);
                    break;
                case PdfPathItemType.Rectangle:
                    // Rectangles are stored as two corners and written as origin plus size. For
                    // example, corners (10,20) and (40,60) give "10 20 30 40 re".
                    s = string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3} re", m_points[0].X, m_points[0].Y, m_points[1].X - m_points[0].X, m_points[1].Y - m_points[0].Y);
                    break;
                case PdfPathItemType.CCurveTo:
                    s = string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3} {4} {5} c", m_points[0].X, m_points[0].Y, m_points[1].X, m_points[1].Y, m_points[2].X, m_points[2].Y);
                    break;
                case PdfPathItemType.VCurveTo:
                    s = string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3} v", m_points[0].X, m_points[0].Y, m_points[1].X, m_points[1].Y);
                    break;
                case PdfPathItemType.YCurveTo:
                    s = string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3} y", m_points[0].X, m_points[0].Y, m_points[1].X, m_points[1].Y);
                    break;
                // Closing a subpath takes no operands, so no points are read here.
                case PdfPathItemType.CloseSubpath:
                    s = "h";
                    break;
            }

            // Stays null for any type value the switch does not list.
            return s;
        }
    }
}
