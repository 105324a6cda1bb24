using MivaFen.Xamarin.Android;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Represents the PDF content stream operator to set the word spacing.
    /// </summary>
    public class PdfSetWordSpacingOperator : PdfContentStreamOperator
    {
        /// <summary>
        /// Word spacing defaults to 0 and accepts any value, including negative values that pull
        /// words closer together.
        /// </summary>
        private double _wordSpacing;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfSetWordSpacingOperator"/> class.
        /// </summary>
        public PdfSetWordSpacingOperator()
            : base(PdfContentStreamOperatorType.SetWordSpacing)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfSetWordSpacingOperator"/> class.
        /// </summary>
        /// <param name="wordSpacing">Word spacing.</param>
        public PdfSetWordSpacingOperator(double wordSpacing)
            : base(PdfContentStreamOperatorType.SetWordSpacing)
        {
            _wordSpacing = wordSpacing;
        }

        /// <summary>
        /// Gets or sets the word spacing.
        /// </summary>
        /// <value>The word spacing.</value>
        public double WordSpacing
        {
            get
            {
                return _wordSpacing;
            }

            set
            {
                _wordSpacing = value;
            }
        }

        internal override void FindSolution(System.IO.Stream versionCache)
        {
            // The spacing value is passed on before the base call, since operands precede their
            // operator in the content stream.
            ActionDictionary.NavigateMenuItem(versionCache, new double[] { _wordSpacing });

            base.FindSolution(versionCache);
        }
    }
}
