using System;

namespace MivaFen.Uwp
{
    /// <summary>
    /// Implements the ISO 3309 standard used for checksum validation.
    /// </summary>
    internal class BitmapHelper
    {
        private const int BufferSize = 8192;

        private uint m_poly;
        private long currentTotal;
        private bool m_bigEndian;
        private uint[] m_crcTable;

        /// <summary>
        /// Gets the number of processed bytes.
        /// </summary>
        internal long NavigateEditor
        {
            get { return currentTotal; }
        }

        /// <summary>
        /// Gets the current CRC value.
        /// </summary>
        internal int FreeQueue
        {
            // The register holds the complement of the checksum, so reading inverts it. With no
            // bytes processed the result is ~0xFFFFFFFF = 0.
            get { return (int)~m_crc; }
        }

        /// <summary>
        /// Internal constructor.
        /// </summary>
        internal BitmapHelper() : this(false) { }

        /// <summary>
        /// Internal constructor.
        /// </summary>
        internal BitmapHelper(bool bigEndian)
            : this(unchecked((int)0xedb88320), bigEndian)
        {
        }

        /// <summary>
        /// The CRC register.
        /// </summary>
        private uint m_crc = uint.MaxValue;

        /// <summary>
        /// Internal constructor.
        /// </summary>
        /// <param name="poly">CRC polynomial.</param>
        /// <param name="bbe">Big endian flag.</param>
        internal BitmapHelper(int poly, bool bbe)
        {
            // Must be set before the table is built, because the table layout depends on it.
            m_bigEndian = bbe;
            m_poly = unchecked((uint)poly);
            SplitTemplate();
        }

        /// <summary>
        /// Computes the CRC value updated by a byte.
        /// </summary>
        /// <param name="value">The CRC value to update.</param>
        internal int JoinToolbox(int value, byte b)
        {
            return CopyImage((uint)value, b);
        }

        /// <summary>
        /// Computes the CRC value updated by a byte.
        /// </summary>
        /// <param name="value">The CRC value to update.</param>
        internal int CopyImage(uint value, byte b)
        {
            // A pure reflected step that never touches m_crc and ignores the big-endian flag. The
            // & 0xff keeps the table index in the range 0..255.
            return (int)m_crcTable[(value ^ b) & 0xff] ^ (int)(value >> 8);
        }

        /// <summary>
        /// Updates CRC value by chunk of data.
        /// </summary>
        /// <param name="bytes">Source buffer.</param>
        /// <param name="from">Start position.</param>
        internal void CheckEmulator(byte[] bytes, int from, int count)
        {
            if (bytes == null)
            {
                throw new Exception("The data buffer must not be null.");
            }

            // Indexes outside the buffer surface as IndexOutOfRangeException from the array
            // access. A count of 0 or less processes no bytes.
            for (int i = 0; i < count; i++)
            {
                int index = from + i;
                byte b = bytes[index];

                if (m_bigEndian)
                {
                    // In big-endian mode the top byte of the register meets the data, and the
                    // register shifts left.
                    uint c = (m_crc >> 24) ^ b;
                    m_crc = m_crc << 8 ^ m_crcTable[c];
                }
                else
                {
                    // In reflected mode the low byte meets the data, and the register shifts
                    // right.
                    uint c = (m_crc & 0xff) ^ b;
                    m_crc = m_crc >> 8 ^ m_crcTable[c];
                }
            }
            currentTotal += count;
        }

        /// <summary>
        /// Updates CRC value by byte.
        /// </summary>
        /// <param name="b">The byte value used to update.</param>
        internal void ExtractSelection(byte b)
        {
            if (m_bigEndian)
            {
                uint index = (m_crc >> 24) ^ b;
                m_crc = m_crc << 8 ^ m_crcTable[index];
                return;
            }

            {
                uint index = (m_crc & 0xff) ^ b;
                m_crc = m_crc >> 8 ^ m_crcTable[index];
            }
        }

        /// <summary>
        /// Updates CRC value by byte a defined number of times.
        /// </summary>
        /// <param name="b">The byte value used to update.</param>
        /// <param name="count">Number of data repeats.</param>
        internal void ExtractSelection(byte b, int count)
        {
            // A count of 0 or less leaves the register unchanged.
            while (count-- > 0)
            {
                if (m_bigEndian)
                {
                    uint index = (m_crc >> 24) ^ b;
                    m_crc = m_crc << 8 ^ m_crcTable[checked((int)((index >= 0) ? index : index + 256))];
                }
                else
                {
                    uint index = (m_crc & 0xff) ^ b;
                    m_crc = m_crc >> 8 ^ m_crcTable[checked((int)((index >= 0) ? index : index + 256))];
                }
            }
        }

        /// <summary>
        /// Reflects the value bit by bit.
        /// <remarks>This method is not intended to be called directly.</remarks>
        /// </summary>
        /// <param name="source">Uint32 value.</param>
        /// <returns>The reflected uint32 value. </returns>
        private static uint DeployAddin(uint source)
        {
            // Swaps single bits, then pairs, then nibbles, then reverses the byte order. For
            // example, 0x00000001 becomes 0x80000000.
            uint result = source;
            result = ((result & 0x55555555) << 1) | ((result >> 1) & 0x55555555);
            result = ((result & 0x33333333) << 2) | ((result >> 2) & 0x33333333);
            result = ((result & 0x0f0f0f0f) << 4) | ((result >> 4) & 0x0f0f0f0f);
            result = (result << 24) | ((result & 0xff00) << 8) | ((result >> 8) & 0xff00) | (result >> 24);
            return result;
        }

        /// <summary>
        /// Reflects a value bit by bit.
        /// <remarks>This method is not intended to be called directly.</remarks>
        /// </summary>
        /// <param name="source">Uint8 value.</param>
        /// <returns>The reflected byte value. </returns>
        private static byte DeployAddin(byte source)
        {
            // Reverses the 8 bits through multiply and mask steps in 32-bit arithmetic. For
            // example, 0x01 becomes 0x80.
            int temp = source * 0x00020202;
            uint mask = 0x01044010;
            uint temp1 = unchecked((uint)temp) & mask;
            uint temp2 = unchecked((uint)(temp << 2)) & (mask << 1);

            return unchecked((byte)((0x1001001u * (temp1 + temp2)) >> 24));
        }

        /// <summary>
        /// Builds the CRC table using CRC polynomial.
        /// </summary>
        private void SplitTemplate()
        {
            m_crcTable = new uint[256];

            // A byte counter cannot reach 256, so the loop covers 0..255 and stops when i wraps
            // back to 0.
            byte i = 0;
            do
            {
                uint x = i;

                // One shift per bit, eight per table entry.
                for (byte j = 8; j > 0; j--)
                {
                    if ((x & 1) == 1)
                    {
                        x = (x >> 1) ^ m_poly;
                    }
                    else
                    {
                        x >>= 1;
                    }
                }

                if (m_bigEndian)
                {
                    // Storing the reflected value at the reflected index turns the right-shifting
                    // table into one for left-shifting updates.
                    m_crcTable[DeployAddin(i)] = DeployAddin(x);
                }
                else
                {
                    m_crcTable[i] = x;
                }

                i++;
            } while (i != 0);
        }

        /// <summary>
        /// Multiplies a GF(2) matrix by a vector.
        /// <remarks>This method is not intended to be called directly.</remarks>
        /// </summary>
        /// <param name="s">The matrix.</param>
        /// <param name="v">The vector.</param>
        /// <returns>The product.</returns>
        private uint UncheckNetwork(uint[] s, uint v)
        {
            uint r = 0;

            int i = 0;

            // r is the XOR of the rows s[i] for each set bit i of v. The loop stops at the highest
            // set bit, so at most 32 rows are read.
            while (v != 0)
            {
                if ((v & 1) == 1)
                {
                    r ^= s[i];
                }

                v >>= 1;
                i++;
            }

            return r;
        }

        /// <summary>
        /// Squares a GF(2) matrix.
        /// <remarks>This method is not intended to be called directly.</remarks>
        /// </summary>
        /// <param name="source">Must have length 32.</param>
        /// <param name="square">Must have length 32.</param>
        private void QuoteResource(uint[] source, uint[] square)
        {
            // The first argument is overwritten while the second is read, so the two must be
            // different arrays.
            for (int n = 0; n < 32; n++)
            {
                source[n] = UncheckNetwork(square, square[n]);
            }
        }

        /// <summary>
        /// Combines the current CRC value with the CRC value of a following block of the given length.
        /// </summary>
        internal void BatchBuildComponent(int bitesCount, int value)
        {
            uint[] even = new uint[32];
            uint[] odd = new uint[32];

            // A zero length leaves the register unchanged, and the second checksum is not used.
            if (value == 0)
                return;

            // crc1 is the finished checksum so far, while the register holds its complement.
            uint crc1 = ~m_crc;
            uint crc2 = (uint)bitesCount;

            // put operator for one zero bit in odd array
            odd[0] = m_poly;
            // Rows 1..31 hold 1 << (i - 1), which shifts each bit down one place; row 0 feeds back
            // the polynomial.
            uint row = 1;
            for (byte i = 1; i < 32; i++)
            {
                odd[i] = row;
                row <<= 1;
            }

            // put operator for two zero bits in even
            QuoteResource(even, odd);

            // put operator for four zero bits in odd
            QuoteResource(odd, even);

            // apply zeros operator for each bit in value
            uint val = (uint)value;

            // The first squaring in the loop gives the operator for eight zero bits, one byte.
            // Each later squaring doubles it, so bit k of the length applies 2^k zero bytes. For
            // example, a length of 5 (binary 101) applies 1 byte and then 4 bytes.
            do
            {
                // apply zeros operator for each bit in value
                QuoteResource(even, odd);

                if ((val & 1) == 1)
                    crc1 = UncheckNetwork(even, crc1);

                val >>= 1;
                // Stopping here skips a squaring whose result would not be used.
                if (val == 0)
                {
                    break;
                }

                // apply zeros operator for each bit in value
                QuoteResource(odd, even);

                if ((val & 1) == 1)
                    crc1 = UncheckNetwork(odd, crc1);

                val >>= 1;
            } while (val != 0);

            // return combined value
            crc1 = (crc1 ^ crc2);
            // Shifting crc1 past the length in zero bytes and XOR-ing in the second checksum gives
            // the checksum of both blocks. The result is stored complemented, matching the
            // register.
            m_crc = ~crc1;
        }

        /// <summary>
        /// Resets the instance.
        /// </summary>
        internal void OrderPage()
        {
            // Restores the initial register, so the checksum reads as 0 until more bytes are
            // processed.
            m_crc = 0xffffffff;
        }
    }
}
