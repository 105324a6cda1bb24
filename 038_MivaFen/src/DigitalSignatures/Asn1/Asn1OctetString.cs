/*
 * Wraps a byte array as an ASN.1 octet string whose DER encoding is built once in the constructor:
 * one tag byte, then the bytes EncodeLength returns for the content length, then the content
 * itself. Value returns the same array that was passed in, and ToString formats it through
 * ResourceTable.ChangeNode.
 */
using System;

namespace MivaFen.DigitalSignatures.Asn1
{
    /// <summary>
    /// Represents ASN.1 octet string object
    /// </summary>
    public class Asn1OctetString : Asn1Object
    {
        private readonly byte[] value;

        internal Asn1OctetString(byte[] content)
        {
            if (content == null) { throw new ArgumentNullException("content"); }

            tag = Asn1Tag.OctetString;

            int length = 1 + content.Length; // 1 tag + content

            byte[] encodedLength = EncodeLength(content.Length);

            length += encodedLength.Length; // + encoded content length

            derEncoded = new byte[length];

            derEncoded[0] = (byte)tag;
            Array.Copy(encodedLength, 0, derEncoded, 1, encodedLength.Length);
            Array.Copy(content, 0, derEncoded, 1 + encodedLength.Length, content.Length);

            isObjectEncoded = true;

            value = content;
        }

        public byte[] Value
        {
            get { return value; }
        }

        internal override int GetDerEncodedLength()
        {
            return derEncoded.Length;
        }

        public override string ToString()
        {
            string valueString = MivaFen.Xamarin.Mac.ResourceTable.ChangeNode(value);
            if (valueString != "")
            {
                // Drops the first and last character of the formatted text; an empty result is
                // returned unchanged.
                valueString = valueString.Substring(1, valueString.Length - 2);
            }

            return valueString;
        }
    }
}
