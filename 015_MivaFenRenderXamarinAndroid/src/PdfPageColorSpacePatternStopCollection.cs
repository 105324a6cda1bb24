using System;

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Pattern stops collection.
	/// </summary>
	internal class PdfPageColorSpacePatternStopCollection
	{
		/// <summary>
		/// Values are reversed.
		/// </summary>
		private bool m_reversed;

		/// <summary>
		/// Rolls the last values of the collection.
		/// </summary>
		/// <param name="count">Number of values to roll.</param>
		/// <param name="shift">Number of positions to shift.</param>
		internal void Roll(int count, int shift)
		{
			// Rolling by zero or by a whole multiple of count leaves the order unchanged, so no
			// work is done. A zero count also returns here before the modulo below could divide by
			// zero.
			if (count == 0 || shift == 0 || shift % count == 0)
			{
				return;
			}

			// In C# the remainder keeps the sign of the dividend. For example, 5 % 3 is 2 and -4 %
			// 3 is -1, so the sign still chooses the branch below.
			shift %= count;

			double[] array = new double[count];

			// The value at offset i among the top count values moves to offset (i + shift) mod
			// count. For example, with a, b, c on top and shift 1, the result is c, a, b.
			if (shift > 0)
			{
				int index = shift;
 
				for (int i = 0; i < count; i++)
				{
					array[index] = this.m_values[m_lastIndex - count + 1 + i];
				
					index++;
	
					if (index >= array.Length)
					{
						index = 0;
					}
				}
			}
			else
			{
				// A negative shift moves each value down by |shift|, wrapping from the bottom back
				// to the top. For example, a, b, c with shift -1 becomes b, c, a.
				int index = array.Length + shift - 1;

				for (int i = count - 1; i >= 0; i--)
				{
					array[index] = this.m_values[m_lastIndex - (count - 1 - i)];

					index--;

					if (index < 0)
					{
						index = array.Length - 1;
					}
				}
			}

			// The rotated block is written back over the same top count slots.
			Array.Copy(array, 0, this.m_values, m_lastIndex - array.Length + 1, array.Length);
		}


		/// <summary>
		/// Gets number of values.
		/// </summary>
		internal int Count
		{
			get
			{
				// This gives 0 when empty, since the empty state is last -1 and first 0.
				return m_lastIndex - m_firstIndex + 1;
			}
		}

		/// <summary>
		/// Array of stop values.
		/// </summary>
		private double[] m_values;

		/// <summary>
		/// Initializes new instance.
		/// </summary>
		internal PdfPageColorSpacePatternStopCollection() : this(128)
		{
		}

		/// <summary>
		/// Resets collection, clear all values.
		/// </summary>
		internal void Reset()
		{
			m_lastIndex = -1;
			m_firstIndex = 0;
		}

		/// <summary>
		/// Gets stop at index.
		/// </summary>
		/// <param name="index">Index.</param>
		/// <returns>Stop value at index.</returns>
		internal double this[int index]
		{
			get
			{
				return m_values[index + m_firstIndex];
			}
		}

		/// <summary>
		/// Initializes new instance.
		/// </summary>
		/// <param name="capacity">Initial capacity.</param>
		internal PdfPageColorSpacePatternStopCollection(int capacity) : this(capacity, false)
		{
		}

		/// <summary>
		/// Add stop to collection.
		/// </summary>
		/// <param name="value">Stop value to add.</param>
		internal void Add(double value)
		{
			if (m_lastIndex + 1 >= m_values.Length)
			{
				// Capacity grows in steps of 128 slots, so the first growth from the default size
				// gives 256. Slots already freed at the bottom are not reclaimed here.
				double[] newArray = new double[m_values.Length + 128];

				Array.Copy(this.m_values, 0, newArray, 0, this.m_values.Length);

				this.m_values = newArray;
			}

			m_lastIndex++;

			this.m_values[m_lastIndex] = value;
		}

		/// <summary>
		/// Gets last stop value without removing it.
		/// </summary>
		/// <returns>Stop value or default 0 if collection is empty.</returns>
		internal double Peek()
		{
			if (Count == 0)
			{
				return 0;
			}

			return this.m_values[m_lastIndex];
		}

		/// <summary>
		/// Removes and returns last stop value.
		/// </summary>
		/// <returns>Stop value or default 0 if collection is empty.</returns>
		internal double Pop()
		{
			if (Count == 0)
			{
				return 0;
			}

			double result = this.m_values[m_lastIndex];

			m_lastIndex--;

			// Once the stack is empty, both indexes are reset so storage is reused from slot zero.
			if (Count == 0)
			{
				Reset();
			}

			return result;
		}

		/// <summary>
		/// Removes and returns first stop value.
		/// </summary>
		/// <returns>Stop value or default 0 if collection is empty.</returns>
		internal double PopFirst()
		{
			double result = 0;

			if (Count == 0)
			{
				return 0;
			}

			result = this.m_values[m_firstIndex];

			m_firstIndex++;

			// Taking the last value from the bottom also resets the indexes, which frees the
			// skipped slots again.
			if (Count == 0)
			{
				Reset();
			}

			return result;
		}

		/// <summary>
		/// Maximum current stop index.
		/// </summary>
		private int m_lastIndex;

		/// <summary>
		/// Minimum current stop index.
		/// </summary>
		private int m_firstIndex;

		/// <summary>
		/// Initializes new instance.
		/// </summary>
		/// <param name="capacity">Initial capacity.</param>
		/// <param name="reversed">Values are reversed.</param>
		internal PdfPageColorSpacePatternStopCollection(int capacity, bool reversed)
		{
			this.m_values = new double[capacity];
			m_lastIndex = -1;
			m_firstIndex = 0;
			this.m_reversed = reversed;
		}
	}
}
