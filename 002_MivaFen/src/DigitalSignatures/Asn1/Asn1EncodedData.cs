/*
 * Keeps an already encoded ASN.1 element as a private copy of its bytes, with the tag taken from
 * the low five bits of the first byte.
 */
using System;


namespace MivaFen.DigitalSignatures.Asn1
{
    public class Asn1EncodedData : Asn1Object
    {
        internal Asn1EncodedData(byte[] data)
        {
            this.tag = (Asn1Tag)(data[0] & 0x1F);
            this.derEncoded = new byte[data.Length];
            Array.Copy(data, 0, this.derEncoded, 0, data.Length);
            this.isObjectEncoded = true;
        }

        internal override int GetEncodedLength()
        {
            return this.derEncoded.Length;
        }

        public byte[] Value
        {
            get { return this.derEncoded; }
        }

        internal byte[] GetContent()
        {
            // Skips the tag and length: a second byte above 0x7F counts the length bytes after it,
            // so 30 82 01 2C ... has a 4-byte header.
            int headerLength = 2;

            if (this.derEncoded[1] > 0x7F)
            {
                int additionalHeaderLength = this.derEncoded[1] & 0x7F;

                headerLength += additionalHeaderLength;
            }

            byte[] value = new byte[this.derEncoded.Length - headerLength];

            Buffer.BlockCopy(this.derEncoded, headerLength, value, 0, value.Length);

            return value;
        }
    }
}
