/*
 * Holds an ASN.1 UTF-8 string and keeps its DER encoding current. Both constructors set the value
 * and then call DerEncode. DerEncode converts the text to UTF-8 and writes the tag, the length
 * octets and the content. AttachEmulator returns the encoded size so that a parent sequence can
 * sum its children.
 */
using System;
using System.Text;

namespace MivaFen.DigitalSignatures.Asn1
{
    /// <summary>
    /// ASN.1 UTF8 string value.
    /// </summary>
    public class Asn1Utf8String : Asn1Object
    {
        string value;

        internal Asn1Utf8String(string value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(142152));
            }

            tag = Asn1Tag.Utf8String;
            this.value = value;
            DerEncode();
        }

        internal Asn1Utf8String(byte[] encoded)
        {
            tag = Asn1Tag.Utf8String;

            // Null or empty content becomes an empty string, which encodes as a tag with a zero
            // length.
            if (encoded == null || encoded.Length == 0)
            {
                this.value = "";
            }
            else
            {
                // Invalid UTF-8 sequences decode to replacement characters, so re-encoding may not
                // reproduce the input bytes.
                this.value = System.Text.Encoding.UTF8.GetString(encoded);                
            }

            DerEncode();
        }

        /// <summary>
        /// Gets the string value.
        /// </summary>
        public string Value
        {
            get
            {
                return value;
            }
        }

        protected override void DerEncode()
        {
            byte[] encodedValue = System.Text.Encoding.UTF8.GetBytes(value);
            
            // The length counts UTF-8 bytes, not characters: "é" is one character but two content
            // bytes, giving 1 + 1 + 2 = 4 bytes with a one-byte length field.
            int length = 1 + encodedValue.Length; // string tag + contents length
            byte[] derLength = ReplaceFile(encodedValue.Length);
            length += derLength.Length;

            derEncoded = new byte[length];                        
            derEncoded[0] = (byte)tag;
            Array.Copy(derLength, 0, derEncoded, 1, derLength.Length);
            Array.Copy(encodedValue, 0, derEncoded, 1 + derLength.Length, encodedValue.Length);
            isObjectEncoded = true;
        }

        internal override int AttachEmulator()
        {
            return derEncoded.Length;
        }

        /// <summary>
        /// Gets the UTF8 string value.
        /// </summary>
        public override string ToString()
        {
            return value;
        }
    }
}
