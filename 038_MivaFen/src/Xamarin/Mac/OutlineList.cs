/*
 * Replaces the current item with one of several alternates. The item's ClearBookmark selects a
 * list in ReduceOutline, and the ReplaceBitmap bit field of its CheckDomain value selects the
 * entry, counted from 1. A zero or out-of-range selection leaves the item unchanged and returns
 * false.
 */
using System;

namespace MivaFen.Xamarin.Mac
{
	internal class OutlineList : ConnectionService
	{
		private MethodToken messageCount;

		internal OutlineList(MethodToken activeOptions)
		{
			this.messageCount = activeOptions;
		}

		public override bool CheckNode(SelectionEditor activeOptions)
		{
			bool result = false;
			MenuSerializer stream = activeOptions.DetachQueue.FreeAddin();
			int clearBookmark = stream.ClearBookmark;
			int index = this.messageCount.ViewNetwork.IncreaseDrive(stream.ClearBookmark);
			if (index < 0)
			{
				return result;
			}
			if (index >= this.messageCount.ReduceOutline.Length)
			{
				return result;
			}
			ushort[] alternates = this.messageCount.ReduceOutline[index];
			int count = alternates.Length;
			if (count <= 0)
			{
				return result;
			}
			int checkDomain = activeOptions.DetachQueue.FreeAddin().CheckDomain;
			int mask = activeOptions.ReplaceBitmap;
			int shift = this.OrderProcess(mask);
			// Example: mask 0xFF00 and CheckDomain 0x0300 give shift 8 and selection 3, so
			// alternates[2] is used.
			int selected = (mask & checkDomain) >> shift;
			// The value 255 with CloseDialog set picks a random alternate from 1 to count after
			// calling ConnectDialog.
			if (selected == 255 && activeOptions.CloseDialog)
			{
				activeOptions.DetachQueue.ConnectDialog(0, activeOptions.DetachQueue.ReplaceBitmap);
				selected = new Random().Next() % count + 1;
			}
			if (selected > 0 && selected <= count)
			{
				activeOptions.UnregisterReference(alternates[selected - 1]);
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Counts trailing zero bits by isolating the lowest set bit and testing it against halving
		/// masks; 0 gives 32. Example: 12 isolates to 4, which gives 31, 15, 7, 3, and then the
		/// 0x55555555 test gives 2.
		/// </summary>
		private int OrderProcess(int activeOptions)
		{
			int count = 32;
			activeOptions &= -activeOptions;
			if (activeOptions != 0)
			{
				count--;
			}
			if ((activeOptions & 0xFFFF) != 0)
			{
				count -= 16;
			}
			if ((activeOptions & 0xFF00FF) != 0)
			{
				count -= 8;
			}
			if ((activeOptions & 0xF0F0F0F) != 0)
			{
				count -= 4;
			}
			if ((activeOptions & 0x33333333) != 0)
			{
				count -= 2;
			}
			if ((activeOptions & 0x55555555) != 0)
			{
				count--;
			}
			return count;
		}
	}
}
