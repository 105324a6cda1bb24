using MivaFen.Xamarin.Android;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Represents the PDF content stream operator to set the text rise.
    /// </summary>
    public class PdfSetTextRiseOperator : PdfContentStreamOperator
    {
        /// <summary>
        /// Text rise defaults to 0 with the parameterless constructor. Any value is stored as
        /// given, with no range check, so negative rises are written unchanged.
        /// </summary>
        private double _textRise;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfSetTextRiseOperator"/> class.
        /// </summary>
        public PdfSetTextRiseOperator()
            : base(PdfContentStreamOperatorType.SetTextRise)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfSetTextRiseOperator"/> class.
        /// </summary>
        /// <param name="textRise">Text rise.</param>
        public PdfSetTextRiseOperator(double textRise)
            : base(PdfContentStreamOperatorType.SetTextRise)
        {
            _textRise = textRise;
        }

        /// <summary>
        /// Gets or sets the text rise.
        /// </summary>
        /// <value>The text rise.</value>
        public double TextRise
        {
            get
            {
                return _textRise;
            }

            set
            {
                _textRise = value;
            }
        }

        internal override void FindSolution(System.IO.Stream versionCache)
        {
            // The rise is handed over before the base call, because PDF content syntax puts
            // operands ahead of the operator they belong to.
            ActionDictionary.NavigateMenuItem(versionCache, new double[] { _textRise });

            base.FindSolution(versionCache);
        }
    }
}
