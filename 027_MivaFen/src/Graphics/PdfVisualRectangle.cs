using System;
using System.Linq;
using System.Diagnostics.Contracts;
using System.Globalization;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents rectangle.
	/// </summary>
	public class PdfVisualRectangle
	{
		#region Fields

		private double _width;
		private double _height;

		#endregion // Fields

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfVisualRectangle" /> class.
		/// </summary>
		public PdfVisualRectangle()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfVisualRectangle" /> class.
		/// </summary>
		/// <param name="left">Left coordinate.</param>
		/// <param name="top">Top coordinate.</param>
		/// <param name="width">Width.</param>
		/// <param name="height">Height.</param>
		public PdfVisualRectangle(double left, double top, double width, double height)
		{
			this.Left = left;
			this.Top = top;
			this.Width = width;
			this.Height = height;
		}

		/// <summary>
		/// Initialize a new instance of <see cref="PdfVisualRectangle" /> class.
		/// </summary>
		/// <param name="source">The <see cref="PdfVisualRectangle" /> to copy.</param>
		/// <exception cref="ArgumentNullException">
		/// source is null.
		/// </exception>
		public PdfVisualRectangle(PdfVisualRectangle source)
		{
			if (source == null)
			{
#if PORTABLE40
				throw new ArgumentNullException("source");
#else
				throw new ArgumentNullException(nameof(source));
#endif
			}
			else
			{
				this.Left = source.Left;
				this.Top = source.Top;
				this.Width = source.Width;
				this.Height = source.Height;
			}
		}

		#endregion // Constructors

		#region Properties

		/// <summary>
		/// Gets or sets left rectange coordinate.
		/// </summary>
		/// <value>
		/// Left coordinate.
		/// </value>
		public double Left { get; set; }

		/// <summary>
		/// Gets or sets top rectange coordinate.
		/// </summary>
		/// <value>
		/// Top coordinate.
		/// </value>
		public double Top { get; set; }

		/// <summary>
		/// Gets or sets the width.
		/// </summary>
		/// <value>
		/// Width.
		/// </value>
		/// <exception cref="ArgumentOutOfRangeException"><b>Width</b> is negative.</exception>
		public double Width 
		{
			get { return _width; }
			set
			{
				if (value < 0)
				{
#if PORTABLE40
					throw new ArgumentOutOfRangeException("value");
#else
					throw new ArgumentOutOfRangeException(nameof(value));
#endif
				}
				else
				{
					_width = value;
				}
			}
		}
		/// <summary>
		/// Gets or sets the height.
		/// </summary>
		/// <value>
		/// Height.
		/// </value>
		/// <exception cref="ArgumentOutOfRangeException"><b>Height</b> is negative.</exception>
		public double Height
		{
			get { return _height; }
			set
			{
				if (value < 0)
				{
#if PORTABLE40
					throw new ArgumentOutOfRangeException("value");
#else
					throw new ArgumentOutOfRangeException(nameof(value));
#endif
				}
				else
				{
					_height = value;
				}
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Determines whether current rectangle intersects specified rectangle.
		/// </summary>
		/// <param name="visualRectangle">Specified rectangle.</param>
		/// <returns>True if intersects; false if not.</returns>
		public bool IntersectsWith(PdfVisualRectangle visualRectangle)
		{
			bool intersects = false;
			if (visualRectangle != null)
			{
				intersects = ((visualRectangle.Left <= this.Left + this.Width) &&
							(visualRectangle.Left + visualRectangle.Width >= this.Left) &&
							(visualRectangle.Top <= this.Top + this.Height) &&
							(visualRectangle.Top + visualRectangle.Height >= this.Top));
			}
			return intersects;
		}

		/// <summary>
		/// Creates minimum rectangle containing current and specified rectangles.
		/// </summary>
		/// <param name="rect">Specified rectangle.</param>
		public void Union(PdfVisualRectangle rect)
		{
			double right = this.Left + this.Width;
			double bottom = this.Top + this.Height;
			this.Left = Math.Min(this.Left, rect.Left);
			this.Top = Math.Min(this.Top, rect.Top);
			right = Math.Max(right, rect.Left + rect.Width);
			bottom = Math.Max(bottom, rect.Top + rect.Height);
			this.Width = right - this.Left;
			this.Height = bottom - this.Top;
		}

		/// <summary>
		/// Determines if point is within rectangle.
		/// </summary>
		/// <param name="point">Point</param>
		/// <exception cref="ArgumentNullException">Point is null.</exception>
		public bool IsPointInRectangle(PdfPoint point)
		{
			if (point == null)
			{
#if PORTABLE40
				throw new ArgumentNullException("point");
#else
				throw new ArgumentNullException(nameof(point));
#endif
			}
			else
			{
				return IsPointInRectangle(point.X, point.Y);
			}
		}

		/// <summary>
		/// Determines if point is within rectangle.
		/// </summary>
		/// <param name="x">X coordinate.</param>
		/// <param name="y">Y coordinate.</param>
		/// <returns>True if the point is within the rectangle; otherwise, false.</returns>
		public bool IsPointInRectangle(double x, double y)
		{
			if ((x >= this.Left) && (x <= (this.Left + this.Width)) &&
				(y >= this.Top) && (y <= (this.Top + this.Height)))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns string representation of the rectangle.
		/// </summary>
		/// <returns>String representation of the rectangle.</returns>
		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "[Left: {0}, Top: {1}, Width: {2}, Height:{3}]", this.Left, this.Top, this.Width, this.Height);
		}

		/// <summary>
		/// Determines whether two object instances are equal.
		/// </summary>
		/// <param name="obj">The object to compare with the current instance.</param>
		/// <returns>True if the specified Object is equal to the current Object; otherwise, false.</returns>
		public override bool Equals(object obj)
		{
			bool equals = false;
			PdfVisualRectangle rect = obj as PdfVisualRectangle;
			if (rect != null)
			{
				equals = this.Left == rect.Left &&
						this.Top == rect.Top &&
						this.Width == rect.Width &&
						this.Height == rect.Height;
			}
			return equals;
		}

		/// <summary>
		/// Gets hash code.
		/// </summary>
		/// <returns>Returns hash code for the current instance.</returns>
		public override int GetHashCode()
		{
			unchecked
			{
				int hash = this.Left.GetHashCode();
				hash = (hash * 397) ^ this.Top.GetHashCode();
				hash = (hash * 397) ^ this.Width.GetHashCode();
				hash = (hash * 397) ^ this.Height.GetHashCode();
				return hash;
			}
		}

		#endregion
	}
}
