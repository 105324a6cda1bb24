/*
 * Encodes ASN.1 NULL as the fixed two bytes tag, 0, built in the constructor.
 */
using System;

namespace MivaFen.DigitalSignatures.Asn1
{
    /// <summary>
    /// Represents ASN.1 Null type.
    /// </summary>
    public class Asn1Null : Asn1Object
    {
        internal Asn1Null()
        {
            tag = Asn1Tag.Null;

            derEncoded = new byte[2];
            derEncoded[0] = (byte)tag;
            derEncoded[1] = 0;

            isObjectEncoded = true;
        }

        internal override int GetEncodedLength()
        {
            // Returns 2 directly, matching the size of derEncoded, so a parent sequence can count
            // it without reading the array.
            return 2;
        }

        /// <summary>
        /// Gets string representation.
        /// </summary>
        /// <returns>String representation.</returns>
        public override string ToString()
        {
            return "NULL";
        }
    }
}
