/*
 * Stores doubles in a growable array used as a stack, where the top is the last pushed value and
 * PopBottom removes from the other end by moving a bottom index up. Count, the indexer and Roll
 * all work on the span from bottom to top. When either pop empties that span, both indices are
 * reset so the array is reused from index zero.
 */
using System;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

using MivaFen;

namespace MivaFen.Render.Win
{
	internal class LineManager
	{
		private bool flag;
		private double[] values;
		private int top;
		private int bottom;

		internal LineManager():this(128)
		{
		}

		internal LineManager(int capacity) : this(capacity, false)
		{

		}

		internal LineManager(int capacity, bool flag)
		{
			this.values = new double[capacity];
			this.top = -1;
			this.bottom = 0;
			this.flag = flag;
		}

		internal int Count
		{
			get
			{
				return (this.top - this.bottom) + 1;
			}
		}

		internal void Push(double value)
		{
			// The array grows by a fixed 128 slots, and slots below bottom are reclaimed only once
			// the stack empties.
			if (this.top + 1 >= this.values.Length)
			{
				double[] newValues = new double[this.values.Length + 128];
				Array.Copy(this.values, 0, newValues, 0, this.values.Length);
				this.values = newValues;
			}
			this.top += 1;
			this.values[this.top] = value;
		}

		internal double Peek()
		{
			// An empty stack returns 0 instead of throwing.
			if (this.Count == 0)
			{
				return 0;
			}
			return this.values[this.top];
		}

		internal double Pop()
		{
			if (this.Count == 0)
			{
				return 0;
			}
			double result = this.values[this.top];
			this.top -= 1;

			if (this.Count == 0)
			{
				this.Clear();
			}
			return result;
		}

		internal double PopBottom()
		{
			if (this.Count == 0)
			{
				return 0;
			}
			double result = this.values[this.bottom];
			this.bottom += 1;
			if (this.Count == 0)
			{
				this.Clear();
			}
			return result;
		}

		internal void Clear()
		{
			this.top = -1;
			this.bottom = 0;
		}

		internal double this[int index]
		{
			get
			{
				// Index 0 is the oldest remaining value, at bottom, not the start of the array.
				return this.values[index + this.bottom];
			}
		}

		/// <summary>
		/// Rotates the top count values: with count 3 and a,b,c (c on top), shift 1 gives c,a,b and
		/// shift -1 gives b,c,a.
		/// </summary>
		internal void Roll(int count, int shift)
		{
			if (count == 0 || shift == 0)
				return;
			if (shift % count == 0)
				return;

			shift %= count;

			double[] rotated = new double[count];

			if (shift > 0)
			{
				int target = shift;

				for (int i = 0; i < count; i++)
				{
					rotated[target] = this.values[this.top - count + 1 + i];
					target++;
					if (target >= rotated.Length)
						target = 0;
				}
			}
			else
			{
				int target = (rotated.Length + shift) - 1;
				for (int i = count - 1; i >= 0; i--)
				{
					rotated[target] = this.values[this.top - ((count - 1) - i)];
					target--;
					if (target < 0)
						target = rotated.Length - 1;
				}
			}

			Array.Copy(rotated, 0, this.values, this.top - rotated.Length + 1, rotated.Length);
		}
	}
}
