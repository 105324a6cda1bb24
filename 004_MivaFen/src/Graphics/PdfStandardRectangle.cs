using System;
using System.Globalization;
using MivaFen.Xamarin.Android;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a rectangle structure with location and size defined in standard cartesian coordinate system.
    /// </summary>
    public class PdfStandardRectangle
    {
        /// <summary>
        /// Holds LLX, LLY, URX, URY in that order at indices 0 to 3. Every accessor reads and
        /// writes this array directly.
        /// </summary>
        private Core.Cos.PdfCosArray rectangleArray;
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfStandardRectangle"/> class.
        /// </summary>
        /// <remarks>
        /// All the values (LLX, LLY, URX and URY) are set to 0 and point Lower Left is defined by LLX and LLY and Upper Right by URX and URY.
        /// </remarks>
        public PdfStandardRectangle()
        {
            rectangleArray = new Core.Cos.PdfCosArray(new double[] { 0, 0, 0, 0 });
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfStandardRectangle"/> class.
        /// </summary>
        public PdfStandardRectangle(double llx, double lly, double urx, double ury)
            : this(new double[] { llx, lly, urx, ury })
        {
        }

       /// <summary>
        /// Initializes a new instance of the <see cref="PdfStandardRectangle"/> class.
        /// </summary>
        /// <param name="ll">Lower Left point of the rectangle.</param>
        /// <param name="ur">Upper Right point of the rectangle.</param>
		public PdfStandardRectangle(PdfPoint ll, PdfPoint ur)
            : this()
        {
            // The chained default constructor has already created the four slots, so these setters
            // only overwrite them. A null point throws from the setter.
            LL = ll;
            UR = ur;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfStandardRectangle"/> class.
        /// </summary>
        /// <param name="rectangle">Rectangle used to initialize new rectangle.</param>
        /// <exception cref="System.ArgumentNullException">Thrown when <paramref name="rectangle"/> parameter is set to <value>null</value>.</exception>
		public PdfStandardRectangle(PdfStandardRectangle rectangle)
            : this()
        {
            if (rectangle == null)
            {
                throw new ArgumentNullException(FunctionResolver.OpenNode(74536));
            }

            // Copies values through new points, so this rectangle never shares its array with the
            // source.
            LL = rectangle.LL;
            UR = rectangle.UR;
        }

        /// <summary>
        /// Keeps the given array itself rather than a copy, after ordering it in place. Later
        /// changes through OpenNode are seen by every holder of that array.
        /// </summary>
        internal PdfStandardRectangle(Core.Cos.PdfCosArray array)
        {
            double[] rectArray = array.DeleteBuilder();

            // Both tests use the values read once above. Each axis is ordered on its own, so a
            // swap on X never affects the Y test.
            if (rectArray[0] > rectArray[2])
            {
                Core.Cos.PdfCosObject x = array[0];
                array[0] = array[2];
                array[2] = x;
            }
            if (rectArray[1] > rectArray[3])
            {
                Core.Cos.PdfCosObject y = array[1];
                array[1] = array[3];
                array[3] = y;
            }

            this.rectangleArray = array;
        }

        /// <summary>
        /// Reorders the caller's array in place before wrapping it. For example, {10, 20, 0, 5}
        /// becomes {0, 5, 10, 20}.
        /// </summary>
        internal PdfStandardRectangle(double[] values)
        {
            if (values[0] > values[2])
            {
                double x = values[0];
                values[0] = values[2];
                values[2] = x;
            }
            if (values[1] > values[3])
            {
                double y = values[1];
                values[1] = values[3];
                values[3] = y;
            }

            this.rectangleArray = new Core.Cos.PdfCosArray(values);
        }

        internal Core.Cos.PdfCosArray OpenNode
        {
            get { return rectangleArray; }
            set { rectangleArray = value; }
        }

        /// <summary>
        /// Gets or sets the horizontal coordinate of Lower Left point of the rectangle.
        /// </summary>
        public double LLX
        {
            get { return rectangleArray.GetElementAsNumber(0); }
            internal set { rectangleArray[0] = new Core.Cos.PdfCosNumber(value); }
        }

        /// <summary>
        /// Gets or sets the vertical coordinate of Lower Left point of the rectangle.
        /// </summary>
        public double LLY
        {
            get { return rectangleArray.GetElementAsNumber(1); }
            internal set { rectangleArray[1] = new Core.Cos.PdfCosNumber(value); }
        }

        /// <summary>
        /// Gets or sets the Lower Left point of the rectangle.
        /// </summary>
        public PdfPoint LL
        {
            // Unlike the constructors, the LL and UR setters do not reorder coordinates. Setting
            // LL above or to the right of UR gives a negative Width or Height.
            get { return new PdfPoint(rectangleArray.GetElementAsNumber(0), rectangleArray.GetElementAsNumber(1)); }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(FunctionResolver.OpenNode(76675));
                }

                rectangleArray[0] = new Core.Cos.PdfCosNumber(value.X);
                rectangleArray[1] = new Core.Cos.PdfCosNumber(value.Y);
            }
        }

        /// <summary>
        /// Gets or sets the horizontal coordinate of Upper Right point of the rectangle.
        /// </summary>
        public double URX
        {
            get { return rectangleArray.GetElementAsNumber(2); }
            internal set { rectangleArray[2] = new Core.Cos.PdfCosNumber(value); }
        }

        /// <summary>
        /// Gets or sets the vertical coordinate of Upper Right point of the rectangle.
        /// </summary>
        public double URY
        {
            get { return rectangleArray.GetElementAsNumber(3); }
            internal set { rectangleArray[3] = new Core.Cos.PdfCosNumber(value); }
        }

        /// <summary>
        /// Gets or sets the Upper Right point of the rectangle.
        /// </summary>
        public PdfPoint UR
        {
            get { return new PdfPoint(rectangleArray.GetElementAsNumber(2), rectangleArray.GetElementAsNumber(3)); }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(FunctionResolver.OpenNode(76680));
                }

                rectangleArray[2] = new Core.Cos.PdfCosNumber(value.X);
                rectangleArray[3] = new Core.Cos.PdfCosNumber(value.Y);
            }
        }

        /// <summary>
        /// Gets the width of the rectangle.
        /// </summary>
        public double Width
        {
            // Width and Height can only be non-negative while the array stays ordered as the
            // constructors leave it.
            get { return URX - LLX; }
            internal set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException(FunctionResolver.OpenNode(76685));
                }

                // Keeps the lower-left corner fixed and moves the right edge. With LLX 10 and a
                // value of 5, URX becomes 15.
                URX = LLX + value;
            }
        }

        /// <summary>
        /// Gets the height of the rectangle.
        /// </summary>
        public double Height
        {
            get { return URY - LLY; }
            internal set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException(FunctionResolver.OpenNode(76748));
                }

                URY = LLY + value;
            }
        }

        /// <summary>
        /// String representation of the rectangle.
        /// </summary>
        /// <returns>String representation of the rectangle.</returns>
        public override string ToString()
        {
            // Invariant culture keeps the decimal separator the same whatever the device locale.
            return string.Format(CultureInfo.InvariantCulture, FunctionResolver.OpenNode(76813), LLX, LLY, URX, URY, Width, Height);
        }

        /// <summary>
        /// Gets a value that indicates whether a point lies within this rectangle.
        /// </summary>
        /// <param name="point">Point to test.</param>
        /// <returns>True if the point lies within this rectangle otherwise false.</returns>
        public bool IsPointInRectangle(PdfPoint point)
        {
            if (point == null)
            {
                throw new ArgumentNullException(FunctionResolver.OpenNode(76599));
            }

            return IsPointInRectangle(point.X, point.Y);
        }

        /// <summary>
        /// Gets a value that indicates whether a point identified by x and y coordinate lies within this rectangle.
        /// </summary>
        /// <param name="x">X-coordinate of the point.</param>
        /// <param name="y">Y-coordinate of the point.</param>
        /// <returns>True if point identified by x and y coordinate lies within this rectangle otherwise false.</returns>
        public bool IsPointInRectangle(double x, double y)
        {
            // Edges count as inside, so an all-zero rectangle still contains the origin.
            return x >= LLX && x <= URX && y >= LLY && y <= URY;
        }

        /// <summary>
        /// Returns a rectangle structure that represents the intersection of two rectangle structures.
        /// </summary>
        /// <param name="r1">Rectangle structure 1.</param>
        /// <param name="r2">Rectangle structure 2.</param>
        /// <returns>If intersection not exists then the method will return empty rectangle structure.</returns>
        public static PdfStandardRectangle Intersect(PdfStandardRectangle r1, PdfStandardRectangle r2)
        {
            // The overlap uses the larger lower bounds and the smaller upper bounds. For
            // (0,0,10,10) and (5,5,20,20) the result is (5,5,10,10).
            var lx = Math.Max(r1.LLX, r2.LLX);
            var ly = Math.Max(r1.LLY, r2.LLY);

            var r = Math.Min(r1.URX, r2.URX);
            var t = Math.Min(r1.URY, r2.URY);

            // A pair that is disjoint on either axis gives the empty rectangle 0,0,0,0.
            // Touching edges (r == lx) keep their coordinates with zero width.
            if (r < lx || t < ly)
            {
                lx = r = 0;
                ly = t = 0;
            }

            return new PdfStandardRectangle(lx, ly, r, t);
        }

        internal double[] NavigateMenuItem()
        {
            return rectangleArray.DeleteBuilder();
        }

        internal bool OrderMenuItem
        {
            // True when there is no array or all four coordinates are exactly zero.
            get { return rectangleArray == null || (LLX == 0 && LLY == 0 && URX == 0 && URY == 0); }
        }

        internal PdfPoint[] QuoteSolution(PdfPoint[] points)
        {            
            // Corners are passed lower-left first, then upper-right.
            var matrix = new PdfPoint[2] { new PdfPoint(LLX, LLY), new PdfPoint(URX, URY) };            
            return ActivityContext.ExtractDisk(matrix, points);
        }
    }
}
