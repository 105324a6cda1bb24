using System;

namespace MivaFen.Wpf
{
	/// <summary>
	/// A simple, fast array of bits, represented compactly by an array of ints internally.
	/// </summary>
	internal sealed class NodeInfo
	{
		#region Private Fields

		internal int[] urlList;
		internal int colorHeader;

		#endregion

		#region Constructors

		/// <summary>
		/// size must be at least 1; bit i lives in word i &gt;&gt; 5 at position i &amp; 31.
		/// </summary>
		internal NodeInfo(int size)
		{
			if (size < 1)
			{
				throw new ArgumentException(CommanselneNoer.TestPartition(29934));
			}
			this.colorHeader = size;
			this.urlList = MakeArray(size);
		}

		#endregion

		#region Internal Methods

		internal int NavigateForm()
		{
			return this.colorHeader;
		}

		internal bool ConnectOptions(int i)
		{
			return (this.urlList[i >> 5] & (1 << (i & 31))) != 0;
		}

		internal void SortBookmark(int i)
		{
			this.urlList[i >> 5] |= 1 << (i & 31);
		}

		internal void ListBitmap(int i)
		{
			this.urlList[i >> 5] ^= 1 << (i & 31);
		}

		/// <summary>
		/// Overwrites the whole 32-bit word that holds bit i.
		/// </summary>
		internal void SearchAspect(int i, int newBits)
		{
			this.urlList[i >> 5] = newBits;
		}

		internal void DisconnectPage()
		{
			int max = this.urlList.Length;
			for (int i = 0; i < max; i++)
			{
				this.urlList[i] = 0;
			}
		}

		/// <summary>
		/// True when every bit in [start, end) equals value; end is exclusive.
		/// </summary>
		internal bool AllocateStub(int start, int end, bool value)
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
			// start 3, end 10 gives a mask over bits 3..9 of word 0.
			int firstInt = start >> 5;
			int lastInt = end >> 5;
			for (int i = firstInt; i <= lastInt; i++)
			{
				int firstBit = i > firstInt ? 0 : start & 0x1F;
				int lastBit = i < lastInt ? 31 : end & 0x1F;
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

				// Return false if we're looking for 1s and the masked bits[i] isn't all 1s (that is,
				// equals the mask, or we're looking for 0s and the masked portion is not all 0s
				if ((this.urlList[i] & mask) != (value ? mask : 0))
				{
					return false;
				}
			}
			return true;
		}

		internal int[] UncheckPlugin()
		{
			return this.urlList;
		}

		/// <summary>
		/// Reverses the order of the first colorHeader bits; bits past that end up zero.
		/// </summary>
		internal void QuoteMethod()
		{
			int[] newBits = new int[this.urlList.Length];
			for (int size = this.colorHeader, i = 0; i < size; i++)
			{
				if (ConnectOptions(size - i - 1))
				{
					newBits[i >> 5] |= 1 << (i & 0x1F);
				}
			}
			this.urlList = newBits;
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Rounds up: 33 bits need 2 ints.
		/// </summary>
		private static int[] MakeArray(int size)
		{
			int arraySize = size >> 5;
			if ((size & 0x1F) != 0)
			{
				arraySize++;
			}
			return new int[arraySize];
		}

		#endregion

		#region Overriden Methods

		public override string ToString()
		{
			System.Text.StringBuilder result = new System.Text.StringBuilder(this.colorHeader);
			for (int i = 0; i < this.colorHeader; i++)
			{
				// A space precedes each group of 8 bits.
				if ((i & 0x07) == 0)
				{
					System.Text.StringBuilder unused = result.Append(' ');
				}
				System.Text.StringBuilder unused2 = result.Append(ConnectOptions(i) ? 'X' : '.');
			}
			return result.ToString();
		}

		#endregion
	}
}
