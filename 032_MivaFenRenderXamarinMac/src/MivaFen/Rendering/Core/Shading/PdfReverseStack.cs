/*
 * Keeps doubles in an array used as a stack at its top end and as a queue at its front. Push and
 * Pop work at m_lastItemIndex, while NextElement reads forward from m_marker. Count and the
 * indexer both measure from m_marker, so values taken by NextElement drop out of view. When either
 * end empties the stack, Clear resets both indexes and the array is reused from slot zero.
 */
using System;

namespace MivaFen.Rendering.Core.Shading
{
	internal class PdfReverseStack
	{

		#region fields

		private bool m_suppressResizing;

		/// <summary>
		/// Backing store; slots below m_marker or above m_lastItemIndex hold stale values.
		/// </summary>
		private double[] m_items;
		private int m_lastItemIndex;
		/// <summary>
		/// Index of the oldest unconsumed item, advanced by NextElement.
		/// </summary>
		private int m_marker;

		#endregion

		#region construction

		internal PdfReverseStack()
			: this(128)
		{
		}

		internal PdfReverseStack(int capacity)
			: this(capacity, false)
		{
		}

		internal PdfReverseStack(int capacity, bool suppressResizing)
		{
			m_items = new double[capacity];

			m_lastItemIndex = -1;
			m_marker = 0;

			m_suppressResizing = suppressResizing;
		}

		#endregion

		#region properties

		internal int Count
		{
			get { return m_lastItemIndex - m_marker + 1; }
		}

		#endregion

		#region methods

		internal void Push(double item)
		{
			// Grows by a fixed 128 slots, so a full 128-slot array becomes 256 and existing items
			// keep their indexes.
			if (m_lastItemIndex + 1 >= m_items.Length)
			{
				double[] enlarged = new Double[(m_items.Length + 128)];

				Array.Copy(m_items, 0, enlarged, 0, m_items.Length);
				m_items = enlarged;
			}

			m_lastItemIndex++;
			m_items[m_lastItemIndex] = item;
		}

		internal double Peek()
		{
			// An empty stack yields 0 rather than throwing.
			if (Count == 0)
				return 0;

			return (m_items[m_lastItemIndex]);
		}

		internal double Pop()
		{
			if (Count == 0)
				return 0;

			double last = m_items[m_lastItemIndex];

			m_lastItemIndex--;

			// Resetting both indexes once the last item is gone stops m_marker from drifting past
			// emptied slots.
			if (Count == 0)
				Clear();

			return last;
		}

		internal double NextElement()
		{
			if (Count == 0)
				return 0;

			double first = m_items[m_marker];

			m_marker++;

			if (Count == 0)
				Clear();

			return first;
		}

		internal void Clear()
		{
			m_lastItemIndex = -1;
			m_marker = 0;
		}

		internal double this[int i]
		{
			get { return m_items[(i + m_marker)]; }
		}

		/// <summary>
		/// Rotates the top bottom items by spaces positions, wrapping around: with a, b, c (c on
		/// top), spaces 1 gives c, a, b and spaces -1 gives b, c, a.
		/// </summary>
		internal void RollRight(int bottom, int spaces)
		{
			//check arguments
			if (bottom == 0 || spaces == 0 || spaces % bottom == 0)
				return; // noting to do, or it is not necessary

			// roll rightside
			spaces = spaces % bottom;

			double[] cube = new double[bottom];

			if (spaces > 0)
			{
				int i = spaces;

				for (int l = 0; l < bottom; l++)
				{
					cube[i] = m_items[(m_lastItemIndex - bottom + 1) + l];
					i++;

					if (i >= cube.Length)
						i = 0;
				}
			}
			else
			{
				// The C# remainder keeps its sign, so spaces is still negative here and j starts
				// below the last slot.
				int j = cube.Length + spaces - 1;

				for (int id = (bottom - 1); id >= 0; id--)
				{
					cube[j] = m_items[(m_lastItemIndex - ((bottom - 1) - id))];
					j--;

					if (j < 0)
						j = cube.Length - 1;
				}
			}

			Array.Copy(cube, 0, m_items, ((m_lastItemIndex) - cube.Length + 1), cube.Length);
		}

		#endregion
	}
}
