/*
 * Keeps doubles in one array that serves as both a stack and a queue. Push adds at the top, Pop
 * takes from the top, Dequeue takes from the bottom, and the indexer reads relative to the bottom.
 * Reads on an empty instance return 0, and emptying resets both indices. Roll rotates the topmost
 * items in place.
 */
using System;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class ProjectLayout
	{
	
		bool option;
		double[] values;
		int top;
		int bottom;
	
		internal ProjectLayout() : this(128)
		{
		}
	
		internal ProjectLayout(int capacity) : this(capacity, false)
		{
		}
	
		internal ProjectLayout(int capacity, bool option)
		{
			this.values = new double[capacity];
			this.top = -1;
			this.bottom = 0;
			this.option = option;
		}
	
		internal int Count
		{
			get
			{
				// top starts at -1 and bottom at 0, so a fresh instance counts 0.
				return this.top - this.bottom + 1;
			}
		}
	
		internal void Push(double value)
		{
			// Grows by 128 slots once the next index would reach the array's end.
			if (this.top + 1 >= this.values.Length)
			{
				double[] array = new double[this.values.Length + 128];
				Array.Copy(this.values, 0, array, 0, this.values.Length);
				this.values = array;
			}
	
			this.top++;
			this.values [this.top] = value;
		}
	
		internal double Peek()
		{
			if (this.Count == 0)
			{
				return 0;
			}
	
			return this.values [this.top];
	
		}
	
		internal double Pop()
		{
			if (this.Count == 0)
			{
				return 0;
			}
	
			double value = this.values [this.top];
			this.top--;
	
			// Resetting lets later pushes reuse the array from index 0.
			if (this.Count == 0)
			{
				this.Clear();
			}
	
			return value;
	
		}
	
		internal double Dequeue()
		{
			if (this.Count == 0)
			{
				return 0;
			}
	
			double value = this.values [this.bottom];
			this.bottom++;
	
			if (this.Count == 0)
			{
				this.Clear();
			}
	
			return value;
	
		}
	
		internal void Clear()
		{
			this.top = -1;
			this.bottom = 0;
		}
	
		[System.Runtime.CompilerServices.IndexerName("ConnectPage")]
		internal double this[int index]
		{
			get
			{
				return this.values [index + this.bottom];
			}
		}
	
		internal void Roll(int count, int shift)
		{
			// An empty block or a whole number of turns leaves the order unchanged.
			if (count == 0 || shift == 0 || shift % count == 0)
			{
				return;
			}
	
			// C# keeps the sign of the remainder. With count 3 and block a,b,c (c on top), shift 1
			// gives c,a,b and shift -1 gives b,c,a.
			shift %= count;
			double[] array = new double[count];
			if (shift > 0)
			{
				int num = shift;
				for (int i = 0; i < count; i++)
				{
					array [num] = this.values [this.top - count + 1 + i];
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
					array [num2] = this.values [this.top - (count - 1 - j)];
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
