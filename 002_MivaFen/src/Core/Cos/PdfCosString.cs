/*
 * Models a PDF string object that holds either text or raw bytes and writes it as an escaped
 * literal in parentheses. Save uses the raw bytes when present and otherwise the encoded text. It
 * passes them through the save context's security handler with the object number, then hands them
 * to WriteLiteralString. Setting Value drops any raw bytes, so the new text becomes what is saved.
 */
using System;
using System.ComponentModel;

namespace MivaFen.Core.Cos
{
    public class PdfCosString : PdfCosObject
    {
        /// <summary>
        /// Text form; stays null when the object is built by the default or byte-array constructor.
        /// </summary>
        private string stringValue;
        /// <summary>
        /// Raw form; when non-null it overrides stringValue in Save and decides the comparison in
        /// IsLogicalMatch.
        /// </summary>
        private byte[] binaryValue;

        /// <summary>
        /// The other constructors chain here, so each instance reports the String object type.
        /// </summary>
        public PdfCosString()
        {
            objectType = PdfCosObjectType.String;
        }

        public PdfCosString(string value)
            : this()
        {
            stringValue = value;
        }

        internal PdfCosString(byte[] bytes)
            : this()
        {
            binaryValue = bytes;
        }

        public string Value
        {
            get { return stringValue; }
            set
            {
                // Clearing the bytes matters because non-null bytes would otherwise still be what
                // Save writes.
                stringValue = value;
                binaryValue = null;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public byte[] BinaryValue
        {
            get { return binaryValue; }
            internal set { binaryValue = value; }
        }

        public override string ToString()
        {
            // Returns only the text form, so an object carrying just raw bytes yields null here.
            return stringValue;
        }

        internal override void Save(MivaFen.NetCore.SaveContext saveContext, long objectNumber)
        {
            // The text is encoded first and then replaced by the raw bytes if any exist, so raw
            // bytes win.
            var bytes = MivaFen.NetCore.PdfStreamLiteralValue.EncodeString(stringValue);

            if (binaryValue != null)
                bytes = binaryValue;

            // A null byte array skips encryption and is written as an empty literal.
            if (bytes != null)
                bytes = saveContext.SecurityHandler.EncryptData(bytes, (int)objectNumber, 0);

            WriteLiteralString(saveContext.Stream, bytes);
        }

        /// <summary>
        /// Writes the bytes between parentheses. Newline, carriage return, tab, backspace, form
        /// feed, backslash and both parentheses each become a backslash escape, and other bytes
        /// pass through unchanged; for example the bytes a(b are written as (a\(b).
        /// </summary>
        internal void WriteLiteralString(System.IO.Stream stream, byte[] value)
        {
            stream.WriteByte(40);

            if (value != null)
            {
                for (int i = 0; i < value.Length; i++)
                {
                    if (value[i] == '\n')
                    {
                        stream.WriteByte(92);
                        stream.WriteByte(110);
                    }
                    else if (value[i] == '\r')
                    {
                        stream.WriteByte(92);
                        stream.WriteByte(114);
                    }
                    else if (value[i] == '\t')
                    {
                        stream.WriteByte(92);
                        stream.WriteByte(116);
                    }
                    else if (value[i] == '\b')
                    {
                        stream.WriteByte(92);
                        stream.WriteByte(98);
                    }
                    else if (value[i] == '\f')
                    {
                        stream.WriteByte(92);
                        stream.WriteByte(102);
                    }
                    else if (value[i] == '\\')
                    {
                        stream.WriteByte(92);
                        stream.WriteByte(92);
                    }
                    else if (value[i] == '(')
                    {
                        stream.WriteByte(92);
                        stream.WriteByte(40);
                    }
                    else if (value[i] == ')')
                    {
                        stream.WriteByte(92);
                        stream.WriteByte(41);
                    }
                    else
                        stream.WriteByte(value[i]);
                }
            }

            stream.WriteByte(41);
        }

        /// <summary>
        /// Raw bytes are compared when either side has them; otherwise the text values are compared.
        /// </summary>
        protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            PdfCosString str = objectToMatch as PdfCosString;

            if (str == null)
                return false;

            // If only one side has raw bytes the result is false, even when both texts are equal.
            if (binaryValue != null || str.BinaryValue != null)
                return binaryValue != null && str.BinaryValue != null && System.Linq.Enumerable.SequenceEqual(binaryValue, str.BinaryValue);

            return str.Value == Value;
        }

        /// <summary>
        /// The copy carries the text and a copy of the raw bytes.
        /// </summary>
        internal override PdfCosObject DeepCopy()
        {
            PdfCosString copy = new PdfCosString(stringValue);
            copy.BinaryValue = binaryValue == null ? null : (byte[])binaryValue.Clone();
            return copy;
        }
    }
}
