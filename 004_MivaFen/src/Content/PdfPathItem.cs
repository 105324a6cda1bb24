/*
 * Represents one path-construction operator and its points, and turns it back into content-stream
 * operator text. The copy constructor deep-copies the points, so a copy never shares the point
 * array with its source. ToString formats numbers with the invariant culture so decimals always
 * use a period. A Rectangle item stores two opposite corners, which ToString turns into an origin
 * plus width and height.
 */
using System;
using System.Globalization;

using MivaFen.Graphics;

namespace MivaFen.Content
{
	public class PdfPathItem
	{
		private PdfPathItemType m_Type;

		private PdfPoint[] m_Points;

		internal PdfPathItem(PdfPathItemType type)
		{
			m_Type = type;
		}

		/// <summary>
		/// Each point is rebuilt from its X and Y, so later edits to either item's points don't
		/// affect the other; a null Points array stays null.
		/// </summary>
		internal PdfPathItem(PdfPathItem item)
		{
			m_Type = item.Type;

			if (item.Points != null)
			{
				m_Points = new PdfPoint[item.Points.Length];

				for (int i = 0; i < m_Points.Length; i++)
				{
					m_Points[i] = new PdfPoint(item.Points[i].X, item.Points[i].Y);
				}
			}
		}

		public PdfPathItemType Type
		{
			get { return m_Type; }
		}

		public PdfPoint[] Points
		{
			get { return m_Points; }
			internal set { m_Points = value; }
		}

		public override string ToString()
		{
			String s = null;

			switch (m_Type)
			{
				case PdfPathItemType.MoveTo:
					s = String.Format(CultureInfo.InvariantCulture, "{0} {1} m", m_Points[0].X, m_Points[0].Y);
					break;
				case PdfPathItemType.LineTo:
					s = String.Format(CultureInfo.InvariantCulture, "{0} {1} l", m_Points[0].X, m_Points[0].Y);
					break;
				case PdfPathItemType.Rectangle:
					// Points hold two corners, and width and height are their differences: for
					// example (10,20) and (110,70) give "10 20 100 50 re".
					s = String.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3} re", new Object[] { m_Points[0].X, m_Points[0].Y, m_Points[1].X - m_Points[0].X, m_Points[1].Y - m_Points[0].Y });
					break;
				case PdfPathItemType.CCurveTo:
					s = String.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3} {4} {5} c", new Object[] { m_Points[0].X, m_Points[0].Y, m_Points[1].X, m_Points[1].Y, m_Points[2].X, m_Points[2].Y });
					break;
				case PdfPathItemType.VCurveTo:
					s = String.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3} v", new Object[] { m_Points[0].X, m_Points[0].Y, m_Points[1].X, m_Points[1].Y });
					break;
				case PdfPathItemType.YCurveTo:
					s = String.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3} y", new Object[] { m_Points[0].X, m_Points[0].Y, m_Points[1].X, m_Points[1].Y });
					break;
				case PdfPathItemType.CloseSubpath:
					// Close subpath takes no operands, so Points isn't read and may be null. A
					// type matched by no case returns null.
					s = "h";
					break;
			}

			return s;
		}
	}
}
