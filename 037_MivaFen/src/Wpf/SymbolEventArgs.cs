/*
 * Fixed-size bit set of managerInitialized bits packed 32 per int, where bit i lives in word i >>
 * 5 at position i & 31. Methods read and change bits through that index arithmetic, compare ranges
 * with a value, and reverse the bit order; SelectControl returns the backing array itself, so
 * changes made through it show up here.
 */
using System;
using System.Text;

namespace MivaFen.Wpf
{
	internal sealed class SymbolEventArgs
	{
		#region Private Fields

		internal int[] logPosition;
		internal int managerInitialized;

		#endregion // Private Fields

		#region Constructors

		internal SymbolEventArgs(int size)
		{
			if (size < 1)
			{
				throw new ArgumentException(FunctionContext.SearchEditor(29934));
			}
			this.managerInitialized = size;
			this.logPosition = CreateArray(size);
		}
		#endregion // Constructors

		#region Methods

		internal int SortAddin()
		{
			return managerInitialized;
		}

		internal bool CopyAddin(int index)
		{
			return (this.logPosition[index >> 5] & (1 << (index & 0x1F))) != 0;
		}

		internal void ProcessSelection(int index)
		{
			this.logPosition[index >> 5] |= 1 << (index & 0x1F);
		}

		internal void ShowCondition(int index)
		{
			this.logPosition[index >> 5] ^= 1 << (index & 0x1F);
		}

		/// <summary>
		/// Replaces the whole 32-bit word that holds index, not just one bit.
		/// </summary>
		internal void ProcessAssistant(int index, int newBits)
		{
			this.logPosition[index >> 5] = newBits;
		}

		internal void PublishComponent()
		{
			int _max = logPosition.Length;

			for (int i = 0; i < _max; ++i)
			{
				logPosition[i] = 0;
			}
		}

		/// <summary>
		/// Checks that every bit in [start, end) equals value, word by word, with masks limited to
		/// the range in the first and last words: start 30 and end 35 test mask 0xC0000000 in word
		/// 0 and mask 7 in word 1. An empty range returns true.
		/// </summary>
		internal bool BatchBuildPage(int start, int end, bool value)
		{
			if (end < start)
			{
				throw new ArgumentException();
			}

			if (end == start)
			{
				return true;
			}
			end--; // Convert to inclusive end

			int _first = start >> 5;
			int _last = end >> 5;

			for (int i = _first; i <= _last; ++i)
			{
				int _firstBit = i > _first ? 0 : start & 0x1F;
				int _lastBit = i < _last ? 31 : end & 0x1F;
				int _mask;

				if (_firstBit == 0 && _lastBit == 31)
				{
					_mask = -1;
				}
				else
				{
					_mask = 0;

					for (int j = _firstBit; j <= _lastBit; ++j)
					{
						_mask |= 1 << j;
					}
				}

				if ((this.logPosition[i] & _mask) != (value ? _mask : 0))
				{
					return false;
				}
			}
			return true;
		}

		internal int[] SelectControl()
		{
			return logPosition;
		}

		/// <summary>
		/// Bit i of the new array takes bit size − 1 − i, so with size 5 bit 0 moves to 4 and bit 1
		/// to 3.
		/// </summary>
		internal void PrintDisk()
		{
			int[] _newBits = new int[logPosition.Length];

			for (int x = managerInitialized, i = 0; i < x; ++i)
			{
				if (CopyAddin(x - i - 1))
				{
					_newBits[i >> 5] |= 1 << (i & 0x1F);
				}
			}
			logPosition = _newBits;
		}

		/// <summary>
		/// Rounds up to whole ints: 33 bits need 2, 32 bits need 1.
		/// </summary>
		static int[] CreateArray(int size)
		{
			int _size = size >> 5;

			if ((size & 0x1F) != 0)
			{
				_size++;
			}
			return new int[_size];
		}

		/// <summary>
		/// One character per bit, X when set and . when clear, with a space before each group of
		/// eight, the first included.
		/// </summary>
		public override string ToString()
		{
			StringBuilder _result = new StringBuilder(managerInitialized);

			for (int i = 0; i < managerInitialized; ++i)
			{
				if ((i & 0x07) == 0)
				{
					_result.Append(' ');
				}
				_result.Append(CopyAddin(i) ? 'X' : '.');
			}
			return _result.ToString();
		}

		#endregion // Methods
	}
}
