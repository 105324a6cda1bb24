/*
 * Holds text as an ASN.1 PrintableString. Both constructors store the string and call DerEncode at
 * once, which writes tag, length and the text's ASCII bytes and sets isObjectEncoded.
 */
using System;
using System.Text;

namespace MivaFen.DigitalSignatures.Asn1
{
    /// <summary>
    /// Provides members ASN.1 PrintableString.
    /// </summary>
    public class Asn1PrintableString : Asn1Object
    {
        private string value;

        internal Asn1PrintableString(string value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value cannot be null.");
            }

            this.value = value;

            tag = Asn1Tag.PrintableString;

            DerEncode();
        }
        /// <summary>
        /// A null or empty array gives an empty string, encoded as tag followed by length 0.
        /// </summary>
        internal Asn1PrintableString(byte[] bytes)
        {
            tag = Asn1Tag.PrintableString;

            if (bytes == null || bytes.Length == 0)
            {
                this.value = "";
            }
            else
            {
                this.value = Encoding.ASCII.GetString(bytes);
            }

            DerEncode();
        }

        /// <summary>
        /// Gets string value.
        /// </summary>
        public string Value { get { return this.value; } }

        protected override void DerEncode()
        {
            // Encoding.ASCII writes '?' (0x3F) for any character above 127, so the encoding can
            // differ from Value; the length counts one byte per character.
            byte[] bytes = Encoding.ASCII.GetBytes(this.value);

            int encodedBytesCount = 1 + bytes.Length;

            // For example, 200 characters give length bytes 81 C8.
            byte[] bytesLength = GetLengthBytes(bytes.Length);

            encodedBytesCount += bytesLength.Length;

            derEncoded = new byte[encodedBytesCount];

            derEncoded[0] = (byte)this.tag;

            Array.Copy(bytesLength, 0, derEncoded, 1, bytesLength.Length);

            Array.Copy(bytes, 0, derEncoded, 1 + bytesLength.Length, bytes.Length);

            this.isObjectEncoded = true;
        }

        internal override int GetEncodedLength()
        {
            return derEncoded.Length;
        }

        /// <summary>
        /// Gets string representation.
        /// </summary>
        /// <returns>String representation.</returns>
        public override string ToString()
        {
            return this.value;
        }
    }
}
