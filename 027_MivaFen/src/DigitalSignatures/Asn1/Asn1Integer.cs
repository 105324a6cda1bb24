using System;
using System.Collections.Generic;
using MivaFen.Mono;

namespace MivaFen.DigitalSignatures.Asn1
{
    /// <summary>
    /// Represents Abstract Syntax Notation One (ASN.1) INTEGER structure.
    /// </summary>
    public class Asn1Integer : Asn1Object
    {
        private long longValue;
        private byte[] bytesValue;

        internal Asn1Integer(int value)
        {
            tag = Asn1Tag.Integer;
            longValue = value;

            // Big-endian bytes of the value; for example, 200 gives 00 00 00 C8.
            byte[] allBytes = { (byte)((value >> 24) & 0xFF), (byte)((value >> 16) & 0xFF), (byte)((value >> 8) & 0xFF), (byte)(value & 0xFF) };
            int index = 0;
            while (index < allBytes.Length - 1 && allBytes[index] == 0) index++;

            int count = 4 - index;
            // Puts back one zero byte when the top bit of the first kept byte is set, so the value
            // does not read as negative. For example, 200 becomes 02 02 00 C8.
            if (count < 4 && allBytes[allBytes.Length - count] > 0x7F) count++;

            derEncoded = new byte[2 + count];
            derEncoded[0] = (byte)tag;
            // The count is at most 4 here, so a single short-form length byte always fits.
            derEncoded[1] = (byte)count;
            Array.Copy(allBytes, allBytes.Length - count, derEncoded, 2, count);
            isObjectEncoded = true;
        }

        /// <summary>
        /// Expects hex text with an even number of digits, two per byte; an empty string fails when
        /// bytes[0] is read.
        /// </summary>
        internal Asn1Integer(string value)
        {
            tag = Asn1Tag.Integer;

            List<byte> bytes = new List<byte>();

            for (int index = 0; index < value.Length; index += 2)
                bytes.Add(byte.Parse(value.Substring(index, 2), System.Globalization.NumberStyles.HexNumber));
            // A leading zero byte keeps a high first byte from reading as a negative INTEGER.
            if (bytes[0] > 0x7F) bytes.Insert(0, 0);


            byte[] allBytes = bytes.ToArray();
            byte[] countBytes = EncodeLength(allBytes.Length);

            derEncoded = new byte[1 + countBytes.Length + allBytes.Length];
            derEncoded[0] = (byte)tag;
            Array.Copy(countBytes, 0, derEncoded, 1, countBytes.Length);
            Array.Copy(allBytes, 0, derEncoded, 1 + countBytes.Length, allBytes.Length);

            isObjectEncoded = true;
        }

        internal Asn1Integer(byte[] value)
        {
            if (value == null || value.Length == 0)
                throw new ArgumentNullException(ClientSettings.CloneDirectory(12867));

            tag = Asn1Tag.Integer;

            // Up to 8 bytes are folded into longValue with the first byte as the most significant,
            // and bytesValue stays null. Longer input is kept only as bytes and longValue stays 0.
            if (value.Length <= 8)
            {
                longValue = value[0];
                for (int index = 1; index < value.Length; index++)
                    longValue = longValue * 256 + value[index];
            }
            else bytesValue = value;

            byte[] countBytes = EncodeLength(value.Length);

            derEncoded = new byte[1 + countBytes.Length + value.Length];
            derEncoded[0] = (byte)tag;
            Array.Copy(countBytes, 0, derEncoded, 1, countBytes.Length);
            // The input bytes are copied unchanged as the content, with no zero trimming or sign
            // padding.
            Array.Copy(value, 0, derEncoded, 1 + countBytes.Length, value.Length);

            isObjectEncoded = true;
        }

        public override bool Equals(object obj)
        {
            bool result = false;

            Asn1Integer integer = obj as Asn1Integer;

            if (integer != null)
            {
                // Small values compare by longValue; long ones need the same length and the same
                // bytes in order.
                if (bytesValue == null) result = longValue == integer.LongValue;
                else if (integer.Value != null && integer.Value.Length == bytesValue.Length)
                {
                    result = true;
                    for (int index = 0; index < bytesValue.Length; index++)
                        if (bytesValue[index] != integer.Value[index])
                        {
                            result = false;
                            break;
                        }
                }
            }

            return result;
        }


        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. </returns>
        public override int GetHashCode()
        {
            // Long values hash by array reference, so equal byte contents in different arrays can
            // give different hash codes.
            if (bytesValue == null) return longValue.GetHashCode();
            else return bytesValue.GetHashCode();
        }

        /// <summary>
        /// Gets signed long integer.
        /// </summary>
        public long LongValue { get { return longValue; } }

        /// <summary>
        /// Gets the byte array.
        /// </summary>
        public byte[] Value { get { return bytesValue; } }


        internal override int GetEncodedLength() { return derEncoded.Length; }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            if (bytesValue == null) return longValue.ToString();
            else return ControlContext.ListPage(bytesValue).Substring(1, bytesValue.Length * 2);
        }
    }
}
