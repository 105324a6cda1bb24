/*
 * Packs a text of bits, or wraps ready content bytes, as a DER BIT STRING. Both constructors build
 * the full tag, length and content bytes at once and set isObjectEncoded, so WriteTo and
 * GetEncodedLength just use derEncoded.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace MivaFen.DigitalSignatures.Asn1
{
    /// <summary>
    /// Represents ASN.1 Bit String type.
    /// </summary>
    public class Asn1BitString : Asn1Object
    {
        private byte[] value;

        internal Asn1BitString(string bits)
        {
            if (bits == null)
            {
                throw new ArgumentNullException("value cannot be null.");
            }

            this.tag = Asn1Tag.BitString;

            List<byte> result = new List<byte>();
            byte currentByte = 0;
            int leftoverBits = 8;

            // Fills each byte from bit 7 down, since leftoverBits drops before it is used; any
            // character other than '1' leaves its bit 0.
            for (int i = 0; i < bits.Length; ++i)
            {
                --leftoverBits;

                // I've used '1' to represent an 'on' bit
                if (bits[i] == '1')
                {
                    // always setting the bit we're on to 1
                    currentByte |= (byte)(1 << leftoverBits);
                }

                if (leftoverBits == 0)
                {
                    result.Add(currentByte);

                    currentByte = 0;
                    leftoverBits = 8;
                }
            }

            // This writes out a partly filled final byte. When the bit count is a multiple of 8,
            // leftoverBits is back at 8 and no extra byte is added.
            if (leftoverBits < 8)
            {
                result.Add(currentByte);
            }

            this.value = result.ToArray();

            // Content is the unused-bit count byte plus the packed bytes: "101" packs to {A0} with
            // leftoverBits 5, giving tag, 02, 05, A0.
            int length = 1 + this.value.Length + 1;
            byte[] lengthBytes = this.GetLengthBytes(this.value.Length + 1);
            length += lengthBytes.Length;
            this.derEncoded = new byte[length];
            this.derEncoded[0] = (byte)this.tag;
            Array.Copy(lengthBytes, 0, this.derEncoded, 1, lengthBytes.Length);
            // The % 8 turns the full-byte case 8 into 0 unused bits; an empty string gives tag,
            // 01, 00.
            this.derEncoded[1 + lengthBytes.Length] = (byte)(leftoverBits % 8);
            Array.Copy(this.value, 0, this.derEncoded, 1 + lengthBytes.Length + 1, this.value.Length);
            this.isObjectEncoded = true;
        }

        internal Asn1BitString(byte[] value)
        {
            this.tag = Asn1Tag.BitString;

            // The array is written unchanged as the whole content, and no unused-bit count byte is
            // added.
            int length = 1 + value.Length;
            byte[] lengthBytes = this.GetLengthBytes(value.Length);
            length += lengthBytes.Length;
            this.derEncoded = new byte[length];
            this.derEncoded[0] = (byte)this.tag;
            Array.Copy(lengthBytes, 0, this.derEncoded, 1, lengthBytes.Length);
            Array.Copy(value, 0, this.derEncoded, 1 + lengthBytes.Length, value.Length);
            this.isObjectEncoded = true;

            // Stores the same reference, so later changes to the caller's array show in Value but
            // not in derEncoded.
            this.value = value;
        }

        /// <summary>
        /// Gets byte[] value of Bit String.
        /// </summary>
        public byte[] Value { get { return this.value; } }

        internal override int GetEncodedLength()
        {
            return this.derEncoded.Length;
        }

        /// <summary>
        /// Gets string representation.
        /// </summary>
        /// <returns>String representation.</returns>
        public override string ToString()
        {
            StringBuilder buffer = new StringBuilder();

            // Starts at index 1, so value[0] is never printed; each later byte gives eight bits,
            // most significant first, e.g. {05, A0} gives 10100000.
            for (int i = 1; i < this.value.Length; i++)
            {
                byte b = this.value[i];

                for (int j = 7; j >= 0; --j)
                {
                    buffer.Append((b >> j) & 1);
                }
            }

            return buffer.ToString();
        }
    }
}
