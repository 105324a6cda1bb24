/*
 * Models a mutable rectangle given by its left, top, width and height, with Top + Height taken as
 * the far vertical edge. Width and height can't be set negative, while position is unrestricted.
 * Its intersection and point-containment tests treat edges as inside, and Union grows it in place
 * to cover another rectangle.
 */
using System;
using System.Globalization;

namespace MivaFen.Graphics
{
	public class PdfVisualRectangle
	{
		private double left;
		private double top;
		private double width;
		private double height;

		public PdfVisualRectangle()
		{
		}

		public PdfVisualRectangle(double left, double top, double width, double height)
		{
			this.left = left;
			this.top = top;
			// Width and Height go through their properties, so a negative size throws here; left
			// and top are stored directly.
			Width = width;
			Height = height;
		}

		public PdfVisualRectangle(PdfVisualRectangle source)
		{
			if (source == null)
			{
				throw new ArgumentNullException("source");
			}

			// The fields are copied directly, bypassing the property checks.
			left = source.left;
			top = source.top;
			width = source.width;
			height = source.height;
		}

		public double Left
		{
			get
			{
				return left;
			}
			set
			{
				left = value;
			}
		}

		public double Top
		{
			get
			{
				return top;
			}
			set
			{
				top = value;
			}
		}

		public double Width
		{
			get
			{
				return width;
			}
			set
			{
				if (value < 0)
				{
					throw new ArgumentOutOfRangeException("Width cannot be less than zero.");
				}

				width = value;
			}
		}

		public double Height
		{
			get
			{
				return height;
			}
			set
			{
				if (value < 0)
				{
					throw new ArgumentOutOfRangeException("Height cannot be less than zero.");
				}

				height = value;
			}
		}

		public bool IntersectsWith(PdfVisualRectangle visualRectangle)
		{
			bool intersect = false;

			if (visualRectangle != null)
			{
				// Edges are inclusive, so rectangles that only touch count as intersecting:
				// (0,0,10,10) and (10,0,5,5) give true. A null argument gives false.
				intersect = !(Left > (visualRectangle.Left + visualRectangle.Width) ||
					(Left + Width) < visualRectangle.Left ||
					Top > (visualRectangle.Top + visualRectangle.Height) ||
					(Top + Height) < visualRectangle.Top);
			}

			return intersect;
		}

		/// <summary>
		/// Updates this rectangle to contain both itself and rect.
		/// </summary>
		/// <param name="rect">The rectangle.</param>
		public void Union(PdfVisualRectangle rect)
		{
			// The far edges are computed before left and top are overwritten, since they depend on
			// the old values. For example, (0,0,10,10) with (5,5,10,10) gives a right and bottom
			// of 15, so the width and height become 15.
			double right = this.left + this.width;
			double bottom = this.top + this.height;

			this.left = Math.Min(this.left, rect.Left);
			this.top = Math.Min(this.top, rect.Top);

			right = Math.Max(right, rect.Left + rect.Width);
			bottom = Math.Max(bottom, rect.Top + rect.Height);

			this.width = right - this.left;
			this.height = bottom - this.top;
		}

		public bool IsPointInRectangle(PdfPoint point)
		{
			if (point == null)
			{
				throw new ArgumentNullException("point");
			}

			return IsPointInRectangle(point.X, point.Y);
		}

		public bool IsPointInRectangle(double x, double y)
		{
			// Bounds are inclusive, so the point (10,10) lies in (0,0,10,10).
			if (x >= left && x <= (left + width) && y >= top && y <= (top + height))
			{
				return true;
			}

			return false;
		}

		public override string ToString()
		{
			// Uses the invariant culture and up to six decimals with trailing zeros dropped, so a
			// left of 1.5 prints as L:1.5.
			return string.Format(CultureInfo.InvariantCulture, "[L:{0:0.######} T:{1:0.######} W:{2:0.######} H:{3:0.######}]",
				left,
				top,
				width,
				height);
		}
	}
}
