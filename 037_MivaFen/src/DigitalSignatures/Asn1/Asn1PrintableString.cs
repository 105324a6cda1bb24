/*
 * Holds an ASN.1 printable string and keeps its DER encoding current. Both constructors store the
 * value and then call DerEncode. DerEncode converts the text to ASCII and writes the tag, the
 * length octets and the content. AttachEmulator returns the size of that encoding for containers
 * that sum their children's sizes.
 */
using System;

namespace MivaFen.DigitalSignatures.Asn1
{
    /// <summary>
    /// ASN.1 printable string value.
    /// </summary>
    public class Asn1PrintableString : Asn1Object
    {
        string value;

        internal Asn1PrintableString(string value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(142152));
            }

            this.value = value;
            tag = Asn1Tag.PrintableString;
            DerEncode();
        }

        internal Asn1PrintableString(byte[] encoded)
        {
            tag = Asn1Tag.PrintableString;

            // Null or empty content decodes to an empty string, which still encodes as a tag with
            // a zero length.
            if (encoded == null || encoded.Length == 0)
            {
                this.value = "";
            }
            else
            {
                // ASCII decoding turns bytes above 0x7F into '?', so re-encoding may differ from
                // the original bytes.
                this.value = System.Text.Encoding.ASCII.GetString(encoded);                
            }

            DerEncode();
        }

        /// <summary>
        /// Gets the value of ASN.1 printable string.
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
            // Encoding.ASCII also writes '?' for characters outside ASCII, so the content length
            // always equals the string length.
            byte[] encodedValue = System.Text.Encoding.ASCII.GetBytes(value);
            
            int length = 1 + encodedValue.Length; // string tag + contents length
            byte[] derLength = ReplaceFile(encodedValue.Length);
            length += derLength.Length;

            // For "AB" with a one-byte length field the array is 1 + 1 + 2 = 4 bytes.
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
        /// Gets the ASN.1 printable string value.
        /// </summary>
        public override string ToString()
        {
            return value;
        }
    }
}
