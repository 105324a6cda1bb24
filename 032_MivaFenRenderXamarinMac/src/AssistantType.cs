namespace MivaFen.Render.Xamarin.Mac
{
	internal class AssistantType
	{
		#region Fields
		bool flag;
		double[] values;
		/// <summary>
		/// top is the index of the newest value and bottom that of the oldest, so the count top -
		/// bottom + 1 is zero when top is bottom - 1, as it is after construction.
		/// </summary>
		int top;
		int bottom;
		#endregion

		#region Constructors
		internal AssistantType() : this(128)
		{
		}

		internal AssistantType(int capacity) : this(capacity, false)
		{
		}

		internal AssistantType(int capacity, bool flag)
		{
			this.values = new double[capacity];
			top = -1;
			bottom = 0;
			this.flag = flag;
		}
		#endregion

		#region Internal Members
		internal int ChangeStub
		{
			get { return top - bottom + 1; }
		}

		internal void ChangePane(double value)
		{
			// The array grows by a fixed 128 slots. Slots freed below bottom by SortProject are
			// reused only after the buffer empties and the indices reset.
			if (top + 1 >= values.Length)
			{
				double[] grown = new double[values.Length + 128];
				System.Array.Copy(values, 0, grown, 0, values.Length);
				values = grown;
			}

			top++;
			values[top] = value;
		}

		internal double SearchBookmark()
		{
			if (ChangeStub == 0)
			{
				// An empty buffer reads as 0, so a caller can't tell it apart from a stored 0.
				return 0;
			}

			return values[top];
		}

		internal double DeleteDirectory()
		{
			if (ChangeStub == 0)
			{
				return 0;
			}

			double result = values[top];

			top--;

			// Removing the last value resets both indices, so writes start again from slot 0.
			if (ChangeStub == 0)
			{
				ProcessSelection();
			}

			return result;
		}

		/// <summary>
		/// This takes values from the oldest end, while DeleteDirectory takes them from the newest.
		/// </summary>
		internal double SortProject()
		{
			if (ChangeStub == 0)
			{
				return 0;
			}

			double result = values[bottom];

			bottom++;
			if (ChangeStub == 0)
			{
				ProcessSelection();
			}

			return result;
		}

		internal void ProcessSelection()
		{
			top = -1;
			bottom = 0;
		}

		[System.Runtime.CompilerServices.IndexerName("CleanDisk")]
		internal double this[int index]
		{
			// Index 0 is the oldest value still held, counted from bottom.
			get { return values[index + bottom]; }
		}

		/// <summary>
		/// This rotates the newest count values. For a,b,c, a shift of 1 gives c,a,b and a shift of
		/// -1 gives b,c,a.
		/// </summary>
		internal void CloseDatabase(int count, int shift)
		{
			if (count == 0 || shift == 0 || shift % count == 0)
			{
				return;
			}

			// C# remainder keeps the sign, so a negative shift stays negative and takes the second
			// branch.
			shift = shift % count;

			double[] rotated = new double[count];

			if (shift > 0)
			{
				int target = shift;

				for (int i = 0; i < count; i++)
				{
					rotated[target] = this.values[top - count + 1 + i];

					target++;
					if (target >= rotated.Length)
					{
						target = 0;
					}
				}
			}
			else
			{
				// The newest value lands at count + shift - 1, and earlier values fill backwards,
				// wrapping to the end.
				int target = rotated.Length + shift - 1;

				for (int i = count - 1; i >= 0; i--)
				{
					rotated[target] = this.values[top - (count - 1 - i)];

					target--;
					if (target < 0)
					{
						target = rotated.Length - 1;
					}
				}
			}

			System.Array.Copy(rotated, 0, this.values, top - rotated.Length + 1, rotated.Length);
		}
		#endregion
	}
}
