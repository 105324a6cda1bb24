/*
 * Stores doubles in a growable array that works as a stack at its top end and as a queue at its
 * bottom end. Pushes append at top, pops and peeks read top, dequeues read bottom, and the count,
 * indexer and rotation all use the live range bottom..top. When a pop or dequeue empties that
 * range, both indexes reset, so later pushes start again at slot zero.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	#region usings

	using System;
	using System.Runtime.CompilerServices;

	#endregion

	internal class RegistryToken
	{
		#region ctor

		internal RegistryToken()
			: this(128)
		{
		}

		internal RegistryToken(int capacity)
			: this(capacity, false)
		{

		}

		internal RegistryToken(int capacity, bool flag)
		{
			this.items = new double[capacity];
			top = -1;
			bottom = 0;
			this.flag = flag;
		}

		#endregion

		#region methods

		internal int AllocateTextFile
		{
			get
			{
				// Gives 0 when top is one below bottom, as after construction or a reset.
				return top - bottom + 1;
			}
		}

		internal void DeleteCommand(double value)
		{
			// Growth adds 128 slots and keeps the slots below bottom in place.
			if (top + 1 >= items.Length)
			{
				double[] newProjectStack = new double[items.Length + 128];
				Array.Copy(items, 0, newProjectStack, 0, items.Length);
				items = newProjectStack;
			}

			top++;

			items[top] = value;
		}

		internal double PrintXmlFile()
		{
			// An empty read returns 0 instead of throwing.
			if (AllocateTextFile == 0)
				return default(double);

			return items[top];
		}

		internal double NavigateComponent()
		{
			if (AllocateTextFile == 0)
				return default(double);

			var arg0 = items[top];

			top--;
			if (AllocateTextFile == 0)
				FindFile();

			return arg0;
		}

		internal double EnableToolbox()
		{
			if (AllocateTextFile == 0)
				return default(double);

			var arg0 = items[bottom];

			bottom++;
			if (AllocateTextFile == 0)
				FindFile();

			return arg0;
		}

		internal void FindFile()
		{
			top = -1;
			bottom = 0;
		}

		[IndexerName("BatchBuildServer")]
		internal double this[int index]
		{
			get
			{
				// Index 0 is the oldest remaining item, the one at bottom.
				return items[index + bottom];
			}
		}

		/// <summary>
		/// Rotates the top count items by shift places with wraparound: with a,b,c on top, shift 1
		/// gives c,a,b and shift -1 gives b,c,a. The C# remainder keeps the sign, so -4 acts as -1.
		/// </summary>
		internal void IncreaseIcon(int count, int shift)
		{
			if (count == 0 || shift == 0)
				return;

			if (shift % count == 0)
				return;

			shift = shift % count;

			double[] tempStorage = new double[count];

			if (shift > 0)
			{
				int i_tempStorage = shift;
				for (int i_source = 0; i_source < count; i_source++)
				{
					tempStorage[i_tempStorage] = this.items[top - count + 1 + i_source];

					i_tempStorage++;
					if (i_tempStorage >= tempStorage.Length)
						i_tempStorage = 0;
				}
			}
			else
			{
				int i_tempStorage = tempStorage.Length + shift - 1;
				for (int i_source = count - 1; i_source >= 0; i_source--)
				{
					tempStorage[i_tempStorage] = this.items[top - (count - 1 - i_source)];

					i_tempStorage--;
					if (i_tempStorage < 0)
						i_tempStorage = tempStorage.Length - 1;
				}
			}

			// Writes the rotated block back over the same top count slots.
			Array.Copy(tempStorage, 0, this.items, top - tempStorage.Length + 1, tempStorage.Length);
		}

		#endregion

		#region  fields

		private bool flag;
		private double[] items;
		private int top;
		private int bottom;

		#endregion
	}
}
