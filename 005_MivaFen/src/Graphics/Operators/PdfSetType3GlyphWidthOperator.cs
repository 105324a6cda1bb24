using System.IO;
using MivaFen.Core;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    ///     Represets PDF d0 operator.
    /// </summary>
    public class PdfSetType3GlyphWidthOperator : PdfContentStreamOperator
    {
        private double _wx;
        private double _wy;

        /// <summary>
        ///     Initialazes new instance of the PdfSetType3GlyphWidthOperator class.
        /// </summary>
        public PdfSetType3GlyphWidthOperator()
            : base(PdfContentStreamOperatorType.SetType3GlyphWidth)
        {
        }

        /// <summary>
        ///     Initialazes new instance of the PdfSetType3GlyphWidthOperator class.
        /// </summary>
        /// <param name="wx">x-coordinate of width.</param>
        /// <param name="wy">y-coordinate of width.</param>
        public PdfSetType3GlyphWidthOperator(double wx, double wy)
            : base(PdfContentStreamOperatorType.SetType3GlyphWidth)
        {
            // Both width components are stored unchecked.
            _wx = wx;
            _wy = wy;
        }

        /// <summary>
        ///     Gets ot sets the x-coordinate of width.
        /// </summary>
        public double WX
        {
            get { return _wx; }
            set { _wx = value; }
        }

        /// <summary>
        ///     Gets or sets the y-coordinate of width.
        /// </summary>
        public double WY
        {
            get { return _wy; }
            set { _wy = value; }
        }

        internal override void DisableConfig(Stream pdf)
        {
            // Operands are written as wx then wy before the keyword.
            NodeEditor.DisconnectForm(pdf, new double[] { _wx, _wy });
            base.DisableConfig(pdf);
        }
    }
}
