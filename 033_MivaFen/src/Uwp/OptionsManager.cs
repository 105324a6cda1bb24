/*
 * Picks one of several alternates for the covered current item. The bits of the item's mask
 * selected by the context's lookup mask give a one-based index. A value of 255 means a random pick
 * when InsertPackage is set.
 */
namespace MivaFen.Uwp
{
	class OptionsManager : MenuItemProvider
	{
		StoreInfo subtable;

		internal OptionsManager(StoreInfo subtable)
		{
			this.subtable = subtable;
		}

		public override bool GenerateServer(DiskTree context)
		{
			bool applied = false;
			DatabaseManager current = context.EnableControl.ConnectPage();
			int coverageIndex = subtable.ShowComponent.CopyComponent(current.DeleteGroup);
			if (coverageIndex >= 0)
			{
				if (coverageIndex < subtable.PrintEditor.Length)
				{
					ushort[] alternates = subtable.PrintEditor[coverageIndex];
					int count = alternates.Length;
					if (count > 0)
					{
						int glyphMask = context.EnableControl.ConnectPage().IncreaseXmlFile;
						int lookupMask = context.CopyPane;
						int shift = CountTrailingZeros(lookupMask);
						// Example: lookupMask 0xF0 has 4 trailing zeros, so glyphMask 0x30 gives
						// index 3 and picks alternates[2].
						int index = (lookupMask & glyphMask) >> shift;
						if (index == 255 && context.InsertPackage)
						{
							context.EnableControl.DeployWindow(0, context.EnableControl.CopyPane);
							// Gives a value from 1 to count, matching the one-based check below.
							index = new System.Random().Next() % count + 1;
						}
						if (index > 0 && index <= count)
						{
							context.FreeSymbol(alternates[index - 1]);
							applied = true;
						}
					}
				}
			}
			return applied;
		}

		private int CountTrailingZeros(int value)
		{
			int count = 32;
			// Keeps only the lowest set bit; each mask test then subtracts part of its offset, and
			// zero returns 32.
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
