/*
 * Defines ClientSite, a mutable integer rectangle held as a ProjectConverter location and an
 * IconAttribute size. Its intersection, overlap test and union are computed from left, top, right
 * and bottom edges, where right is X + Width and bottom is Y + Height. IconAttribute is a plain
 * mutable width and height pair.
 */
using System;

namespace MivaFen.View.Wpf
{
	internal struct ClientSite
	{
		private ProjectConverter location;
		private IconAttribute size;

		public ClientSite(int x, int y, int width, int height)
		{
			this.location = new ProjectConverter(x, y);
			this.size = new IconAttribute(width, height);
		}

		public ClientSite(ProjectConverter location, IconAttribute size)
		{
			this.location = location;
			this.size = size;
		}

		internal ProjectConverter Location
		{
			get { return this.location; }
			set { this.location = value; }
		}

		internal IconAttribute Size
		{
			get { return this.size; }
			set { this.size = value; }
		}

		internal int X
		{
			get { return this.location.X; }
			set { this.location.X = value; }
		}

		internal int Y
		{
			get { return this.location.Y; }
			set { this.location.Y = value; }
		}

		internal int Width
		{
			get { return this.size.Width; }
			set { this.size.Width = value; }
		}

		internal int Height
		{
			get { return this.size.Height; }
			set { this.size.Height = value; }
		}

		/// <summary>
		/// Replaces this rectangle with its overlap with other: (0, 0, 10, 10) and (5, 5, 10, 10)
		/// give (5, 5, 5, 5). Disjoint rectangles collapse to (0, 0, 0, 0). Rectangles that only
		/// touch keep a zero-width or zero-height result at the shared edge, which IsEmpty reports
		/// as empty.
		/// </summary>
		internal void Intersect(ClientSite other)
		{
			int left = Math.Max(this.X, other.X);
			int top = Math.Max(this.Y, other.Y);
			int right = Math.Min(this.X + this.Width, other.X + other.Width);
			int bottom = Math.Min(this.Y + this.Height, other.Y + other.Height);

			if (left > right || top > bottom)
			{
				left = top = right = bottom = 0;
			}

			this.location.X = left;
			this.location.Y = top;
			this.size.Width = right - left;
			this.size.Height = bottom - top;
		}

		/// <summary>
		/// Uses strict comparisons, so rectangles sharing only an edge do not count as
		/// intersecting.
		/// </summary>
		internal bool IntersectsWith(ClientSite other)
		{
			int left = Math.Max(this.X, other.X);
			int top = Math.Max(this.Y, other.Y);
			int right = Math.Min(this.X + this.Width, other.X + other.Width);
			int bottom = Math.Min(this.Y + this.Height, other.Y + other.Height);

			return left < right && top < bottom;
		}

		internal bool IsEmpty
		{
			get { return this.Width == 0 || this.Height == 0; }
		}

		/// <summary>
		/// Returns the bounding box of both, empty ones included: (0, 0, 0, 0) with (10, 10, 5, 5)
		/// gives (0, 0, 15, 15).
		/// </summary>
		internal static ClientSite Union(ClientSite first, ClientSite second)
		{
			int left = Math.Min(first.X, second.X);
			int top = Math.Min(first.Y, second.Y);
			int right = Math.Max(first.X + first.Width, second.X + second.Width);
			int bottom = Math.Max(first.Y + first.Height, second.Y + second.Height);

			return new ClientSite(left, top, right - left, bottom - top);
		}
	}

	internal struct IconAttribute
	{
		private int width;
		private int height;

		public IconAttribute(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		internal int Width
		{
			get { return this.width; }
			set { this.width = value; }
		}

		internal int Height
		{
			get { return this.height; }
			set { this.height = value; }
		}
	}
}
