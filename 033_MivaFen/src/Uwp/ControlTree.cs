/*
 * A ResourceCollection variant that holds a uint multiplier and a BitmapLayout; its
 * PublishConnection scales the distance between two ushort values by that multiplier.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
	internal class ControlTree : ResourceCollection
	{
		private uint generatorPosition;

		private BitmapLayout syncObjectDisposed;

		internal ControlTree()
		{
		}

		internal static ControlTree Join(Stream activeCategory)
		{
			ControlTree a = new ControlTree();
			a.generatorPosition = OtfTable.ReduceOptions(activeCategory, ref a.isValid);
			a.syncObjectDisposed = BitmapLayout.Join(activeCategory, 0);
			return a;
		}

		internal override uint PublishConnection(ushort activeCategory, ushort nextLine)
		{
			// Example: activeCategory 12, nextLine 10 and generatorPosition 20 give 40. TestServer
			// only calls this with nextLine no greater than activeCategory, so the difference is
			// not negative there.
			return (uint)((activeCategory - nextLine) * generatorPosition);
		}
	}
}
