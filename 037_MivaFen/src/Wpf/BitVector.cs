/*
 * Growable bit string stored most-significant bit first: bit 0 is the top bit of byte 0. Bits are
 * appended one at a time or as whole bytes when aligned, and the backing array doubles in size
 * when full.
 */
using System;
using System.Text;

namespace MivaFen.Wpf
{
    /// <summary>General purpose bit vector type.</summary>
    internal sealed class BitVector
    {
        /// <summary>
        /// Counts only appended bits; the array usually holds more bytes than these need.
        /// </summary>
        private int sizeInBits;
        private byte[] array;
        private const int DefaultSize = 32;

        /// <summary>Constructs an empty vector.</summary>
        internal BitVector()
        {
            sizeInBits = 0;
            array = new byte[DefaultSize];
        }

        internal int At(int index)
        {
            if (index < 0 || index >= this.sizeInBits)
            {
                throw new System.IndexOutOfRangeException(MemoryInfo.BatchBuildMethod(30305));
            }
            // Masking with 0xff reads the byte as unsigned. Index 10 is byte 1 shifted right by 5,
            // the third bit from the top.
            return (array[index >> 3] & unchecked((int)0xff)) >> (7 - (index & unchecked(0x07))) & 1;
        }

        internal int Size()
        {
            return sizeInBits;
        }

        internal int SizeInBytes()
        {
            return (sizeInBits + 7) >> 3;
        }

        internal void AppendBit(int bit)
        {
            switch (bit)
            {
                case 0:
                case 1:
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException(MemoryInfo.BatchBuildMethod(30316));
            }
            // At a byte boundary, AppendByte(0) reserves and zeroes the next byte, growing the
            // array if needed. The 8 bits it counted are then taken back, so sizeInBits counts
            // only real bits.
            int numBitsInLastByte = this.sizeInBits & unchecked(0x07);
            if (numBitsInLastByte == 0)
            {
                AppendByte(0);
                this.sizeInBits -= 8;
            }
            array[this.sizeInBits >> 3] |= (byte)(bit << (7 - numBitsInLastByte));
            this.sizeInBits++;
        }

        /// <summary>
        /// Appends the low numBits of value, highest bit first, with numBits limited to 0..32. When
        /// aligned, whole bytes are copied: value 0x1A5 with 9 bits writes byte 0xD2, then bit 1.
        /// </summary>
        internal void AppendBits(int value, int numBits)
        {
            if (numBits < 0 || numBits > DefaultSize)
            {
                throw new System.ArgumentOutOfRangeException(MemoryInfo.BatchBuildMethod(30323));
            }
            int numBitsLeft = numBits;
            while (numBitsLeft > 0)
            {
                if ((this.sizeInBits & unchecked(0x07)) == 0 && numBitsLeft >= 8)
                {
                    int newByte = (value >> (numBitsLeft - 8)) & unchecked(0xff);
                    AppendByte(newByte);
                    numBitsLeft -= 8;
                }
                else
                {
                    int bit = (value >> (numBitsLeft - 1)) & unchecked(0x01);
                    AppendBit(bit);
                    numBitsLeft--;
                }
            }
        }

        internal void AppendBitVector(BitVector bits)
        {
            int size = bits.Size();
            int i = 0;
            while (i < size)
            {
                AppendBit(bits.At(i));
                i++;
            }
        }

        /// <summary>
        /// Combines only this vector's used bytes; other must have at least that many bytes in its
        /// array.
        /// </summary>
        internal void Xor(BitVector other)
        {
            int sizeInBytes = (this.sizeInBits + 7) >> 3;
            for (int i = 0; i < sizeInBytes; i++)
            {
                this.array[i] ^= other.array[i];
            }
        }

        public override string ToString()
        {
            var result = new System.Text.StringBuilder(sizeInBits);
            int i = 0;
            while (i < sizeInBits)
            {
                if (At(i) == 0)
                {
                    result.Append('0');
                }
                else if (At(i) == 1)
                {
                    result.Append('1');
                }
                i++;
            }
            return result.ToString();
        }

        /// <summary>
        /// Returns the live backing array, which can be longer than SizeInBytes.
        /// </summary>
        internal byte[] GetArray()
        {
            return array;
        }

        private void AppendByte(int value)
        {
            // Doubles when the next byte index reaches the array length, so 32 bytes grow to 64.
            if (this.sizeInBits >> 3 == array.Length)
            {
                byte[] newArray = new byte[this.array.Length << 1];
                System.Array.Copy(this.array, 0, newArray, 0, this.array.Length);
                this.array = newArray;
            }
            this.array[this.sizeInBits >> 3] = (byte)value;
            this.sizeInBits += 8;
        }
    }
}
