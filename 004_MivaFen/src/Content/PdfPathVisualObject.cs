/*
 * Describes one path painted by a content stream: its operators, fill mode, pen, brush and whether
 * it clips, all set by internal code. VisualBounds takes the min and max over every point of every
 * item, then widens the box by half the pen width scaled by the CTM. ToString joins the items'
 * operator text into one string.
 */
using System;
using System.Text;

using MivaFen.Graphics;

namespace MivaFen.Content
{
	public class PdfPathVisualObject : PdfVisualObject
	{
		private PdfPathItemCollection m_PathItems;

		private PdfFillMode m_FillMode;

		private PdfPen m_Pen;

		private PdfBrush m_Brush;

		private bool m_IsClippingPath;

		internal PdfPathVisualObject(PdfContentStreamContainer contentContainer)
			: base(contentContainer)
		{
		}

		public PdfPathItemCollection PathItems
		{
			get { return m_PathItems; }
			internal set { m_PathItems = value; }
		}

		public PdfFillMode FillMode
		{
			get { return m_FillMode; }
			internal set { m_FillMode = value; }
		}

		public PdfPen Pen
		{
			get { return m_Pen; }
			internal set { m_Pen = value; }
		}

		public PdfBrush Brush
		{
			get { return m_Brush; }
			internal set { m_Brush = value; }
		}

		public bool IsClippingPath
		{
			get { return m_IsClippingPath; }
			internal set { m_IsClippingPath = value; }
		}

		public override PdfVisualRectangle VisualBounds
		{
			get
			{
				// Start at opposite extremes so the first point examined replaces all four values.
				Double llX = Double.MaxValue;
				Double llY = Double.MaxValue;
				Double urX = Double.MinValue;
				Double urY = Double.MinValue;

				// path bounding box without stroking

				if (m_PathItems.Count == 0 || (m_PathItems.Count == 1 && m_PathItems[0].Points == null))
				{
					// A path with no items, or only an operand-less item such as a lone "h",
					// yields a zero-size box at the origin.
					llX = llY = urY = urX = 0;
				}
				else
				{
					for (int i = 0; i < m_PathItems.Count; i++)
					{
						PdfPoint[] points = m_PathItems[i].Points;

						if (points != null)
						{
							for (int j = 0; j < points.Length; j++)
							{
								if (llX > points[j].X)
								{
									llX = points[j].X;
								}

								if (llY > points[j].Y)
								{
									llY = points[j].Y;
								}

								if (urX < points[j].X)
								{
									urX = points[j].X;
								}

								if (urY < points[j].Y)
								{
									urY = points[j].Y;
								}
							}
						}
					}
				}

				// expand bounding box with stroking

				if (m_Pen != null)
				{
					// The pen width is scaled separately by the CTM's horizontal and vertical
					// factors, and half of each is added on both sides; for example, width 2 with
					// hfactor 1.5 widens each side by 1.5. This needs CTM to be set whenever Pen
					// is set.
					Double hfactor;
					Double vfactor;
					ctm.GetScaleFactor(out hfactor, out vfactor);

					Double penHalfWidth = (m_Pen.Width * hfactor) / 2;
					Double penHalfHeight = (m_Pen.Width * vfactor) / 2;

					llX -= penHalfWidth;
					llY -= penHalfHeight;
					urX += penHalfWidth;
					urY += penHalfHeight;
				}

				// The rectangle is given as the lower-left corner plus width and height.
				return new PdfVisualRectangle(llX, llY, urX - llX, urY - llY);
			}
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();

			for (int i = 0; i < m_PathItems.Count; i++)
			{
				// Every item is followed by a space, so a non-empty result ends with a trailing
				// space.
				sb.Append(m_PathItems[i].ToString() + " ");
			}

			return sb.ToString();
		}
	}
}
