using System;

namespace MivaFen.Render.Mono
{
	internal class OperandStack
	{
		private bool option;

		private double[] values;

		private int top;

		private int bottom;

		internal OperandStack() : this(128)
		{
		}

		internal OperandStack(int capacity) : this(capacity, false)
		{
		}

		internal OperandStack(int capacity, bool option)
		{
			this.values = new double[capacity];
			// Top at -1 and bottom at 0 make Count zero; live items lie from bottom up to top.
			top = -1;
			bottom = 0;
			this.option = option;
		}

		internal int Count
		{
			get
			{
				return top - bottom + 1;
			}
		}

		internal void Push(double value)
		{
			// Grows by a fixed 128 slots, copying the whole array, including slots already passed
			// by PopFirst.
			if (top + 1 >= values.Length)
			{
				double[] array = new double[values.Length + 128];
				Array.Copy(values, 0, array, 0, values.Length);
				values = array;
			}
			top++;
			values[top] = value;
		}

		internal double Peek()
		{
			if (Count == 0)
			{
				return 0.0;
			}
			return values[top];
		}

		internal double Pop()
		{
			if (Count == 0)
			{
				return 0.0;
			}
			double result = values[top];
			top--;
			// Resetting both indexes once empty lets slots freed at the front by PopFirst be
			// reused.
			if (Count == 0)
			{
				Clear();
			}
			return result;
		}

		internal double PopFirst()
		{
			if (Count == 0)
			{
				return 0.0;
			}
			double result = values[bottom];
			bottom++;
			if (Count == 0)
			{
				Clear();
			}
			return result;
		}

		internal void Clear()
		{
			top = -1;
			bottom = 0;
		}

		internal double this[int index]
		{
			get
			{
				// Index 0 is the item at bottom, the oldest remaining, not the top.
				return values[index + bottom];
			}
		}

		/// <summary>
		/// Rotates the top count items upward by shift: with a, b, c on top and shift 1 they become
		/// c, a, b; shift -1 gives b, c, a.
		/// </summary>
		internal void Roll(int count, int shift)
		{
			if (count <= 0 || count > Count || shift == 0 || shift % count == 0)
			{
				return;
			}
			// The remainder keeps the sign of shift, so negative shifts take the second branch.
			shift %= count;
			double[] array = new double[count];
			if (shift > 0)
			{
				int num = shift;
				for (int i = 0; i < count; i++)
				{
					array[num] = this.values[top - count + 1 + i];
					num++;
					if (num >= array.Length)
					{
						num = 0;
					}
				}
			}
			else
			{
				int num2 = array.Length + shift - 1;
				for (int num3 = count - 1; num3 >= 0; num3--)
				{
					array[num2] = this.values[top - (count - 1 - num3)];
					num2--;
					if (num2 < 0)
					{
						num2 = array.Length - 1;
					}
				}
			}
			Array.Copy(array, 0, this.values, top - array.Length + 1, array.Length);
		}
	}
}
