/*
 * Stores a rectangle as a PDF array of four numbers: lower-left x, lower-left y, upper-right x,
 * upper-right y. The constructors that take arrays or four numbers swap values so that the
 * lower-left corner never lies above or to the right of the upper-right one. The array-backed
 * constructor keeps the given PdfCosArray itself, so changes made through this object show up in
 * that PDF object. The corner and coordinate setters write new PdfCosNumber entries without
 * reordering, and Width, Height, containment and IsEmpty are all read back from the four entries.
 */
using System;
using System.Globalization;
using MivaFen.Core.Cos;
using MivaFen.NetCore;

namespace MivaFen.Graphics
{
    public class PdfStandardRectangle
    {
        public PdfStandardRectangle()
        {
            // Starts as a zero rectangle, which IsEmpty reports as empty.
            m_values = new PdfCosArray(new double[] { 0, 0, 0, 0 });
        }

        /// <summary>
        /// Goes through the double[] constructor, so reversed corners are swapped: (10, 0, 2, 5) is
        /// stored as [2, 0, 10, 5].
        /// </summary>
        public PdfStandardRectangle(double llx, double lly, double urx, double ury)
            : this(new double[] { llx, lly, urx, ury })
        {
        }

        /// <param name="ll">lower left</param>
        /// <param name="ur">upper right</param>
        public PdfStandardRectangle(PdfPoint ll, PdfPoint ur)
            : this()
        {
            // Assigned through the LL and UR setters, which reject null but do not reorder, so
            // reversed corners are kept as given.
            LL = ll;
            UR = ur;
        }

        public PdfStandardRectangle(PdfStandardRectangle rectangle)
            : this()
        {
            if (rectangle == null)
            {
                throw new ArgumentNullException("rectangle");
            }
            // Reads copies of the source corners and writes them into the fresh array from this(),
            // so the two rectangles share no storage.
            LL = rectangle.LL;
            UR = rectangle.UR;
        }

        internal PdfStandardRectangle(PdfCosArray array)
        {
            // Normalizes by swapping the array's own elements, so the caller's PdfCosArray is
            // reordered and then kept as the backing store rather than copied. The comparisons use
            // this numeric view, taken before any swap and never updated.
            double[] points = array.ToDoubleArray();

            //make a correct view
            if (points[0] > points[2])
            {
                PdfCosObject t = array[0];
                array[0] = array[2];
                array[2] = t;
            }

            if (points[1] > points[3])
            {
                PdfCosObject t = array[1];
                array[1] = array[3];
                array[3] = t;
            }

            m_values = array;
        }

        internal PdfStandardRectangle(double[] points)
        {
            // Swaps inside the caller's array before wrapping it, so { 0, 8, 4, 3 } becomes { 0,
            // 3, 4, 8 } for the caller too.
            if (points[0] > points[2])
            {
                double t = points[0];
                points[0] = points[2];
                points[2] = t;
            }

            if (points[1] > points[3])
            {
                double t = points[1];
                points[1] = points[3];
                points[3] = t;
            }

            m_values = new PdfCosArray(points);
        }

        /// <summary>
        /// Replacing the array skips normalization; the new array is used as given.
        /// </summary>
        internal PdfCosArray Array
        {
            get
            {
                return m_values;
            }
            set
            {
                m_values = value;
            }
        }

        #region Lower Left Coordinates

        public double LLX
        {
            get
            {
                return m_values.GetElementAsNumber(0);
            }
            internal set
            {
                m_values[0] = new PdfCosNumber(value);
            }
        }

        public double LLY
        {
            get
            {
                return m_values.GetElementAsNumber(1);
            }
            internal set
            {
                m_values[1] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Each get builds a new PdfPoint, so changing the returned point does not change the
        /// rectangle; assign LL to update it.
        /// </summary>
        public PdfPoint LL
        {
            get
            {
                return new PdfPoint(m_values.GetElementAsNumber(0), m_values.GetElementAsNumber(1));
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("LL");
                }
                m_values[0] = new PdfCosNumber(value.X);
                m_values[1] = new PdfCosNumber(value.Y);
            }
        }

        #endregion

        #region Upper Right Coordinates

        public double URX
        {
            get
            {
                return m_values.GetElementAsNumber(2);
            }
            internal set
            {
                m_values[2] = new PdfCosNumber(value);
            }
        }

        public double URY
        {
            get
            {
                return m_values.GetElementAsNumber(3);
            }
            internal set
            {
                m_values[3] = new PdfCosNumber(value);
            }
        }

        public PdfPoint UR
        {
            get
            {
                return new PdfPoint(m_values.GetElementAsNumber(2), m_values.GetElementAsNumber(3));
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("UR");
                }
                m_values[2] = new PdfCosNumber(value.X);
                m_values[3] = new PdfCosNumber(value.Y);
            }
        }

        #endregion

        /// <summary>
        /// Computed from the stored corners. The internal setter keeps LLX and moves URX, so LLX =
        /// 2 with Width = 8 gives URX = 10.
        /// </summary>
        public double Width
        {
            get
            {
                return URX - LLX;
            }
            internal set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("Width cannot be less than zero.");
                }

                URX = LLX + value;
            }
        }

        /// <summary>
        /// Same rule on the y axis: the setter keeps LLY and moves URY.
        /// </summary>
        public double Height
        {
            get
            {
                return URY - LLY;
            }
            internal set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("Height cannot be less than zero.");
                }
                URY = LLY + value;
            }
        }

        public override string ToString()
        {
            // Uses the invariant culture with up to six decimals and includes the derived width
            // and height.
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "[LLX:{0:0.######} LLY:{1:0.######} URX:{2:0.######} URY:{3:0.######} W:{4:0.######} H:{5:0.######} ]",
                this.LLX, this.LLY, this.URX, this.URY, this.Width, this.Height);
        }

        /// <summary>
        /// returns True if point is inside the rectangle or on its boundaries
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public bool IsPointInRectangle(PdfPoint point)
        {
            if (point == null)
            {
                throw new ArgumentNullException("point");
            }
            return IsPointInRectangle(point.X, point.Y);
        }

        /// <summary>
        /// returns True if p x,y is inside the rectangle or on its boundaries
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public bool IsPointInRectangle(double x, double y)
        {
            // Edges count as inside. The test relies on normalized corners, so a rectangle whose
            // LL was set to the right of UR contains no point.
            if (x >= LLX && x <= URX && y >= LLY && y <= URY)
            {
                return true;
            }
            return false;
        }

        internal double[] GetValues()
        {
            return m_values.ToDoubleArray();
        }

        /// <summary>
        /// Only a null array or all four coordinates at zero counts as empty. A degenerate
        /// rectangle such as [5, 5, 5, 5] has zero area but is not empty.
        /// </summary>
        internal bool IsEmpty
        {
            get
            {
                return ((m_values == null) || ((LLX == 0) && (LLY == 0) && (URX == 0) && (URY == 0)));
            }
        }

        internal PdfPoint[] ToPointArray(PdfPoint[] points)
        {
            return ContentOperatorWriter.ClipPolygon(new PdfPoint[] { new PdfPoint(LLX, LLY), new PdfPoint(URX, URY) }, points);
        }

        PdfCosArray m_values;
    }
}
