/*
 * Keeps doubles in a growable array used as a stack that can also be drained from the bottom:
 * Push, Pop and Peek act at m_idx, PopFirst advances m_start, and Count and the indexer count from
 * m_start. Emptying either way resets both indices.
 */
using System;

namespace MivaFen.Render.Mono
{
	internal class RegistrySettings
	{
		/// <summary>
		/// Index of the top item; -1 with m_start 0 means empty.
		/// </summary>
		private int m_idx = -1;
		private int m_start = 0;
		private double[] m_array;
		private bool m_fixedSize;

		internal RegistrySettings()
			: this(128)
		{
		}

		internal RegistrySettings(int capacity)
			: this(capacity, false)
		{
		}

		internal RegistrySettings(int capacity, bool fixedSize)
		{
			m_array = new double[capacity];
			m_fixedSize = fixedSize;
		}

		internal int Count
		{
			get { return m_idx - m_start + 1; }
		}

		internal void Push(double value)
		{
			if (m_idx >= (m_array.Length - 1))
			{
				double[] newArray = new double[m_array.Length + 128];
				System.Array.Copy(m_array, 0, newArray, 0, m_array.Length);
				m_array = newArray;
			}
			m_idx++;
			m_array[m_idx] = value;
		}

		internal double Peek()
		{
			if (Count == 0)
			{
				// An empty stack yields 0 instead of throwing.
				return 0;
			}
			else
			{
				return m_array[m_idx];
			}
		}
		internal double Pop()
		{
			if (Count == 0)
			{
				return 0;
			}
			else
			{
				double item = m_array[m_idx];
				m_idx--;
				if (Count == 0)
				{
					Clear();
				}
				return item;
			}
		}

		internal double PopFirst()
		{
			if (Count == 0)
			{
				return 0;
			}
			else
			{
				double item = m_array[m_start];
				m_start++;

				if (Count == 0)
				{
					Clear();
				}
				return item;
			}
		}

		internal void Clear()
		{
			m_idx = -1;
			m_start = 0;
		}

		internal double this[int pos]
		{
			get
			{
				return m_array[pos + m_start];
			}
		}

		/// <summary>
		/// Rotates the top count items so the item at block offset i moves to (i + rotate) mod
		/// count; with count 3 and rotate 1, a,b,c (c on top) becomes c,a,b.
		/// </summary>
		internal void Roll(int count, int rotate)
		{
			if (count == 0 || rotate == 0 || rotate % count == 0)
				return;
			rotate = rotate % count;
			double[] tmp = new double[count];
			if (rotate > 0)
			{
				int idx = rotate;
				for (int i = 0; i < count; i++)
				{
					tmp[idx] = m_array[m_idx - count + i + 1];
					idx++;
					if (idx >= tmp.Length)
						idx = 0;
				}
			}
			else
			{
				// C# remainder keeps the sign, so a negative rotate stays in (-count, 0) and tmp
				// is filled backwards.
				int idx = tmp.Length + rotate - 1;
				for (int i = count - 1; i >= 0; i--)
				{
					tmp[idx] = m_array[m_idx - (count - 1 - i)];
					idx--;
					if (idx < 0)
						idx = tmp.Length - 1;
				}
			}
			System.Array.Copy(tmp, 0, m_array, m_idx - tmp.Length + 1, tmp.Length);
		}
	}
}
