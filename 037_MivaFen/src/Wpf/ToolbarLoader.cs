/*
 * Stores a fixed number of bits packed 32 per int, with bit i in word i>>5 at position i&31, least
 * significant first. Callers set, toggle or test bits, replace whole words, check that a range is
 * all set or all clear, reverse the bit order, or read the backing array directly. ExitView
 * replaces BuildField, so a reference taken from Build before a reversal no longer reflects the
 * bits.
 */
using System;
using System.Text;

namespace MivaFen.Wpf
{
	/// <summary>
	/// A BitArray represents an array of bits.
	/// </summary>
	internal sealed class ToolbarLoader
	{
		internal int[] BuildField;
		internal int BitLength;

		/// <summary>
		/// Initializes a BitArray that can hold n bits.
		/// </summary>
		internal ToolbarLoader(int n)
		{
			if (n < 1)
			{
				throw new ArgumentException(AssemblyDesigner.ViewDomain(29934));
			}
			BitLength = n;
			BuildField = MakeArray(n);
		}

		/// <summary>
		/// Returns the number of bits in the array.
		/// </summary>
		internal int SearchTextFile()
		{
			return BitLength;
		}

		/// <summary>
		/// The function returns whether a particular bit is set
		/// </summary>
		internal bool ExtractIcon(int i)
		{
			// Index 37 reads word 1, bit 5.
			return (BuildField[i >> 5] & (1 << (i & 31))) != 0;
		}

		/// <summary>
		/// Sets the value of the bit with the specified index to true.
		/// </summary>
		internal void AddDatabase(int i)
		{
			BuildField[i >> 5] |= 1 << (i & 31);
		}

		/// <summary>
		/// Toggles the value of the bit with the specified index.
		/// </summary>
		internal void ChangeGroup(int i)
		{
			BuildField[i >> 5] ^= 1 << (i & 31);
		}

		/// <summary>
		/// The function sets the 32-bit block that holds the specified bit
		/// </summary>
		internal void CloneXmlFile(int i, int v)
		{
			// Overwrites all 32 bits of the word that contains i, not just bit i; for example i=40
			// replaces word 1.
			BuildField[i >> 5] = v;
		}

		/// <summary>
		/// Clears all the elements of the BitArray
		/// </summary>
		internal void HideActivity()
		{
			for (int i = BuildField.Length, j = 0; j < i; j++)
			{
				BuildField[j] = 0;
			}
		}

		/// <summary>
		/// Checks that the given range consists of a single color value
		/// (i.e. either set or unset (according to the v argument))
		/// </summary>
		/// <param name="start">The first position to check; this position is included in the test range</param>
		/// <param name="end">The end position to check; this position is <b>not</b> included.</param>
		/// <param name="v">specifies the value the bit range must have in order to pass the check.</param>
		internal bool BatchBuildForm(int start, int end, bool v)
		{
			if (end < start)
			{
				throw new ArgumentException();
			}
			if (end == start)
			{
				return true; // empty range matches
			}
			end--; // will be easier to treat this as the last actually set bit -- inclusive
			int firstInt = start >> 5;
			int lastInt = end >> 5;
			for (int i = firstInt; i <= lastInt; i++)
			{
				// The mask starts at start's bit only in the first word and ends at end's bit only
				// in the last. For example, start 30 and end 34 (exclusive) check bits 30–31 of
				// word 0, then bits 0–1 of word 1.
				int firstBit = i > firstInt ? 0 : start & 31;
				int lastBit = i < lastInt ? 31 : end & 31;
				int mask;
				if (firstBit == 0 && lastBit == 31)
				{
					mask = -1;
				}
				else
				{
					mask = 0;
					for (int j = firstBit; j <= lastBit; j++)
					{
						mask |= 1 << j;
					}
				}

				// Checks that the requesite bits in the section match the desired condition:
				if ((BuildField[i] & mask) != (v ? mask : 0))
				{
					return false;
				}
			}

			return true;
		}

		internal int[] Build()
		{
			return BuildField;
		}

		/// <summary>
		/// Reverses all bits in the array.
		/// </summary>
		internal void ExitView()
		{
			int[] v_NewBits = new int[BuildField.Length];
			// Bit BitLength-1-k moves to k, so with 10 bits, bit 9 becomes bit 0; bits beyond
			// BitLength in the last word come out clear.
			for (int v_Left = BitLength, v_Right = 0; v_Right < v_Left; v_Right++)
			{
				if (ExtractIcon((v_Left - v_Right - 1)))
				{
					v_NewBits[v_Right >> 5] |= 1 << (v_Right & 31);
				}
			}
			BuildField = v_NewBits;
		}

		private static int[] MakeArray(int size)
		{
			// The word count rounds up, so 33 bits need 2 ints.
			int arraySize = size >> 5;
			if ((size & 0x1f) != 0)
			{
				arraySize++;
			}
			return new int[arraySize];
		}

		public override String ToString()
		{
			// Writes set bits as X and clear bits as a dot, with a space before each group of
			// eight, so 10 bits give a space, eight symbols, a space and two more.
			StringBuilder Result = new StringBuilder(BitLength);
			for (int i = 0; i < BitLength; i++)
			{
				if ((i & 0x07) == 0x00)
				{
					Result.Append(' ');
				}
				Result.Append(ExtractIcon(i) ? 'X' : '.');
			}
			return Result.ToString();
		}
	}
}
