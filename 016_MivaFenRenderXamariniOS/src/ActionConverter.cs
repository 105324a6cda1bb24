#if !NETFX_CORE && !WPF && !META
using System;


namespace MivaFen.Render.Xamarin.iOS
{
	internal class ActionConverter
	{
		private bool m_AllowOverflow;
		private double[] m_Array;
		private int m_Index;
		private int m_StackBottom;

		internal ActionConverter() : this(128)
		{
		}

		internal ActionConverter(int p_Capacity) : this(p_Capacity, false)
		{
		}

		internal ActionConverter(int p_Capacity, bool p_AllowOverflow)
		{
			m_Array = new double[p_Capacity];
			m_Index = -1;
			m_StackBottom = 0;
			m_AllowOverflow = p_AllowOverflow;
		}

		internal int ItemCount
		{
			get
			{
				return m_Index - m_StackBottom + 1;
			}
		}

		internal void Push(double p_Value)
		{
			if (m_Index + 1 >= m_Array.Length)
			{
				var newArray = new double[m_Array.Length + 128];
				Array.Copy(m_Array, 0, newArray, 0, m_Array.Length);
				m_Array = newArray;
			}

			++m_Index;
			m_Array[m_Index] = p_Value;
		}

		internal double Peek()
		{
			if (ItemCount == 0)
			{
				return 0;
			}

			return m_Array[m_Index];
		}

		internal double Pop()
		{
			if (ItemCount == 0)
			{
				return 0;
			}

			double value = m_Array[m_Index];
			--m_Index;

			if (ItemCount == 0)
			{
				Clear();
			}

			return value;
		}

		internal double Dequeue()
		{
			if (ItemCount == 0)
			{
				return 0;
			}

			double value = m_Array[m_StackBottom];
			++m_StackBottom;

			if (ItemCount == 0)
			{
				Clear();
			}

			return value;
		}

		internal void Clear()
		{
			m_Index = -1;
			m_StackBottom = 0;
		}

		internal double this[int p_Index]
		{
			get
			{
				return m_Array[p_Index + m_StackBottom];
			}
		}

		internal void Roll(int p_Count, int p_ShiftCount)
		{
			if (p_Count == 0 || p_ShiftCount == 0 || p_ShiftCount % p_Count == 0)
			{
				return;
			}

			// Normalize shift count.
			p_ShiftCount = p_ShiftCount % p_Count;

			// Workspace.
			var temp = new double[p_Count];

			// Array shift to right.
			if (p_ShiftCount > 0)
			{
				int index = p_ShiftCount;

				for (int loop = 0; loop < p_Count; ++loop)
				{
					temp[index] = m_Array[m_Index - p_Count + 1 + loop];
					++index;

					if (index >= temp.Length)
					{
						index = 0;
					}
				}
			}
			// Array shift to left.
			else
			{
				int index = temp.Length + p_ShiftCount - 1;
				for (int loop = p_Count - 1; loop >= 0; --loop)
				{
					temp[index] = m_Array[m_Index - (p_Count - 1 - loop)];
					--index;

					if (index < 0)
					{
						index = temp.Length - 1;
					}
				}
			}

			Array.Copy(temp, 0, m_Array, m_Index - temp.Length + 1, temp.Length);
		}
	}
}
#endif
