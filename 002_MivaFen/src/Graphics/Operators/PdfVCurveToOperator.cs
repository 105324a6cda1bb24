/*
 * Stores the four operands of a curve segment whose first control point is implied, and writes
 * them in the order x2, y2, x3, y3 before calling the base Write. There is no validation, and each
 * coordinate is exposed through its own property.
 */
namespace MivaFen.Graphics.Operators
{
    using NetCore;
    using System.IO;

    // Appends a Bezier curve to the current path from the current point to the endpoint (x3, y3), 
    // using the current point and (x2, y2) as the Bezier control points.
    public class PdfVCurveToOperator
        : PdfContentStreamOperator
    {
        #region Fields

        private double x2;
        private double y2;
        private double x3;
        private double y3;

        #endregion

        #region Public Constructors

        /// <summary>
        /// All four coordinates start at 0 with this constructor, so unless properties are set
        /// first, the curve is written with both points at the origin.
        /// </summary>
        public PdfVCurveToOperator()
            : base(PdfContentStreamOperatorType.VCurveTo)
        {
        }

        public PdfVCurveToOperator(double x2, double y2, double x3, double y3)
            : base(PdfContentStreamOperatorType.VCurveTo)
        {
            this.x2 = x2;
            this.y2 = y2;
            this.x3 = x3;
            this.y3 = y3;
        }

        #endregion

        #region Public Properties

        public double X2
        {
            get { return x2; }

            set
            {
                x2 = value;
            }
        }

        public double Y2
        {
            get { return y2; }

            set
            {
                y2 = value;
            }
        }

        public double X3
        {
            get { return x3; }

            set
            {
                x3 = value;
            }
        }

        public double Y3
        {
            get { return y3; }

            set
            {
                y3 = value;
            }
        }

        #endregion

        #region Internal Methods

        internal override void Write(Stream stream)
        {
            // The operands are positional. For example, (10, 20, 30, 40) passes 10, 20, 30, 40 to
            // WriteNumbers, control point before endpoint, and swapping the pairs changes the
            // curve's shape.
            ContentStreamWriter.WriteNumbers(stream, x2, y2, x3, y3);
            base.Write(stream);
        }

        #endregion
    }
}
