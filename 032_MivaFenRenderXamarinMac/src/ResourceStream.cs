/*
 * Stores doubles in a growable array whose live window runs from bottom to top, so one instance
 * acts as a stack (Push, Peek, Pop at top) and a queue (Dequeue at bottom). Reads on an empty
 * window return 0.0 instead of throwing, and emptying the window resets both indices so the array
 * is reused from slot 0.
 */
using System;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class ResourceStream
	{
		private bool option;

		private double[] items;

		private int top;

		private int bottom;

		internal ResourceStream()
			: this(128)
		{
		}

		internal ResourceStream(int capacity)
			: this(capacity, option: false)
		{
		}

		internal ResourceStream(int capacity, bool option)
		{
			this.items = new double[capacity];
			top = -1;
			bottom = 0;
			this.option = option;
		}

		internal int Count => top - bottom + 1;

		internal void Push(double value)
		{
			// Grows by 128 slots when full, so a capacity of zero also works.
			if (top + 1 >= items.Length)
			{
				double[] array = new double[items.Length + 128];
				Array.Copy(items, 0, array, 0, items.Length);
				items = array;
			}
			top++;
			items[top] = value;
		}

		internal double Peek()
		{
			if (Count == 0)
			{
				return 0.0;
			}
			return items[top];
		}

		internal double Pop()
		{
			if (Count == 0)
			{
				return 0.0;
			}
			double result = items[top];
			top--;
			// Resetting here also reclaims slots freed by earlier Dequeue calls.
			if (Count == 0)
			{
				Clear();
			}
			return result;
		}

		internal double Dequeue()
		{
			if (Count == 0)
			{
				return 0.0;
			}
			double result = items[bottom];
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

		/// <summary>
		/// Index 0 is the oldest live item, not array slot 0.
		/// </summary>
		internal double this[int index] => items[index + bottom];

		/// <summary>
		/// Rotates the topmost count items upward by shift: count 3, shift 1 turns a,b,c (c on top)
		/// into c,a,b; shift -1 gives b,c,a.
		/// </summary>
		internal void Roll(int count, int shift)
		{
			if (count != 0 && shift != 0 && shift % count != 0)
			{
				shift %= count;
				double[] array = new double[count];
				if (shift > 0)
				{
					int num = shift;
					for (int i = 0; i < count; i++)
					{
						array[num] = this.items[top - count + 1 + i];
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
						array[num2] = this.items[top - (count - 1 - num3)];
						num2--;
						if (num2 < 0)
						{
							num2 = array.Length - 1;
						}
					}
				}
				Array.Copy(array, 0, this.items, top - array.Length + 1, array.Length);
			}
		}
	}
}
