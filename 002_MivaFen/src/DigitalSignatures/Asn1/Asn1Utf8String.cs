/*
 * Holds text as an ASN.1 UTF8String. Both constructors store the string and call DerEncode at
 * once, which writes tag, length and the UTF-8 bytes and sets isObjectEncoded.
 */
using System;
using System.Text;

namespace MivaFen.DigitalSignatures.Asn1
{
    /// <summary>
    /// Provides members ASN.1 UTF8String.
    /// </summary>
    public class Asn1Utf8String : Asn1Object
    {
        private string value;

        internal Asn1Utf8String(string value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value cannot be null.");
            }

            tag = Asn1Tag.Utf8String;
            this.value = value;

            DerEncode();
        }
        /// <summary>
        /// A null or empty array gives an empty string, encoded as tag and length 0.
        /// </summary>
        internal Asn1Utf8String(byte[] bytes)
        {
            tag = Asn1Tag.Utf8String;

            if (bytes == null || bytes.Length == 0)
            {
                this.value = "";
            }
            else
            {
                // Invalid UTF-8 sequences decode to U+FFFD, so re-encoding may not give back the
                // input bytes.
                this.value = Encoding.UTF8.GetString(bytes);
            }

            DerEncode();
        }

        /// <summary>
        /// Gets string value.
        /// </summary>
        public string Value { get { return this.value; } }

        protected override void DerEncode()
        {
            // The length counts UTF-8 bytes, not characters: "é" is C3 A9, giving length 02.
            byte[] bytes = Encoding.UTF8.GetBytes(this.value);

            int encodedBytesCount = 1 + bytes.Length;

            byte[] bytesLength = GetLengthBytes(bytes.Length);

            encodedBytesCount += bytesLength.Length;

            derEncoded = new byte[encodedBytesCount];

            derEncoded[0] = (byte)tag;

            Array.Copy(bytesLength, 0, derEncoded, 1, bytesLength.Length);

            Array.Copy(bytes, 0, derEncoded, 1 + bytesLength.Length, bytes.Length);

            isObjectEncoded = true;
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
