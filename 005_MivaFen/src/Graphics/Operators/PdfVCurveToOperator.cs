using System.IO;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    ///     Represets PDF v operator.
    /// </summary>
    public class PdfVCurveToOperator : PdfContentStreamOperator
    {
        private double _x2;
        private double _x3;
        private double _y2;
        private double _y3;

        /// <summary>
        ///     Initialazes new instance of the PdfVCurveToOperator class.
        /// </summary>
        public PdfVCurveToOperator()
            : base(PdfContentStreamOperatorType.VCurveTo)
        {
        }

        /// <summary>
        ///     Initialazes new instance of the PdfVCurveToOperator class.
        /// </summary>
        /// <param name="x2">x-coordinate of the first control point of Bezier curve.</param>
        /// <param name="y2">y-coordinate of the first control point of Bezier curve.</param>
        /// <param name="x3">x-coordinate of the end point of Bezier curve.</param>
        /// <param name="y3">y-coordinate of the end point of Bezier curve.</param>
        public PdfVCurveToOperator(double x2, double y2, double x3, double y3)
            : base(PdfContentStreamOperatorType.VCurveTo)
        {
            // Coordinates are stored unchecked; the curve's start point is the current point, not
            // a field here.
            _x2 = x2;
            _y2 = y2;
            _x3 = x3;
            _y3 = y3;
        }

        /// <summary>
        ///     Gets or sets the x-coordinate of the first control point of Bezier curve.
        /// </summary>
        public double X2
        {
            get { return _x2; }
            set { _x2 = value; }
        }

        /// <summary>
        ///     Gets or sets the y-coordinate of the first control point of Bezier curve.
        /// </summary>
        public double Y2
        {
            get { return _y2; }
            set { _y2 = value; }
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
            // Order x2, y2, x3, y3 is fixed; e.g. 10 20 30 40 makes (10,20) the control point and
            // (30,40) the end.
            NodeEditor.DisconnectForm(pdf, new double[] { _x2, _y2, _x3, _y3 });
            base.DisableConfig(pdf);
        }
    }
}
