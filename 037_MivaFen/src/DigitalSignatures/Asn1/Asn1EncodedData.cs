/*
 * Holds an element that is already DER-encoded as a private copy of its bytes, and can strip the
 * tag and length header to return only the content bytes.
 */
using System;

namespace MivaFen.DigitalSignatures.Asn1
{
    /// <summary>
    /// Represents Asn1EncodedData class.
    /// </summary>
    public class Asn1EncodedData : Asn1Object
    {
        #region Constructors

        internal Asn1EncodedData(byte[] asn1EncodedData)
        {
            // Only the low five bits of the first byte become the tag, so the class and
            // constructed bits are dropped.
            tag = (Asn1Tag)(asn1EncodedData[0] & 0x1F);
            derEncoded = new byte[asn1EncodedData.Length];
            Array.Copy(asn1EncodedData, 0, derEncoded, 0, asn1EncodedData.Length);
            isObjectEncoded = true;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets encoded value.
        /// </summary>
        public byte[] Value { get { return derEncoded; } }
        #endregion

        #region Internal Methods
        internal override int GetEncodedObjectSize()
        {
            return derEncoded.Length;
        }

        internal byte[] DecodeValue()
        {
            int headerLength = 2;

            // Long-form length: the low seven bits count the length bytes that follow. For
            // example, 0x04 0x82 0x01 0x00 gives a four-byte header and 256 content bytes.
            if (derEncoded[1] > 0x7F)
            {
                int exactLenSize = derEncoded[1] & 0x7F;

                headerLength += exactLenSize;
            }

            byte[] value = new byte[derEncoded.Length - headerLength];
            Buffer.BlockCopy(derEncoded, headerLength, value, 0, value.Length);

            return value;
        }

        #endregion
    }
}
