using System.IO;

using MivaFen.Win;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Defines PDF SetCharacterSpacing (Tc) operator.
    /// </summary>
    public class PdfSetCharacterSpacingOperator : PdfContentStreamOperator
    {
        /// <summary>
        /// The extra space added after each glyph, in unscaled text space units. The default is 0,
        /// meaning no extra spacing.
        /// </summary>
        private double characterSpacing;

        /// <summary>
        /// Initializes new PdfSetCharacterSpacingOperator.
        /// </summary>
        public PdfSetCharacterSpacingOperator()
            :
            base(PdfContentStreamOperatorType.SetCharacterSpacing)
        {
        }

        /// <summary>
        /// Initializes new PdfSetCharacterSpacingOperator.
        /// </summary>
        /// <param name="characterSpacing">The character spacing value.</param>
        public PdfSetCharacterSpacingOperator(double characterSpacing)
            :
            base(PdfContentStreamOperatorType.SetCharacterSpacing)
        {
            this.characterSpacing = characterSpacing;
        }

        /// <summary>
        /// Gets or sets the operator character spacing value.
        /// </summary>
        public double CharacterSpacing
        {
            get
            {
                return this.characterSpacing;
            }
            set
            {
                this.characterSpacing = value;
            }
        }

        internal override void CloneAction(Stream stream)
        {
            // Writes the single spacing value and then the operator code. Negative values are
            // written as they are.
            DirectoryInvoker.RegisterClient(stream, new double[] { this.characterSpacing });
            base.CloneAction(stream);
        }
    }
}
