/*
 * Packs a fixed number of bits into 32-bit ints, where bit i lives in word i >> 5 at position i &
 * 31. Bits can be tested, set, flipped, cleared together, checked over a range, or reversed in
 * order. The word array is exposed directly for bulk access. The size in bits is kept separately
 * because the last word may hold unused high bits.
 */
using System;
using System.Text;
namespace MivaFen.Xamarin.iOS
{
	/// <summary>
	/// Represents a vector of bits more compactly than a boolean[].
	/// </summary>
	internal sealed class DirectoryTable
	{

		/// <summary>
		/// The underlying array of ints, low bits first.
		/// </summary>
		internal int[] activeValues;
		/// <summary>
		/// The size of this vector, in bits.
		/// </summary>
		internal int urlDisposed;

		/// <summary>
		/// Initializes a new instance of the <see cref="DirectoryTable"/> class.
		/// </summary>
		/// <param name="size">Size in bits.</param>
		internal DirectoryTable(int size)
		{
			if (size < 1)
			{
				// A size below one is rejected, so the word array always has at least one element.
				throw new System.ArgumentException(SolutionQueue.TestLine(79303));
			}
			urlDisposed = size;
			this.activeValues = FindXmlFile(size);
		}
		
		/// <summary>
		/// Gets the bit size.
		/// </summary>
		/// <returns> size of this vector, in bits</returns>
		internal int CheckVector()
		{
			return urlDisposed;
		}

		/// <param name="i">bit to get
		/// 
		/// </param>
		/// <returns> true iff bit i is set
		/// </returns>

		internal bool CopyPackage(int i)
		{
			return (this.activeValues[i >> 5] & (1 << (i & 0x1F))) != 0;
		}

		/// <summary>
		/// Sets the bit at the specified index.
		/// </summary>
		/// <param name="i">The bit to set.</param>
		internal void DisconnectWindow(int i)
		{
			this.activeValues[i >> 5] |= 1 << (i & 0x1F);
		}

		/// <summary>
		/// Flips the bit at the specified index.
		/// </summary>
		/// <param name="i">The bit to flip.</param>
		internal void TestIcon(int i)
		{
			this.activeValues[i >> 5] ^= 1 << (i & 0x1F);
		}
		
		/// <param name="i">index of word to set
		/// </param>
		/// <param name="newBits">the new value of the word
		/// </param>
		internal void OpenPlugin(int i, int newBits)
		{
			// The index is treated as a bit position and shifted, so any i from 32 to 63 replaces
			// word 1 as a whole.
			this.activeValues[i >> 5] = newBits;
		}

		/// <summary>
		/// Clears all bits (sets to false).
		/// </summary>
		internal void ReplaceToolbar()
		{
			for (int i = this.activeValues.Length, j = 0; j < i; j++)
			{
				this.activeValues[j] = 0;
			}
		}

		/// <summary> Efficient method to check if a range of bits is set, or not set.
		/// 
		/// </summary>
		/// <param name="start">start of range, inclusive.
		/// </param>
		/// <param name="end">end of range, exclusive
		/// </param>
		/// <param name="value">if true, checks that bits in range are set, otherwise checks that they are not set
		/// </param>
		/// <returns> true iff all bits are set or not set in range, according to value argument
		/// </returns>
		/// <throws>  ArgumentException if end is less than start </throws>
		internal bool OpenContext(int start, int end, bool value)
		{
			if (end < start)
			{
				throw new System.ArgumentException();
			}
			if (end == start)
			{
				return true;
			}
			end--; // will be easier to treat this as the last actually set bit -- inclusive
			int firstInt = start >> 5;
			int lastInt = end >> 5;

			// Each word gets a mask of the bits in range: full words use all ones, and the first
			// and last words are trimmed. For start 3 and end 40, end becomes 39, word 0 checks
			// bits 3 through 31 and word 1 checks bits 0 through 7.
			for (int k = firstInt; k <= lastInt; k++)
			{
				int firstBit = k > firstInt ? 0 : start & 0x1F;
				int lastBit = k < lastInt ? 0x1F : end & 0x1F;
				int mask;
				if (firstBit == 0 && lastBit == 0x1F)
				{
					mask = - 1;
				}
				else
				{
					mask = 0;
					for (int i = firstBit; i <= lastBit; i++)
					{
						mask |= 1 << i;
					}
				}

				// The masked word must equal the mask when checking set bits, or zero when
				// checking clear bits; the first mismatching word ends the check.
				if ((this.activeValues[k] & mask) != (value?mask:0))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Gets the underlying array of ints, low bits first.
		/// </summary>
		/// <returns></returns>
		internal int[] RemoveDirectory()
		{
			return activeValues;
		}

		/// <summary>
		/// Reverses all bits in the array.
		/// </summary>
		internal void ShowActivity()
		{
			int[] newBits = new int[activeValues.Length];
			// Bit i of the result takes bit size - 1 - i of the old vector, so with size 10 old
			// bit 0 becomes bit 9; unused high bits of the last word end up zero.
			for (int i = 0; i < urlDisposed; i++)
			{
				if (CopyPackage(urlDisposed - i - 1))
				{
					newBits[i >> 5] |= 1 << (i & 0x1F);
				}
			}
			activeValues = newBits;
		}
		
		private static int[] FindXmlFile(int size)
		{
			// Rounds up to whole words: 32 bits need one int, 33 need two.
			int arraySize = size >> 5;
			if ((size & 0x1F) != 0)
			{
				arraySize++;
			}
			return new int[arraySize];
		}

		public override string ToString()
		{
			var result = new StringBuilder(urlDisposed);
			for (int i = 0; i < urlDisposed; i++)
			{
				// A space precedes every group of eight bits, including the first, so 10 bits
				// print as a space, eight marks, a space and two marks.
				if ((i & 0x07) == 0)
				{
					result.Append(' ');
				}
				result.Append(CopyPackage(i)?'X':'.');
			}
			return result.ToString();
		}
	}

}
