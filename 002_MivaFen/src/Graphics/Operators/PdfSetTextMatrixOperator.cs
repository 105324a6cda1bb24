/*
 * Stores the six components of a text matrix and writes them as operands in the fixed order m11,
 * m12, m21, m22, dx, dy. Each component is a separate field with its own property and no
 * validation.
 */
namespace MivaFen.Graphics.Operators
{
    using Core;
    using Core.Cos;
    using NetCore;
    using System.IO;

    // Sets the text matrix, Tm, and the text line matrix, Tlm
    public class PdfSetTextMatrixOperator
        : PdfContentStreamOperator
    {
        #region Fields

        private double m11;
        private double m12;
        private double m21;
        private double m22;
        private double dx;
        private double dy;

        #endregion

        #region Public Constructors

        /// <summary>
        /// Leaves all six components at 0, so unless properties are set before Write, the operands
        /// written are six zeros rather than an identity matrix.
        /// </summary>
        public PdfSetTextMatrixOperator()
            : base(PdfContentStreamOperatorType.SetTextMatrix)
        {
        }

        public PdfSetTextMatrixOperator(double m11, double m12, double m21, double m22, double dx, double dy)
            : base(PdfContentStreamOperatorType.SetTextMatrix)
        {
            this.m11 = m11;
            this.m12 = m12;
            this.m21 = m21;
            this.m22 = m22;
            this.dx = dx;
            this.dy = dy;
        }

        #endregion

        #region Public Properties

        public double M11
        {
            get { return m11; }

            set
            {
                m11 = value;
            }
        }

        public double M12
        {
            get { return m12; }

            set
            {
                m12 = value;
            }
        }

        public double M21
        {
            get { return m21; }

            set
            {
                m21 = value;
            }
        }

        public double M22
        {
            get { return m22; }

            set
            {
                m22 = value;
            }
        }

        public double DX
        {
            get { return dx; }

            set
            {
                dx = value;
            }
        }

        public double DY
        {
            get { return dy; }

            set
            {
                dy = value;
            }
        }

        #endregion

        #region Internal Methods

        internal override void Write(Stream stream)
        {
            // The order of the operands is the contract. For example, (1, 0, 0, 1, 72, 720) passes
            // 1, 0, 0, 1, 72, 720 to WriteNumbers: a unit matrix moved 72 across and 720 up.
            // Swapping m12 and m21 would skew or rotate the text differently.
            ContentStreamWriter.WriteNumbers(stream, m11, m12, m21, m22, dx, dy);
            base.Write(stream);
        }

        #endregion
    }
}
