/*
 * Stores doubles in a growable array that works as a stack which can also be drained from its
 * bottom end. Values are pushed, peeked and popped at top, removed from bottom, read by
 * bottom-relative index, and the top block can be rotated in place.
 */
using System;
using System.Runtime.CompilerServices;


namespace MivaFen.Render.Xamarin.Mac
{
	
	internal class StreamHelper
	{
		private bool flag;
		private double[] values;
		private int top;
		private int bottom;
		
		internal StreamHelper() : this(128)
		{
		}
		
		internal StreamHelper(int capacity) : this(capacity, false)
		{
		}
		
		internal StreamHelper(int capacity, bool flag)
		{
			values = new double[capacity];
			top = -1;
			bottom = 0;
			this.flag = flag;
		}
		
		internal int CheckNode
		{
			
			get
			{
				// Number of live items; bottom moves up on removals from below, so the slots
				// beneath it are not reused until the indices reset.
				return top - bottom + 1;
			}
		}
		
		internal void OrderMenuItem(double value)
		{
			if (top + 1 >= values.Length)
			{
				double[] array = new double[values.Length + 128];
				Array.Copy(values, 0, array, 0, values.Length);
				values = array;
			}
			top++;
			values[top] = value;
		}
		
		internal double BuildAspect()
		{
			// Reading from an empty store returns 0 instead of throwing.
			if (CheckNode == 0)
			{
				return 0d;
			}
			return values[top];
		}
		
		internal double CheckVector()
		{
			if (CheckNode == 0)
			{
				return 0d;
			}
			double result = values[top--];
			// Resetting once empty gets back the slots skipped by bottom removals.
			if (CheckNode == 0)
			{
				FindPane();
			}
			return result;
		}
		
		internal double NavigateGroup()
		{
			if (CheckNode == 0)
			{
				return 0d;
			}
			double result = values[bottom++];
			if (CheckNode == 0)
			{
				FindPane();
			}
			return result;
		}
		
		internal void FindPane()
		{
			top = -1;
			bottom = 0;
		}
		
		[IndexerName("RebuildSolution")]
		internal double this[int index]
		{
			
			get
			{
				// Index 0 is the oldest remaining item, at bottom.
				return values[index + bottom];
			}
		}
		
		internal void DisableComponent(int count, int shift)
		{
			if (count == 0 || shift == 0 || shift % count == 0)
			{
				return;
			}
			// Rotates the top count items: shift 1 turns a,b,c into c,a,b, and shift -1 gives
			// b,c,a.
			shift %= count;
			double[] array = new double[count];
			if (shift > 0)
			{
				int num = shift;
				for (int i = 0; i < count; i++)
				{
					array[num] = values[top - count + 1 + i];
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
					array[num2] = values[top - (count - 1 - num3)];
					num2--;
					if (num2 < 0)
					{
						num2 = array.Length - 1;
					}
				}
			}
			Array.Copy(array, 0, values, top - array.Length + 1, array.Length);
		}
	}
}
