using System.IO;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    ///     Represets PDF Tm operator.
    /// </summary>
    public class PdfSetTextMatrixOperator : PdfContentStreamOperator
    {
        private double _dx;
        private double _dy;
        private double _m11;
        private double _m12;
        private double _m21;
        private double _m22;

        /// <summary>
        ///     Initialazes new instance of the PdfSetTextMatrixOperator class.
        /// </summary>
        public PdfSetTextMatrixOperator()
            : base(PdfContentStreamOperatorType.SetTextMatrix)
        {
        }

        /// <summary>
        ///     Initialazes new instance of the PdfSetTextMatrixOperator class.
        /// </summary>
        /// <param name="m11">M11 matrix component.</param>
        /// <param name="m12">M12 matrix component.</param>
        /// <param name="m21">M21 matrix component.</param>
        /// <param name="m22">M22 matrix component.</param>
        /// <param name="dx">DX matrix component.</param>
        /// <param name="dy">DY matrix component.</param>
        public PdfSetTextMatrixOperator(double m11, double m12, double m21, double m22, double dx, double dy)
            : base(PdfContentStreamOperatorType.SetTextMatrix)
        {
            // The six components are stored without validation; a zero matrix is accepted.
            _m11 = m11;
            _m12 = m12;
            _m21 = m21;
            _m22 = m22;
            _dx = dx;
            _dy = dy;
        }


        /// <summary>
        ///     Gets or sets M11 matrix component of text matrix.
        /// </summary>
        public double M11
        {
            get { return _m11; }
            set { _m11 = value; }
        }

        /// <summary>
        ///     Gets or sets M12 matrix component of text matrix.
        /// </summary>
        public double M12
        {
            get { return _m12; }
            set { _m12 = value; }
        }

        /// <summary>
        ///     Gets or sets M21 matrix component of text matrix.
        /// </summary>
        public double M21
        {
            get { return _m21; }
            set { _m21 = value; }
        }

        /// <summary>
        ///     Gets or sets M22 matrix component of text matrix.
        /// </summary>
        public double M22
        {
            get { return _m22; }
            set { _m22 = value; }
        }

        /// <summary>
        ///     Gets or sets DX matrix component of text matrix.
        /// </summary>
        public double DX
        {
            get { return _dx; }
            set { _dx = value; }
        }

        /// <summary>
        ///     Gets or sets DY matrix component of text matrix.
        /// </summary>
        public double DY
        {
            get { return _dy; }
            set { _dy = value; }
        }


        internal override void DisableConfig(Stream pdf)
        {
            // Operand order m11, m12, m21, m22, dx, dy is fixed; swapping entries changes the
            // emitted matrix, e.g. 1 0 0 1 10 20 translates by 10, 20.
            NodeEditor.DisconnectForm(pdf, new double[] { _m11, _m12, _m21, _m22, _dx, _dy });
            base.DisableConfig(pdf);
        }
    }
}
