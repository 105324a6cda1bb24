using System;

namespace MivaFen.Wpf
{
    /// <summary>
    /// A rectangular matrix of bits, represented as an array of ints.
    /// </summary>
    internal sealed class BitMatrix
    {
        // Any left-over unusued bits are all 0
        internal int width;
        internal int height;
        internal int rowSize;
        internal int[] bits;

        /// <summary>
        /// Initializes a square <code>BitMatrix</code> of the given dimension.
        /// </summary>
        /// <param name="dimension">The dimension.</param>
        internal BitMatrix(int dimension)
            : this(dimension, dimension)
        {
        }

        /// <summary>
        /// Initializes a <code>BitMatrix</code> with the given dimensions.
        /// </summary>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        internal BitMatrix(int width, int height)
        {
            // Each row takes whole ints: rowSize is width / 32 rounded up. For example, width 33
            // needs 2 ints per row, so a height of 10 gives 20 ints.
            if (width < 1 || height < 1)
            {
                throw new ArgumentException(MemoryInfo.BatchBuildMethod(30220));
            }
            this.width = width;
            this.height = height;
            int size = width >> 5; // div 32
            if ((width & unchecked(0x1f)) != 0)
            { // mod 32
                size++;
            }
            rowSize = size;
            bits = new int[size * height];
        }

        /// <summary>
        /// <p>Gets the requested bit, where true means black.</p>
        /// </summary>
        /// <param name="x">The horizontal component (i.e. which column).</param>
        /// <param name="y">The vertical component (i.e. which row).</param>
        /// <returns>value of given bit in matrix.</returns>
        internal bool Get(int x, int y)
        {
            // There is no bounds check. An x at or past width but inside the last word reads a
            // padding bit, and a y past height throws from the array.
            int offset = y * rowSize + (x >> 5);
            return ((bits[offset] >> (x & unchecked(0x1f))) & 1) != 0;
        }

        /// <summary>
        /// <p>Sets the given bit to true.</p>
        /// </summary>
        /// <param name="x">The horizontal component (i.e. which column).</param>
        /// <param name="y">The vertical component (i.e. which row).</param>
        internal void Set(int x, int y)
        {
            // There is no bounds check here either. An x past width within the last word sets a
            // padding bit, which Get then reports.
            int offset = y * rowSize + (x >> 5);
            bits[offset] |= 1 << (x & unchecked(0x1f));
        }

        /// <summary>
        /// <p>Flips the given bit.</p>
        /// </summary>
        /// <param name="x">The horizontal component.</param>
        /// <param name="y">The vertical component.</param>
        internal void Flip(int x, int y)
        {
            int offset = y * rowSize + (x >> 5);
            bits[offset] ^= 1 << (x & unchecked(0x1f));
        }

        /// <summary>
        /// Clears all bits (sets to false).
        /// </summary>
        internal void Clear()
        {
            int bitsLength = bits.Length;
            for (int i = 0; i < bitsLength; i++)
            {
                bits[i] = 0;
            }
        }

        /// <summary> 
        /// <p>Sets a square region of the bit matrix to true.</p>
        /// </summary>
        /// <param name="left">The horizontal position to begin at (inclusive).</param>
        /// <param name="top">The vertical position to begin at (inclusive).</param>
        /// <param name="width">The width of the region.</param>
        /// <param name="height">The height of the region.</param>
        internal void SetRegion(int left, int top, int width, int height)
        {
            // Right and bottom are exclusive. The region must lie fully inside the matrix,
            // otherwise ArgumentException is thrown.
            if (top < 0 || left < 0)
            {
                throw new ArgumentException(MemoryInfo.BatchBuildMethod(30003));
            }
            if (height < 1 || width < 1)
            {
                throw new ArgumentException(MemoryInfo.BatchBuildMethod(30076));
            }
            int right = left + width;
            int bottom = top + height;
            if (bottom > this.height || right > this.width)
            {
                throw new ArgumentException(MemoryInfo.BatchBuildMethod(30149));
            }
            for (int y = top; y < bottom; y++)
            {
                int offset = y * this.rowSize;
                for (int x = left; x < right; x++)
                {
                    this.bits[offset + (x >> 5)] |= 1 << (x & unchecked(0x1f));
                }
            }
        }

        /// <summary>
        /// A fast method to retrieve one row of data from the matrix as a BitArray.
        /// </summary>
        /// <param name="y">The row to retrieve.</param>
        /// <param name="row">An optional caller-allocated BitArray, will be allocated if null or too small.</param>
        /// <returns>The resulting BitArray - this reference should always be used even when passing
        /// your own row</returns>
        internal BitArray GetRow(int y, BitArray row)
        {
            // Whole words are copied, so padding bits come along too. A reused row wider than the
            // matrix keeps its old bits beyond rowSize words.
            if (row == null || row.GetSize() < this.width)
            {
                row = new BitArray(this.width);
            }
            int offset = y * rowSize;
            for (int x = 0; x < rowSize; x++)
            {
                row.SetBulk(x << 5, this.bits[offset + x]);
            }
            return row;
        }

        internal int GetWidth()
        {
            return width;
        }

        internal int GetHeight()
        {
            return height;
        }

        internal int GetDimension()
        {
            // This reports the width, so it means the dimension only for square matrices.
            return width;
        }

        public override System.String ToString()
        {
            var result = new System.Text.StringBuilder(height * (width + 1));
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    result.Append(Get(x, y) ? MemoryInfo.BatchBuildMethod(30215) : MemoryInfo.BatchBuildMethod(30210));
                }
                result.Append('\n');
            }
            return result.ToString();
        }
    }
}
