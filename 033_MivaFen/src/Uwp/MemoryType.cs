/*
 * Computes a 32-bit cyclic redundancy check from a 256-entry lookup table built from a polynomial,
 * by default the reflected form of the standard CRC-32 polynomial. The running value lives in
 * register, which is preset to all ones. ClearStub and the SelectBitmap overloads feed bytes into
 * it, and ExtractResource returns its complement as the finished checksum. The msbFirst flag picks
 * the bit order of both the table and the update step. SortImage folds the checksum of a following
 * block into register, and UncheckAssembly resets register so the instance can be reused.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Uwp
{
    internal class MemoryType
    {
        private uint polynomial;
        /// <summary>
        /// Counts only bytes passed through ClearStub; the single-byte overloads, SortImage and
        /// UncheckAssembly leave it unchanged.
        /// </summary>
        private long length;
        private bool msbFirst;

        private uint[] table;
        private const int BufferSize = 8192;

        /// <summary>
        /// All-ones preset, which ExtractResource complements on the way out.
        /// </summary>
        private uint register = 0xffffffff;

        internal MemoryType()
            : this(false)
        {
        }

        internal MemoryType(bool msbFirst)
            : this(unchecked((int)0xedb88320), msbFirst)
        {
        }

        internal MemoryType(int polynomial, bool msbFirst)
        {
            this.msbFirst = msbFirst;

            this.polynomial = (uint)polynomial;
            this.BuildTable();
        }

        internal long RegisterView
        {
            get { return this.length; }
        }

        internal int ExtractResource
        {
            get { return ~(int)this.register; }
        }

        internal int Allocate(int crc, byte value)
        {
            return this.RemoveProject((uint)crc, value);
        }

        /// <summary>
        /// Performs one lsb-first table step on a value the caller holds, ignoring register and
        /// msbFirst. The low byte of crc XOR value picks the entry, which is then XORed with crc
        /// shifted right by eight. No complement is applied, so callers handle the preset and the
        /// final inversion themselves.
        /// </summary>
        internal int RemoveProject(uint crc, byte value)
        {
            return (int)this.table[((int)crc ^ value) & 0xff] ^ (int)(crc >> 8);
        }

        /// <summary>
        /// Only a null buffer is rejected; offset and count are not checked, so a slice past the
        /// end fails with the array's index exception.
        /// </summary>
        internal void ClearStub(byte[] buffer, int offset, int count)
        {
            if (buffer == null)
            {
                throw new Exception("The data buffer must not be null.");
            }

            for (int i = 0; i < count; ++i)
            {
                var index = offset + i;

                byte y = buffer[index];

                if (this.msbFirst)
                {
                    uint ent = this.register >> 24 ^ y;
                    this.register = (this.register << 8) ^ this.table[(int)ent];
                }
                else
                {
                    uint ent = (this.register & 0xff) ^ y;
                    this.register = (this.register >> 8) ^ this.table[(int)ent];
                }
            }

            this.length += count;
        }

        internal void SelectBitmap(byte value)
        {
            if (this.msbFirst)
            {
                uint ent = this.register >> 24 ^ value;
                this.register = (this.register << 8) ^ this.table[(int)ent];
            }
            else
            {
                uint ent = (this.register & 0xff) ^ value;
                this.register = (this.register >> 8) ^ this.table[(int)ent];
            }
        }

        internal void SelectBitmap(byte value, int repeatCount)
        {
            while (repeatCount-- > 0)
            {
                if (this.msbFirst)
                {
                    uint ent = this.register >> 24 ^ value;
                    this.register = (this.register << 8) ^ this.table[(int)(ent >= 0 ? ent : ent + 256)];
                }
                else
                {
                    uint ent = (this.register & 0xff) ^ value;
                    this.register = (this.register >> 8) ^ this.table[(int)(ent >= 0 ? ent : ent + 256)];
                }
            }
        }

        /// <summary>
        /// Reverses all 32 bits by swapping neighbouring bits, then bit pairs, then nibbles, then
        /// the four bytes.
        /// </summary>
        private static uint ReverseBits(uint value)
        {
            uint goodNum = value;

            goodNum = ((goodNum & 0x55555555U) << 1) | ((goodNum >> 1) & 0x55555555U);//// consecutive groups of 1 bit = 2 bits
            goodNum = ((goodNum & 0x33333333U) << 2) | ((goodNum >> 2) & 0x33333333U);//// consecutive groups of 2 bits = 4 bits 
            goodNum = ((goodNum & 0x0F0F0F0FU) << 4) | ((goodNum >> 4) & 0x0F0F0F0FU);//// consecutive groups of 4 bits = 8 bits 
            goodNum = (goodNum << 24) |
                       ((goodNum & 0x0000ff00) << 8) |
                       ((goodNum >> 8) & 0x0000ff00) |
                       (goodNum >> 24);

            return goodNum;
        }

        /// <summary>
        /// Multiply-and-mask bit reversal of one byte, where the last multiply gathers the selected
        /// bits reversed into bits 24 to 31; for example, 0x01 gives 0x80.
        /// </summary>
        private static byte ReverseBits(byte value)
        {
            int val = value * 0x00020202;
            uint hi = unchecked((uint)(val & 0x01044110));
            uint lo = unchecked((uint)((val * 4) & 0x02088220));

            return unchecked((byte)((0x01001001 * (hi + lo)) >> 24));
        }

        /// <summary>
        /// For each byte value, shifts right eight times and XORs in the polynomial whenever a one
        /// bit drops out. The loop ends when low wraps from 255 back to 0, which gives exactly 256
        /// passes.
        /// </summary>
        private void BuildTable()
        {
            this.table = new uint[256];
            uint high;
            byte low = 0x00;

            do
            {
                high = low;
                for (byte i = 8; i > 0; i--)
                {
                    if ((high & 1) == 1)
                    {
                        high = unchecked((high >> 1) ^ this.polynomial);
                    }
                    else
                    {
                        high >>= 1;
                    }
                }

                // For msbFirst, both the index and the entry are bit-reversed, turning the
                // reflected table into the unreflected one that the left-shifting update expects.
                if (this.msbFirst)
                {
                    this.table[MemoryType.ReverseBits(low)] = MemoryType.ReverseBits(high);
                }
                else
                {
                    this.table[low] = high;
                }

                low++;
            }
            while (low != 0);
        }

        /// <summary>
        /// Multiplies a 32-by-32 bit matrix over GF(2) by a vector: each set bit i of vector XORs
        /// column matrix[i] into the sum.
        /// </summary>
        private uint MultiplyMatrix(uint[] matrix, uint vector)
        {
            uint sum = 0;

            for (int i = 0; vector != 0; ++i)
            {
                if ((vector & 1) == 1)
                {
                    sum ^= matrix[i];
                }

                vector >>= 1;
            }

            return sum;
        }

        private void SquareMatrix(uint[] square, uint[] matrix)
        {
            for (int k = 0; k < 32; k++)
            {
                square[k] = this.MultiplyMatrix(matrix, matrix[k]);
            }
        }

        /// <summary>
        /// Treats register as the CRC of the data already fed and otherCrc as the CRC of a
        /// following block of otherLength bytes. It advances the first CRC across otherLength zero
        /// bytes, then XORs in otherCrc, leaving register as the CRC of the two blocks joined.
        /// </summary>
        internal void SortImage(int otherCrc, int otherLength)
        {
            uint[] even = new uint[32];
            uint[] odd = new uint[32];

            if (otherLength == 0)
            {
                return;
            }

            uint pt = ~this.register;
            uint crc = (uint)otherCrc;
            // odd starts as the operator for one zero bit. Squaring twice yields the two-bit and
            // then four-bit operators, so the loop's first squaring gives one zero byte.
            odd[0] = this.polynomial;
            uint row = 1;

            for (int n = 1; n < 32; n++)
            {
                odd[n] = row;
                row <<= 1;
            }

            this.SquareMatrix(even, odd); // even = odd squared
            this.SquareMatrix(odd, even); // odd = even squared

            uint len2 = (uint)otherLength;

            // Binary exponentiation over the byte count: for otherLength 3 (binary 11), the
            // one-byte operator is applied and then the two-byte one, three zero bytes in all.
            do
            {
                this.SquareMatrix(even, odd); // even = odd squared
                if ((len2 & 1) == 1)
                {
                    pt = this.MultiplyMatrix(even, pt);
                }

                len2 >>= 1;
                if (len2 == 0)
                {
                    break;
                }

                this.SquareMatrix(odd, even); // odd = even squared
                if ((len2 & 1) == 1)
                {
                    pt = this.MultiplyMatrix(odd, pt);
                }

                len2 >>= 1;
            }
            while (len2 != 0);

            pt ^= crc;
            this.register = ~pt;
        }

        internal void UncheckAssembly()
        {
            this.register = 0xffffffff;
        }
    }
}
