/*
 * Writes an array operand of numbers and strings between brackets, followed by the base operator
 * output. A string is written from its raw bytes when it has them, and otherwise from an encoding
 * of its text value.
 */
namespace MivaFen.Graphics.Operators
{
    using Core;
    using Core.Cos;
    using NetCore;
    using System;
    using System.IO;

    // Shows an array of text strings, with numbers between them
    // adjusting the position of the following glyphs
    public class PdfShowText2Operator
        : PdfContentStreamOperator
    {
        #region Fields

        private PdfCosArray text;

        #endregion

        #region Public Constructors

        public PdfShowText2Operator()
            : base(PdfContentStreamOperatorType.ShowText2)
        {
        }

        public PdfShowText2Operator(PdfCosArray text)
            : base(PdfContentStreamOperatorType.ShowText2)
        {
            this.text = text;
        }

        #endregion

        #region Public Properties

        public PdfCosArray Text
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
            // A null array writes nothing, operator included. An empty array writes [] and then
            // base.Write.
            if (text != null)
            {
                stream.WriteByte((byte)'[');
                for (int i = 0; i < text.Length; i++)
                {
                    // Only Number and String elements are written; an element of any other type is
                    // skipped without error.
                    if (text[i].Type == PdfCosObjectType.Number)
                    {
                        ContentStreamWriter.WriteNumbers(stream, ((PdfCosNumber)text[i]).Value);
                    }
                    else if (text[i].Type == PdfCosObjectType.String)
                    {
                        PdfCosString textString = (PdfCosString)text[i];
                        // BinaryValue takes precedence over Value, so a string that carries raw
                        // bytes is written byte for byte rather than re-encoded from its text.
                        byte[] data = textString.BinaryValue != null ? textString.BinaryValue : PdfStreamLiteralValue.EncodeString(textString.Value);
                        textString.WriteLiteralString(stream, data);
                    }
                }

                stream.WriteByte((byte)']');
                base.Write(stream);
            }
        }

        #endregion
    }
}
