using System;
using System.Globalization;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Visual rectangle.
    /// </summary>
    public class PdfVisualRectangle
    {
        private double left;

        private double top;

        private double width;

        private double height;

        /// <summary>
        /// Initializes a new instance of the PdfVisualRectangle class.
        /// </summary>
        public PdfVisualRectangle()
        {
        }

        /// <summary>
        /// Initializes a new instance of the PdfVisualRectangle class..
        /// </summary>
        /// <param name="left">The left coordinate of the rectangle.</param>
        /// <param name="top">The top coordinate of the rectangle.</param>
        /// <param name="width">The width of the rectangle.</param>
        /// <param name="height">The height of the rectangle.</param>
        public PdfVisualRectangle(double left, double top, double width, double height)
        {
            // Left and top go into the fields directly, while width and height go through the
            // setters so that negative values throw.
            this.left = left;
            this.top = top;
            
            this.Width = width;
            this.Height = height;
        }

        /// <summary>
        /// Initializes a new instance of the PdfVisualRectangle class by copying the attributes from another PdfVisualRectangle.
        /// </summary>
        /// <param name="source">PdfVisualRectangle to copy. The value of this parameter can not be null.</param>
        public PdfVisualRectangle(PdfVisualRectangle source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // Fields are copied directly; the source has already passed validation.
            this.left = source.left;
            this.top = source.top;
            this.width = source.width;
            this.height = source.height;
        }

        /// <summary>
        /// Gets or sets the left coordinate of this PdfVisualRectangle structure.
        /// </summary>
        public double Left
        {
            // The Left and Top setters accept any value, including negative ones.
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
        /// Gets or sets the top coordinate of this PdfVisualRectangle structure.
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
        /// Gets or sets the width  of this PdfVisualRectangle structure.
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
                {
                    throw new ArgumentOutOfRangeException("value", "Width value can not be negative.");
                }

                this.width = value;
            }
        }

        /// <summary>
        /// Gets or sets the height of this PdfVisualRectangle structure.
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
                {
                    throw new ArgumentOutOfRangeException("value", "Height value can not be negative.");
                }

                this.height = value;
            }
        }

        /// <summary>
        /// Defines whether the current visual rectangle intersects with the specified ohter visual rectangle.
        /// </summary>
        /// <param name="visualRectangle">Specifies the visual rectangle to test. The value of this parameter can not be null.</param>
        /// <returns>True if visual rectangles intersect, false if they do not.</returns>
        public bool IntersectsWith(PdfVisualRectangle visualRectangle)
        {
            bool intersect = false;
            if (visualRectangle != null)
            {
                // The comparison is inclusive, so rectangles that only share an edge count as
                // intersecting; a null argument returns false.
                intersect = (visualRectangle.Left <= this.Left + this.Width) && (visualRectangle.Left + visualRectangle.Width >= this.Left) &&
                            (visualRectangle.Top <= this.Top + this.Height) && (visualRectangle.Top + visualRectangle.Height >= this.Top);
            }
            return intersect;
        }


        /// <summary>
        /// Modifies the current PdfVisualRectangle to form union with another visual rectangle.
        /// </summary>
        /// <param name="rect">The PdfVisualRectangle to be united with current visual rectangle. The value of this parameter can no be null.</param>
        public void Union(PdfVisualRectangle rect)
        {
            // The far edges are computed before left and top move, since those values feed into
            // them.
            double right = this.left + this.width;
            double bottom = this.top + this.height;

            // A null rect throws NullReferenceException here.
            this.left = Math.Min(this.left, rect.Left);
            this.top = Math.Min(this.top, rect.Top);
            right = Math.Max(right, rect.Left + rect.Width);
            bottom = Math.Max(bottom, rect.Top + rect.Height);

            this.width = right - this.left;
            this.height = bottom - this.top;
        }

        /// <summary>
        /// Defines whether the visual rectangle structure contains the specified PdfPoint.
        /// </summary>
        /// <param name="point">The PdfPoint to examine. The value of this parameter can not be null.</param>
        /// <returns>True if point is in the visual rectangle structure, false if not.</returns>
        public bool IsPointInRectangle(PdfPoint point)
        {
            if (point == null)
            {
                throw new ArgumentNullException("point");
            }

            return this.IsPointInRectangle(point.X, point.Y);
        }

        /// <summary>
        /// Defines whether the visual rectangle structure contains the specified x- and y-coordinates.
        /// </summary>
        /// <param name="x">The x-coordinate of the point to examine.</param>
        /// <param name="y">The y-coordinate of the point to examine.</param>
        /// <returns>True if x- and y-coordinates are in the visual rectangle structure, false otherwise.</returns>
        public bool IsPointInRectangle(double x, double y)
        {
            // The y range runs downward from top, giving top-left visual coordinates rather than
            // the bottom-left PDF convention.
            return x >= this.left && x <= this.left + this.width && y >= this.top && y <= this.top + this.height;
        }

        /// <summary>
        /// Formates visual rectangle as human-readable string.
        /// </summary>
        /// <returns>A string that represents PdfVisualRectangle.</returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{{Left = {0} Top = {1} Width = {2} Height = {3}}}", 
                this.left, this.top, this.width, this.height);
        }

        /// <summary>
        ///  Tests whether the specified object is a PdfVisualRectangle structure and is
        ///  equivalent to this PdfVisualRectangle structure.
        /// </summary>
        /// <param name="obj">
        ///  The object to test.
        /// </param>
        /// <returns>
        ///  This method returns true if obj is a PdfVisualRectangle structure equivalent to
        ///  this PdfVisualRectangle structure; otherwise, false.
        /// </returns>
        public override bool Equals(object obj)
        {
            bool retVal = false;
            PdfVisualRectangle rect = obj as PdfVisualRectangle;
            if (rect != null)
            {
                // Exact floating-point comparison, so values that differ by rounding are treated
                // as unequal.
                retVal = (this.left == rect.Left && this.top == rect.Top && this.width == rect.Width && this.height == rect.Height);
            }
            return retVal;
        }

        /// <summary>
        ///  Returns a hash code for this PdfVisualRectangle structure.
        /// </summary>
        /// <returns>
        ///  An integer representing a hash code for the current PdfVisualRectangle.
        /// </returns>
        public override int GetHashCode()
        {
            // Based on the coordinate fields, so rectangles that are Equal have the same hash code.
            unchecked
            {
                int hash = this.left.GetHashCode();
                hash = (hash * 31) + this.top.GetHashCode();
                hash = (hash * 31) + this.width.GetHashCode();
                hash = (hash * 31) + this.height.GetHashCode();
                return hash;
            }
        }
    }
}
