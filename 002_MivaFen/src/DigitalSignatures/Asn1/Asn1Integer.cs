using System;
using System.Collections.Generic;

namespace MivaFen.DigitalSignatures.Asn1
{
    /// <summary>
    /// Provides members for ASN Integer.
    /// </summary>
    public class Asn1Integer : Asn1Object
    {
        private long longValue;
        private byte[] value;

        /// <summary>
        /// Encodes the int in its shortest two's-complement big-endian form. For example, 0 becomes
        /// 02 01 00, and 200 becomes 02 02 00 C8.
        /// </summary>
        internal Asn1Integer(int number)
        {
            tag = Asn1Tag.Integer;

            longValue = number;

            byte[] bytes = new byte[4] { 
                (byte)((number >> 24) & 0xFF),
                (byte)((number >> 16) & 0xFF),
                (byte)((number >> 8) & 0xFF),
                (byte)(number & 0xFF)};

            int firstByteIndex = 0;

            // Skip zeros except for final.
            for (; firstByteIndex < bytes.Length - 1; ++firstByteIndex)
            {
                if (bytes[firstByteIndex] != 0)
                {
                    break;
                }
            }

            // After this line, firstByteIndex holds the number of significant bytes, which is at
            // least 1.
            firstByteIndex = bytes.Length - firstByteIndex;

            // A zero byte is added in front when the top bit is set, so that a positive value is
            // not read as negative. When all four bytes are already used, no byte is added, so
            // negative ints keep their 0xFF prefix.
            if (firstByteIndex < bytes.Length)
            {
                // Add leading zero.
                if (bytes[bytes.Length - firstByteIndex] > 127)
                {
                    ++firstByteIndex;
                }
            }

            derEncoded = new byte[2 + firstByteIndex];
            derEncoded[0] = (byte)tag;
            // A single length byte is enough, because at most 5 content bytes are possible.
            derEncoded[1] = (byte)firstByteIndex;

            Array.Copy(bytes, bytes.Length - firstByteIndex, derEncoded, 2, firstByteIndex);

            isObjectEncoded = true;
        }

        /// <summary>
        /// Expects an even number of hex digits. Each pair becomes one byte, and an empty string
        /// makes bytes[0] throw.
        /// </summary>
        internal Asn1Integer(string hex)
        {
            tag = Asn1Tag.Integer;

            List<byte> bytes = new List<byte>();

            int i = 0;

            while (i < hex.Length)
            {
                bytes.Add(byte.Parse(hex.Substring(i, 2), System.Globalization.NumberStyles.HexNumber));

                i += 2;
            }

            // Add leading zero if needed.
            if (bytes[0] > 127)
            {
                bytes.Insert(0, 0);
            }

            byte[] valueBytes = bytes.ToArray();

            byte[] lengthBytes = GetLengthBytes(valueBytes.Length);

            derEncoded = new byte[1 + lengthBytes.Length + valueBytes.Length];

            derEncoded[0] = (byte)tag;

            Array.Copy(lengthBytes, 0, derEncoded, 1, lengthBytes.Length);
            Array.Copy(valueBytes, 0, derEncoded, 1 + lengthBytes.Length, valueBytes.Length);

            isObjectEncoded = true;
        }

        internal Asn1Integer(byte[] bytes)
        {
            // Both null and empty input are rejected.
            if (bytes == null || bytes.Length == 0)
            {
                throw new ArgumentNullException("value");
            }

            this.tag = Asn1Tag.Integer;

            // Up to 8 bytes fill LongValue, with the first byte treated as most significant. For
            // example, {01, 02} gives 0x0102 = 258. Longer values are kept only as raw bytes.
            if (bytes.Length <= 8)
            {
                this.longValue = bytes[0];

                for (int i = 1; i < bytes.Length; ++i)
                {
                    // Eight bytes with a high top byte overflow long without an error, because no
                    // checked context is used.
                    this.longValue = (this.longValue * 256) + bytes[i];
                }
            }
            else
            {
                this.value = bytes;
            }

            byte[] lengthBytes = GetLengthBytes(bytes.Length);

            derEncoded = new byte[1 + lengthBytes.Length + bytes.Length];

            derEncoded[0] = (byte)tag;

            Array.Copy(lengthBytes, 0, derEncoded, 1, lengthBytes.Length);
            Array.Copy(bytes, 0, derEncoded, 1 + lengthBytes.Length, bytes.Length);

            isObjectEncoded = true;
        }

        /// <summary>
        /// Gets long value.
        /// </summary>
        public long LongValue
        {
            get { return this.longValue; }
        }

        /// <summary>
        /// Gets array of bytes as value.
        /// <returns>Value in little endian format.</returns>
        /// </summary>
        public byte[] Value
        {
            get { return this.value; }
        }

        internal override int GetEncodedLength()
        {
            return derEncoded.Length;
        }

        /// <summary>
        /// Gets string representation.
        /// </summary>
        /// <returns>String representation.</returns>
        public override string ToString()
        {
            if (this.value == null)
            {
                return this.longValue.ToString();
            }

            return MivaFen.NetCore.PdfStreamLiteralValue.ToHexString(this.value).Substring(1, this.value.Length * 2);
        }

        /// <summary>
        /// Determines whether the specified System.Object is equal to the current System.Object.
        /// </summary>
        /// <param name="obj">he System.Object to compare with the current System.Object.</param>
        /// <returns>True if the specified System.Object is equal to the current System.Object; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            bool result = false;

            Asn1Integer other = obj as Asn1Integer;

            if (other != null)
            {
                // When value is null, only LongValue is compared. When value is set, the arrays
                // must match byte for byte, and an object holding only LongValue never equals one
                // holding bytes.
                if (this.value == null)
                {
                    result = this.longValue == other.LongValue;
                }
                else
                {
                    if (other.Value != null)
                    {
                        if (other.Value.Length == this.value.Length)
                        {
                            result = true;

                            for (int i = 0; i < this.value.Length; ++i)
                            {
                                if (this.value[i] != other.Value[i])
                                {
                                    result = false;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Gets hash code.
        /// </summary>
        /// <returns>Hash code.</returns>
        public override int GetHashCode()
        {
            if (this.value == null)
            {
                return this.longValue.GetHashCode();
            }

            // This combines the array content, so equal arrays give the same hash code.
            int hash = 17;

            foreach (byte b in this.value)
            {
                hash = unchecked((hash * 31) + b);
            }

            return hash;
        }
    }
}
