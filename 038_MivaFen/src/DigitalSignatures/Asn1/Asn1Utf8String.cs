/*
 * Holds text as an ASN.1 UTF-8 string. Both constructors store the text and then call DerEncode,
 * which lays out derEncoded as a tag byte, the encoded length and the UTF-8 bytes. Null or empty
 * bytes give an empty string, while a null string throws.
 */
using System;
using System.Text;

namespace MivaFen.DigitalSignatures.Asn1
{
    /// <summary>
    /// Represents ASN.1 UTF-8 string object
    /// </summary>
    public class Asn1Utf8String : Asn1Object
    {
        private readonly string value;

        internal Asn1Utf8String(string content)
        {
            if (content == null) { throw new ArgumentNullException("content"); }

            tag = Asn1Tag.Utf8String;

            value = content;

            DerEncode();
        }

        internal Asn1Utf8String(byte[] content)
        {
            tag = Asn1Tag.Utf8String;

            if (content == null || content.Length == 0)
            {
                value = "";
            }
            else
            {
                // Encoding.UTF8 turns invalid byte sequences into U+FFFD, so such input is not
                // reproduced exactly when DerEncode re-encodes it.
                value = Encoding.UTF8.GetString(content);
            }

            DerEncode();
        }

        public string Value
        {
            get { return value; }   
        }

        protected override void DerEncode()
        {
            byte[] content = Encoding.UTF8.GetBytes(value);

            int length = 1 + content.Length; // 1 tag + content

            // The length counts UTF-8 bytes, not characters: "é" is one character but two bytes.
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
