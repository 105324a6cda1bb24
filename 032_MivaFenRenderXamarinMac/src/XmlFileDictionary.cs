/*
 * Keeps a growable buffer of doubles that works as both a stack and a queue. Values are pushed at
 * the top, then peeked or popped there, or taken from the bottom. The count is the gap between the
 * two indices. Once a removal empties the buffer, both indices reset so the space is reused. The
 * last method rotates the topmost values in place.
 */
using System;
namespace MivaFen.Render.Xamarin.Mac
{
	internal class XmlFileDictionary
	{
		private bool option;

		private double[] values;

		/// <summary>
		/// Index of the newest value, or -1 when empty. The bottom index rises as values leave from
		/// the front.
		/// </summary>
		private int top;

		private int bottom;

		internal XmlFileDictionary() : this(128)
		{
		}

		internal XmlFileDictionary(int capacity) : this(capacity, false)
		{
		}

		internal XmlFileDictionary(int capacity, bool option)
		{
			this.values = new double[capacity];
			this.top = -1;
			this.bottom = 0;
			this.option = option;
		}

		internal int UnregisterForm
		{
			get
			{
				return this.top - this.bottom + 1;
			}
		}

		internal void ProcessFile(double value)
		{
			// Grows by 128 slots, copying the whole array, including slots already consumed below
			// bottom.
			if (this.top + 1 >= this.values.Length)
			{
				double[] grown = new double[this.values.Length + 128];
				Array.Copy(this.values, 0, grown, 0, this.values.Length);
				this.values = grown;
			}
			this.top++;
			this.values[this.top] = value;
		}

		internal double ConnectStub()
		{
			bool flag = this.UnregisterForm == 0;
			double result;
			if (flag)
			{
				// An empty buffer yields 0.0, so a stored 0.0 cannot be told apart from empty.
				result = 0.0;
			}
			else
			{
				result = this.values[this.top];
			}
			return result;
		}

		internal double DeleteDatabase()
		{
			bool flag = this.UnregisterForm == 0;
			double result;
			if (flag)
			{
				result = 0.0;
			}
			else
			{
				double value = this.values[this.top];
				this.top--;
				// Emptying resets both indices, reclaiming slots left below bottom.
				flag = (this.UnregisterForm == 0);
				if (flag)
				{
					this.CloseAspect();
				}
				result = value;
			}
			return result;
		}

		internal double FreeAssistant()
		{
			bool flag = this.UnregisterForm == 0;
			double result;
			if (flag)
			{
				result = 0.0;
			}
			else
			{
				double value = this.values[this.bottom];
				this.bottom++;
				flag = (this.UnregisterForm == 0);
				if (flag)
				{
					this.CloseAspect();
				}
				result = value;
			}
			return result;
		}

		internal void CloseAspect()
		{
			this.top = -1;
			this.bottom = 0;
		}

		[System.Runtime.CompilerServices.IndexerName("ClonePartition")]
		internal double this[int index]
		{
			get
			{
				// Index 0 is the oldest remaining value.
				return this.values[index + this.bottom];
			}
		}

		internal void DisposeGroup(int count, int shift)
		{
			bool flag = count == 0 || shift == 0 || shift % count == 0;
			if (!flag)
			{
				// A negative shift stays negative here, e.g. -4 % 3 is -1.
				shift %= count;
				double[] array = new double[count];
				bool flag2 = shift > 0;
				int step;
				if (flag2)
				{
					int target = shift;
					int i = 0;
					while (i < count)
					{
						// With count 3 and shift 1, top values a,b,c become c,a,b.
						array[target] = this.values[this.top - count + 1 + i];
						target++;
						flag2 = (target >= array.Length);
						if (flag2)
						{
							target = 0;
						}
						step = 1;
						i += step;
					}
				}
				else
				{
					// With shift -1, a,b,c become b,c,a.
					int target = array.Length + shift - 1;
					int i = count - 1;
					while (i >= 0)
					{
						array[target] = this.values[this.top - (count - 1 - i)];
						target--;
						flag2 = (target < 0);
						if (flag2)
						{
							target = array.Length - 1;
						}
						i--;
					}
				}
				Array.Copy(array, 0, this.values, this.top - array.Length + 1, array.Length);
			}
		}
	}
}
