/*
 * Stores doubles in a growable array that works as both a stack and a queue: values are pushed at
 * top, read or popped from top, or taken from bottom. The count and the indexer are measured from
 * bottom. Emptying the buffer through either removal resets both indexes, so the array is then
 * refilled from the start.
 */
using System;

namespace MivaFen.Render.Xamarin.Android
{
	internal class ReferenceQueue
	{
		private bool flag;

		private double[] values;

		/// <summary>
		/// The buffer is empty whenever top is one below bottom.
		/// </summary>
		private int top = -1;

		private int bottom;

		internal ReferenceQueue() : this(128)
		{
		}
		internal ReferenceQueue(int capacity) : this(capacity, false)
		{
		}
		internal ReferenceQueue(int capacity, bool flag)
		{
			this.values = new double[capacity];
			this.flag = flag;
		}
		internal int UpdateDialog
		{
			get
			{
				return this.top - this.bottom + 1;
			}
		}
		internal void IncreaseRegistry(double value)
		{
			// The array grows by 128 slots; slots below bottom are not reused until the buffer
			// empties and the indexes reset.
			if (this.top + 1 >= this.values.Length)
			{
				double[] array = new double[this.values.Length + 128];
				Array.Copy(this.values, 0, array, 0, this.values.Length);
				this.values = array;
			}
			this.top++;
			this.values[this.top] = value;
		}
		internal double BuildDomain()
		{
			// Reading an empty buffer returns 0.0 rather than throwing.
			if (this.UpdateDialog == 0)
			{
				return 0.0;
			}
			return this.values[this.top];
		}
		internal double ListMenuItem()
		{
			if (this.UpdateDialog == 0)
			{
				return 0.0;
			}
			double result = this.values[this.top];
			this.top--;
			if (this.UpdateDialog == 0)
			{
				this.EditPartition();
			}
			return result;
		}
		internal double BuildAspect()
		{
			double result = 0.0;
			if (this.UpdateDialog == 0)
			{
				return 0.0;
			}
			result = this.values[this.bottom];
			this.bottom++;
			if (this.UpdateDialog == 0)
			{
				this.EditPartition();
			}
			return result;
		}
		internal void EditPartition()
		{
			this.top = -1;
			this.bottom = 0;
		}
		[System.Runtime.CompilerServices.IndexerName("SplitMenu")]
		internal double this[int index]
		{
			get
			{
				return this.values[index + this.bottom];
			}
		}
		/// <summary>
		/// Rotates the topmost count values in place; with count 3 and shift 1, a,b,c (c topmost)
		/// becomes c,a,b, and shift -1 gives b,c,a.
		/// </summary>
		internal void UnregisterMethod(int count, int shift)
		{
			if (count == 0 || (shift == 0 || shift % count == 0))
			{
				return;
			}
			shift %= count;
			double[] array = new double[count];
			if (shift > 0)
			{
				int num = shift;
				for (int i = 0; i < count; i++)
				{
					array[num] = this.values[this.top - count + 1 + i];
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
				for (int j = count - 1; j >= 0; j--)
				{
					array[num2] = this.values[this.top - (count - 1 - j)];
					num2--;
					if (num2 < 0)
					{
						num2 = array.Length - 1;
					}
				}
			}
			Array.Copy(array, 0, this.values, this.top - array.Length + 1, array.Length);
		}
	}
}
