/*
 * Holds doubles in a growable array that serves as a stack (push, peek and pop at the top) and can
 * also be drained from the front like a queue. The live items run from the start position up to
 * the depth index. When a removal empties it, both indices reset so later pushes reuse the array
 * from slot zero. The topmost items can also be rotated in place.
 */
using System;
using System.Runtime.CompilerServices;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class BookmarkSerializer
	{

		internal BookmarkSerializer() : this(128)
		{
		}

		internal BookmarkSerializer(int capacity) : this(capacity, false)
		{
		}

		internal BookmarkSerializer(int capacity, bool useFifo)
		{
			this.m_values = new double[capacity];
			this.m_depth = -1;
			this.m_startPosition = 0;
			this.m_useFifo = useFifo;
		}

		/// <summary>
		/// Number of live items; it is zero when depth sits one below the start position.
		/// </summary>
		internal int RemoveForm
		{
			get
			{
				return this.m_depth - this.m_startPosition + 1;
			}
		}

		internal void SortIcon(double x)
		{
			// Grows by 128 slots before writing once the next slot would fall past the end, so
			// capacity zero also works.
			if (this.m_depth + 1 >= this.m_values.Length)
			{
				double[] array = new double[this.m_values.Length + 128];
				Array.Copy(this.m_values, 0, array, 0, this.m_values.Length);
				this.m_values = array;
			}
			this.m_depth++;
			this.m_values[this.m_depth] = x;
		}

		internal double FormatImage()
		{
			// An empty buffer yields 0.0 instead of throwing.
			if (this.RemoveForm == 0)
			{
				return 0.0;
			}
			return this.m_values[this.m_depth];
		}

		internal double BuildBuilder()
		{
			if (this.RemoveForm == 0)
			{
				return 0.0;
			}
			double result = this.m_values[this.m_depth];
			this.m_depth--;
			// Resetting the indices here lets the array be reused from slot zero.
			if (this.RemoveForm == 0)
			{
				this.DisableOutline();
			}
			return result;
		}

		internal double IncreasePlugin()
		{
			if (this.RemoveForm == 0)
			{
				return 0.0;
			}
			double result = this.m_values[this.m_startPosition];
			this.m_startPosition++;
			if (this.RemoveForm == 0)
			{
				this.DisableOutline();
			}
			return result;
		}

		internal void DisableOutline()
		{
			this.m_depth = -1;
			this.m_startPosition = 0;
		}

		[IndexerName("RemoveOptions")]
		internal double this[int index]
		{
			get
			{
				// Index is counted from the front, so 0 is the oldest remaining item.
				return this.m_values[index + this.m_startPosition];
			}
		}

		/// <summary>
		/// Rotates the top size items; with top items a,b,c and amount 1 they become c,a,b.
		/// </summary>
		internal void ViewActivity(int size, int amount)
		{
			if (size == 0 || amount == 0 || amount % size == 0)
			{
				return;
			}
			amount %= size;
			double[] array = new double[size];
			if (amount > 0)
			{
				int num = amount;
				for (int i = 0; i < size; i++)
				{
					array[num] = this.m_values[this.m_depth - size + 1 + i];
					num++;
					if (num >= array.Length)
					{
						num = 0;
					}
				}
			}
			else
			{
				// With a,b,c and amount -1, the fill starts at slot 1 and wraps, giving b,c,a.
				int num2 = array.Length + amount - 1;
				int num3 = size - 1;
				while (num3 >= 0)
				{
					array[num2] = this.m_values[this.m_depth - (size - 1 - num3)];
					num3--;
					num2--;
					if (num2 < 0)
					{
						num2 = array.Length - 1;
					}
				}
			}
			Array.Copy(array, 0, this.m_values, this.m_depth - array.Length + 1, array.Length);
		}

		private bool m_useFifo;

		private double[] m_values;

		private int m_depth;

		private int m_startPosition;
	}
}
