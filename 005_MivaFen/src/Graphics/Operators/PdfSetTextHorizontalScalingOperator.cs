using System.IO;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    ///     Represets PDF Tz operator.
    /// </summary>
    public class PdfSetTextHorizontalScalingOperator : PdfContentStreamOperator
    {
        private double _horizontalScaling;

        /// <summary>
        ///     Initializes new instance of the PdfSetTextHorizontalScalingOperator class.
        /// </summary>
        public PdfSetTextHorizontalScalingOperator()
            : base(PdfContentStreamOperatorType.SetTextHorizontalScaling)
        {
        }

        /// <summary>
        ///     Initializes new instance of the PdfSetTextHorizontalScalingOperator class.
        /// </summary>
        /// <param name="horizontalScaling">Value by which glyphs are stretched or squeezed in the horizontal direction.</param>
        public PdfSetTextHorizontalScalingOperator(double horizontalScaling)
            : base(PdfContentStreamOperatorType.SetTextHorizontalScaling)
        {
            // The value is stored as given, with no range check.
            _horizontalScaling = horizontalScaling;
        }

        /// <summary>
        ///     Gets or sets value by which glyphs are stretched or squeezed in the horizontal direction.
        /// </summary>
        public double HorizontalScaling
        {
            get { return _horizontalScaling; }
            set { _horizontalScaling = value; }
        }

        internal override void DisableConfig(Stream pdf)
        {
            // A single number operand precedes the keyword written by the base call.
            NodeEditor.DisconnectForm(pdf, new double[] { _horizontalScaling });
            base.DisableConfig(pdf);
        }
    }
}
