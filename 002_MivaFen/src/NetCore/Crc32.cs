/*
 * Computes a CRC-32 checksum over bytes fed in through Update or UpdateByte, keeping a running
 * register that Crc32Result complements into the checksum. The constructor builds a 256-entry
 * lookup table from the polynomial, and each update step indexes that table with one byte mixed
 * into the register. The reverseBits flag picks the update direction: by default the low byte
 * drives the lookup and the register shifts right, and when set the top byte drives it and the
 * register shifts left. Combine merges the checksum of a following block into the register, and
 * Reset starts over.
 */
using System;

namespace MivaFen.NetCore
{
    /// <summary>
    /// Table-driven CRC-32 register. The register starts at all ones, and Crc32Result returns its
    /// complement as the checksum.
    /// </summary>
    internal class Crc32
    {
        private uint polynomial;
        private long totalBytesRead;
        private bool reverseBits;
        private uint[] crcTable;
        private const int BufferSize = 8192;

        internal Crc32() : this(false)
        {
        }

        /// <summary>
        /// Passes a fixed default polynomial; the parameterless constructor also passes reverseBits
        /// false.
        /// </summary>
        internal Crc32(bool reverseBits) : this(-306674912, reverseBits)
        {
        }

        /// <summary>
        /// All ones is the start value. Reset restores it.
        /// </summary>
        private uint register = 4294967295u;

        internal Crc32(int polynomial, bool reverseBits)
        {
            this.reverseBits = reverseBits;
            this.polynomial = (uint) polynomial;
            GenerateLookupTable();
        }

        /// <summary>
        /// Counts only bytes passed to Update; UpdateByte, Combine and Reset leave it unchanged.
        /// </summary>
        internal long TotalBytesRead => totalBytesRead;

        /// <summary>
        /// A register still at all ones yields 0, and the cast can give a negative int.
        /// </summary>
        internal int Crc32Result => (int) ~register;

        internal int ComputeCrc32(int crc, byte value) =>
            ComputeCrc32Internal((uint) crc, value);

        /// <summary>
        /// Works on a caller-held value and returns the next one, leaving the register untouched.
        /// </summary>
        internal int ComputeCrc32Internal(uint crc, byte value) =>
            (int) crcTable[(int) (crc ^ value) & 255] ^ (int) (crc >> 8);

        /// <summary>
        /// Feeds count bytes starting at offset into the register and adds count to TotalBytesRead.
        /// </summary>
        internal void Update(byte[] block, int offset, int count)
        {
            if (block == null)
                throw new Exception("The data buffer must not be null.");

            // Reads block[offset] through block[offset + count - 1], so the caller must keep that
            // range inside block.
            for (var i = 0; i < count; i++)
            {
                var position = offset + i;
                var current = block[position];

                // With reverseBits the top byte selects the table entry and the register shifts
                // left; otherwise the low byte selects it and the register shifts right.
                if (reverseBits)
                {
                    var index = (register >> 24) ^ current;
                    register = (register << 8) ^ crcTable[(int) index];
                }
                else
                {
                    var index = (register & 255) ^ current; //index & 0xFF is equal to index since we do not propagate the sign.
                    register = (register >> 8) ^ crcTable[(int) index];
                }
            }

            totalBytesRead += count;
        }

        internal void UpdateByte(byte value)
        {
            unchecked
            {
                if (reverseBits)
                {
                    var index = (register >> 24) ^ value;
                    register = (register << 8) ^ crcTable[(int) index];
                }
                else
                {
                    var index = (register & 255) ^ value; //index & 0xFF is equal to index since we do not propagate the sign.
                    register = (register >> 8) ^ crcTable[(int) index];
                }
            }
        }

        /// <summary>
        /// Feeds the same byte count times, as for a run of repeated bytes, without changing
        /// TotalBytesRead.
        /// </summary>
        internal void UpdateByte(byte value, int count)
        {
            unchecked
            {
                while (count-- > 0)
                {
                    if (reverseBits)
                    {
                        var index = (register >> 24) ^ value;
                        register = (register << 8) ^ crcTable[(int) (index >= 0 ? index : index + 256)];
                    }
                    else
                    {
                        var index = (register & 255) ^ value;
                        register = (register >> 8) ^ crcTable[(int) (index >= 0 ? index : index + 256)];
                    }
                }
            }
        }

        /// <summary>
        /// Reverses all 32 bits by swapping neighbouring bits, then pairs, then nibbles, and
        /// finally reversing the byte order.
        /// </summary>
        private static uint ReverseBits(uint data)
        {
            unchecked
            {
                var result = data;
                result = ((result & 1431655765) << 1) | ((result >> 1) & 1431655765);
                result = ((result & 858993459) << 2) | ((result >> 2) & 858993459);
                result = ((result & 252645135) << 4) | ((result >> 4) & 252645135);
                result = (result << 24) | ((result & 65280) << 8) | ((result >> 8) & 65280) | (result >> 24);
                return result;
            }
        }

        private static byte ReverseBits(byte data)
        {
            unchecked
            {
                var spread = data * 131586;
                var mask = 17055760u;
                var low = ((uint) spread) & mask;
                var high = ((uint) (spread << 2)) & (mask << 1);
                return (byte) ((16781313u * (low + high)) >> 24);
            }
        }

        private void GenerateLookupTable()
        {
            crcTable = new uint[256];
            byte dividend = 0;
            unchecked
            {
                do
                {
                    uint remainder = dividend;
                    // Eight right shifts, each followed by an XOR with the polynomial when the bit
                    // shifted out was 1, give the entry for this byte.
                    for (byte bit = 8; bit > 0; bit--)
                    {
                        if ((remainder & 1) == 1)
                            remainder = (remainder >> 1) ^ polynomial;
                        else
                            remainder >>= 1;
                    }

                    // Storing both index and entry bit-reversed makes the table fit the
                    // left-shifting update.
                    if (reverseBits)
                    {
                        crcTable[ReverseBits(dividend)] = ReverseBits(remainder);
                    }
                    else
                    {
                        crcTable[dividend] = remainder;
                    }

                    // dividend is a byte, so passing 255 wraps to 0 and ends the loop after all
                    // 256 entries.
                    dividend++;
                } while (dividend != 0);
            }
        }

        /// <summary>
        /// Multiplies a 32 by 32 matrix over GF(2) by a vector by XORing the columns where the
        /// vector has a 1 bit, so a vector of 5 gives matrix[0] ^ matrix[2].
        /// </summary>
        private uint MultiplyMatrixVector(uint[] matrix, uint vector)
        {
            unchecked
            {
                var sum = 0u;
                var index = 0;
                while (vector != 0)
                {
                    if ((vector & 1u) == 1)
                        sum ^= matrix[index];
                    vector >>= 1;
                    index++;
                }

                return sum;
            }
        }

        /// <summary>
        /// square must be a different array from matrix, since each row reads all of matrix.
        /// </summary>
        private void SquareMatrix(uint[] square, uint[] matrix)
        {
            for (var i = 0; i < 32; i++)
            {
                square[i] = MultiplyMatrixVector(matrix, matrix[i]);
            }
        }

        /// <summary>
        /// Extends the running checksum as if a block of length bytes with finished checksum crc
        /// followed the data fed so far: the current checksum is advanced by length zero bytes,
        /// then XORed with crc.
        /// </summary>
        internal void Combine(int crc, int length)
        {
            unchecked
            {
                var even = new uint[32];
                var odd = new uint[32];

                if (length == 0) return;

                var crc1 = ~register;
                var crc2 = (uint) crc;
                // odd starts as the operator for one zero bit; two squarings below turn it into
                // the four-bit operator.
                odd[0] = polynomial;
                var row = 1u;
                int i;
                for (i = 1; i < 32; i++)
                {
                    odd[i] = row;
                    row <<= 1;
                }

                SquareMatrix(even, odd);
                SquareMatrix(odd, even);

                var remaining = (uint) length;
                // Each pass squares again, giving the one-byte, two-byte, four-byte operators and
                // so on, applied for each set bit of length; for length 3 the one-byte and
                // two-byte operators are both applied.
                do
                {
                    SquareMatrix(even, odd);
                    if ((remaining & 1) == 1)
                        crc1 = MultiplyMatrixVector(even, crc1);

                    remaining >>= 1;
                    if (remaining == 0) break;

                    SquareMatrix(odd, even);
                    if ((remaining & 1) == 1)
                        crc1 = MultiplyMatrixVector(odd, crc1);

                    remaining >>= 1;
                } while (remaining != 0);

                crc1 ^= crc2;

                // Stored complemented so that Crc32Result returns the combined checksum.
                register = ~crc1;
            }
        }

        internal void Reset()
        {
            // Only the register restarts; TotalBytesRead keeps its count.
            register = 4294967295u;
        }
    }
}
