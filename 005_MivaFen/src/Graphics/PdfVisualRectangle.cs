using System;

using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents the visual rectangle with left, top, width and height values.
	/// </summary>
	public class PdfVisualRectangle
	{
		/// <summary>
		/// Defines the left value.
		/// </summary>
		double left;

		/// <summary>
		/// Defines the top value.
		/// </summary>
		double top;

		/// <summary>
		/// Defines the width value.
		/// </summary>
		double width;

		/// <summary>
		/// Defines the height value.
		/// </summary>
		double height;

		/// <summary>
		/// Initializes a new instance of the PdfVisualRectangle.
		/// </summary>
		public PdfVisualRectangle ()
		{
			//Empty constructor.
		}

		/// <summary>
		/// Initializes a new instance of the PdfVisualRectangle with specified values.
		/// </summary>
		/// <param name="left">The left value.</param>
		/// <param name="top">The top value.</param>
		/// <param name="width">The width value.</param>
		/// <param name="height">The height value.</param>
		public PdfVisualRectangle (double left, double top, double width, double height)
		{

			this.left = left;
			this.top = top;
			// Goes through the property setters so a negative width or height throws here. Left
			// and top are not checked.
			this.Width = width;
			this.Height = height;
		}

		/// <summary>
		/// Initializes a new instance of the PdfVisualRectangle instance with a specified source.
		/// </summary>
		/// <param name="source">The PdfVisualRectangle source.</param>
		public PdfVisualRectangle (PdfVisualRectangle source)
		{

			if (source == null) {

				throw new ArgumentNullException (SelectionResolver.NavigateProcess(77497));
			}

			// Reads the source fields directly, so no range checks run again.
			this.left = source.left;
			this.top = source.top;
			this.width = source.width;
			this.height = source.height;
		}

		#region Properties
		/// <summary>
		/// Gets or sets the left value.
		/// </summary>
		public double Left {

			get { return left; }
			set { left = value; }
		}

		/// <summary>
		/// Gets or sets the top value.
		/// </summary>
		public double Top {

			get { return top; }
			set { top = value; }
		}

		/// <summary>
		/// Gets or sets the width value.
		/// </summary>
		public double Width {

			get { return width; }
			set {

				if (value < 0) {

					throw new ArgumentOutOfRangeException (SelectionResolver.NavigateProcess(77044));
				}

				width = value;
			}
		}

		/// <summary>
		/// Gets or sets the height value.
		/// </summary>
		public double Height {

			get { return height; }
			set {

				if (value < 0) {

					throw new ArgumentOutOfRangeException (SelectionResolver.NavigateProcess(77107));
				}

				height = value;
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Determines whether rectangle specified a by the parameter intersects with rectangle represented by the PdfVisualRectangle.
		/// </summary>
		/// <param name="visualRectangle">A rectangle to test.</param>
		/// <returns>true if rectangles intersects; otherwise false.</returns>
		public bool IntersectsWith (PdfVisualRectangle visualRectangle)
		{

			bool interescts = false;

			if (visualRectangle != null) {

				// Touching edges count as intersecting because the comparisons are inclusive; a
				// null argument returns false instead of throwing.
				interescts = (visualRectangle.Left <= this.Left + this.Width
				&& visualRectangle.Left + visualRectangle.Width >= this.Left
				&& visualRectangle.Top <= this.Top + this.Height
				&& visualRectangle.Top + visualRectangle.Height >= this.Top);
			}

			return interescts;
		}

		/// <summary>
		/// Modifies the PdfVisualRectangle so that it fully contains itself and the parameter PdfVisualRectangle.
		/// </summary>
		/// <param name="rect">A PdfVisualRectangle to combine with the current PdfVisualRectangle.</param>
		public void Union (PdfVisualRectangle rect)
		{

			// Right and bottom edges are captured before left and top are changed, because both
			// are derived from the old left and top.
			double right = this.left + this.width;
			double bottom = this.top + this.height;

			// Throws NullReferenceException when rect is null; nothing guards against that.
			this.left = Math.Min (this.left, rect.Left);
			this.top = Math.Min (this.top, rect.Top);
			right = Math.Max (right, rect.Left + rect.Width);
			bottom = Math.Max (bottom, rect.Top + rect.Height);

			// Example: {0,0,10,10} with {5,5,10,10} becomes {0,0,15,15}.
			this.width = right - this.left;
			this.height = bottom - this.top;
		}

		/// <summary>
		/// Determines whether point intersects rectangle.
		/// </summary>
		/// <param name="point">Th point to test.</param>
		/// <returns>true if point intersects rectangle; otherwise, false.</returns>
		public bool IsPointInRectangle (PdfPoint point)
		{

			if (point == null) {

				throw new ArgumentNullException (SelectionResolver.NavigateProcess(76958));
			}

			return this.IsPointInRectangle (point.X, point.Y);
		}

		/// <summary>
		/// Determines whether point intersects rectangle.
		/// </summary>
		/// <param name="x">The x-coordinate of the point to test.</param>
		/// <param name="y">The y-coordinate of the point to test.</param>
		/// <returns>true if point intersects rectangle; otherwise, false.</returns>
		public bool IsPointInRectangle (double x, double y)
		{
			// Top grows downward here: a point lies inside when y is between top and top + height,
			// edges included.
			if ((x >= left) && (x <= (left + width)) && (y >= top) && (y <= (top + height))) {

				return true;
			}

			return false;
		}

		/// <summary>
		/// Returns a System.String that represents the current PdfVisualRectangle instance.
		/// </summary>
		/// <returns>A System.String that represents the current PdfVisualRectangle instance.</returns>
		public override String ToString ()
		{

			return String.Format (System.Globalization.CultureInfo.InvariantCulture, SelectionResolver.NavigateProcess(77374), left, top, width, height);
		}

		/// <summary>
		/// Determines whether a specified object is equal to the current System.Object.
		/// </summary>
		/// <param name="obj">The System.Object to compare with the current System.Object.</param>
		/// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
		public override Boolean Equals (Object obj)
		{

			bool retval = false;

			PdfVisualRectangle rect = obj as PdfVisualRectangle;

			if (rect != null) {

				retval = (left == rect.Left && top == rect.Top && width == rect.Width && height == rect.Height) ? true : false;
			}

			return retval;
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>A 32-bit signed integer hash code.</returns>
		public override Int32 GetHashCode ()
		{

			// Hash is built from the same values that Equals compares, so equal rectangles hash
			// alike.
			unchecked {
				int hash = left.GetHashCode ();
				hash = (hash * 397) ^ top.GetHashCode ();
				hash = (hash * 397) ^ width.GetHashCode ();
				hash = (hash * 397) ^ height.GetHashCode ();
				return hash;
			}
		}
		#endregion
	}
}
