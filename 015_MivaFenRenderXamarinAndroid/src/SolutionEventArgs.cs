/*
 * Keeps doubles in an array that works as both a stack and a queue. Values are added after
 * topIndex and removed from the top or from bottomIndex. When the last live value is removed, both
 * indexes are reset. Reads on an empty buffer return 0, and FindDisk rotates the topmost values in
 * place.
 */
using System;

namespace MivaFen.Render.Xamarin.Android
{
	// Implements a growable buffer of double values.
	internal class SolutionEventArgs
	{
		// Fields
		private bool fixedSize;

		private double[] items;

		/// <summary>
		/// Index of the newest value; -1 when empty, so ChangePage yields 0.
		/// </summary>
		private int topIndex;

		/// <summary>
		/// Index of the oldest live value; slots below it are reused only after PrintImage resets
		/// it.
		/// </summary>
		private int bottomIndex;

		// Constructors

		// Default constructor (initial capacity of 128 items).
		internal SolutionEventArgs() : this(128)
		{
		}

		// Constructor with the given initial capacity.
		internal SolutionEventArgs(int capacity) : 
			this(capacity, false)
		{
		}

		// Constructor with the given initial capacity and size flag.
		internal SolutionEventArgs(int capacity, bool fixedSize)
		{
			this.items = new double[capacity];
			topIndex = -1;
			bottomIndex = 0;
			this.fixedSize = fixedSize;
		}

		// Properties

		// Number of items in the buffer.
		internal int ChangePage
		{
			get
			{
				return topIndex - bottomIndex + 1;
			}
		}

		// Indexer

		[System.Runtime.CompilerServices.IndexerName("TestAction")]
		internal double this[int index]
		{
			get
			{
				// Index 0 is the oldest live value, hence the bottomIndex offset.
				return items[index + bottomIndex];
			}
		}

		// Methods

		internal void EditComponent(double value)
		{
			// A full array grows by 128 slots, with existing indexes kept valid.
			if (topIndex >= items.Length - 1)
			{
				double[] destinationArray = new double[items.Length + 128];
				Array.Copy(items, 0, destinationArray, 0, items.Length);
				items = destinationArray;
			}
			topIndex++;
			items[topIndex] = value;
		}

		internal double PrintDockingPane()
		{
			if (ChangePage == 0)
			{
				return 0d;
			}
			return items[topIndex];
		}

		internal double UpdateQueue()
		{
			if (ChangePage == 0)
			{
				return 0d;
			}
			double result = items[topIndex];
			topIndex--;
			if (ChangePage == 0)
			{
				PrintImage();
			}
			return result;
		}

		internal double FindCommand()
		{
			double result = 0d;
			if (ChangePage == 0)
			{
				return 0d;
			}
			result = items[bottomIndex];
			bottomIndex++;
			if (ChangePage == 0)
			{
				PrintImage();
			}
			return result;
		}

		internal void PrintImage()
		{
			topIndex = -1;
			bottomIndex = 0;
		}

		internal void FindDisk(int count, int shift)
		{
			// Rotates the top count values by shift: with count 3, shift 1 turns a,b,c into c,a,b,
			// and shift -1 gives b,c,a. A C# remainder keeps its sign, so shift -4 acts as -1.
			if (count != 0 && shift != 0 && shift % count != 0)
			{
				shift = shift % count;
				double[] array = new double[count];
				if (shift > 0)
				{
					int num = shift;
					for (int i = 0; i < count; i++)
					{
						array[num] = this.items[topIndex - count + 1 + i];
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
						array[num2] = this.items[topIndex - (count - 1 - j)];
						num2--;
						if (num2 < 0)
						{
							num2 = array.Length - 1;
						}
					}
				}
				Array.Copy(array, 0, this.items, topIndex - array.Length + 1, array.Length);
			}
		}
	}
}
