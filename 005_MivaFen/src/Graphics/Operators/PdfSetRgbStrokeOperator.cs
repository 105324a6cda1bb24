using System.IO;
using MivaFen.Core;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    ///     Represets PDF SetRGBStroke(RG) operator.
    /// </summary>
    public class PdfSetRgbStrokeOperator : PdfContentStreamOperator
    {
        private double _b;
        private double _g;
        private double _r;

        /// <summary>
        ///     Initialazes new instance of the PdfSetRgbStrokeOperator class.
        /// </summary>
        public PdfSetRgbStrokeOperator()
            : base(PdfContentStreamOperatorType.SetRgbStroke)
        {
        }

        /// <summary>
        ///     Initialazes new instance of the PdfSetRgbStrokeOperator class.
        /// </summary>
        /// <param name="r">Value for red component.</param>
        /// <param name="g">Value for green component.</param>
        /// <param name="b">Value for blue component.</param>
        public PdfSetRgbStrokeOperator(double r, double g, double b)
            : base(PdfContentStreamOperatorType.SetRgbStroke)
        {
            // The constructor assigns through the properties, so components passed here are
            // clamped to 0..1 like later assignments.
            R = r;
            G = g;
            B = b;
        }

        /// <summary>
        ///     Gets or sets red component of the RGB color.
        /// </summary>
        public double R
        {
            get { return _r; }
            // Out-of-range values are clamped into 0..1 rather than rejected; for example 2
            // becomes 1 and -1 becomes 0.
            set { _r = value < 0 ? 0 : value > 1 ? 1 : value; }
        }

        /// <summary>
        ///     Gets or sets green component of the RGB color.
        /// </summary>
        public double G
        {
            get { return _g; }
            set { _g = value < 0 ? 0 : value > 1 ? 1 : value; }
        }

        /// <summary>
        ///     Gets or sets blue component of the RGB color.
        /// </summary>
        public double B
        {
            get { return _b; }
            set { _b = value < 0 ? 0 : value > 1 ? 1 : value; }
        }

        internal override void DisableConfig(Stream pdf)
        {
            // Operands are written as red, green, blue, and only then does the base call write the
            // operator keyword.
            NodeEditor.DisconnectForm(pdf, new double[] { _r, _g, _b });
            base.DisableConfig(pdf);
        }
    }
}
