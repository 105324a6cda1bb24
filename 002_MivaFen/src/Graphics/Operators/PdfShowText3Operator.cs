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

    // Move to the next line and show a text string
    public class PdfShowText3Operator
        : PdfContentStreamOperator
    {
        #region Fields

        private PdfCosString text;

        #endregion

        #region Public Constructors

        public PdfShowText3Operator()
            : base(PdfContentStreamOperatorType.ShowText3)
        {
        }

        public PdfShowText3Operator(PdfCosString text)
            : base(PdfContentStreamOperatorType.ShowText3)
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
            // A null Text writes nothing, so the operator itself is omitted as well. The
            // parameterless constructor leaves Text null.
            if (text != null)
            {
                // BinaryValue wins over Value, and EncodeString is called only when no raw bytes
                // are attached.
                byte[] data = text.BinaryValue != null ? text.BinaryValue : PdfStreamLiteralValue.EncodeString(text.Value);
                text.WriteLiteralString(stream, data);

                base.Write(stream);
            }
        }

        #endregion
    }
}
