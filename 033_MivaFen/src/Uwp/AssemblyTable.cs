/*
 * Parses a curve table from a byte buffer at a given offset. The table holds two ints, then an
 * entry count at offset+8, then that many 16-bit entries starting at offset+12. ProcessDirectory
 * returns those entries by index.
 */
using System;

namespace MivaFen.Uwp
{
	internal class AssemblyTable : MenuItemFactory
	{
		internal int[] versionID;
		internal int lastData;
		internal int colorInitialized;
		internal int reasonHeader;

		protected internal AssemblyTable(int versionID, byte[] lastData, int colorInitialized)
			: base(versionID, lastData, colorInitialized, colorInitialized + 8)
		{
			reasonHeader = MenuResolver.AllocateReference(lastData, colorInitialized);
			this.colorInitialized = MenuResolver.AllocateReference(lastData, colorInitialized + 4);
			this.lastData = MenuResolver.AllocateReference(lastData, colorInitialized + 8);
			// Rejects a negative count, or a count whose 2-byte entries would run past the buffer
			// after the 12-byte header. The long arithmetic keeps count*2 from overflowing. For
			// example, a count of 100 needs 200 bytes past offset+12.
			if (this.lastData < 0 || (long)this.lastData * 2 > (long)lastData.Length - colorInitialized - 12)
			{
				throw new System.ArgumentException("invalid curve entry count (" + this.lastData + ") in ICC profile");
			}
			this.versionID = new int[this.lastData];
			for (int counter = 0; counter < this.lastData; counter++)
			{
				// The mask keeps each entry in the range 0..65535, even if the value read is
				// sign-extended.
				this.versionID[counter] = (MenuResolver.UncheckOptions(lastData, colorInitialized + 12 + counter * 2) & 0xFFFF);
			}
		}

		internal static double HideIcon(int versionID)
		{
			return TreeNodeSite.HideIcon(versionID);
		}

		internal static Int16 AllocateView(int versionID)
		{
			return TreeNodeSite.AllocateView(versionID);
		}

		internal static double JoinForm(int versionID)
		{
			return TreeNodeSite.JoinForm(versionID);
		}

		internal int ProcessDirectory(int versionID)
		{
			return this.versionID[versionID];
		}
	}
}
