using System.IO;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    ///     Represets PDF Tw operator.
    /// </summary>
    public class PdfSetWordSpacingOperator : PdfContentStreamOperator
    {
        private double _wordSpacing;

        /// <summary>
        ///     Initialazes new instance of the PdfSetWordSpacingOperator class.
        /// </summary>
        public PdfSetWordSpacingOperator()
            : base(PdfContentStreamOperatorType.SetWordSpacing)
        {
        }

        /// <summary>
        ///     Initialazes new instance of the PdfSetWordSpacingOperator class.
        /// </summary>
        /// <param name="wordSpacing">Word spacing;</param>
        public PdfSetWordSpacingOperator(double wordSpacing)
            : base(PdfContentStreamOperatorType.SetWordSpacing)
        {
            // The spacing is stored as given, with no range check.
            _wordSpacing = wordSpacing;
        }

        /// <summary>
        ///     Gets or sets the word spacing.
        /// </summary>
        public double WordSpacing
        {
            get { return _wordSpacing; }
            set { _wordSpacing = value; }
        }

        internal override void DisableConfig(Stream pdf)
        {
            // One number operand is written before the keyword.
            NodeEditor.DisconnectForm(pdf, new double[] { _wordSpacing });
            base.DisableConfig(pdf);
        }
    }
}
