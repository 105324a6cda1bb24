using System;

namespace MivaFen.Render.Uwp
{
	internal class OperandStack
	{
		#region Constructors and destructor

		internal OperandStack()
			: this(128)
		{
		}

		internal OperandStack(int capacity)
			: this(capacity, false)
		{
		}

		internal OperandStack(int capacity, bool option)
		{
			this.items = new double[capacity];
			// -1 marks an empty stack; the first push moves it to 0.
			top = -1;
			bottom = 0;
			this.option = option;
		}

		#endregion

		#region Properties

		internal int Count
		{
			get
			{
				// Top index minus bottom index plus one, e.g. -1 - 0 + 1 = 0 after a reset.
				return (top - bottom + 1);
			}
		}

		#endregion

		#region Methods

		internal void Push(double value)
		{
			if (top + 1 >= this.items.Length)
			{
				double[] grown = new double[this.items.Length + 128];

				Array.Copy(this.items, 0, grown, 0, this.items.Length);

				this.items = grown;
			}

			top++;

			this.items[top] = value;
		}

		[System.Runtime.CompilerServices.IndexerName("AddPlugin")]
		internal double this[int index]
		{
			get
			{
				// Counts from the oldest remaining value, not from the array start.
				return items[index + bottom];
			}
		}

		internal double Pop()
		{
			if (Count == 0)
			{
				return 0.0;
			}

			double value = items[top];

			top--;

			// Both indices reset once empty, so slots used up from the bottom are reused.
			if (Count == 0)
			{
				Clear();
			}

			return value;
		}

		internal double Peek()
		{
			if (Count == 0)
			{
				return 0.0;
			}

			return items[top];
		}

		internal void Roll(int count, int shift)
		{
			// A zero count, a zero amount or whole turns leave the order unchanged.
			if (count == 0 || shift == 0 || shift % count == 0)
			{
				return;
			}

			// C# remainder keeps the sign, so a negative amount takes the else branch. For items a
			// b c (c on top), amount 1 gives c a b and -1 gives b c a.
			shift = shift % count;

			double[] rolled = new double[count];

			if (shift > 0)
			{

				int i = shift;

				for (int j = 0; j < count; j++)
				{
					rolled[i] = this.items[(top - count + 1) + j];

					i++;

					if (i >= rolled.Length)
					{
						i = 0;
					}
				}
			}
			else
			{
				int i = (rolled.Length + shift) - 1;

				for (int j = count - 1; j >= 0; j--)
				{
					rolled[i] = this.items[top - ((count - 1) - j)];

					i--;

					if (i < 0)
					{
						i = (rolled.Length - 1);
					}
				}
			}

			Array.Copy(rolled, 0, this.items, (top - rolled.Length) + 1, rolled.Length);
		}

		internal double Dequeue()
		{
			if (Count == 0)
			{
				return 0;
			}

			double value = items[bottom];

			bottom++;

			if (Count == 0)
			{
				Clear();
			}

			return value;
		}

		internal void Clear()
		{
			top = -1;
			bottom = 0;
		}

		#endregion

		#region Fields
		double[] items;

		int top;
		int bottom;

		bool option;

		#endregion
	}
}
