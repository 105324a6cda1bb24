using System;
using System.Text;
using MivaFen.Xamarin.Android;

namespace MivaFen.Core.Cos
{
    /// <summary>
    /// Class that represents instance of PDF COS hexadecimal string object. Class is not sealed to allow internal inheritance, but should not be inherited by user of library.
    /// </summary>
    public class PdfCosBinaryString : PdfCosObject
    {
        /// <summary>
        /// May be null. Both writers then emit only the opening and closing delimiters.
        /// </summary>
        private byte[] data;

        /// <summary>
        /// Initializes new instance of PdfCosBinaryString class.
        /// </summary>
        public PdfCosBinaryString()
        {
            containerID = PdfCosObjectType.String;
        }

        /// <summary>
        /// Initializes new instance of PdfCosBinaryString class.
        /// </summary>
        /// <param name="value">Raw value for the PDF COS Hexadecimal String.</param>
        public PdfCosBinaryString(byte[] value) : this()
        {
            // Stores the caller's array without copying, so later changes to it show here.
            data = value;
        }

        /// <summary>
        /// Gets or sets raw value for the PDF COS Hexadecimal String object.
        /// </summary>
        public byte[] Value
        {
            get
            {
                return data;
            }

            set
            {
                data = value;
            }
        }

        /// <summary>
        /// Converts value of the current PDF COS Hexadecimal String object for PDF file serialization.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            if (data != null)
            {
                for (int i = 0; i < data.Length; i++)
                {
                    sb.AppendFormat(FunctionResolver.OpenNode(68866), data[i]);
                }
            }

            return FunctionResolver.OpenNode(25674) + sb.ToString() + FunctionResolver.OpenNode(25677);
        }

        internal override void ResolveOutline(CommandConverter table, long objMin)
        {
            string symbols = FunctionResolver.OpenNode(449352);
            int index = 0;
            // Bytes pass through AllocateDevice with objMin cast to int before writing, so the
            // file output can differ from Value and from ToString.
            byte[] raw = table.SplitTextFile.AllocateDevice(data, (int)objMin, 0);

            table.RemoveStream.WriteByte((byte)'<');
            if (raw != null)
            {
                for (int i = 0; i < raw.Length; i++)
                {
                    // High nibble first, then low, each looked up in symbols. Example: 0x3A uses
                    // indexes 3 and 10. symbols must therefore hold at least 16 characters.
                    index = raw[i] >> 4 & 0x0f;
                    table.RemoveStream.WriteByte((byte)symbols[index]);

                    index = raw[i] & 0x0F;
                    table.RemoveStream.WriteByte((byte)symbols[index]);
                }
            }

            table.RemoveStream.WriteByte((byte)'>');
        }

        protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            // Binary strings never match, not even against the same instance, so arrays holding
            // one never match either.
            return false;
        }

        internal override PdfCosObject SortProject()
        {
            // The copy shares the same byte array.
            return new PdfCosBinaryString(data);
        }
    }
}
