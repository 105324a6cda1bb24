/*
 * Stores a grid of on/off cells packed 32 per int, row after row, for the 2D barcode code in this
 * namespace. The constructors size the packed array, Get, Set, Flip and SetRegion address cells
 * through the same row-word arithmetic, and GetRow copies one row's words into a MemorySettings.
 * Every accessor takes the horizontal position first and the row second.
 */
using System;
using System.Text;

namespace MivaFen.NetCore
{
	/// <summary>
	/// Very similar to the BitMatrix --- the functionality here is more than adequate since we have to treat horizontal and vertical
	/// regions seperately...
	/// </summary>
	sealed class BitMatrix
	{
		/// <summary>
		/// Width in cells; each row holds this many bits.
		/// </summary>
		internal int numberOfHorizontalRegions;
		internal int numberOfVerticalRegions;
		/// <summary>
		/// Number of 32-bit words per row, the width rounded up to a multiple of 32.
		/// </summary>
		internal int regionRowSize;
		/// <summary>
		/// Row-major word storage: row r occupies words r * regionRowSize up to (r + 1) *
		/// regionRowSize - 1.
		/// </summary>
		internal int[] bits;

		internal BitMatrix(int numberOfHorizontalRegions)
			: this(numberOfHorizontalRegions, numberOfHorizontalRegions)
		{
		}

		internal BitMatrix(int numberOfHorizontalRegions, int numberOfVerticalRegions)
		{
			if (numberOfHorizontalRegions < 1 || numberOfVerticalRegions < 1)
			{
				throw new System.ArgumentException("Width and Height cannot be less than zero.");
			}

			this.numberOfHorizontalRegions = numberOfHorizontalRegions;
			this.numberOfVerticalRegions = numberOfVerticalRegions;

			// Whole words first; a remainder adds one more. Example: width 45 gives 45 >> 5 = 1,
			// and 45 & 31 = 13 is nonzero, so 2 words per row.
			int regionRowSize = numberOfHorizontalRegions >> 5;

			if ((numberOfHorizontalRegions & 0x1F) != 0)
			{
				regionRowSize += 1;
			}

			this.regionRowSize = regionRowSize;
			bits = new int[regionRowSize * numberOfVerticalRegions];
		}

		internal bool Get(int y, int x)
		{
			// The first parameter is the horizontal bit position and the second the row. Example
			// with 2 words per row: Get(40, 3) reads word 3 * 2 + 1 = 7, bit 40 & 31 = 8.
			int offset = x * regionRowSize + (y >> 5);
			return (bits[offset] >> (y & 0x1F) & 1) != 0;
		}

		internal void Set(int y, int x)
		{
			int offset = x * regionRowSize + (y >> 5);
			bits[offset] |= 1 << (y & 0x1F);
		}

		internal void Flip(int y, int x)
		{
			int offset = x * regionRowSize + (y >> 5);
			bits[offset] ^= 1 << (y & 0x1F);
		}

		internal void Clear()
		{
			int regionRowSize = bits.Length;
			for (int i = 0; i < regionRowSize; i++)
			{
				bits[i] = 0;
			}
		}

		internal void SetRegion(int left, int top, int width, int height)
		{
			if (top < 0 || left < 0)
			{
				throw new System.ArgumentException("Left and top must be greater than 0.");
			}
			if (height < 1 || width < 1)
			{
				throw new System.ArgumentException("Height and Width must greater than 1");
			}

			int endX = left + width;
			int endY = top + height;
			// endX and endY are exclusive, so a region may end exactly at the matrix edge.
			if (endY > numberOfVerticalRegions || endX > numberOfHorizontalRegions)
			{
				throw new System.ArgumentException("Region does not fit the matrix");
			}

			for (int y = top; y < endY; y++)
			{

				int Offset = y * regionRowSize;
				for (int x = left; x < endX; x++)
				{
					bits[Offset + (x >> 5)] |= 1 << (x & 0x1F);
				}
			}
		}

		internal MemorySettings GetRow(int y, MemorySettings aRow)
		{
			// Reuses the caller's row only if it holds at least the matrix width; otherwise a new
			// one is allocated, so callers must use the returned instance.
			if (aRow == null || aRow.SelectStore() < numberOfHorizontalRegions)
			{
				aRow = new MemorySettings(numberOfHorizontalRegions);
			}
			int Offset = y * regionRowSize;
			for (int x = 0; x < regionRowSize; x++)
			{
				// ShowFile takes a bit index and stores to word index >> 5, so x << 5 writes word
				// x of the row.
				aRow.ShowFile(x << 5, bits[Offset + x]);
			}
			return aRow;
		}

		internal int GetWidth()
		{
			return numberOfHorizontalRegions;
		}

		internal int GetHeight()
		{
			return numberOfVerticalRegions;
		}

		internal int GetDimension()
		{
			// Returns the width, the same value as GetWidth.
			return numberOfHorizontalRegions;
		}

		public string ToDisplayString()
		{
			StringBuilder sb = new StringBuilder(this.numberOfVerticalRegions * (this.numberOfHorizontalRegions + 1));
			for (int y = 0; y < this.numberOfVerticalRegions; y++)
			{
				for (int x = 0; x < this.numberOfHorizontalRegions; x++)
				{
					// Set cells print as "X " and clear cells as two spaces, so each cell takes
					// two characters.
					sb.Append(this.Get(x, y) ? "X " : "  ");
				}
				sb.Append('\n');
			}
			return sb.ToString();
		}
	}
}
