namespace MivaFen.Graphics.Operators
{
    using Core;
    using Core.Cos;
    using NetCore;
    using System.IO;

    // Move to the next line and show a text string, using aw as the
    // word spacing and ac as the character spacing (setting the corresponding 
    // parameters in the text state). aw and ac are numbers expressed in unscaled text space units
    public class PdfShowText4Operator
        : PdfContentStreamOperator
    {
        #region Fields

        private PdfCosString text;
        private double wordSpacing;
        private double characterSpacing;

        #endregion

        #region Public Constructors

        public PdfShowText4Operator()
            : base(PdfContentStreamOperatorType.ShowText4)
        {
        }

        public PdfShowText4Operator(PdfCosString text, double wordSpacing, double characterSpacing)
            : base(PdfContentStreamOperatorType.ShowText4)
        {
            this.text = text;
            this.wordSpacing = wordSpacing;
            this.characterSpacing = characterSpacing;
        }

        #endregion

        #region Public Properties

        public PdfCosString Text
        {
            get { return text; }

            set
            {
                text = value;
            }
        }

        public double WordSpacing
        {
            get { return wordSpacing; }

            set
            {
                wordSpacing = value;
            }
        }

        public double CharacterSpacing
        {
            get { return characterSpacing; }

            set
            {
                characterSpacing = value;
            }
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Writes word spacing, character spacing and then the string, in that order, ahead of the
        /// keyword. A null text writes nothing, so the spacing values are dropped as well.
        /// </summary>
        internal override void Write(Stream stream)
        {
            if (text != null)
            {
                ContentStreamWriter.WriteNumbers(stream, wordSpacing, characterSpacing);
                // Binary data takes precedence over the text value.
                byte[] data = text.BinaryValue != null ? text.BinaryValue : PdfStreamLiteralValue.EncodeString(text.Value);
                text.WriteLiteralString(stream, data);

                base.Write(stream);
            }
        }

        #endregion
    }
}
