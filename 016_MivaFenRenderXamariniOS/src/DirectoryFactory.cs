/*
 * Holds doubles in a growable array used as a double-ended stack: values are pushed and peeked at
 * the top and can be removed from either end. The live range runs from bottom to top, and when
 * removals empty it, both indices reset so the array is reused from index 0. Reads from an empty
 * range return 0.0 instead of failing.
 */
using System;
using System.Runtime.CompilerServices;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class DirectoryFactory
	{
		private bool flag;

		private double[] items;

		private int top;

		private int bottom;

		/// <summary>
		/// Gives the number of live values, which is 0 when top sits one below bottom.
		/// </summary>
		internal int RebuildImage
		{
			get
			{
				return this.top - this.bottom + 1;
			}
		}

		internal DirectoryFactory() : this(128)
		{
		}

		internal DirectoryFactory(int capacity) : this(capacity, false)
		{
		}

		internal DirectoryFactory(int capacity, bool flag)
		{
			this.items = new double[capacity];
			this.top = -1;
			this.bottom = 0;
			this.flag = flag;
		}

		internal void FindMemory(double value)
		{
			// When full, the array grows by 128 slots, the same as the default capacity.
			if (this.top + 1 >= this.items.Length)
			{
				double[] array = new double[this.items.Length + 128];
				Array.Copy(this.items, 0, array, 0, this.items.Length);
				this.items = array;
			}
			this.top++;
			this.items[this.top] = value;
		}

		internal double ReplaceProcess()
		{
			if (this.RebuildImage == 0)
			{
				return 0.0;
			}
			return this.items[this.top];
		}

		internal double DisableReference()
		{
			if (this.RebuildImage == 0)
			{
				return 0.0;
			}
			double result = this.items[this.top];
			this.top--;
			if (this.RebuildImage == 0)
			{
				this.CloneDatabase();
			}
			return result;
		}

		internal double AllocateSymbol()
		{
			if (this.RebuildImage == 0)
			{
				return 0.0;
			}
			double result = this.items[this.bottom];
			this.bottom++;
			if (this.RebuildImage == 0)
			{
				this.CloneDatabase();
			}
			return result;
		}

		internal void CloneDatabase()
		{
			this.top = -1;
			this.bottom = 0;
		}

		/// <summary>
		/// Rotates the top count values by shift positions with wraparound. With a, b, c on top,
		/// shift 1 gives c, a, b and shift −1 gives b, c, a. count must not exceed RebuildImage.
		/// </summary>
		internal void RegisterView(int count, int shift)
		{
			if (count == 0 || (shift == 0 || shift % count == 0))
				return;

			shift %= count;

			double[] array = new double[count];
			if (shift > 0)
			{
				int target = shift;
				for (int i = 0; i < count; i++)
				{
					array[target] = this.items[this.top - count + 1 + i];
					target++;
					if (target >= array.Length)
					{
						target = 0;
					}
				}
			}
			else
			{
				int target = array.Length + shift - 1;
				for (int j = count - 1; j >= 0; j--)
				{
					array[target] = this.items[this.top - (count - 1 - j)];
					target--;
					if (target < 0)
					{
						target = array.Length - 1;
					}
				}
			}
			Array.Copy(array, 0, this.items, this.top - array.Length + 1, array.Length);
		}

		[IndexerName("AllocateActivity")]
		internal double this[int index]
		{
			get
			{
				// Index 0 is the bottom-most live value.
				return this.items[index + this.bottom];
			}
		}
	}
}
