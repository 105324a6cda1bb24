/*
 * Integer rectangle stored as a location and a size, with its right and bottom edges computed as X
 * + Width and Y + Height. Intersect clips this rectangle in place, IntersectsWith tests for
 * overlap without changing anything, and Union returns a new bounding rectangle.
 */
using System;
namespace MivaFen.View.Win
{
	internal struct IntRectangle
	{
		private SymbolLayout location;
		private RegistryStack size;
		public IntRectangle(int x, int y, int width, int height)
		{
			this.location = new SymbolLayout(x, y);
			this.size = new RegistryStack(width, height);
		}
		public IntRectangle(SymbolLayout location, RegistryStack size)
		{
			this.location = location;
			this.size = size;
		}
		internal SymbolLayout Location
		{
			get
			{
				return this.location;
			}
			set
			{
				this.location = value;
			}
		}
		internal RegistryStack Size
		{
			get
			{
				return this.size;
			}
			set
			{
				this.size = value;
			}
		}
		internal int X
		{
			get
			{
				return this.location.X;
			}
			set
			{
				this.location.X = value;
			}
		}
		internal int Y
		{
			get
			{
				return this.location.Y;
			}
			set
			{
				this.location.Y = value;
			}
		}
		internal int Width
		{
			get
			{
				return this.size.Width;
			}
			set
			{
				this.size.Width = value;
			}
		}
		internal int Height
		{
			get
			{
				return this.size.Height;
			}
			set
			{
				this.size.Height = value;
			}
		}
		internal void Intersect(IntRectangle other)
		{
			int left = Math.Max(this.X, other.X);
			int top = Math.Max(this.Y, other.Y);
			int right = Math.Min(this.X + this.Width, other.X + other.Width);
			int bottom = Math.Min(this.Y + this.Height, other.Y + other.Height);
			// With no overlap the result collapses to an empty rectangle at the origin. Rectangles
			// that only touch give left == right, so they keep that position with zero width.
			// Example: (0,0,10,10) clipped by (5,5,10,10) gives (5,5,5,5).
			if (left > right || top > bottom)
			{
				bottom = right = top = left = 0;
			}
			this.location.X = left;
			this.location.Y = top;
			this.size.Width = right - left;
			this.size.Height = bottom - top;
		}
		internal bool IntersectsWith(IntRectangle other)
		{
			int left = Math.Max(this.X, other.X);
			int top = Math.Max(this.Y, other.Y);
			int right = Math.Min(this.X + this.Width, other.X + other.Width);
			int bottom = Math.Min(this.Y + this.Height, other.Y + other.Height);
			// The strict comparisons mean that rectangles sharing only an edge do not count as
			// intersecting.
			return left < right && top < bottom;
		}
		internal bool IsEmpty
		{
			get
			{
				return this.Width == 0 || this.Height == 0;
			}
		}
		internal static IntRectangle Union(IntRectangle first, IntRectangle second)
		{
			int left = Math.Min(first.X, second.X);
			int top = Math.Min(first.Y, second.Y);
			// Example: (0,0,2,2) and (5,5,1,1) give right 6 and bottom 6, so the union is
			// (0,0,6,6).
			int right = Math.Max(first.X + first.Width, second.X + second.Width);
			int bottom = Math.Max(first.Y + first.Height, second.Y + second.Height);
			return new IntRectangle(left, top, right - left, bottom - top);
		}
	}
}
