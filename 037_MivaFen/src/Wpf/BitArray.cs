/*
 * Fixed-size bit set packed 32 bits per int. Bit i lives in word i>>5 at position i&31, so bit 0
 * is the lowest bit of the first word. Single-bit access, whole-word writes, range tests, reversal
 * and the text dump all rely on that layout.
 */
namespace MivaFen.Wpf
{
    /// <summary>
    /// An array of bits, represented compactly by an array of ints.
    /// </summary>
    internal sealed class BitArray
    {
        internal int[] bits;
        internal int size;

        /// <summary>
        /// Sizes below one are rejected; MakeArray rounds the word count up.
        /// </summary>
        internal BitArray(int size)
        {
            if (size < 1)
            {
                throw new System.ArgumentException(MemoryInfo.BatchBuildMethod(29934));
            }
            this.size = size;
            this.bits = MakeArray(size);
        }

        internal int GetSize()
        {
            return size;
        }

        internal bool Get(int i)
        {
            // Example: bit 37 is word 1, position 5.
            return (this.bits[i >> 5] & (1 << (i & unchecked(0x1f)))) != 0;
        }

        internal void Set(int i)
        {
            this.bits[i >> 5] |= 1 << (i & unchecked(0x1f));
        }

        internal void Flip(int i)
        {
            this.bits[i >> 5] ^= 1 << (i & unchecked(0x1f));
        }

        /// <summary>
        /// Overwrites the whole word containing bit i, replacing its 31 neighbours too;
        /// BitMatrix.GetRow passes x&lt;&lt;5 to fill a row one word at a time.
        /// </summary>
        internal void SetBulk(int i, int newBits)
        {
            this.bits[i >> 5] = newBits;
        }

        internal void Clear()
        {
            int bitsLength = bits.Length;
            for (int i = 0; i < bitsLength; i++)
            {
                bits[i] = 0;
            }
        }

        /// <summary>
        /// Tests whether every bit in [start, end) equals value, and an empty range counts as true.
        /// Example: start 3, end 40 checks bits 3..31 of word 0 and bits 0..7 of word 1 through
        /// per-word masks.
        /// </summary>
        internal bool IsRange(int start, int end, bool value)
        {
            if (end < start)
            {
                throw new System.ArgumentException();
            }
            if (end == start)
            {
                return true;
            }
            end--; // will be easier to do inclusive end

            int firstInt = start >> 5;
            int lastInt = end >> 5, i = firstInt;
            while (i <= lastInt)
            {
                int firstBit = i > firstInt ? 0 : start & unchecked(0x1f);
                int lastBit = i < lastInt ? 31 : end & unchecked(0x1f);
                int mask;
                if (firstBit == 0 && lastBit == 31)
                {
                    mask = unchecked((int)0xFFFFFFFF);
                }
                else
                {
                    mask = 0;
                    for (int j = firstBit; j <= lastBit; j++)
                    {
                        mask |= 1 << j;
                    }
                }
                if ((this.bits[i] & mask) != (value ? mask : 0))
                {
                    return false;
                }
                i++;
            }
            return true;
        }

        internal int[] GetBitArray()
        {
            return bits;
        }

        /// <summary>
        /// Bit size-1 becomes bit 0 and so on down; bits beyond size stay zero in the new array,
        /// and size is unchanged.
        /// </summary>
        internal void Reverse()
        {
            var bits = this.bits;
            var size = this.size;

            var newBits = new int[bits.Length];
            var remaining = size;
            var index = 0;
            while (remaining > 0)
            {
                if (Get(remaining - 1))
                {
                    newBits[index >> 5] |= 1 << (index & unchecked(0x1f));
                }
                index++;
                remaining--;
            }
            this.bits = newBits;
        }

        /// <summary>
        /// Rounds up, so a size of 33 needs two words.
        /// </summary>
        private static int[] MakeArray(int size)
        {
            int arraySize = size >> 5;
            if ((size & unchecked(0x1f)) != 0)
            {
                arraySize++;
            }
            return new int[arraySize];
        }

        public override string ToString()
        {
            var result = new System.Text.StringBuilder(size);
            for (int i = 0, count = size; i < count; i++)
            {
                // A space precedes every group of eight, including the first.
                if ((i & unchecked(0x07)) == 0)
                {
                    result.Append(' ');
                }
                result.Append(Get(i) ? 'X' : '.');
            }
            return result.ToString();
        }
    }
}
