using MivaFen.Xamarin.Android;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    ///     Represents set character spacing operator.
    /// </summary>
    public class PdfSetCharacterSpacingOperator : PdfContentStreamOperator
    {
        /// <summary>
        ///     Initializes new instance of the PdfSetCharacterSpacingOperator class.
        /// </summary>
        public PdfSetCharacterSpacingOperator()
            : base(PdfContentStreamOperatorType.SetCharacterSpacing)
        {
        }

        /// <summary>
        ///     Initializes new instance of the PdfSetCharacterSpacingOperator class.
        /// </summary>
        /// <param name="characterSpacing">Character spacing.</param>
        public PdfSetCharacterSpacingOperator(double characterSpacing)
            : base(PdfContentStreamOperatorType.SetCharacterSpacing)
        {
            // No range check is made. Negative spacing is allowed and draws glyphs closer
            // together, as PDF defines for Tc.
            spacing = characterSpacing;
        }

        /// <summary>
        ///     Gets or sets character spacing.
        /// </summary>
        public double CharacterSpacing
        {
            get { return spacing; }
            set { spacing = value; }
        }

        /// <summary>
        /// Writes the single spacing value followed by "Tc". The parameterless constructor leaves
        /// it at 0, which means no extra spacing.
        /// </summary>
        internal override void FindSolution(System.IO.Stream stream)
        {
            ActionDictionary.NavigateMenuItem(stream, new[] {spacing});
            base.FindSolution(stream);
        }

        private double spacing;
    }
}
