/*
 * Keeps doubles in an array that serves as a stack (push and pop at the end) and as a queue (take
 * from the front), and can rotate its top block. Two indexes bound the live values; when a pop or
 * dequeue empties the list, both reset so the array slots are reused.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	internal class DoubleList
	{
		internal DoubleList() :
			this(128)
		{
		}
		internal DoubleList(int capacity) :
			this(capacity, false)
		{
		}
		internal DoubleList(int capacity, bool allowExpand)
		{
			m_values = new double[capacity];
			// -1 means empty: ValuesInList gives -1 - 0 + 1 = 0.
			m_index = -1;
			m_startIndex = 0;
			m_allowExpand = allowExpand;
		}
		internal int ValuesInList
		{
			get
			{
				return m_index - m_startIndex + 1;
			}
		}
		internal void AddValue(double value)
		{
			if (m_index + 1 >= m_values.Length)
			{
				double[] vals = new double[m_values.Length + 128];
				System.Array.Copy(m_values, 0, vals, 0, m_values.Length);
				m_values = vals;
			}
			m_index++;
			m_values[m_index] = value;
		}
		internal double GetLastValue()
		{
			if (ValuesInList == 0)
			{
				return 0;
			}
			else
			{
				return m_values[m_index];
			}
		}
		internal double PullLastValue()
		{
			if (ValuesInList == 0)
			{
				return 0;
			}
			else
			{
				double val = m_values[m_index];
				m_index--;
				if (ValuesInList == 0)
				{
					Clear();
				}
				return val;
			}
		}
		internal double DeQueue()
		{
			if (ValuesInList == 0)
			{
				return 0;
			}
			double val = m_values[m_startIndex];
			m_startIndex++;
			if (ValuesInList == 0)
			{
				Clear();
			}
			return val;
		}
		internal void Clear()
		{
			m_index = -1;
			m_startIndex = 0;
		}
		internal double this [int index]
		{
			get
			{
				// Index 0 is the oldest queued value, not array slot 0.
				return m_values[index + m_startIndex];
			}
		}
		internal void RotateLeft(int objectSize, int amount)
		{
			if (objectSize == 0 || amount == 0 || (amount % objectSize) == 0)
			{
				return;
			}
			// C# remainder keeps the sign, so 4 with size 3 becomes 1 and -1 stays -1.
			amount = amount % objectSize;
			double[] objVals = new double[objectSize];
			// Each of the top objectSize values moves amount places toward the end, wrapping:
			// a,b,c with 1 becomes c,a,b.
			if (amount > 0)
			{
				int objIndex = amount;
				for (int i = 0; i < objectSize; i++)
				{
					objVals[objIndex] = m_values[m_index - objectSize + 1 + i];
					objIndex++;
					if (objIndex >= objVals.Length)
					{
						objIndex = 0;
					}
				}
			}
			else
			{
				// Negative: a,b,c with -1 starts at slot 3 - 1 - 1 = 1 and ends as b,c,a.
				int objIndex = objVals.Length + amount - 1;
				for (int i = objectSize - 1; i >= 0; i--)
				{
					objVals[objIndex] = m_values[m_index - (objectSize - 1 - i)];
					objIndex--;
					if (objIndex < 0)
					{
						objIndex = objVals.Length - 1;
					}
				}
			}
			System.Array.Copy(objVals, 0, m_values, m_index - objVals.Length + 1, objVals.Length);
		}
		private bool m_allowExpand;
		private double[] m_values;
		private int m_index;
		private int m_startIndex;
	}




}
