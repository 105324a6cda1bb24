using System;

namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// The stack with simple index-based access for element at specific index.
	/// </summary>
	internal class ConfigConverter
	{
		private bool corner;
		private double[] arragement;
		private int currentSize;
		private int ringSize;

		/// <summary>
		/// Initializes a new instance of the <see cref="T:MivaFen.Render.Xamarin.iOS.ConfigConverter" /> class.
		/// </summary>
		internal ConfigConverter()
			: this(128)
		{
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="T:MivaFen.Render.Xamarin.iOS.ConfigConverter" /> class.
		/// </summary>
		/// <param name="initialSize">The initial size.</param>
		internal ConfigConverter(int initialSize)
			: this(initialSize, false)
		{
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="T:MivaFen.Render.Xamarin.iOS.ConfigConverter" /> class.
		/// </summary>
		/// <param name="initialSize">The initial array size.</param>
		/// <param name="corner">The flag stored by the instance.</param>
		internal ConfigConverter(int initialSize, bool corner)
		{
			this.arragement = new double[initialSize];

			this.currentSize = -1;
			this.ringSize = 0;

			this.corner = corner;
		}


		/// <summary>
		/// Gets count of elements in stack.
		/// </summary>
		/// <value>The items count.</value>
		internal int LoadConfig
		{
			get
			{
				// Live values occupy arragement[ringSize..currentSize]. The empty state (-1, 0)
				// gives a count of zero.
				return this.currentSize - this.ringSize + 1;
			}
		}


		/// <summary>
		/// Adds the value to stack.
		/// </summary>
		/// <param name="value">The value.</param>
		internal void OrderPage(double value)
		{
			// Growth is based on currentSize only, so slots freed from the bottom are kept until
			// the stack resets.
			if (this.currentSize + 1 >= this.arragement.Length)
			{
				double[] temp = new double[this.arragement.Length + 128];
				Array.Copy(this.arragement, 0, temp, 0, this.arragement.Length);

				this.arragement = temp;
			}

			this.currentSize++;
			this.arragement[this.currentSize] = value;
		}


		/// <summary>
		/// Gets last value in stack without extracting it.
		/// </summary>
		internal double TestPage()
		{
			if (this.LoadConfig == 0)
			{
				// An empty stack yields 0 instead of failing.
				return 0;
			}

			return this.arragement[this.currentSize];
		}


		/// <summary>
		/// Gets last value from stack and extracts it.
		/// </summary>
		/// <returns>Last item's value.</returns>
		internal double JoinMenu()
		{
			if (this.LoadConfig == 0)
			{
				return 0;
			}

			double value = this.arragement[this.currentSize];
			this.currentSize--;

			// Once the last value is gone, both ends reset so the array is reused from the start.
			if (this.LoadConfig == 0)
			{
				this.ClearDockingPane();
			}

			return value;
		}

		internal double AddMemory()
		{
			if (this.LoadConfig == 0)
			{
				return 0;
			}

			// This takes from the bottom, not the top.
			double value = this.arragement[this.ringSize];
			this.ringSize++;

			if (this.LoadConfig == 0)
			{
				this.ClearDockingPane();
			}

			return value;
		}

		internal void ClearDockingPane()
		{
			this.currentSize = -1;
			this.ringSize = 0;
		}


		/// <summary>
		/// Gets element's value at specified position of stack.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <returns>Element's value.</returns>
		[System.Runtime.CompilerServices.IndexerName("ExtractTreeNode")]
		internal double this[int index]
		{
			get
			{
				// Positions count from the current bottom, not from the array start.
				return this.arragement[index + this.ringSize];
			}
		}


		/// <summary>
		/// Handles rotation of stack to specified number of times.
		/// </summary>
		/// <param name="length">The length.</param>
		/// <param name="turns">The turns.</param>
		internal void SplitControl(int length, int turns)
		{
			// Zero length, zero turns, or a whole number of full turns leaves the top part
			// unchanged, so no work is done.
			if (length == 0 || turns == 0 || turns % length == 0)
			{
				return;
			}

			// The C# remainder keeps the sign of turns, so a negative value stays negative and
			// takes the second branch.
			turns %= length;

			double[] values = new double[length];

			if (turns > 0)
			{
				// A positive count moves the element at offset i to offset (turns + i) mod length.
				// For example, with length 3 and turns 1, a b c becomes c a b.
				int ix = turns;
				for (int i = 0; i < length; i++)
				{
					values[ix] = this.arragement[this.currentSize - length + 1 + i];

					ix++;
					if (ix >= values.Length)
					{
						ix = 0;
					}
				}
			}
			else
			{
				// A negative count rotates the other way. With length 3 and turns -1, a b c
				// becomes b c a.
				int ix = values.Length + turns - 1;
				for (int i = length - 1; i >= 0; i--)
				{
					values[ix] = this.arragement[this.currentSize - (length - 1 - i)];

					ix--;
					if (ix < 0)
					{
						ix = values.Length - 1;
					}
				}
			}

			// The rotated copy overwrites exactly the top length entries that were read.
			Array.Copy(values, 0, this.arragement, this.currentSize - values.Length + 1, values.Length);
		}
	}
}
