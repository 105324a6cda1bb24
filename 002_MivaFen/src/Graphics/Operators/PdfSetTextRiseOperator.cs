/*
 * Holds one text rise value and writes it as a number before calling the base Write.
 */
namespace MivaFen.Graphics.Operators
{
    using Core;
    using Core.Cos;
    using NetCore;
    using System.IO;

    // Sets the text rise, Trise, to specify that the baseline shift up or down.
    public class PdfSetTextRiseOperator
        : PdfContentStreamOperator
    {
        #region Fields

        /// <summary>
        /// Any double is stored as given, positive or negative, with no range check. The
        /// parameterless constructor leaves the value at 0.
        /// </summary>
        private double textRise;

        #endregion

        #region Public Constructors

        public PdfSetTextRiseOperator()
            : base(PdfContentStreamOperatorType.SetTextRise)
        {
        }

        public PdfSetTextRiseOperator(double textRise)
            : base(PdfContentStreamOperatorType.SetTextRise)
        {
            this.textRise = textRise;
        }

        #endregion

        #region Public Properties

        public double TextRendering
        {
            get { return textRise; }

            set
            {
                textRise = value;
            }
        }

        #endregion

        #region Internal Methods

        internal override void Write(Stream stream)
        {
            // The single operand is written before base.Write, because content stream operands
            // precede their operator.
            ContentStreamWriter.WriteNumbers(stream, textRise);
            base.Write(stream);
        }

        #endregion
    }
}
