/*
 * Axis-aligned rectangle given by its left and top edges and a non-negative width and height, so
 * its right edge is left + width and its bottom edge is top + height. It supports intersection and
 * containment tests, in-place union, invariant-culture formatting and value equality.
 */
using System;

namespace MivaFen.Graphics
{
	public class PdfVisualRectangle
	{
		double left;

		double top;

		double width;

		double height;

		public PdfVisualRectangle()
		{
		}

		public PdfVisualRectangle(double left, double top, double width, double height)
		{
			this.left = left;
			this.top = top;
			// Width and height go through their setters so negative sizes throw here too; left and
			// top accept any value.
			Width = width;
			Height = height;
		}

		public PdfVisualRectangle(PdfVisualRectangle source)
		{
			if (source == null)
			{
				throw new ArgumentNullException(Xamarin.Mac.FileCollection.DetachQueue(77497));
			}

			// Fields are copied directly, since the source already satisfied the size checks.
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
					throw new ArgumentOutOfRangeException(Xamarin.Mac.FileCollection.DetachQueue(77044));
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
					throw new ArgumentOutOfRangeException(Xamarin.Mac.FileCollection.DetachQueue(77107));
				}

				height = value;
			}
		}

		public bool IntersectsWith(PdfVisualRectangle visualRectangle)
		{
			bool intersects = false;
			if (visualRectangle != null)
			{
				// Edges are inclusive, so touching rectangles count as intersecting: (0,0,10,10)
				// and (10,0,5,5) give 10 <= 10 and intersect. A null argument returns false.
				intersects = visualRectangle.Left <= Left + Width && visualRectangle.Left + visualRectangle.Width >= Left && visualRectangle.Top <= Top + Height && visualRectangle.Top + visualRectangle.Height >= Top;
			}

			return intersects;
		}

		public void Union(PdfVisualRectangle rect)
		{
			// Computes the bounding box in place: (0,0,10,10) united with (5,5,10,10) gives right
			// 15 and bottom 15, so width 15 and height 15.
			double right = left + width;
			double bottom = top + height;
			left = Math.Min(left, rect.Left);
			top = Math.Min(top, rect.Top);
			right = Math.Max(right, rect.Left + rect.Width);
			bottom = Math.Max(bottom, rect.Top + rect.Height);
			width = right - left;
			height = bottom - top;
		}

		public bool IsPointInRectangle(PdfPoint point)
		{
			if (point == null)
			{
				throw new ArgumentNullException(Xamarin.Mac.FileCollection.DetachQueue(76958));
			}

			return IsPointInRectangle(point.X, point.Y);
		}

		public bool IsPointInRectangle(double x, double y)
		{
			// Boundary points count as inside: (10,10) is in (0,0,10,10).
			return x >= left && x <= left + width && y >= top && y <= top + height;
		}

		public override string ToString()
		{
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, Xamarin.Mac.FileCollection.DetachQueue(77374), left, top, width, height);
		}

		public override bool Equals(object obj)
		{
			bool equal = false;
			PdfVisualRectangle other = obj as PdfVisualRectangle;
			if (other != null)
			{
				// Values are compared exactly as doubles, with no tolerance.
				equal = left == other.Left && top == other.Top && width == other.Width && height == other.Height;
			}

			return equal;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
