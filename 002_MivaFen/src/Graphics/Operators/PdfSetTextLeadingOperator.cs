/*
 * Holds one text leading value and writes it as a number before calling the base Write.
 */
namespace MivaFen.Graphics.Operators
{
    using Core;
    using Core.Cos;
    using NetCore;
    using System.IO;

    // Sets the text leading, TL (text state operator)
    public class PdfSetTextLeadingOperator
        : PdfContentStreamOperator
    {
        #region Fields

        private double textLeading;

        #endregion

        #region Public Constructors

        public PdfSetTextLeadingOperator()
            : base(PdfContentStreamOperatorType.SetTextLeading)
        {
        }

        public PdfSetTextLeadingOperator(double textLeading)
            : base(PdfContentStreamOperatorType.SetTextLeading)
        {
            this.textLeading = textLeading;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Any double is accepted unchanged, including negatives. The parameterless constructor
        /// leaves the value at 0.
        /// </summary>
        public double TextLeading
        {
            get { return textLeading; }

            set
            {
                textLeading = value;
            }
        }

        #endregion

        #region Internal Methods

        internal override void Write(Stream stream)
        {
            // Order matters: the operand is written first and base.Write second, matching the
            // postfix syntax of content streams.
            ContentStreamWriter.WriteNumbers(stream, textLeading);
            base.Write(stream);
        }

        #endregion
    }
}
