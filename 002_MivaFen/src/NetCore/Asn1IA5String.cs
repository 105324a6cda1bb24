/*
 * Holds text as an ASN.1 IA5String, encoded like Asn1PrintableString: both constructors store the
 * string and call DerEncode, which writes tag, length and ASCII bytes and sets isObjectEncoded.
 */
using System;
using System.Text;

namespace MivaFen.NetCore
{
    internal class Asn1IA5String : MivaFen.DigitalSignatures.Asn1.Asn1Object
    {
        private string value;

        internal Asn1IA5String(string value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value cannot be null.");
            }

            tag = MivaFen.DigitalSignatures.Asn1.Asn1Tag.IA5String;
            this.value = value;

            DerEncode();
        }

        /// <summary>
        /// A null or empty array gives an empty string, encoded as tag and length 0; other bytes
        /// decode through ASCII, with bytes above 127 becoming '?'.
        /// </summary>
        internal Asn1IA5String(byte[] bytes)
        {
            this.tag = MivaFen.DigitalSignatures.Asn1.Asn1Tag.IA5String;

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

        public string Value { get { return this.value; } }

        protected override void DerEncode()
        {
            // Characters above 127 are written as '?', one byte per character, so the length
            // equals the string length.
            byte[] bytes = Encoding.ASCII.GetBytes(value);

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
        public virtual string GetStringValue()
        {
            return this.value;
        }
    }
}
