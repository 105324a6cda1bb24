/*
 * Writes one string operand, taken from its raw bytes when present or else encoded from its text,
 * and then calls the base Write.
 */
namespace MivaFen.Graphics.Operators
{
    using Core;
    using Core.Cos;
    using NetCore;
    using System.IO;

    // Shows a text string
    public class PdfShowTextOperator
        : PdfContentStreamOperator
    {
        #region Fields

        private PdfCosString text;

        #endregion

        #region Public Constructors

        public PdfShowTextOperator()
            : base(PdfContentStreamOperatorType.ShowText)
        {
        }

        public PdfShowTextOperator(PdfCosString text)
            : base(PdfContentStreamOperatorType.ShowText)
        {
            this.text = text;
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

        #endregion

        #region Internal Methods

        internal override void Write(Stream stream)
        {
            // A null Text writes nothing, not even the operator. This is the state left by the
            // parameterless constructor.
            if (text != null)
            {
                // BinaryValue takes precedence over Value; EncodeString runs only when no raw
                // bytes are attached.
                byte[] data = text.BinaryValue != null ? text.BinaryValue : PdfStreamLiteralValue.EncodeString(text.Value);
                text.WriteLiteralString(stream, data);

                base.Write(stream);
            }
        }

        #endregion
    }
}
