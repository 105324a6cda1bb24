using System;
using System.Globalization;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a rectangle on a page surface taking page orientation in account.
    /// </summary>
    public class PdfVisualRectangle
    {
        double left;
        double top;
        double width;
        double height;

        /// <summary>
        /// Gets or sets the x-coordinate of the left-upper corner of the rectangle.
        /// </summary>
        public double Left
        {
            get
            {
                return this.left;
            }
            set
            {
                this.left = value;
            }
        }

        /// <summary>
        /// Gets or sets the y-coordinate of the left-upper corner of the rectangle.
        /// </summary>
        public double Top
        {
            get
            {
                return this.top;
            }
            set
            {
                this.top = value;
            }
        }

        /// <summary>
        /// Gets or sets the width of the rectangle.
        /// </summary>
        public double Width
        {
            get
            {
                return this.width;
            }
            set
            {
                if (value < 0)
                    throw new ArgumentOutOfRangeException("Width cannot be less than zero.");

                this.width = value;
            }
        }

        /// <summary>
        /// Gets or sets the height of the rectangle.
        /// </summary>
        public double Height
        {
            get
            {
                return this.height;
            }
            set
            {
                if (value < 0)
                    throw new ArgumentOutOfRangeException("Height cannot be less than zero.");

                this.height = value;
            }
        }

        /// <summary>
        /// Initializes a new <see cref="PdfVisualRectangle"/> object that is empty.
        /// </summary>
        public PdfVisualRectangle()
        {
        }

        /// <summary>
        /// Initializes a new <see cref="PdfVisualRectangle"/> object that is specified by left, top, width and height.
        /// </summary>
        /// <param name="left">The x-coordinate of the left-upper corner of the rectangle.</param>
        /// <param name="top">The y-coordinate of the left-upper of the rectangle.</param>
        /// <param name="width">The width of the rectangle.</param>
        /// <param name="height">The height of the rectangle.</param>
        public PdfVisualRectangle(double left, double top, double width, double height)
        {
            this.left = left;
            this.top = top;
            // Width and Height go through the properties so that negative sizes are rejected here
            // too, while left and top accept any value.
            this.Width = width;
            this.Height = height;
        }

        /// <summary>
        /// Initializes a new <see cref="PdfVisualRectangle"/> object using specified source.
        /// </summary>
        /// <param name="source">The source rectangle.</param>
        public PdfVisualRectangle(PdfVisualRectangle source)
        {
            if (source == null)
                throw new ArgumentNullException("source");

            // The fields are read directly, so the copy skips validation; the source already holds
            // a non-negative size.
            this.left = source.left;
            this.top = source.top;
            this.width = source.width;
            this.height = source.height;
        }

        /// <summary>
        /// Determines whether this rectangle intersects with rect.
        /// </summary>
        /// <param name="visualRectangle">The rectangle to check intersection with.</param>
        /// <returns><see langword="true"/> if rectangles intersect; otherwise <see langword="false" />.</returns>
        public bool IntersectsWith(PdfVisualRectangle visualRectangle)
        {
            bool result = false;

            // A null rectangle never intersects, and no exception is thrown.
            if (visualRectangle != null)
            {
                // Edges that only touch count as intersecting, because every comparison is
                // inclusive. For example, a 10-wide rectangle at left 0 and one at left 10
                // intersect.
                result = ((visualRectangle.Left <= this.Left + this.Width) && (visualRectangle.Left + visualRectangle.Width >= this.Left) && (visualRectangle.Top <= this.Top + this.Height) && (visualRectangle.Top + visualRectangle.Height >= this.Top));
            }

            return result;
        }

        /// <summary>
        /// Updates this rectangle to contain both itself and rect.
        /// </summary>
        /// <param name="rect">The rectangle.</param>
        public void Union(PdfVisualRectangle rect)
        {
            // Right and bottom are taken before left and top change; otherwise the old extent
            // would be measured from the new origin.
            double right = this.left + this.width;
            double bottom = this.top + this.height;

            // Example: this (0,0,10,10) merged with (5,5,10,10) gives left 0, top 0, right 15,
            // bottom 15, so width and height are both 15.
            this.left = Math.Min(this.left, rect.Left);
            this.top = Math.Min(this.top, rect.Top);

            right = Math.Max(right, rect.Left + rect.Width);
            bottom = Math.Max(bottom, rect.Top + rect.Height);

            // Width and height are set through the fields, which skips the setter checks; the
            // result cannot be negative, since right is never less than left.
            this.width = right - this.left;
            this.height = bottom - this.top;
        }

        /// <summary>
        /// Determines whether the specified point is in this rectangle.
        /// </summary>
        /// <param name="point">The point to check.</param>
        public bool IsPointInRectangle(PdfPoint point)
        {
            if (point == null)
                throw new ArgumentNullException("point");

            return this.IsPointInRectangle(point.X, point.Y);
        }

        /// <summary>
        /// Determines whether the point specified by the <paramref name="x"/> and <paramref name="y"/> parameters is in this rectangle.
        /// </summary>
        public bool IsPointInRectangle(double x, double y)
        {
            // Points on the border count as inside, because all bounds are inclusive.
            return x >= this.left && x <= this.left + this.width && y >= this.top && y <= this.top + this.height;
        }

        /// <summary>
        /// Returns a string representation of the <see cref="PdfVisualRectangle"/> object.
        /// </summary>
        /// <returns>A string representation of this <see cref="PdfVisualRectangle"/>.</returns>
        public override string ToString()
        {
            // The invariant culture keeps the decimal separator fixed; at most six fractional
            // digits are shown, with trailing zeros dropped.
            return string.Format(CultureInfo.InvariantCulture, "[L:{0:0.######} T:{1:0.######} W:{2:0.######} H:{3:0.######}]", this.left, this.top, this.width, this.height);
        }

        /// <summary>
        /// Determines whether the specified <see cref="PdfVisualRectangle"/> object is equal to the current <see cref="PdfVisualRectangle"/> object.
        /// </summary>
        /// <param name="obj">Other object to compare.</param>
        public override bool Equals(object obj)
        {
            bool result = false;

            PdfVisualRectangle other = obj as PdfVisualRectangle;

            if (other != null)
                result = this.left == other.Left && this.top == other.Top && this.width == other.Width && this.height == other.Height;

            return result;
        }

        /// <summary>
        /// Returns a hash value.
        /// </summary>
        public override int GetHashCode()
        {
            // The hash is by reference while Equals compares values, so two equal rectangles can
            // hash differently in dictionaries and sets.
            return base.GetHashCode();
        }
    }
}
