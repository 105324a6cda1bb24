/*
 * Keeps doubles in a growable array that works as both a stack and a queue: values are pushed at
 * top, read or popped from top, or taken from bottom. When a pop or take empties it, both indices
 * reset so the array is reused from index 0.
 */
using System;
using System.Runtime.CompilerServices;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class AddinLoader
	{
		#region Private Fields

		private bool option;
		private double[] values;
		/// <summary>
		/// top indexes the newest value and is -1 when empty, while bottom indexes the oldest live
		/// value.
		/// </summary>
		private int top;
		private int bottom;

		#endregion Private Fields


		#region Internal Constructors

		internal AddinLoader() : this(128)
		{
		}

		internal AddinLoader(int capacity) : this(capacity, false)
		{
		}

		internal AddinLoader(int capacity, bool option)
		{
			this.values = new double[capacity];
			top = -1;
			bottom = 0;
			this.option = option;
		}

		#endregion Internal Constructors


		#region Internal Properties

		internal int EnableToolbar
		{
			get
			{
				// Number of live values; e.g. bottom 2 and top 4 give 3.
				return top - bottom + 1;
			}
		}

		#endregion Internal Properties


		#region Internal Methods

		internal void DisposeDialog(double value)
		{
			// Grows by 128 slots when full, and slots below bottom are copied along rather than
			// reclaimed.
			if(top + 1 >= values.Length)
			{
				double[] newValues = new double[values.Length + 128];
				Array.Copy(values, 0, newValues, 0, values.Length);
				values = newValues;
			}

			top++;
			values[top] = value;
		}

		internal double BatchBuildAction()
		{
			// An empty store returns 0.0, which a caller can't tell apart from a stored zero.
			if(EnableToolbar == 0) return 0.0;

			return values[top];
		}

		internal double LoadDialog()
		{
			if(EnableToolbar == 0) return 0.0;

			double value = values[top];
			top--;

			if(EnableToolbar == 0) OpenAddin();

			return value;
		}

		internal double FindClient()
		{
			if(EnableToolbar == 0) return 0.0;

			double value = values[bottom];
			bottom++;

			if(EnableToolbar == 0)
			{
				OpenAddin();
			}

			return value;
		}

		internal void OpenAddin()
		{
			top = -1;
			bottom = 0;
		}

		#endregion Internal Methods


		#region Internal Indexers

		[IndexerName("EnableForm")]
		internal double this[int index]
		{
			get
			{
				// The index is relative to bottom, so 0 is the oldest live value.
				return values[index + bottom];
			}
		}

		#endregion Internal Indexers


		#region Internal Methods

		internal void NavigateNode(int count, int shift)
		{
			if(count == 0) return;
			if(shift == 0) return;
			if(shift % count == 0) return;

			// C# remainder keeps the sign of shift, so the top count values rotate either way;
			// e.g. [a,b,c] becomes [c,a,b] with shift 1 and [b,c,a] with shift -1.
			shift = shift % count;
			double[] rotated = new double[count];

			if(shift > 0)
			{
				int position = shift;

				for(int i = 0; i < count; i++)
				{
					rotated[position] = this.values[top - count + 1 + i];
					position++;

					if(position >= rotated.Length) position = 0;
				}
			}
			else
			{
				int position = rotated.Length + shift - 1;

				for(int i = count - 1; i >= 0; i--)
				{
					rotated[position] = this.values[top - (count - 1 - i)];
					position--;

					if(position < 0) position = rotated.Length - 1;
				}
			}

			Array.Copy(rotated, 0, this.values, top - rotated.Length + 1, rotated.Length);
		}

		#endregion Internal Methods
	}
}
