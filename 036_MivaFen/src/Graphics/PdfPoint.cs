using System;
using System.Globalization;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents x-, y- coordinate pair in two-dimensional space.
    /// </summary>
    public class PdfPoint
    {
        /// <summary>
        /// These fields hold X and Y respectively and are read directly by other classes in this
        /// assembly.
        /// </summary>
        internal double lastFont;
        internal double lastPath;

        /// <summary>
        /// Initializes a new instance of the PdfPoint class.
        /// </summary>
        public PdfPoint()
        {
            this.lastFont = 0;
            this.lastPath = 0;
        }

        /// <summary>
        /// Initializes a new instance of the PdfPoint class with the specified x- and y-coordinates.
        /// </summary>
        /// <param name="x">The horizontal position of this PdfPoint structure.</param>
        /// <param name="y">The vertical position of this PdfPoint structure.</param>
        public PdfPoint(double x, double y)
        {
            this.lastFont = x;
            this.lastPath = y;
        }

        /// <summary>
        /// Initializes a new instance of the PdfPoint class by copying attributes from another PdfPoint.
        /// </summary>
        /// <param name="point">The PdfPoint to copy. The value of this parameter can not be null.</param>
        public PdfPoint(PdfPoint point)
        {
            if (point == null)
            {
                throw new ArgumentNullException("point");
            }

            this.lastFont = point.lastFont;
            this.lastPath = point.lastPath;
        }

        /// <summary>
        /// Gets or sets the horizontal position of this PdfPoint structure.
        /// </summary>
        public double X
        {
            get
            {
                return this.lastFont;
            }
            set
            {
                this.lastFont = value;
            }
        }

        /// <summary>
        /// Gets or sets the vertical position of this PdfPoint structure.
        /// </summary>
        public double Y
        {
            get
            {
                return this.lastPath;
            }
            set
            {
                this.lastPath = value;
            }
        }

        /// <summary>
        /// Converts a PdfPoint structure to a human-readable string.
        /// </summary>
        /// <returns>A string that represents PdfPoint structure.</returns>
        public override string ToString()
        {
            // Invariant culture keeps the decimal separator a period, for example {X = 1.5 Y = 2}.
            return String.Format(CultureInfo.InvariantCulture, "{{X = {0} Y = {1}}}", this.lastFont, this.lastPath);
        }
    }
}
