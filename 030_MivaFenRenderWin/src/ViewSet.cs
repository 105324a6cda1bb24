/*
 * Holds doubles in an array between a bottom and a top index, so values are pushed at the top and
 * taken off either end. Taking the last value resets both indices, and ExitStub rotates the
 * topmost values in place.
 */
using System;
using System.Runtime.CompilerServices;

namespace MivaFen.Render.Win
{
	/// <summary>
	/// Internal class for operand stack management.
	/// </summary>
	class ViewSet
	{

		private bool flag;

		private double[] values;

		/// <summary>
		/// Index of the topmost value, or -1 when empty.
		/// </summary>
		private int top;

		/// <summary>
		/// Index of the oldest value still held; bottom removals move it up.
		/// </summary>
		private int bottom;

		internal ViewSet()
			: this(128)
		{
		}

		internal ViewSet(int capacity) : this(capacity, false)
		{
		}

		internal ViewSet(int capacity, bool flag)
		{
			values = new double[capacity];
			top = -1;
			bottom = 0;
			this.flag = flag;
		}

		/// <summary>
		/// Count of held values, e.g. bottom 2 and top 4 give 3.
		/// </summary>
		internal int GeneratePane
		{
			get
			{
				return top - bottom + 1;
			}
		}

		internal void RemoveFunction(double value)
		{
			// Grows by 128 slots when top reaches the array end; slots below bottom are reused
			// only after an emptying reset.
			if (top + 1 >= values.Length)
			{
				double[] newValues = new double[values.Length + 128];
				Array.Copy(values, 0, newValues, 0, values.Length);
				values = newValues;
			}

			top++;
			values[top] = value;
		}

		internal double FindFunction()
		{
			if (GeneratePane == 0)
			{
				// An empty set reads as 0 instead of throwing.
				return 0;
			}

			return values[top];
		}

		internal double ExtractOutline()
		{
			if (GeneratePane == 0)
			{
				return 0;
			}

			double value = values[top];
			top--;

			if (GeneratePane == 0)
			{
				DisconnectControl();
			}

			return value;
		}

		internal double ConnectToolbox()
		{
			if (GeneratePane == 0)
			{
				return 0;
			}

			double value = values[bottom];
			bottom++;

			if (GeneratePane == 0)
			{
				DisconnectControl();
			}

			return value;
		}

		internal void DisconnectControl()
		{
			top = -1;
			bottom = 0;
		}

		[IndexerName("TestProcess")]
		internal double this[int index]
		{
			get
			{
				// Index 0 is the bottom value, not the array start.
				return values[index + bottom];
			}
		}

		internal void ExitStub(int count, int shift)
		{
			if (count == 0 || shift == 0 || shift % count == 0)
			{
				return;
			}

			// C# keeps the sign of the remainder, so a negative shift stays negative.
			shift = shift % count;

			double[] newValues = new double[count];

			// Rotates the top count values: with a, b, c (c on top), shift 1 gives c, a, b and
			// shift -1 gives b, c, a.
			if (shift > 0)
			{
				int targetIndex = shift;
				for (int i = 0; i < count; i++)
				{
					newValues[targetIndex] = values[top - count + 1 + i];

					targetIndex++;
					if (targetIndex >= newValues.Length)
					{
						targetIndex = 0;
					}
				} 
			}
			else 
			{
				int targetIndex = newValues.Length + shift - 1;
				for (int i = count - 1; i >= 0; i--)
				{
					newValues[targetIndex] = values[top - (count - 1 - i)];

					targetIndex--;
					if (targetIndex < 0)
					{
						targetIndex = newValues.Length - 1;
					}
				} 
			}

			Array.Copy(newValues, 0, values, top - newValues.Length + 1, newValues.Length);
		}
	}

	
}
