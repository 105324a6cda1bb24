using System.IO;
using MivaFen.NetCore;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Writes the character spacing operand ahead of the operator keyword that the base class
    /// emits.
    /// </summary>
    public class PdfSetCharacterSpacingOperator : PdfContentStreamOperator
    {
        double characterSpacing;

        public PdfSetCharacterSpacingOperator() : base(PdfContentStreamOperatorType.SetCharacterSpacing)
        {
        }

        public PdfSetCharacterSpacingOperator(double characterSpacing) : base(PdfContentStreamOperatorType.SetCharacterSpacing)
        {
            this.characterSpacing = characterSpacing;
        }

        public double CharacterSpacing
        {
            get { return this.characterSpacing; }
            set { characterSpacing = value; }
        }

        /// <summary>
        /// Operands are written before base.Write because the content stream puts operands
        /// first and the operator keyword after them.
        /// </summary>
        internal override void Write(Stream stream)
        {
            ContentStreamWriter.WriteNumbers(stream, new double[] { this.characterSpacing });

            base.Write(stream);
        }
    }
}
