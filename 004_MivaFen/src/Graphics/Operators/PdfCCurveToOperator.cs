using MivaFen.Xamarin.Android;
using System.IO;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Represents operator for curve creating with current point as first control point.
    /// </summary>
    public class PdfCCurveToOperator : PdfContentStreamOperator
    {
        #region Fields

        /// <summary>
        /// All six stay zero when the parameterless constructor is used. No value is range checked,
        /// so NaN or infinity reaches the writer unchanged.
        /// </summary>
        private double m_x1;
        private double m_y1;
        private double m_x2;
        private double m_y2;
        private double m_x3;
        private double m_y3;

        #endregion

        #region Constructors
        /// <summary>
        /// Creates new instance of PdfCCurveToOperator object.
        /// </summary>
        public PdfCCurveToOperator()
            : base(PdfContentStreamOperatorType.CCurveTo)
        {
        }

        /// <summary>
        /// Creates new instance of PdfCCurveToOperator object with specified coordinates of three control points.
        /// </summary>
        /// <param name="x1">X coordinate of first for other two control points.</param>
        /// <param name="y1">Y coordinate of first for other two control points.</param>
        /// <param name="x2">X coordinate of second control point.</param>
        /// <param name="y2">Y coordinate of second control point.</param>
        /// <param name="x3">X coordinate of third control point.</param>
        /// <param name="y3">Y coordinate of third control point.</param>
        public PdfCCurveToOperator(double x1, double y1, double x2, double y2, double x3, double y3)
            : base(PdfContentStreamOperatorType.CCurveTo)
        {
            m_x1 = x1;
            m_y1 = y1;
            m_x2 = x2;
            m_y2 = y2;
            m_x3 = x3;
            m_y3 = y3;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets X coordinate of first for other two control points.
        /// </summary>
        public double X1
        {
            get { return m_x1; }
            set { m_x1 = value; }
        }

        /// <summary>
        /// Gets or sets Y coordinate of first for other two control points.
        /// </summary>
        public double Y1
        {
            get { return m_y1; }
            set { m_y1 = value; }
        }

        /// <summary>
        /// Gets or sets X coordinate of second control point.
        /// </summary>
        public double X2
        {
            get { return m_x2; }
            set { m_x2 = value; }
        }

        /// <summary>
        /// Gets or sets Y coordinate of second control point.
        /// </summary>
        public double Y2
        {
            get { return m_y2; }
            set { m_y2 = value; }
        }

        /// <summary>
        /// Gets or sets X coordinate of third control point.
        /// </summary>
        public double X3
        {
            get { return m_x3; }
            set { m_x3 = value; }
        }

        /// <summary>
        /// Gets or sets Y coordinate of third control point.
        /// </summary>
        public double Y3
        {
            get { return m_y3; }
            set { m_y3 = value; }
        }

        #endregion

        /// <summary>
        /// The six values are written in constructor order before the operator from the base class,
        /// so swapping any pair changes the curve. For example, new PdfCCurveToOperator(0, 0, 10,
        /// 20, 30, 0) writes 0, 0, 10, 20, 30 and 0 as the operands, in that order.
        /// </summary>
        internal override void FindSolution(Stream stream)
        {
            ActionDictionary.NavigateMenuItem(stream, new double[] { m_x1, m_y1, m_x2, m_y2, m_x3, m_y3 });
            base.FindSolution(stream);
        }
    }
}
