/*
 * Holds one word spacing value and writes it as a number before calling the base Write.
 */
namespace MivaFen.Graphics.Operators
{
    using Core;
    using Core.Cos;
    using NetCore;
    using System.IO;

    // Sets the word spacing, Tw (text state operator)
    public class PdfSetWordSpacingOperator
        : PdfContentStreamOperator
    {
        #region Fields

        private double wordSpacing;

        #endregion

        #region Public Constructors

        public PdfSetWordSpacingOperator()
            : base(PdfContentStreamOperatorType.SetWordSpacing)
        {
        }

        public PdfSetWordSpacingOperator(double wordSpacing)
            : base(PdfContentStreamOperatorType.SetWordSpacing)
        {
            this.wordSpacing = wordSpacing;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Any double is kept unchanged, including negatives. The parameterless constructor leaves
        /// the value at 0.
        /// </summary>
        public double WordSpacing
        {
            get { return wordSpacing; }

            set
            {
                wordSpacing = value;
            }
        }

        #endregion

        #region Internal Methods

        internal override void Write(Stream stream)
        {
            // The operand is written before base.Write, matching the postfix order of content
            // stream operators.
            ContentStreamWriter.WriteNumbers(stream, wordSpacing);
            base.Write(stream);
        }

        #endregion
    }
}
