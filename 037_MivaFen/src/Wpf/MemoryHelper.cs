/*
 * Replaces the current entry with one of its listed alternates. The entry's CleanServer picks a
 * row of ushort alternates from the AspectSerializer's ExitContext. A bit field of the entry's
 * OpenStream, selected by the EditSolution mask, gives a 1-based choice from that row. If the
 * field reads 255 and DisableGroup is set, it calls ProcessMenuItem(0, ...) and then picks an
 * alternate at random.
 */
using System;

namespace MivaFen.Wpf
{
	internal class MemoryHelper : GroupEventArgs
	{
		private AspectSerializer parentAddress;

		internal MemoryHelper(AspectSerializer generator)
		{
			this.parentAddress = generator;
		}

		public override bool FindVector(RegistryQueue generator)
		{
			bool result = false;
			BookmarkLayout bookmarkLayout = generator.ReduceControl.BuildDialog();
			int index = this.parentAddress.RebuildMemory.ViewMemory(bookmarkLayout.CleanServer);
			if (index >= 0 && index < this.parentAddress.ExitContext.Length)
			{
				ushort[] alternates = this.parentAddress.ExitContext[index];
				int count = alternates.Length;
				if (count > 0)
				{
					int openStream = generator.ReduceControl.BuildDialog().OpenStream;
					int mask = (int)generator.EditSolution;
					int shift = this.HideSolution(mask);
					// Mask 0xF0 with OpenStream 0x35 gives 0x30 >> 4 = 3, which chooses
					// alternates[2]. A value of 0, including every case with a zero mask, or a
					// value above count selects nothing, and the method returns false.
					int selection = (mask & openStream) >> shift;
					if (selection == 255 && generator.DisableGroup)
					{
						generator.ReduceControl.ProcessMenuItem(0, generator.ReduceControl.EditSolution);
						// Next() is never negative, so Next() % count + 1 falls in 1..count and
						// the range check below passes.
						selection = new Random().Next() % count + 1;
					}
					if (selection > 0 && selection <= count)
					{
						generator.ViewBookmark(alternates[selection - 1]);
						result = true;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Counts trailing zero bits. x &amp; -x keeps only the lowest set bit, and each mask test
		/// subtracts 16, 8, 4, 2 or 1 when that bit lies inside the mask. For 0xF0 the kept bit is
		/// 0x10 and the result is 31 - 16 - 8 - 2 - 1 = 4. A zero input returns 32.
		/// </summary>
		private int HideSolution(int generator)
		{
			int zeros = 32;
			generator &= -generator;
			if (generator != 0)
			{
				zeros--;
			}
			if ((generator & 65535) != 0)
			{
				zeros -= 16;
			}
			if ((generator & 16711935) != 0)
			{
				zeros -= 8;
			}
			if ((generator & 252645135) != 0)
			{
				zeros -= 4;
			}
			if ((generator & 858993459) != 0)
			{
				zeros -= 2;
			}
			if ((generator & 1431655765) != 0)
			{
				zeros--;
			}
			return zeros;
		}
	}
}
