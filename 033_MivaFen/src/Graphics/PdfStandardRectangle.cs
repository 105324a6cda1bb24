using System;
using System.Globalization;
using MivaFen.Core.Cos;
using MivaFen.Uwp;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a standard rectangle.
    /// </summary>
    /// <remarks>
    /// A standard rectangle is the four-element coordinate array [llx lly urx ury], 
    /// where (llx, lly) and (urx, ury) are two diagonally opposite corners of the rectangle, 
    /// expressed in the default user space for the page containing it.
    /// The coordinates may appear in any order.
    /// For purposes of calculation, the elements are normalized so that the lower-left corner is (xmin, ymin) and 
    /// the upper-right corner is (xmax, ymax). This normalization is performed automatically.
    /// </remarks>
    public class PdfStandardRectangle
    {
        PdfCosArray m_cosRect;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfStandardRectangle"/> class with the default values.
        /// </summary>
        public PdfStandardRectangle()
        {
            m_cosRect = new PdfCosArray(new double[4]);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfStandardRectangle"/> class from llx lly urx ury
        /// </summary>
        /// <param name="llx">Lower left x</param>
        /// <param name="lly">Lower left y</param>
        /// <param name="urx">Upper right x</param>
        /// <param name="ury">Upper right y</param>
        public PdfStandardRectangle(double llx, double lly, double urx, double ury)
            : this(new double[4] { llx, lly, urx, ury })
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfStandardRectangle"/> class using lower left and upper right points.
        /// </summary>
        /// <param name="ll">Lower left point</param>
        /// <param name="ur">Upper right point</param>
        public PdfStandardRectangle(PdfPoint ll, PdfPoint ur)
            : this()
        {
            // The setters throw ArgumentNullException for null points; the corners are stored as
            // given, without normalization.
            LL = ll;
            UR = ur;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfStandardRectangle"/> class using other rectangle.
        /// </summary>
        /// <param name="rectangle">Source rectangle.</param>
        public PdfStandardRectangle(PdfStandardRectangle rectangle)
            : this()
        {
            if (rectangle == null)
            {
                throw new ArgumentNullException("rectangle");
            }

            // LL and UR return new points, so the copy does not share storage with the source.
            LL = rectangle.LL;
            UR = rectangle.UR;
        }

        internal PdfStandardRectangle(PdfCosArray cosArray)
        {
            // Corners are swapped in the passed array itself, so the caller's PdfCosArray is
            // normalized and then kept as this rectangle's storage.
            double[] values = cosArray.DisableDeployment();
            if(values[0] > values[2])
            {
                PdfCosObject cosObj = cosArray[0];
                cosArray[0] = cosArray[2];
                cosArray[2] = cosObj;
            }
            if (values[1] > values[3])
            {
                PdfCosObject cosObj = cosArray[1];
                cosArray[1] = cosArray[3];
                cosArray[3] = cosObj;
            }
            m_cosRect = cosArray;
        }

        internal PdfStandardRectangle (double[] v)
        {
            // The caller's array is normalized in place; e.g. {10, 5, 0, 0} becomes {0, 0, 10, 5}.
            if (v[0] > v[2])
            {
                double d = v[0];
                v[0] = v[2];
                v[2] = d;
            }
            if (v[1] > v[3])
            {
                double d = v[1];
                v[1] = v[3];
                v[3] = d;
            }
            m_cosRect = new PdfCosArray(v);

        }
        
        internal PdfCosArray CosArray
        {
            get { return m_cosRect; }
            set { m_cosRect = value; }
        }

        /// <summary>
        /// Gets or sets the lower-left x coordinate.
        /// </summary>
        public double LLX
        {
            get { return m_cosRect.GetElementAsNumber(0); }
            // Setters write coordinates raw and do not re-normalize, so LLX can end up larger than
            // URX.
            internal set { m_cosRect[0] = new PdfCosNumber(value); }
        }

        /// <summary>
        /// Gets or sets the lower-left y coordinate.
        /// </summary>
        public double LLY
        {
            get { return m_cosRect.GetElementAsNumber(1); }
            internal set { m_cosRect[1] = new PdfCosNumber(value); }
        }

        /// <summary>
        /// Gets or sets the lower-left point.
        /// </summary>
        public PdfPoint LL
        {
            get 
            {
                return new PdfPoint(m_cosRect.GetElementAsNumber(0), m_cosRect.GetElementAsNumber(1)); 
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("LL");
                }
                m_cosRect[0] = new PdfCosNumber(value.X);
                m_cosRect[1] = new PdfCosNumber(value.Y);
            }
        }

        /// <summary>
        /// Gets or sets the upper-right x coordinate.
        /// </summary>
        public double URX
        {
            get { return m_cosRect.GetElementAsNumber(2); }
            internal set { m_cosRect[2] = new PdfCosNumber(value); }
        }

        /// <summary>
        /// Gets or sets the upper-right y coordinate.
        /// </summary>
        public double URY
        {
            get { return m_cosRect.GetElementAsNumber(3); }
            internal set { m_cosRect[3] = new PdfCosNumber(value); }
        }

        /// <summary>
        /// Gets or sets the upper-right point.
        /// </summary>
        public PdfPoint UR
        {
            get 
            {
                return new PdfPoint(m_cosRect.GetElementAsNumber(2), m_cosRect.GetElementAsNumber(3));
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("UR");
                }
                m_cosRect[2] = new PdfCosNumber(value.X);
                m_cosRect[3] = new PdfCosNumber(value.Y);
            }
        }

        /// <summary>
        /// Gets the rectangle width.
        /// </summary>
        public double Width
        {
            // Negative if the corners were set out of order after construction.
            get { return URX - LLX; }
            internal set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("Width cannot be less than zero.");
                }
                // Only URX moves; the lower-left corner stays fixed.
                URX = LLX + value;
            }
        }

        /// <summary>
        /// Gets the rectangle height. 
        /// </summary>
        public double Height
        {
            get { return URY - LLY; }
            internal set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("Height cannot be less than zero.");
                }
                URY = LLY + value;
            }
        }

        /// <summary>
        /// Returns string representation of the rectangle object.
        /// </summary>
        /// <returns>The string representation of the rectangle object.</returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "[LLX:{0:0.######} LLY:{1:0.######} URX:{2:0.######} URY:{3:0.######} W:{4:0.######} H:{5:0.######} ]",
                LLX, LLY, URX, URY, Width, Height);
        }

        /// <summary>
        /// Determine is the point in the rectangle.
        /// The rectangle must be normalized before this call.
        /// </summary>
        /// <param name="point">Point to test.</param>
        /// <returns>True if in the rectangle; otherwise false.</returns>
        public bool IsPointInRectangle(PdfPoint point)
        {
            if (point == null)
            {
                throw new ArgumentNullException("point");
            }
            return IsPointInRectangle(point.X, point.Y);
        }

        /// <summary>
        /// Determine is the point in the rectangle.
        /// The rectangle must be normalized before this call.
        /// </summary>
        /// <param name="x">X coordinate of the point to test.</param>
        /// <param name="y">Y coordinate of the point to test.</param>
        /// <returns>True if in the rectangle; otherwise false.</returns>
        public bool IsPointInRectangle(double x, double y)
        {
            // Edges count as inside; the result is only meaningful when LL <= UR.
            if (x < LLX || x > URX)
                return false;
            if (y < LLY || y > URY)
                return false;
            return true;
        }

        /// <summary>
        /// Intersects two rectangles.
        /// Resulted rectangle will be normalized.
        /// </summary>
        /// <param name="r1">First rectangle.</param>
        /// <param name="r2">Second rectangle.</param>
        /// <returns>Intersected rectangle.</returns>
        public static PdfStandardRectangle Intersect(PdfStandardRectangle r1, PdfStandardRectangle r2)
        {
            double xmin = Math.Max(r1.LLX, r2.LLX);
            double ymin = Math.Max(r1.LLY, r2.LLY);
            double xmax = Math.Min(r1.URX, r2.URX);
            double ymax = Math.Min(r1.URY, r2.URY);
            // A pair that does not overlap on an axis collapses to 0..0 on that axis rather than a
            // negative extent.
            if (xmax < xmin)
            {
                xmin = xmax = 0;
            }
            if (ymax < ymin)
            {
                ymin = ymax = 0;
            }
            return new PdfStandardRectangle(xmin, ymin, xmax, ymax);
        }

        internal double[] ToArray()
        {
            return m_cosRect.DisableDeployment();
        }

        // Gets the value that indicates whether this object is an empty.
        internal bool IsEmpty
        {
            get
            {
                if (m_cosRect == null)
                    return true;

                // A rectangle of all zeros counts as empty, including a non-overlapping Intersect
                // result; a zero-area rectangle elsewhere does not.
                if (LLX == 0 && LLY == 0 && URX == 0 && URY == 0)
                    return true;

                return false;
            }
        }

        internal PdfPoint[] ApplyToPoints(PdfPoint[] r)
        {
            return SolutionCollection.HideRegistry(new PdfPoint[] { new PdfPoint(LLX, LLY), new PdfPoint(URX, URY) }, r);
        }


    } //end of class PdfStandardRectangle
}
