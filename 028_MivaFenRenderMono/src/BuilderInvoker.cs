/*
 * A growable array of doubles works as a stack that can also be drained from the bottom. Values
 * are pushed at topIndex and read or popped there, taken oldest-first from bottomIndex, and
 * indexed relative to the bottom. Both removal paths reset the indices once nothing is left.
 * HideNode rotates the topmost block in place.
 */
using System;
using System.Runtime.CompilerServices;

namespace MivaFen.Render.Mono
{
	internal class BuilderInvoker
	{
		#region Initializing
		internal BuilderInvoker()
			: this(128)
		{
		}

		internal BuilderInvoker(int initialCapacity)
			: this(initialCapacity, false)
		{
		}

		internal BuilderInvoker(int initialCapacity, bool hiding)
		{
			this.values = new double[initialCapacity];
			this.topIndex = -1;
			this.bottomIndex = 0;
			this.hiding = hiding;
		}
		#endregion

		#region Properties
		internal int BuildView
		{
			get
			{
				return this.topIndex - this.bottomIndex + 1;
			}
		}
		#endregion

		#region Methods
		#region Public functions
		internal void AllocateProcess(double value)
		{
			// Grows by a fixed 128 slots rather than doubling. Slots below bottomIndex freed by
			// ListRegistry are not reclaimed here.
			if (this.topIndex + 1 >= this.values.Length)
			{
				double[] items = new double[this.values.Length + 128];
				Array.Copy(this.values, 0, items, 0, this.values.Length);
				this.values = items;
			}

			this.topIndex++;
			this.values[this.topIndex] = value;
		}

		internal double CopyNetwork()
		{
			if (this.BuildView == 0)
				return 0;

			return this.values[this.topIndex];
		}

		internal double RegisterTemplate()
		{
			if (this.BuildView == 0)
				return 0;

			double value = this.values[this.topIndex];
			this.topIndex--;

			// Resetting once emptied lets later pushes reuse the array from slot 0.
			if (this.BuildView == 0)
				this.UnregisterView();

			return value;
		}

		internal double ListRegistry()
		{
			if (this.BuildView == 0)
				return 0;

			double value = this.values[this.bottomIndex];
			this.bottomIndex++;

			if (this.BuildView == 0)
				this.UnregisterView();

			return value;
		}

		internal void UnregisterView()
		{
			this.topIndex = -1;
			this.bottomIndex = 0;
		}
		#endregion
		#endregion

		#region Indexers
		[IndexerName("AddOptions")]
		internal double this[int index]
		{
			get
			{
				// Index 0 is the oldest value at bottomIndex, not the top.
				return this.values[index + this.bottomIndex];
			}
		}
		#endregion

		/// <summary>
		/// Rotates the top position values by count slots with wraparound; a negative count rotates
		/// the other way, since C# % keeps the sign. For example, a,b,c with count 1 becomes c,a,b,
		/// and with -1 becomes b,c,a.
		/// </summary>
		internal void HideNode(int position, int count)
		{
			if (position == 0 || count == 0 || count % position == 0)
				return;

			count = count % position;

			double[] items = new double[position];

			if (count > 0)
			{
				int index = count;
				for (int i = 0; i < position; i++)
				{
					items[index] = this.values[this.topIndex - position + 1 + i];
					index++;
					if (index >= items.Length)
						index = 0;
				}
			}
			else
			{
				// Fills items backward, so value i lands at i+count, wrapped.
				int index = items.Length + count - 1;
				for (int i = position - 1; i >= 0; i--)
				{
					items[index] = this.values[this.topIndex - (position - 1 - i)];
					index--;
					if (index < 0)
						index = items.Length - 1;
				}
			}

			Array.Copy(items, 0, values, this.topIndex - items.Length + 1, items.Length);
		}

		#region Fields
		private bool hiding;
		private double[] values;
		private int topIndex;
		private int bottomIndex;
		#endregion
	}
}
