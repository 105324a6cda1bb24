using MivaFen.Xamarin.Android;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    ///     Represents move text position and set leading operator.
    /// </summary>
    public class PdfMoveTextPositionSetLeadingOperator : PdfContentStreamOperator
    {
        /// <summary>
        ///     Initializes new instance of the PdfMoveTextPositionSetLeadingOperator class.
        /// </summary>
        public PdfMoveTextPositionSetLeadingOperator()
            : base(PdfContentStreamOperatorType.MoveTextPositionSetLeading)
        {
        }

        /// <summary>
        ///     Initializes new instance of the PdfMoveTextPositionSetLeadingOperator class.
        /// </summary>
        /// <param name="tx"> The horizontal component of the translation.</param>
        /// <param name="ty"> The vertical component of the translation.</param>
        public PdfMoveTextPositionSetLeadingOperator(double tx, double ty)
            : base(PdfContentStreamOperatorType.MoveTextPositionSetLeading)
        {
            // Takes the same operands as Td. Only the operator type is different.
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
        /// Writes tx and then ty, followed by "TD". By the PDF rule, TD also sets the text leading
        /// to -ty, so changing TY changes the leading used by later T*, ' and " operators.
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
