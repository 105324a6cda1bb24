using MivaFen.Xamarin.Android;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Represents the PDF content stream operator to append a Bézier curve to the current path.
    /// </summary>
    /// <remarks>
    /// Bezier curves are splines with 2 defining points and 2 control points.
    /// </remarks>
    public class PdfYCurveToOperator : PdfContentStreamOperator
    {
        /// <summary>
        /// Stores the first control point and the end point. In the PDF y form the second control
        /// point coincides with the end point x3, y3, so it is not stored. All values default to 0.
        /// </summary>
        private double _x1;

        private double _y1;

        private double _x3;

        private double _y3;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfYCurveToOperator"/> class.
        /// </summary>
        public PdfYCurveToOperator()
            : base(PdfContentStreamOperatorType.YCurveTo)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfYCurveToOperator"/> class.
        /// </summary>
        /// <param name="x1">The x1 position.</param>
        /// <param name="y1">The y1 position.</param>
        /// <param name="x3">The x3 position.</param>
        /// <param name="y3">The y3 position.</param>
        public PdfYCurveToOperator(double x1, double y1, double x3, double y3)
            : base(PdfContentStreamOperatorType.YCurveTo)
        {
            _x1 = x1;
            _y1 = y1;
            _x3 = x3;
            _y3 = y3;
        }

        /// <summary>
        /// Gets or sets the x1 position.
        /// </summary>
        /// <value>The x1.</value>
        public double X1
        {
            get
            {
                return _x1;
            }

            set
            {
                _x1 = value;
            }
        }

        /// <summary>
        /// Gets or sets the y1 position.
        /// </summary>
        /// <value>The y1.</value>
        public double Y1
        {
            get
            {
                return _y1;
            }

            set
            {
                _y1 = value;
            }
        }

        /// <summary>
        /// Gets or sets the x3 position.
        /// </summary>
        /// <value>The x3.</value>
        public double X3
        {
            get
            {
                return _x3;
            }

            set
            {
                _x3 = value;
            }
        }

        /// <summary>
        /// Gets or sets the y3 position.
        /// </summary>
        /// <value>The y3.</value>
        public double Y3
        {
            get
            {
                return _y3;
            }

            set
            {
                _y3 = value;
            }
        }

        internal override void FindSolution(System.IO.Stream versionCache)
        {
            // The order x1, y1, x3, y3 is the operand order. Swapping the pairs would exchange the
            // control point and the end point, and the base call must follow.
            ActionDictionary.NavigateMenuItem(versionCache, new double[] { _x1, _y1, _x3, _y3 });

            base.FindSolution(versionCache);
        }
    }
}
