/*
 * IntRectangle is an integer rectangle value type built from a MethodSerializer location and an
 * IntSize. Its X, Y, Width and Height properties read and write those fields. Intersect clips the
 * rectangle in place, while Union returns a new rectangle. Because these are structs, Intersect
 * called on a copy, such as a value returned by a property, changes only that copy.
 */
using System;
using System.Linq;
using MivaFen.Core;

namespace MivaFen.View.Wpf
{
	struct IntRectangle
	{
		private MethodSerializer location;
		private IntSize size;

		public IntRectangle(int x, int y, int width, int height)
		{
			this.location = new MethodSerializer(x, y);
			this.size = new IntSize(width, height);
		}

		public IntRectangle(MethodSerializer location, IntSize size)
		{
			this.location = location;
			this.size = size;
		}

		internal MethodSerializer Location
		{
			get { return location; }
			set { location = value; }
		}

		internal IntSize Size
		{
			get { return size; }
			set { size = value; }
		}

		internal int X
		{
			get { return location.X; }
			set { location.X = value; }
		}

		internal int Y
		{
			get { return location.Y; }
			set { location.Y = value; }
		}

		internal int Width
		{
			get { return size.Width; }
			set { size.Width = value; }
		}

		internal int Height
		{
			get { return size.Height; }
			set { size.Height = value; }
		}

		internal void Intersect(IntRectangle rectangle)
		{
			int left = Math.Max(this.X, rectangle.X);
			int top = Math.Max(this.Y, rectangle.Y);
			int right = Math.Min(this.X + this.Width, rectangle.X + rectangle.Width);
			int bottom = Math.Min(this.Y + this.Height, rectangle.Y + rectangle.Height);

			// If the rectangles do not overlap, the result collapses to an empty rectangle at
			// (0,0). Rectangles that only touch keep their position and get zero width or height.
			// For example, (0,0,10,10) with (5,5,10,10) gives (5,5,5,5), while (0,0,10,10) with
			// (20,0,5,5) has left 20 > right 10 and becomes all zeros.
			if (left > right || top > bottom)
			{
				bottom = top = right = left = 0;
			}

			this.location.X = left;
			this.location.Y = top;
			this.size.Width = right - left;
			this.size.Height = bottom - top;
		}

		/// <summary>
		/// Returns a new rectangle that is the union of two rectangles
		/// </summary>
		/// <param name="first">Rectangle</param>
		/// <param name="second">Rectangle</param>
		/// <returns>newly created union rectangle</returns>
		internal static IntRectangle Union(IntRectangle first, IntRectangle second)
		{
			// The result is the smallest rectangle that covers both. For example, (0,0,10,10) and
			// (20,5,5,5) give (0,0,25,10). An empty rectangle at the origin still stretches the
			// result to include (0,0).
			int left = Math.Min(first.X, second.X);
			int top = Math.Min(first.Y, second.Y);
			int right = Math.Max(first.X + first.Width, second.X + second.Width);
			int bottom = Math.Max(first.Y + first.Height, second.Y + second.Height);
			return new IntRectangle(left, top, right - left, bottom - top);
		}
	}

	struct IntSize
	{
		private int width;
		private int height;

		public IntSize(int width, int height)
		{
			// Both fields are assigned before the property setters run, as a struct constructor
			// must fully initialize its fields before calling members on this.
			this.width = 0;
			this.height = 0;
			this.Width = width;
			this.Height = height;
		}

		internal int Width
		{
			get { return width; }
			set { width = value; }
		}

		internal int Height
		{
			get { return height; }
			set { height = value; }
		}
	}
}
