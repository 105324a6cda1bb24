using MivaFen.Xamarin.Android;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    ///     Represents move text position operator.
    /// </summary>
    public class PdfMoveTextPositionOperator : PdfContentStreamOperator
    {
        /// <summary>
        ///     Initializes new instance of the PdfMoveTextPositionOperator class.
        /// </summary>
        public PdfMoveTextPositionOperator()
            : base(PdfContentStreamOperatorType.MoveTextPosition)
        {
        }

        /// <summary>
        ///     Initializes new instance of the PdfMoveTextPositionOperator class.
        /// </summary>
        /// <param name="tx"> The horizontal component of the translation.</param>
        /// <param name="ty"> The vertical component of the translation.</param>
        public PdfMoveTextPositionOperator(double tx, double ty)
            : base(PdfContentStreamOperatorType.MoveTextPosition)
        {
            // The parameterless constructor leaves both components at 0, which moves the text
            // position by nothing.
            translationX = tx;
            translationY = ty;
        }

        /// <summary>
        ///     Gets or sets the horizontal component of the translation.
        /// </summary>
        public double TX
        {
            get { return translationX; }
            set { translationX = value; }
        }

        /// <summary>
        ///     Gets or sets the vertical component of the translation.
        /// </summary>
        public double TY
        {
            get { return translationY; }
            set { translationY = value; }
        }

        /// <summary>
        /// Writes tx and then ty, followed by "Td". Under the PDF text rules, this offset is
        /// relative to the start of the current line, not an absolute position.
        /// </summary>
        internal override void FindSolution(System.IO.Stream stream)
        {
            ActionDictionary.NavigateMenuItem(stream, new[] {translationX, translationY});

            base.FindSolution(stream);
        }

        private double translationX;
        private double translationY;
    }
}
