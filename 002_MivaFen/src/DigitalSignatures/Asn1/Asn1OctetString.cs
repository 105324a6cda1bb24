/*
 * Wraps a byte array as a DER OCTET STRING, building tag, length and content in the constructor; a
 * null array throws ArgumentNullException.
 */
using System;

namespace MivaFen.DigitalSignatures.Asn1
{
    /// <summary>
    /// Represents ASN.1 Octet String type.
    /// </summary>
    public class Asn1OctetString : Asn1Object
    {
        private byte[] value;

        internal Asn1OctetString(byte[] value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value cannot be null.");
            }

            this.tag = Asn1Tag.OctetString;

            int length = 1 + value.Length;
            byte[] lengthBytes = GetLengthBytes(value.Length);
            length += lengthBytes.Length;
            this.derEncoded = new byte[length];

            derEncoded[0] = (byte)tag;

            Array.Copy(lengthBytes, 0, derEncoded, 1, lengthBytes.Length);
            // derEncoded gets its own copy of the bytes, while value below keeps the caller's
            // array, so later changes to that array show in Value but not in the encoding.
            Array.Copy(value, 0, derEncoded, 1 + lengthBytes.Length, value.Length);

            this.isObjectEncoded = true;
            this.value = value;
        }

        /// <summary>
        /// Gets array of bytes.
        /// </summary>
        public byte[] Value
        {
            get { return this.value; }
        }

        internal override int GetEncodedLength()
        {
            return this.derEncoded.Length;
        }

        /// <summary>
        /// Gets string representation.
        /// </summary>
        /// <returns>String representation.</returns>
        public override string ToString()
        {
            // Drops the first and last characters of ToHexString's result, and leaves an empty
            // result as it is.
            string result = MivaFen.NetCore.PdfStreamLiteralValue.ToHexString(this.value);

            if (result != "")
            {
                result = result.Substring(1, result.Length - 2);
            }

            return result;
        }
    }
}
