using System;
using System.Text;

namespace MivaFen.NetCore
{
	/// <summary>
	/// A simple array of bits stored in 32-bit words.
	/// </summary>
	sealed class MemorySettings
	{
		/// <summary>
		/// Bit i lives in word i &gt;&gt; 5 at position i &amp; 31, least significant first.
		/// Example: bit 37 is bit 5 of word 1.
		/// </summary>
		internal int[] bits;
		internal int size;

		internal MemorySettings(int size)
		{
			// Size 0 or less is rejected; size 1 is accepted.
			if (size < 1)
			{
				throw new ArgumentException("Array size must be greater than 1.");
			}
			this.size = size;
			this.bits = MakeArray(size);
		}

		internal int SelectStore()
		{
			return this.size;
		}

		/// <summary>
		/// Gets a particular bit from the array of words at position i/32
		/// then the rest of the operation takes place using hexadecimal
		/// operators and logic operations.
		/// </summary>
		/// <param name="i">Gets if the bit at this index is set or not</param>
		/// <returns>if the bit at index i is set</returns>
		internal bool AttachToolbar(int i)
		{
			return (bits[i >> 5] & (1 << (i & 0x1F))) != 0;
		}

		internal void CloseNode(int i)
		{
			bits[i >> 5] |= 1 << (i & 0x1F);
		}

		internal void InsertPath(int i)
		{
			bits[i >> 5] ^= 1 << (i & 0x1F);
		}

		/// <summary>
		/// Overwrites the whole word that holds bit i, so i is expected to be a multiple of 32.
		/// </summary>
		internal void ShowFile(int i, int value)
		{
			bits[i >> 5] = value;
		}

		internal void ClearConnection()
		{
			int length = bits.Length;
			for (int i = 0; i < length; i++)
			{
				bits[i] = 0;
			}
		}

		/// <summary>
		/// Checks whether the bits from index start up to end - 1 all have the given value.
		/// </summary>
		/// <param name="start">index of the first bit</param>
		/// <param name="end">index after the last bit</param>
		/// <param name="aBit">the value the bits are compared against</param>
		/// <returns>true if all bits in the range have the value aBit</returns>
		internal bool ViewAddin(int start, int end, bool aBit)
		{
			if (end < start)
			{
				throw new ArgumentException();
			}
			if (end == start)
			{
				return true; // empty range
			}

			// end is exclusive. Example: start 3 and end 40 check bits 3..31 of word 0 and bits
			// 0..7 of word 1.
			end--;

			int leftOffset = start >> 5;
			int rightOffset = end >> 5;
			for (int i = leftOffset; i <= rightOffset; i++)
			{
				int bitsToLeftBorder = (i > leftOffset) ? 0 : start & 0x1F;
				int bitsToRightBorder = (i < rightOffset) ? 0x1F : end & 0x1F;
				int mask;
				if (bitsToLeftBorder == 0 && bitsToRightBorder == 0x1F)
				{
					mask = -1; // the whole word is in the range
				}
				else
				{
					mask = 0;
					for (int j = bitsToLeftBorder; j <= bitsToRightBorder; j++)
					{
						mask |= 1 << j;
					}
				}
				if ((bits[i] & mask) != (aBit ? mask : 0))
				{
					return false;
				}
			}
			return true;
		}


		/// <summary>
		/// Returns the backing array itself, so writes to it change this object.
		/// </summary>
		internal int[] InsertRegistry()
		{
			return bits;
		}

		/// <summary>
		/// Reverses the order of the first size bits. Bits beyond size end up 0.
		/// </summary>
		internal void UpdateFile()
		{
			int nBits = bits.Length;
			int[] tempBits = new int[nBits];
			for (int x = 0; x < size; x++)
			{
				if (AttachToolbar(size - x - 1))
				{
					tempBits[x >> 5] |= 1 << (x & 0x1F);
				}
			}
			bits = tempBits;
		}

		// amount of ints necessary to keep number of bits size
		private static int[] MakeArray(int size)
		{
			int dimension = size >> 5;
			if ((size & 0x1F) != 0)
			{
				dimension += 1;
			}
			return new int[dimension];
		}

		public string ListSelection()
		{
			StringBuilder sb = new StringBuilder(this.size);
			for (int i = 0; i < this.size; i++)
			{
				// Puts a space before each group of 8 bits.
				if ((i & 0x7) == 0)
				{
					sb.Append(' ');
				}
				sb.Append(this.AttachToolbar(i) ? 'X' : '.');
			}
			return sb.ToString();
		}
	}
}
