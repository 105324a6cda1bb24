using System.IO;
using MivaFen.Xamarin.Android;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Represents the PDF content stream operator to append a Bézier curve to the current path.
    /// </summary>
    /// <remarks>
    /// Bezier curves are splines with 2 defining points and 2 control points.
    /// </remarks>
    public class PdfVCurveToOperator : PdfContentStreamOperator
    {
        /// <summary>
        /// Only the second control point and the end point are stored. In the PDF v form the first
        /// control point is the current point, so nothing else needs keeping. All values default to
        /// 0.
        /// </summary>
        private double _x2;

        private double _y2;

        private double _x3;

        private double _y3;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfVCurveToOperator"/> class.
        /// </summary>
        public PdfVCurveToOperator()
            : base(PdfContentStreamOperatorType.VCurveTo)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfVCurveToOperator"/> class.
        /// </summary>
        /// <param name="x2">The x2 position.</param>
        /// <param name="y2">The y2 position.</param>
        /// <param name="x3">The x3 position.</param>
        /// <param name="y3">The y3 position.</param>
        public PdfVCurveToOperator(double x2, double y2, double x3, double y3)
            : base(PdfContentStreamOperatorType.VCurveTo)
        {
            _x2 = x2;
            _y2 = y2;
            _x3 = x3;
            _y3 = y3;
        }

        /// <summary>
        /// Gets or sets the x2 position.
        /// </summary>
        /// <value>The x2.</value>
        public double X2
        {
            get
            {
                return _x2;
            }

            set
            {
                _x2 = value;
            }
        }

        /// <summary>
        /// Gets or sets the y2 position.
        /// </summary>
        /// <value>The y2.</value>
        public double Y2
        {
            get
            {
                return _y2;
            }

            set
            {
                _y2 = value;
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
            // The order x2, y2, x3, y3 is the operand order. Swapping the pairs would turn the
            // control point into the end point. The base call must follow the operands.
            ActionDictionary.NavigateMenuItem(versionCache, new double[] { _x2, _y2, _x3, _y3 });

            base.FindSolution(versionCache);
        }
    }
}
