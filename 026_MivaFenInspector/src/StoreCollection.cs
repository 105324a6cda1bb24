/*
 * A growable array of doubles indexed by a head and a tail position. Items are pushed at the tail
 * and can be peeked or popped there, taken from the head, or read relative to the head through the
 * indexer. The count is derived from the two indices, and when a pop or take leaves it at a
 * looked-up value, DisposeMethod resets both indices. EditSymbol rotates the block of items that
 * ends at tail.
 */
using System.Runtime.CompilerServices;

namespace MivaFen.Inspector
{
	/// <summary>
	/// Double-ended store of values.
	/// </summary>
	internal class StoreCollection
	{
		private bool allowOverflow;
		private double[] items;
		private int tail;
		private int head;
		/// <summary>
		/// The default capacity and overflow flag come from PaneManagerContextEditor lookups.
		/// </summary>
		internal StoreCollection() : this(PaneManagerContextEditor.SaveLine(90030)) {}
		internal StoreCollection(int capacity) : this(capacity, PaneManagerContextEditor.SaveLine(90034) != 0) {}
		internal StoreCollection(
			int capacity,
			bool allowOverflow)
		{
			items = new double[capacity];
			tail = PaneManagerContextEditor.SaveLine(90038);
			head = PaneManagerContextEditor.SaveLine(90042);
			this.allowOverflow = allowOverflow;
		}

		/// <summary>
		/// The count is not stored; it is computed from the head-to-tail span plus a looked-up
		/// constant.
		/// </summary>
		internal int ReplaceComponent
		{
			get { return tail - head + PaneManagerContextEditor.SaveLine(89858); }
		}

		internal void AttachDrive(double item)
		{
			// When the slot after tail would fall outside items, the array grows and its contents
			// are copied to the same positions, so head and tail stay valid.
			if ((tail + PaneManagerContextEditor.SaveLine(89878) < items.Length ? 1 : 0) == PaneManagerContextEditor.SaveLine(89862))
			{
				// Resize.
				double[] newStore = new double[items.Length + PaneManagerContextEditor.SaveLine(89866)];
				System.Array.Copy(items, PaneManagerContextEditor.SaveLine(89870), newStore, PaneManagerContextEditor.SaveLine(89874), items.Length);
				items = newStore;
			}
			// Tail moves before the write, so it always marks the last stored item.
			tail += PaneManagerContextEditor.SaveLine(89878);
			items[tail] = item;
		}

		internal double ToggleDatabase()
		{
			// An empty store returns a looked-up value instead of throwing.
			if (ReplaceComponent == PaneManagerContextEditor.SaveLine(89882))
			{
				return PaneManagerContextEditor.AttachDrive(89886);
			}

			return items[tail];
		}

		internal double EditConfig()
		{
			if (ReplaceComponent == PaneManagerContextEditor.SaveLine(89894))
			{
				return PaneManagerContextEditor.AttachDrive(89898);
			}

			double result = items[tail];
			tail -= PaneManagerContextEditor.SaveLine(89906);
			// Resetting both indices once the store drains lets space before head be reused.
			if (ReplaceComponent == PaneManagerContextEditor.SaveLine(89910))
			{
				DisposeMethod();
			}

			return result;
		}

		internal double RemoveProcess()
		{
			double previous = PaneManagerContextEditor.AttachDrive(89914);
			if (ReplaceComponent == PaneManagerContextEditor.SaveLine(89922))
			{
				return PaneManagerContextEditor.AttachDrive(89926);
			}

			// Takes from the head end, so this path reads in insertion order.
			previous = items[head];
			head += PaneManagerContextEditor.SaveLine(89934);
			if (ReplaceComponent == PaneManagerContextEditor.SaveLine(89938))
			{
				DisposeMethod();
			}

			return previous;
		}

		internal void DisposeMethod()
		{
			tail = PaneManagerContextEditor.SaveLine(89942);
			head = PaneManagerContextEditor.SaveLine(89946);
		}

		[IndexerName("ExitAssistant")]
		internal double this[int index]
		{
			get
			{
				// The read is offset by head and is not checked against tail.
				return items[index + head];
			}
		}

		internal void EditSymbol(
			int count,
			int offset)
		{
			// The ternary keeps the modulo from running when count is zero.
			if (count == 0 || offset == 0
				? PaneManagerContextEditor.SaveLine(89954) != 0
				: offset % count == PaneManagerContextEditor.SaveLine(89950))
			{
				return;
			}

			// reduce rotations
			offset %= count;

			double[] temp = new double[count];

			// A positive offset writes each item of the window into a later slot of temp, wrapping
			// at the end of temp.
			if (offset > PaneManagerContextEditor.SaveLine(89958))
			{
				int destIndex = offset;
				for (int i = PaneManagerContextEditor.SaveLine(89962); i < count; i += PaneManagerContextEditor.SaveLine(89982))
				{
					temp[destIndex] = items[tail - count + PaneManagerContextEditor.SaveLine(89966) + i];
					destIndex += PaneManagerContextEditor.SaveLine(89970);
					if ((destIndex < temp.Length ? 1 : 0) == PaneManagerContextEditor.SaveLine(89974))
					{
						destIndex = PaneManagerContextEditor.SaveLine(89978);
					}
				}
			}
			else
			{
				// Otherwise the window is walked backwards and written into earlier slots,
				// wrapping at the start of temp.
				int destIndex = temp.Length + offset - PaneManagerContextEditor.SaveLine(89986);
				for (int i = count - PaneManagerContextEditor.SaveLine(89990); (i < PaneManagerContextEditor.SaveLine(90014) ? 1 : 0) == PaneManagerContextEditor.SaveLine(90018); i -= PaneManagerContextEditor.SaveLine(90010))
				{
					temp[destIndex] = items[tail - (count - PaneManagerContextEditor.SaveLine(89994) - i)];
					destIndex -= PaneManagerContextEditor.SaveLine(89998);
					if (destIndex < PaneManagerContextEditor.SaveLine(90002))
					{
						destIndex = temp.Length - PaneManagerContextEditor.SaveLine(90006);
					}
				}
			}

			// The rotated block is written back over the window that ends at tail.
			System.Array.Copy(temp, PaneManagerContextEditor.SaveLine(90022), items, tail - temp.Length + PaneManagerContextEditor.SaveLine(90026), temp.Length);
		}
	}
}
