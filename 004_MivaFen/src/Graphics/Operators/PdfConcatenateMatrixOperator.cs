using MivaFen.Xamarin.Android;
using System.IO;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Represents operator for matrix concatenating to current transformation matrix.
    /// </summary>
    public class PdfConcatenateMatrixOperator : PdfContentStreamOperator
    {
        #region Fields

        /// <summary>
        /// All six stay zero when the parameterless constructor is used, and that matrix maps every
        /// point to the origin.
        /// </summary>
        private double m_m11;
        private double m_m12;
        private double m_m21;
        private double m_m22;
        private double m_dx;
        private double m_dy;

        #endregion

        #region Constructors
        /// <summary>
        /// Creates new instance of PdfConcatenateMatrixOperator object.
        /// </summary>
        public PdfConcatenateMatrixOperator()
            : base(PdfContentStreamOperatorType.ConcatenateMatrix)
        {
        }

        /// <summary>
        /// Creates new instance of PdfConcatenateMatrixOperator object with specified values of transformation matrix.
        /// </summary>
        /// <param name="m11">The m11 element of transformation martix.</param>
        /// <param name="m12">The m12 element of transformation martix.</param>
        /// <param name="m21">The m21 element of transformation martix.</param>
        /// <param name="m22">The m22 element of transformation martix.</param>
        /// <param name="dx">Specifies the horizontal displacement.</param>
        /// <param name="dy">Specifies the vertical displacement.</param>
        public PdfConcatenateMatrixOperator(double m11, double m12, double m21, double m22, double dx, double dy)
            : base(PdfContentStreamOperatorType.ConcatenateMatrix)
        {
            m_m11 = m11;
            m_m12 = m12;
            m_m21 = m21;
            m_m22 = m22;
            m_dx = dx;
            m_dy = dy;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets The m11 element of transformation martix.
        /// </summary>
        public double M11
        {
            get { return m_m11; }
            set { m_m11 = value; }
        }

        /// <summary>
        /// Gets or sets The m12 element of transformation martix.
        /// </summary>
        public double M12
        {
            get { return m_m12; }
            set { m_m12 = value; }
        }

        /// <summary>
        /// Gets or sets The m21 element of transformation martix.
        /// </summary>
        public double M21
        {
            get { return m_m21; }
            set { m_m21 = value; }
        }

        /// <summary>
        /// Gets or sets The m22 element of transformation martix.
        /// </summary>
        public double M22
        {
            get { return m_m22; }
            set { m_m22 = value; }
        }

        /// <summary>
        /// Gets or sets Horizontal displacement of transformation martix.
        /// </summary>
        public double DX
        {
            get { return m_dx; }
            set { m_dx = value; }
        }

        /// <summary>
        /// Gets or sets Vertical displacement of transformation martix.
        /// </summary>
        public double DY
        {
            get { return m_dy; }
            set { m_dy = value; }
        }

        #endregion

        /// <summary>
        /// The values are written as m11, m12, m21, m22, dx, dy, the a b c d e f operands of the
        /// PDF cm operator. They map a point (x, y) to (m11*x + m21*y + dx, m12*x + m22*y + dy).
        /// For example, (2, 0, 0, 2, 10, 5) maps (1, 1) to (12, 7).
        /// </summary>
        internal override void FindSolution(Stream stream)
        {
            ActionDictionary.NavigateMenuItem(stream, new double[] { m_m11, m_m12, m_m21, m_m22, m_dx, m_dy });
            base.FindSolution(stream);
        }
    }
}
