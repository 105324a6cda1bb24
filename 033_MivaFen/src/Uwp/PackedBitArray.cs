/*
 * Stores a fixed number of bits packed 32 to an int. Bit i lives in word i >> 5 at position i &
 * 31, so index 37 is bit 5 of word 1. Single-bit operations and the range test share this layout.
 * GetBitArray hands out the live word array, while Reverse replaces that array with a new one.
 */
using System;
using System.Linq;
using System.Text;

namespace MivaFen.Uwp
{
	internal sealed class PackedBitArray
	{
		internal int[] bits;
		internal int size;

		internal PackedBitArray(int size)
		{
			if (size < 1)
			{
				// A size of 1 is accepted, since only sizes below 1 throw.
				throw new ArgumentException("Array size must be greater than 1.");
			}
			this.size = size;
			this.bits = MakeArray(size);
		}

		internal int GetSize()
		{
			return size;
		}

		internal bool Get(int index)
		{
			return ((this.bits[index >> 5] & (1 << (index & (32 - 1)))) != 0);
		}

		internal void Set(int index)
		{
			this.bits[index >> 5] |= 1 << (index & (32 - 1));
		}

		internal void Flip(int index)
		{
			this.bits[index >> 5] ^= 1 << (index & (32 - 1));
		}

		/// <summary>
		/// Overwrites the entire 32-bit word that contains index, not just one bit.
		/// </summary>
		internal void SetBulk(int index, int newBits)
		{
			this.bits[index >> 5] = newBits;
		}

		internal void Clear()
		{
			int length = bits.Length;

			for (int i = 0; i < length; i++)
			{
				bits[i] = 0;
			}
		}

		/// <summary>
		/// Tests the half-open range [start, end), and an empty range counts as true. Each word is
		/// checked with a mask over its covered bits. For example, start 3 and end 10 give mask
		/// bits 3 to 9 of word 0.
		/// </summary>
		internal bool IsRange(int start, int end, bool value)
		{
			if (end < start)
			{
				throw new ArgumentException();
			}

			if (end == start)
			{
				return true;
			}

			end--;
			int firstInt = start >> 5;
			int lastInt = end >> 5;

			for (int i = firstInt; i <= lastInt; i++)
			{
				int firstBit = (i > firstInt) ? 0 : (start & (32 - 1));
				int lastBit = (i < lastInt) ? 31 : (end & 31);

				int mask;

				if (firstBit == 0 && lastBit == 31)
				{
					mask = ~0;
				}
				else
				{
					mask = 0;

					for (int j = firstBit; j <= lastBit; j++)
					{
						mask |= 1 << j;
					}
				}

				if ((this.bits[i] & mask) != ((value == true) ? mask : 0))
				{
					return false;
				}
			}

			return true;
		}

		internal int[] GetBitArray()
		{
			// Returns the internal array itself, so callers see later Set and Flip changes until
			// Reverse swaps the array.
			return bits;
		}

		internal void Reverse()
		{
			// New bit i takes old bit size-1-i. Only the first size bits are mirrored, and unused
			// high bits of the last word end up clear.
			int[] newBits = new int[bits.Length];
			int length = size;
			for (int i = 0; i < length; i++)
				if (Get(length - i - 1))
					newBits[i >> 5] |= 1 << (i & (32 - 1));
			bits = newBits;
		}

		private static int[] MakeArray(int size)
		{
			// Rounds up to whole words: size 32 gives 1 word, and size 33 gives 2.
			int arraySize = size >> 5;
			if ((size & (32 - 1)) != 0)
				arraySize++;
			return new int[arraySize];
		}

		public override string ToString()
		{
			StringBuilder result = new StringBuilder(size);
			for (int i = 0; i < size; i++)
			{
				// Puts a space before every group of 8 bits, so the text starts with a space. Set
				// bits show as X and clear bits as '.'.
				if ((i & 7) == 0)
					result.Append(' ');
				result.Append(Get(i) ? 'X' : '.');
			}
			return result.ToString();
		}
	}
}
