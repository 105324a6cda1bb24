using System;
using System.Globalization;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Win;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Standard rectangle.
    /// </summary>
    public class PdfStandardRectangle   
    {
        private PdfCosArray coordinates;

        /// <summary>
        /// Initializes a new instance of the PdfStandardRectangle class.
        /// </summary>
        public PdfStandardRectangle()
        {
            // A degenerate all-zero rectangle, which OrderDockingPane reports as true.
            this.coordinates = new PdfCosArray(new double[]{0,0,0,0});
        }

        /// <summary>
        /// Initializes a new instance of the PdfStandardRectangle class with the specified coordinates.
        /// </summary>
        /// <param name="llx">The lower-left x-coordinate of the rectangle.</param>
        /// <param name="lly">The lower-left y-coordinate of the rectangle.</param>
        /// <param name="urx">The upper-right x-coordinate of the rectangle.</param>
        /// <param name="ury">The upper-right y-coordinate of the rectangle.</param>
        public PdfStandardRectangle(double llx, double lly, double urx, double ury) : this(new double[] {llx, lly, urx, ury})
        {
        }

        /// <summary>
        /// Initializes a new instance of the PdfStandardRectangle class with the specified points.
        /// </summary>
        /// <param name="ll">The lower-left point of the rectangle.</param>
        /// <param name="ur">The upper-right point of the rectangle.</param>
        public PdfStandardRectangle(PdfPoint ll, PdfPoint ur) : this()
        {
            // LL and UR are assigned as given, without the swapping done by the array
            // constructors, so a reversed pair gives a negative Width or Height.
            this.LL = ll;
            this.UR = ur;
        }

        /// <summary>
        /// Initializes a new instance of the PdfStandardRectangle class with the coordinates from another PdfStandardRectangle. 
        /// </summary>
        /// <param name="rectangle">Another PdfStandardRectangle to copy. The value of this parameter can not be null.</param>
        public PdfStandardRectangle(PdfStandardRectangle rectangle) : this()
        {
            if (rectangle == null)
            {
                throw new ArgumentNullException("rectangle");
            }

            // LL and UR return new points, so the copy shares nothing with the source.
            this.LL = rectangle.LL;
            this.UR = rectangle.UR;
        }

        internal PdfStandardRectangle(PdfCosArray coordinates)
        {
            // The coordinates are normalised so that LL is below and to the left of UR; for
            // example [10 5 2 8] becomes [2 5 10 8].
            double[] array = coordinates.ExtractCommand();
            if (array[0] > array[2])
            {
                // The passed array itself is modified and kept, so the caller sees the swapped
                // order.
                PdfCosObject temp = coordinates[0];
                coordinates[0] = coordinates[2];
                coordinates[2] = temp;
            }
            if (array[1] > array[3])
            {
                PdfCosObject temp = coordinates[1];
                coordinates[1] = coordinates[3];
                coordinates[3] = temp;
            }
            this.coordinates = coordinates;
        }

        internal PdfStandardRectangle(double[] coordinates)
        {
            // The caller's array is reordered in place before it is wrapped.
            if (coordinates[0] > coordinates[2])
            {
                double temp = coordinates[0];
                coordinates[0] = coordinates[2];
                coordinates[2] = temp;
            }
            if (coordinates[1] > coordinates[3])
            {
                double temp = coordinates[1];
                coordinates[1] = coordinates[3];
                coordinates[3] = temp;
            }
            this.coordinates = new PdfCosArray(coordinates);
        }

        /// <summary>
        /// Exposes the underlying array; writes through it bypass normalisation.
        /// </summary>
        internal PdfCosArray ConnectActivity
        {
            get
            {
                return this.coordinates;
            }
            set
            {
                this.coordinates = value;
            }
        }

        /// <summary>
        /// Gets or sets the lower-left x-coordinate of a PdfStandardRectangle structure.
        /// </summary>
        public double LLX
        {
            get
            {
                return this.coordinates.GetElementAsNumber(0);
            }

            // The coordinate setters are internal and do no reordering, so LLX may end up greater
            // than URX.
            internal set
            {
                this.coordinates[0] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets the lower-left y-coordinate of a PdfStandardRectangle structure.
        /// </summary>
        public double LLY
        {
            get
            {
                return this.coordinates.GetElementAsNumber(1);
            }

            internal set
            {
                this.coordinates[1] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets the lower-left PdfPoint point of a PdfStandardRectangle structure.
        /// </summary>
        public PdfPoint LL
        {
            get
            {
                return new PdfPoint(this.coordinates.GetElementAsNumber(0), this.coordinates.GetElementAsNumber(1));
            }

            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value", "PdfStandardRectangle.LL point can not be null.");
                }

                this.coordinates[0] = new PdfCosNumber(value.X);
                this.coordinates[1] = new PdfCosNumber(value.Y);
            }
        }

        /// <summary>
        /// Gets or sets the upper-right x-coordinate of a PdfStandardRectangle structure.
        /// </summary>
        public double URX
        {
            get
            {
                return this.coordinates.GetElementAsNumber(2);
            }

            internal set
            {
                this.coordinates[2] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets the upper-right y-coordinate of a PdfStandardRectangle structure.
        /// </summary>
        public double URY
        {
            get
            {
                return this.coordinates.GetElementAsNumber(3);
            }

            internal set
            {
                this.coordinates[3] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets the upper-right PdfPoint point of a PdfStandardRectangle structure.
        /// </summary>
        public PdfPoint UR
        {
            get
            {
                return new PdfPoint(this.coordinates.GetElementAsNumber(2), this.coordinates.GetElementAsNumber(3));
            }

            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value", "PdfStandardRectangle.UR point can not be null.");
                }

                this.coordinates[2] = new PdfCosNumber(value.X);
                this.coordinates[3] = new PdfCosNumber(value.Y);
            }
        }

        /// <summary>
        /// Gets or sets the width of a PdfStandardRectangle structure.
        /// </summary>
        public double Width
        {
            get
            {
                // Width and Height can be negative if the corners were set out of order.
                return this.URX - this.LLX;
            }

            internal set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("value", "Width value can not be negative.");
                }

                // Width is changed by moving URX; LLX stays fixed.
                this.URX = this.LLX + value;
            }
        }

        /// <summary>
        /// Gets or sets the height of a PdfStandardRectangle structure.
        /// </summary>
        public double Height
        {
            get
            {
                return this.URY - this.LLY;
            }

            internal set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("value", "Height value can not be negative.");
                }

                this.URY = this.LLY + value;
            }
        }

        /// <summary>
        /// Ctreates human-readable string that describes a PdfStandardRectangle.
        /// </summary>
        /// <returns>A string that represents PdfStandardRectangle.</returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{{LLX = {0} LLY = {1} URX = {2} URY = {3} Width = {4} Height = {5}}}", this.LLX, this.LLY, this.URX, this.URY, this.Width, this.Height);
        }

        /// <summary>
        /// Defines whether the rectangle structure contains the specified PdfPoint.
        /// </summary>
        /// <param name="point">The PdfPoint to examine. The value of this parameter can not be null.</param>
        /// <returns>True if point is in the rectangle structure, false if not.</returns>
        public bool IsPointInRectangle(PdfPoint point)
        {
            if (point == null)
            {
                throw new ArgumentNullException("point");
            }

            return this.IsPointInRectangle(point.X, point.Y);
        }

        /// <summary>
        /// Defines whether the rectangle structure contains the specified x- and y-coordinates.
        /// </summary>
        /// <param name="x">The x-coordinate of the  to examine.</param>
        /// <param name="y">The y-coordinate of the  to examine.</param>
        /// <returns>True if x- and y-coordinates are in the rectangle structure, false if not.</returns>
        public bool IsPointInRectangle(double x, double y)
        {
            // The edges are inclusive, so points on the border count as inside.
            return x >= this.LLX && x <= this.URX && y >= this.LLY && y <= this.URY;
        }

        /// <summary>
        /// Gets the rectangle structure that represents the intersection of two PdfStandardRectangle structures.
        /// If there is no intersection, an empty rectangle structure is returned.
        /// </summary>
        /// <param name="r1">PdfStandardRectangle structure to intersecting.</param>
        /// <param name="r2">PdfStandardRectangle structure to intersecting</param>
        /// <returns>Structure that represents the intersection of two rectangle structures.</returns>
        public static PdfStandardRectangle Intersect(PdfStandardRectangle r1, PdfStandardRectangle r2)
        {
            double x = Math.Max(r1.LLX, r2.LLX);
            double y = Math.Max(r1.LLY, r2.LLY);
            double right = Math.Min(r1.URX, r2.URX);
            double bottom = Math.Min(r1.URY, r2.URY);

            // When there is no overlap on an axis, both ends collapse to 0, so a rectangle that
            // touches along only one axis still comes back degenerate; for example x 0..5 against
            // 7..9 gives 0..0.
            if (right < x)
            {
                x = right = 0;
            }
            if (bottom < y)
            {
                y = bottom = 0;
            }
            return new PdfStandardRectangle(x, y, right, bottom);
        }

        internal double[] RegisterClient()
        {
            return this.coordinates.ExtractCommand();
        }

        internal bool OrderDockingPane
        {
            get
            {
                // The short-circuit evaluates to true for a null array or for all four coordinates
                // being zero.
                return this.coordinates == null || this.LLX == 0 && this.LLY == 0 && this.URX == 0 && this.URY == 0;
            }
        }

        internal PdfPoint[] SelectSolution(PdfPoint[] points)
        {
            return PluginFactory.DisconnectMemory(new PdfPoint[] { new PdfPoint(this.LLX, this.LLY), new PdfPoint(this.URX, this.URY) }, points);
        }
    }
}
