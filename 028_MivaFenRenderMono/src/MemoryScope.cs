/*
 * Holds doubles in a growable array that works as a stack at top and a queue at bottom, with the
 * live values running from bottom through top. Pushes append at top, pops take from top and
 * dequeues take from bottom. Whenever a removal empties the range, both indices reset so the array
 * is reused from index zero.
 */
using System;
using System.Runtime.CompilerServices;

namespace MivaFen.Render.Mono
{
	internal class MemoryScope
	{
		private bool flag;
		private double[] values;
		private int top;
		private int bottom;

		internal MemoryScope()
			: this(128)
		{
		}

		internal MemoryScope(int capacity)
			: this(capacity, false)
		{
		}

		internal MemoryScope(
			int capacity,
			bool flag)
		{
			this.values = new double[capacity];
			this.top = -1;
			this.bottom = 0;
			this.flag = flag;
		}

		/// <summary>
		/// Number of live values; zero when top sits one below bottom, as after construction or a
		/// reset.
		/// </summary>
		internal int EnableTreeNode
		{
			get
			{
				return this.top - this.bottom + 1;
			}
		}

		internal void SearchReference(double value)
		{
			// Grows by 128 slots rather than doubling, copying every entry, including ones already
			// dequeued.
			if (this.top + 1 >= this.values.Length)
			{
				double[] temp = new double[this.values.Length + 128];
				Array.Copy(this.values, 0, temp, 0, this.values.Length);
				this.values = temp;
			}

			this.top++;
			this.values[this.top] = value;
		}

		internal double QuoteAspect()
		{
			// An empty read returns 0.0 instead of throwing.
			if (this.EnableTreeNode == 0)
			{
				return 0.0;
			}

			return this.values[this.top];
		}

		internal double ExitBookmark()
		{
			if (this.EnableTreeNode == 0)
			{
				return 0.0;
			}

			double value = this.values[this.top];
			this.top--;

			if (this.EnableTreeNode == 0)
			{
				this.SplitWindow();
			}

			return value;
		}

		internal double ProcessGroup()
		{
			if (this.EnableTreeNode == 0)
			{
				return 0.0;
			}

			double value = this.values[this.bottom];
			this.bottom++;

			if (this.EnableTreeNode == 0)
			{
				this.SplitWindow();
			}

			return value;
		}

		internal void SplitWindow()
		{
			this.top = -1;
			this.bottom = 0;
		}

		[IndexerName("ConnectControl")]
		internal double this[int index]
		{
			get
			{
				// Index zero is the oldest live value, not the start of the array.
				return this.values[index + this.bottom];
			}
		}

		internal void IncreaseDockingPane(int count, int shift)
		{
			if (count == 0 || shift == 0 || shift % count == 0)
			{
				return;
			}

			// The C# remainder keeps the sign, so a negative shift stays negative here.
			shift = shift % count;

			double[] temp = new double[count];

			// Rotates the top count values: with a, b, c (c on top), shift 1 gives c, a, b and
			// shift -1 gives b, c, a.
			if (shift > 0)
			{
				int i = shift;
				for (int j = 0; j < count; j++)
				{
					temp[i] = this.values[this.top - count + 1 + j];
					i++;
					if (i >= temp.Length)
					{
						i = 0;
					}
				}
			}
			else
			{
				int i = temp.Length + shift - 1;
				for (int j = count - 1; j >= 0; j--)
				{
					temp[i] = this.values[this.top - (count - 1 - j)];
					i--;
					if (i < 0)
					{
						i = temp.Length - 1;
					}
				}
			}

			Array.Copy(temp, 0, this.values, this.top - temp.Length + 1, temp.Length);
		}
	}
}
