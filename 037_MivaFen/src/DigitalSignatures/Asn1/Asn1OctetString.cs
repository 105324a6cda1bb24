/*
 * Wraps raw bytes as an ASN.1 octet string and builds its complete DER encoding at once: the tag
 * byte, then the length octets from ReplaceFile, then the content. AttachEmulator reports that
 * encoding's size, so an enclosing sequence can total its length.
 */
using System;

namespace MivaFen.DigitalSignatures.Asn1
{
    /// <summary>
    /// Octet string value.
    /// </summary>
    public class Asn1OctetString : Asn1Object
    {        
        /// <summary>
        /// The caller's array is stored without a copy, so changing it later does not change
        /// derEncoded.
        /// </summary>
        byte[] value;                

        internal Asn1OctetString(byte[] value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(142152));
            }

            tag = Asn1Tag.OctetString;
            // With a 3-byte value and a one-byte length field, the total is 1 + 3 + 1 = 5 bytes.
            int length = 1 + value.Length; // octet string tag + contents length      
            byte[] derLength = ReplaceFile(value.Length);
            length += derLength.Length;
            derEncoded = new byte[length];
            derEncoded[0] = (byte)tag;
            Array.Copy(derLength, 0, derEncoded, 1, derLength.Length);
            Array.Copy(value, 0, derEncoded, 1 + derLength.Length, value.Length);
            isObjectEncoded = true;
            this.value = value;
        }

        /// <summary>
        /// Gets the octet string value.
        /// </summary>
        public byte[] Value
        {
            get
            {
                return value;
            }
        }        

        internal override int AttachEmulator()
        {
            return derEncoded.Length;
        }
        
        /// <summary>
        /// Gets the octet string value in hex format.
        /// </summary>
        public override string ToString()
        {
            string valueText = MivaFen.Wpf.TextFileCollection.ConnectPath(value);
            if (valueText != "")
            {
                // Drops the first and last characters of the converter's text; an empty result is
                // returned unchanged.
                valueText = valueText.Substring(1, valueText.Length - 2);
            }

            return valueText;
        }
    }
}
