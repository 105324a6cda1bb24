/*
 * Passes one of several alternates for the current glyph to context.CloseEditor, chosen by a bit
 * field. ToggleServer finds the glyph in subtable.Change and takes the matching row of
 * OpenSolution. It then extracts the field selected by context.UpdateContext from the glyph's
 * OpenDisk, with ViewTreeNode supplying the shift.
 */
using System;

namespace MivaFen.Xamarin.Mac
{
	internal class CommandAttribute : ClientResolver
	{
		private PartitionSettings subtable;
		internal CommandAttribute(PartitionSettings subtable)
		{
			this.subtable = subtable;
		}
		public override bool ToggleServer(StubSerializer context)
		{
			bool applied = false;
			DriveLoader glyph = context.FindVector.ExitDialog();
			int coverageIndex = subtable.Change.AddEmulator(glyph.PublishBookmark);
			if (coverageIndex >= 0 && coverageIndex < subtable.OpenSolution.Length)
			{
				ushort[] alternates = subtable.OpenSolution[coverageIndex];
				int count = alternates.Length;
				if (count > 0)
				{
					int featureFlags = context.FindVector.ExitDialog().OpenDisk;
					int featureMask = context.UpdateContext;
					int shift = ViewTreeNode(featureMask);
					// Example: mask 0x0F00 and flags 0x0300 give shift 8 and selection 3, which
					// picks alternates[2].
					int selection = (featureMask & featureFlags) >> shift;
					// A field of 255 becomes a random choice from 1 to count when
					// context.AttachDevice is set; otherwise the value is used as it is.
					if (selection == 255)
					{
						if (context.AttachDevice)
						{
							context.FindVector.ExtractTeltanex(0, context.FindVector.UpdateContext);
							selection = new System.Random().Next() % count + 1;
						}
					}
					if (selection > 0 && selection <= count)
					{
						context.CloseEditor(alternates[selection - 1]);
						applied = true;
					}
				}
			}
			return applied;
		}
		/// <summary>
		/// Counts trailing zero bits: value &amp; -value keeps only the lowest set bit, and each
		/// mask test subtracts a power of two from 32. For example, 0x0F00 gives 8 and 0 gives 32.
		/// </summary>
		private int ViewTreeNode(int value)
		{
			int count = 32;
			value &= -value;
			if (value != 0)
			{
				count--;
			}
			if ((value & 65535) != 0)
			{
				count -= 16;
			}
			if ((value & 16711935) != 0)
			{
				count -= 8;
			}
			if ((value & 252645135) != 0)
			{
				count -= 4;
			}
			if ((value & 858993459) != 0)
			{
				count -= 2;
			}
			if ((value & 1431655765) != 0)
			{
				count--;
			}
			return count;
		}
	}
}
