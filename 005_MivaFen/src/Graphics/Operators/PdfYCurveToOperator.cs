using System.IO;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    ///     Represets PDF y operator.
    /// </summary>
    public class PdfYCurveToOperator : PdfContentStreamOperator
    {
        private double _x1;
        private double _x3;
        private double _y1;
        private double _y3;

        /// <summary>
        ///     Initialazes new instance of the PdfYCurveToOperator class.
        /// </summary>
        public PdfYCurveToOperator()
            : base(PdfContentStreamOperatorType.YCurveTo)
        {
        }

        /// <summary>
        ///     Initialazes new instance of the PdfYCurveToOperator class.
        /// </summary>
        /// <param name="x1">x-coordinate of the first control point of Bezier curve.</param>
        /// <param name="y1">y-coordinate of the first control point of Bezier curve.</param>
        /// <param name="x3">x-coordinate of the end point of Bezier curve.</param>
        /// <param name="y3">y-coordinate of the end point of Bezier curve.</param>
        public PdfYCurveToOperator(double x1, double y1, double x3, double y3)
            : base(PdfContentStreamOperatorType.YCurveTo)
        {
            // Coordinates are stored unchecked; the end point doubles as the second control point,
            // so no separate field exists for it.
            _x1 = x1;
            _y1 = y1;
            _x3 = x3;
            _y3 = y3;
        }

        /// <summary>
        ///     Gets or sets the x-coordinate of the first control point of Bezier curve.
        /// </summary>
        public double X1
        {
            get { return _x1; }
            set { _x1 = value; }
        }

        /// <summary>
        ///     Gets or sets the y-coordinate of the first control point of Bezier curve.
        /// </summary>
        public double Y1
        {
            get { return _y1; }
            set { _y1 = value; }
        }

        /// <summary>
        ///     Gets or sets the x-coordinate of the end point of Bezier curve.
        /// </summary>
        public double X3
        {
            get { return _x3; }
            set { _x3 = value; }
        }

        /// <summary>
        ///     Gets or sets the y-coordinate of the end point of Bezier curve.
        /// </summary>
        public double Y3
        {
            get { return _y3; }
            set { _y3 = value; }
        }

        internal override void DisableConfig(Stream pdf)
        {
            // Order x1, y1, x3, y3 is fixed; e.g. 5 5 50 0 puts the control point at (5,5) and the
            // end at (50,0).
            NodeEditor.DisconnectForm(pdf, new double[] { _x1, _y1, _x3, _y3 });
            base.DisableConfig(pdf);
        }
    }
}
