/*
 * Stores the four operands of a curve segment, one explicit control point (x1, y1) and an endpoint
 * (x3, y3), and writes them in that order before calling the base Write. No coordinate is
 * validated.
 */
namespace MivaFen.Graphics.Operators
{
    using NetCore;
    using System.IO;

    // Appends a Bezier curve to the current path from the current point to the endpoint (x3, y3), 
    // using (x1, y1) and (x3, y3) as the Bezier control points
    public class PdfYCurveToOperator
        : PdfContentStreamOperator
    {
        #region Fields

        private double x1;
        private double y1;
        private double x3;
        private double y3;

        #endregion

        #region Public Constructors

        /// <summary>
        /// All four coordinates start at 0 here, so writing without setting them gives a curve
        /// whose control point and endpoint are both the origin.
        /// </summary>
        public PdfYCurveToOperator()
            : base(PdfContentStreamOperatorType.YCurveTo)
        {
        }

        public PdfYCurveToOperator(double x1, double y1, double x3, double y3)
            : base(PdfContentStreamOperatorType.YCurveTo)
        {
            this.x1 = x1;
            this.y1 = y1;
            this.x3 = x3;
            this.y3 = y3;
        }

        #endregion

        #region Public Properties

        public double X1
        {
            get { return x1; }

            set
            {
                x1 = value;
            }
        }

        public double Y1
        {
            get { return y1; }

            set
            {
                y1 = value;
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
            // The operands must be in the order x1, y1, x3, y3. For example, (5, 5, 50, 0) passes
            // 5, 5, 50, 0 to WriteNumbers: the control point first and the endpoint last.
            ContentStreamWriter.WriteNumbers(stream, x1, y1, x3, y3);
            base.Write(stream);
        }

        #endregion
    }
}
