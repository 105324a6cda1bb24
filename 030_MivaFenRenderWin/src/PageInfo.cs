/*
 * Holds doubles in a growable array used as both stack and queue: ViewForm pushes at the top,
 * Allocate pops from the top, EnableEmulator takes from the bottom, and the indexer reads relative
 * to the bottom. When either removal empties it, both indices reset so the array is reused from
 * the start.
 */
using System;

namespace MivaFen.Render.Win
{
	internal class PageInfo
	{
		private bool flag;
		private double[] values;
		private int top;
		private int bottom;
		internal PageInfo() : this(128)
		{
		}
		internal PageInfo(int capacity) : this(capacity, false)
		{
		}
		internal PageInfo(int capacity, bool flag)
		{
			this.values = new double[capacity];
			// Empty means top sits one below bottom, so FormatGroup is zero.
			this.top = -1;
			this.bottom = 0;
			this.flag = flag;
		}
		internal int FormatGroup
		{
			get
			{
				return this.top - this.bottom + 1;
			}
		}
		internal void ViewForm(double value)
		{
			if (this.top + 1 >= this.values.Length)
			{
				// Grows by a fixed 128 slots, not by doubling.
				double[] dst = new double[this.values.Length + 128];
				Array.Copy(this.values, 0, dst, 0, this.values.Length);
				this.values = dst;
			}
			this.top++;
			this.values[this.top] = value;
		}
		internal double SearchContext()
		{
			// An empty store returns 0.0 instead of throwing, as both removal methods do.
			if (this.FormatGroup == 0)
			{
				return 0.0;
			}
			return this.values[this.top];
		}
		internal double Allocate()
		{
			if (this.FormatGroup == 0)
			{
				return 0.0;
			}
			double result = this.values[this.top];
			this.top--;
			if (this.FormatGroup == 0)
			{
				this.CloseTextFile();
			}
			return result;
		}
		internal double EnableEmulator()
		{
			if (this.FormatGroup == 0)
			{
				return 0.0;
			}
			double result = this.values[this.bottom];
			this.bottom++;
			if (this.FormatGroup == 0)
			{
				this.CloseTextFile();
			}
			return result;
		}
		internal void CloseTextFile()
		{
			this.top = -1;
			this.bottom = 0;
		}
		[System.Runtime.CompilerServices.IndexerName("UncheckConnection")]
		internal double this[int index]
		{
			get
			{
				// Index 0 is the oldest item still held, the one EnableEmulator takes next.
				return this.values[index + this.bottom];
			}
		}
		internal void DeployDirectory(int count, int shift)
		{
			// Rotates the newest count items by shift places with wraparound; the C# remainder
			// keeps the sign, so a negative shift rotates the other way. With a,b,c on top (c
			// newest), shift 1 gives c,a,b and shift -1 gives b,c,a.
			if (count == 0 || shift == 0 || shift % count == 0)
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
				int num = array.Length + shift - 1;
				for (int i = count - 1; i >= 0; i--)
				{
					array[num] = this.values[this.top - (count - 1 - i)];
					num--;
					if (num < 0)
					{
						num = array.Length - 1;
					}
				}
			}
			Array.Copy(array, 0, this.values, this.top - array.Length + 1, array.Length);
		}
	}
}
