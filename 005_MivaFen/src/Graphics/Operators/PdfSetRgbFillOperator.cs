using System.IO;
using MivaFen.Core;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    ///     Represets PDF SetRGBFill(rg) operator.
    /// </summary>
    public class PdfSetRgbFillOperator : PdfContentStreamOperator
    {
        private double _b;
        private double _g;
        private double _r;

        /// <summary>
        ///     Initialazes new instance of the PdfSetRgbFillOperator class.
        /// </summary>
        public PdfSetRgbFillOperator()
            : base(PdfContentStreamOperatorType.SetRgbFill)
        {
        }

        /// <summary>
        ///     Initialazes new instance of the PdfSetRgbFillOperator class.
        /// </summary>
        /// <param name="r">Value for red component.</param>
        /// <param name="g">Value for green component.</param>
        /// <param name="b">Value for blue component.</param>
        public PdfSetRgbFillOperator(double r, double g, double b)
            : base(PdfContentStreamOperatorType.SetRgbFill)
        {
            // The constructor assigns through the properties rather than the fields, so components
            // passed here are clamped the same way as later assignments.
            R = r;
            G = g;
            B = b;
        }

        /// <summary>
        ///     Gets or sets value for red color component.
        /// </summary>
        public double R
        {
            get { return _r; }
            // Out-of-range values are clamped into 0..1 rather than rejected; for example 1.4 is
            // stored as 1 and -0.2 as 0.
            set { _r = value < 0 ? 0 : value > 1 ? 1 : value; }
        }

        /// <summary>
        ///     Gets or sets value for green color component.
        /// </summary>
        public double G
        {
            get { return _g; }
            set { _g = value < 0 ? 0 : value > 1 ? 1 : value; }
        }

        /// <summary>
        ///     Gets or sets value for blue color component.
        /// </summary>
        public double B
        {
            get { return _b; }
            set { _b = value < 0 ? 0 : value > 1 ? 1 : value; }
        }

        internal override void DisableConfig(Stream pdf)
        {
            // Operands go out in the order red, green, blue before the operator keyword, which the
            // base call writes afterwards.
            NodeEditor.DisconnectForm(pdf, new double[] { _r, _g, _b });
            base.DisableConfig(pdf);
        }
    }
}
