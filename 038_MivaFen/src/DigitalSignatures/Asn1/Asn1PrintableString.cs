/*
 * Holds an ASCII string as an ASN.1 object. Both constructors store the text and then call
 * DerEncode, which rebuilds derEncoded as a tag byte, the encoded length and the ASCII bytes. The
 * byte constructor decodes its input as ASCII and turns null or empty input into an empty string.
 */
using System;
using System.Text;

namespace MivaFen.DigitalSignatures.Asn1
{
    /// <summary>
    /// Represents ASN.1 printable string object
    /// </summary>
    public class Asn1PrintableString : Asn1Object
    {
        private readonly string value;

        internal Asn1PrintableString(string content)
        {
            if (content == null) { throw new ArgumentNullException("content"); }

            value = content;

            tag = Asn1Tag.PrintableString;

            DerEncode();
        }

        internal Asn1PrintableString(byte[] content)
        {
            tag = Asn1Tag.IA5String;

            if (content == null || content.Length == 0)
            {
                value = "";
            }
            else
            {
                // Encoding.ASCII decodes bytes above 0x7F as '?'.
                value = Encoding.ASCII.GetString(content);
            }

            DerEncode();
        }

        public string Value
        {
            get { return value; }
        }

        protected override void DerEncode()
        {
            // Encoding.ASCII replaces characters outside ASCII with '?', so text holding them is
            // not encoded as it is stored.
            byte[] content = Encoding.ASCII.GetBytes(value);

            int length = 1 + content.Length; // 1 tag + content

            byte[] encodedLength = EncodeLength(content.Length);

            length += encodedLength.Length; // + encoded content length

            derEncoded = new byte[length];

            derEncoded[0] = (byte)tag;
            Array.Copy(encodedLength, 0, derEncoded, 1, encodedLength.Length);
            Array.Copy(content, 0, derEncoded, 1 + encodedLength.Length, content.Length);

            isObjectEncoded = true;
        }

        internal override int GetDerEncodedLength()
        {
            return derEncoded.Length;
        }

        public override string ToString()
        {
            return value;
        }
    }
}
