/*
 * Fixed-size bit set that packs bits into 32-bit int words, least significant bit first within
 * each word. lastPath holds the bit count and lastFont the words. FindComponent returns the live
 * array, so callers share and can change it.
 */
using System;
using System.Text;

namespace MivaFen.Win
{
	internal sealed class LineResolver
	{
		internal int[] lastFont;

		internal int lastPath;

		/// <summary>
		/// Sizes below 1 throw; storage rounds up to whole words.
		/// </summary>
		internal LineResolver(int size)
		{
			if (size < 1)
			{
				throw new ArgumentException(ActivatorEditor.ConnectActivity(30150));
			}
			lastPath = size;
			this.lastFont = BatchBuildDatabase(size);
		}

		internal int RegisterClient()
		{
			return lastPath;
		}

		internal bool OrderDockingPane(int bit)
		{
			return (this.lastFont[bit >> 5] & (1 << (bit & 0x1F))) != 0;
		}

		internal void SelectSolution(int bit)
		{
			this.lastFont[bit >> 5] |= 1 << (bit & 0x1F);
		}

		internal void DisconnectMemory(int bit)
		{
			this.lastFont[bit >> 5] ^= 1 << (bit & 0x1F);
		}

		/// <summary>
		/// Overwrites the entire 32-bit word holding bit, not just that bit.
		/// </summary>
		internal void GenerateToolbar(int bit, int value)
		{
			this.lastFont[bit >> 5] = value;
		}

		internal void FindTemplate()
		{
			int length = lastFont.Length;
			for (int i = 0; i < length; i++)
			{
				lastFont[i] = 0;
			}
		}

		/// <summary>
		/// Checks that every bit in [start, end) equals value; an empty range returns true.
		/// Example: start 30, end 35 tests bits 30-31 of word 0 and bits 0-2 of word 1.
		/// </summary>
		internal bool SelectDisk(int start, int end, bool value)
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
			int firstWord = start >> 5;
			int lastWord = end >> 5;
			for (int i = firstWord; i <= lastWord; i++)
			{
				int firstBit = ((i > firstWord) ? 
					0 : 
					(start & 0x1F));
				int lastBit = ((i < lastWord) ? 
					31 : 
					(end & 0x1F));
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
				if ((this.lastFont[i] & mask) != (value ? mask : 0))
				{
					return false;
				}
			}
			return true;
		}

		internal int[] FindComponent()
		{
			return lastFont;
		}

		/// <summary>
		/// Reverses bit order over the first lastPath bits into a fresh array, so bit i takes old
		/// bit size - 1 - i. Padding bits past size end up clear.
		/// </summary>
		internal void ReduceGroup()
		{
			int[] reversed = new int[lastFont.Length];
			int size = lastPath;
			int i = 0;
			while (i < size)
			{
				if (OrderDockingPane(size - i - 1))
				{
					reversed[i >> 5] |= 1 << (i & 0x1F);
				}
				i++;
			}
			lastFont = reversed;
		}

		private static int[] BatchBuildDatabase(int size)
		{
			// Rounds up, so 33 bits need 2 words.
			int length = size >> 5;
			if ((size & 0x1F) != 0)
			{
				length++;
			}
			return new int[length];
		}

		public override string ToString()
		{
			StringBuilder stringBuilder = new StringBuilder(lastPath);
			for (int i = 0; i < lastPath; i++)
			{
				// Writes X for set and . for clear, with a space before every group of eight, the
				// first group included.
				if ((i & 7) == 0)
				{
					stringBuilder.Append(' ');
				}
				stringBuilder.Append(OrderDockingPane(i) ? 'X' : '.');
			}
			return stringBuilder.ToString();
		}
	}
}
