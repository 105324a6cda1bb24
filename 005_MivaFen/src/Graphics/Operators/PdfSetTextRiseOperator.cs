using System.IO;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    ///     Represets PDF Ts operator.
    /// </summary>
    public class PdfSetTextRiseOperator : PdfContentStreamOperator
    {
        private double _textRise;

        /// <summary>
        ///     Initialazes new instance of the PdfSetTextRiseOperator class.
        /// </summary>
        public PdfSetTextRiseOperator()
            : base(PdfContentStreamOperatorType.SetTextRise)
        {
        }

        /// <summary>
        ///     Initialazes new instance of the PdfSetTextRiseOperator class.
        /// </summary>
        /// <param name="textRise">Text rise.</param>
        public PdfSetTextRiseOperator(double textRise)
            : base(PdfContentStreamOperatorType.SetTextRise)
        {
            // The rise is stored as given, with no range check.
            _textRise = textRise;
        }

        /// <summary>
        ///     Gets or sets the text rise.
        /// </summary>
        public double TextRise
        {
            get { return _textRise; }
            set { _textRise = value; }
        }

        internal override void DisableConfig(Stream pdf)
        {
            // A single number operand precedes the keyword.
            NodeEditor.DisconnectForm(pdf, new double[] { _textRise });
            base.DisableConfig(pdf);
        }
    }
}
