/*
 * Represents an ASN.1 UTF8String. Each constructor stores the text, either from a string or by
 * decoding UTF-8 bytes, and then calls DerEncode at once, so derEncoded is always filled by the
 * end of construction. DerEncode writes the tag byte, then the length bytes from UpdateOptions,
 * then the UTF-8 content. GetDerEncodedDataLength reports the size of that buffer.
 */
using System;
using System.Text;
using MivaFen.Core;

namespace MivaFen.DigitalSignatures.Asn1
{
    /// <summary>
    /// The Asn1Utf8String class.
    /// </summary>
    public class Asn1Utf8String : Asn1Object
    {
        private string _value;

        internal Asn1Utf8String(string value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(ResourceStrings.NullValue);
            }

            tag = Asn1Tag.Utf8String;
            _value = value;

            DerEncode();
        }

        internal Asn1Utf8String(byte[] value)
        {
            tag = Asn1Tag.Utf8String;

            // A null or empty byte array gives an empty string, which still encodes as a tag and a
            // length with no content.
            if (value == null || value.Length == 0)
            {
                _value = string.Empty;
            }
            else
            {
                _value = Encoding.UTF8.GetString(value);
            }

            DerEncode();
        }

        /// <summary>
        /// Gets the asn.1 Utf8String value.
        /// </summary>
        public string Value
        {
            get
            {
                return _value;
            }
        }

        /// <summary>
        /// Encodes the value in DER form.
        /// </summary>
        protected override void DerEncode()
        {
            // The content length counts UTF-8 bytes, not characters, so "é" adds two bytes.
            var valueBytes = Encoding.UTF8.GetBytes(_value);

            // The total size is one tag byte plus the length header plus the content; for "abc",
            // with a one-byte header from UpdateOptions, that is 1 + 1 + 3 = 5.
            int length = 1;
            length += valueBytes.Length;
            var lengthBytes = UpdateOptions(valueBytes.Length);
            length += lengthBytes.Length;

            derEncoded = new byte[length];
            derEncoded[0] = (byte)tag;
            System.Array.Copy(lengthBytes, 0, derEncoded, 1, lengthBytes.Length);
            System.Array.Copy(valueBytes, 0, derEncoded, 1 + lengthBytes.Length, valueBytes.Length);
            isObjectEncoded = true;
        }

        /// <summary>
        /// Gets the length of DER encoded data.
        /// </summary>
        /// <returns>The length of DER encoded data.</returns>
        internal override int GetDerEncodedDataLength()
        {
            return derEncoded.Length;
        }

        /// <summary>
        /// Gets the asn.1 Utf8String value.
        /// </summary>
        /// <returns>The asn.1 Utf8String value.</returns>
        public override string ToString()
        {
            return _value;
        }
    }
}
