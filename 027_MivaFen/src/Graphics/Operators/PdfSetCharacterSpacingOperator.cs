using System.IO;
using MivaFen.Mono;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Represents Tc content stream operator.
    /// </summary>
    public class PdfSetCharacterSpacingOperator : PdfContentStreamOperator
    {
        /// <summary>
        /// Stored as given; negative values are accepted.
        /// </summary>
        private double characterSpacing;

        /// <summary>
        /// Initializes new instance of PdfSetCharacterSpacingOperator class.
        /// </summary>
        public PdfSetCharacterSpacingOperator() : base(PdfContentStreamOperatorType.SetCharacterSpacing) 
        { }

        /// <summary>
        /// Initializes new instance of PdfSetCharacterSpacingOperator class.
        /// </summary>
        /// <param name="characterSpacing">The character spacing value.</param>
        public PdfSetCharacterSpacingOperator(double characterSpacing) : base(PdfContentStreamOperatorType.SetCharacterSpacing)
        {
            this.characterSpacing = characterSpacing;
        }

        /// <summary>
        /// Gets or sets character spacing value.
        /// </summary>
        /// <value>
        /// <see cref="double"/><br/>
        /// Character spacing.
        /// </value>
        public double CharacterSpacing
        {
            get { return characterSpacing; }
            set { characterSpacing = value; }
        }

        internal override void PublishActivator(Stream stream)
        {
            // A single operand followed by the operator keyword.
            BookmarkInvoker.Register(stream, new double[] { characterSpacing });

            base.PublishActivator(stream);
        }
    }
}
