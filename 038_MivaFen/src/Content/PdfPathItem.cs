/*
 * Models one segment of a PDF path as a segment kind plus an array of points, and writes it back
 * as PDF path-construction operator text. Items are built inside the assembly, either from a kind
 * alone with points assigned later through the internal setter, or by copying another item point
 * by point. The collection type wraps a supplied list read-only, so outside code can enumerate
 * items but not change them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using MivaFen.Graphics;

namespace MivaFen.Content
{
    /// <summary>
    /// Represents the path item.
    /// </summary>
    public class PdfPathItem
    {
        private PdfPathItemType m_type;
        private PdfPoint[] m_points;

        internal PdfPathItem(PdfPathItemType type)
        {
            m_type = type;
        }

        /// <summary>
        /// Allocates a fresh array of new PdfPoint instances built from each source coordinate, so
        /// changing elements of the copy's array leaves the source's array untouched. A source with
        /// null points leaves the copy's points null.
        /// </summary>
        internal PdfPathItem(PdfPathItem item)
        {
            m_type = item.Type;

            if (item.Points != null)
            {
                m_points = new PdfPoint[item.Points.Length];
                for (int i = 0; i < m_points.Length; i++)
                {
                    m_points[i] = new PdfPoint(item.Points[i].X, item.Points[i].Y);
                }
            }
        }

        /// <summary>
        /// Gets the path item type.
        /// </summary>
        public PdfPathItemType Type { get { return m_type; } }

        /// <summary>
        /// Gets the points.
        /// </summary>
        public PdfPoint[] Points
        {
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
        /// Returns a <see cref="string" /> that represents this <see cref="PdfPathItem" />.
        /// </summary>
        /// <returns>
        /// </returns>
        public override string ToString()
        {
            // Stays null for any kind not handled below, so such an item formats as null.
            string str = null;
            // Each case reads only the points its operator needs, so the array must hold at least
            // that many: one for m and l, two for re, v and y, three for c, and none for h.
            switch (m_type)
            {
                case PdfPathItemType.MoveTo:
                    str = String.Format(CultureInfo.InvariantCulture, "{0} {1} m", m_points[0].X, m_points[0].Y);
                    break;
                case PdfPathItemType.LineTo:
                    str = String.Format(CultureInfo.InvariantCulture, "{0} {1} l", m_points[0].X, m_points[0].Y);
                    break;
                // Rectangle items store two opposite corners, but re takes an origin plus width
                // and height, so the second corner becomes differences from the first. Corners
                // (10,20) and (40,60) give "10 20 30 40 re".
                case PdfPathItemType.Rectangle:
                    str = String.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3} re", m_points[0].X, m_points[0].Y, m_points[1].X - m_points[0].X, m_points[1].Y - m_points[0].Y);
                    break;
                case PdfPathItemType.CCurveTo:
                    str = String.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3} {4} {5} c", m_points[0].X, m_points[0].Y, m_points[1].X, m_points[1].Y, m_points[2].X, m_points[2].Y);
                    break;
                case PdfPathItemType.VCurveTo:
                    str = String.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3} v", m_points[0].X, m_points[0].Y, m_points[1].X, m_points[1].Y);
                    break;
                case PdfPathItemType.YCurveTo:
                    str = String.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3} y", m_points[0].X, m_points[0].Y, m_points[1].X, m_points[1].Y);
                    break;
                case PdfPathItemType.CloseSubpath:
                    str = "h";
                    break;
            }
            return str;
        }
    }

    /// <summary>
    /// Represents the collection of <see cref="PdfPathItem" />.
    /// </summary>
    public class PdfPathItemCollection : System.Collections.ObjectModel.ReadOnlyCollection<PdfPathItem>
    {
        internal PdfPathItemCollection(IList<PdfPathItem> items)
            : base(items)
        {
        }
    }
}
