/*
 * Stores a fixed number of bits packed 32 per int, where bit i lives in word i >> 5 at position i
 * & 31. The size given to the constructor is kept, and ToString and UpdateOptions run over exactly
 * that many bits.
 */
using System;
using System.Text;
using MivaFen.Xamarin.iOS;

/// @cond NONE 
namespace MivaFen.Xamarin.iOS
{
	internal sealed class ToolbarType
	{
		internal int[] nodeInitialized;
		internal int nextData;

		internal ToolbarType(int size)
		{
			if (size < 1)
			{
				throw new ArgumentException(SelectionResolver.NavigateProcess(79303));
			}
			this.nextData = size;
			// Rounds up to whole words: size 33 needs 2 ints.
			this.nodeInitialized = CreateBitArray(size);
		}

		internal int DisconnectForm()
		{
			return nextData;
		}

		internal bool ResolveServer(int index)
		{
			return (this.nodeInitialized[index >> 5] & (1 << (index & 0x1F))) != 0;
		}

		internal void EditAspect(int index)
		{
			this.nodeInitialized[index >> 5] |= (1 << (index & 0x1F));
		}

		internal void DeleteAddin(int index)
		{
			// XOR flips the bit, so calling this on a clear bit sets it.
			this.nodeInitialized[index >> 5] ^= (1 << (index & 0x1F));
		}

		internal void BuildPage(int index, int bits)
		{
			this.nodeInitialized[index >> 5] = bits;
		}

		internal void SplitBookmark()
		{
			int length = this.nodeInitialized.Length;
			for (int i = 0; i < length; i++)
			{
				this.nodeInitialized[i] = 0;
			}
		}

		/// <summary>
		/// Returns true when every bit in [start, end) equals value, and true for an empty range.
		/// For start 3 and end 8, the single word is checked with mask 0xF8.
		/// </summary>
		internal bool ReplaceFile(int start, int end, bool value)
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
			int index = start >> 5;
			int endIndex = end >> 5;
			for (int i = index; i <= endIndex; i++)
			{
				int firstIndex = i > index ? 0 : start & 0x1F;
				int lastIndex = i < endIndex ? 31 : end & 0x1F;
				int mask;
				if (firstIndex == 0 && lastIndex == 31)
				{
					mask = -1;
				}
				else
				{
					mask = 0;
					for (int j = firstIndex; j <= lastIndex; j++)
						mask |= 1 << j;
				}
				if ((this.nodeInitialized[i] & mask) != (value ? mask : 0))
				{
					return false;
				}
			}
			return true;
		}

		internal int[] BatchBuildTreeNode()
		{
			return nodeInitialized;
		}

		/// <summary>
		/// Reverses the order of the first nextData bits into a new array: with size 3, new bit 0
		/// is old bit 2.
		/// </summary>
		internal void UpdateOptions()
		{
			int[] array = new int[this.nodeInitialized.Length];
			int max = this.nextData;
			for (int i = 0; i < max; i++)
			{
				if (ResolveServer(max - i - 1))
				{
					array[i >> 5] |= 1 << (i & 0x1F);
				}
			}
			this.nodeInitialized = array;
		}

		private static int[] CreateBitArray(int size)
		{
			int length = size >> 5;
			if ((size & 0x1F) != 0)
			{
				length++;
			}
			return new int[length];
		}

		public override string ToString()
		{
			StringBuilder buffer = new StringBuilder(this.nextData);
			for (int i = 0; i < this.nextData; i++)
			{
				// A space comes before each group of eight bits.
				if ((i & 7) == 0)
				{
					StringBuilder ignored = buffer.Append(' ');
				}
				StringBuilder ignored1 = buffer.Append(this.ResolveServer(i) ? 'X' : '.');
			}
			return buffer.ToString();
		}
	}
}
