/*
 * Builds a ToolboxSerializer from fixed tables: sets two properties, adds one XmlFileHelper,
 * unpacks each table row into a ResourceSettings entry, then appends four values to
 * PublishDatabase.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Win
{
	internal partial class ToolboxSerializer
	{
		private static ToolboxSerializer ClearTemplate()
		{
			ToolboxSerializer resolverInfo = new ToolboxSerializer();
			resolverInfo.IncreaseStream = ViewResolver.JoinLine(45844);
			resolverInfo.DetachPane = true;
			resolverInfo.ReplaceEmulator.Add(new XmlFileHelper(0, 0, 0));
			ushort[,] array = new ushort[,] { { 8212, 0, 598 }, { 8230, 0, 599 }, { 8741, 0, 7708 }, { 12289, 6, 0 }, { 12296, 29, 584 }, { 12304, 5, 594 }, { 12307, 0, 7706 }, { 12308, 5, 582 }, { 12310, 5, 592 }, { 65281, 0, 578 }, { 65288, 5, 580 }, { 65292, 0, 573 }, { 65294, 0, 7707 }, { 65306, 5, 576 }, { 65309, 0, 7708 }, { 65311, 0, 579 }, { 65339, 0, 7709 }, { 65341, 0, 7710 }, { 65343, 0, 600 }, { 65371, 0, 596 }, { 65373, 6, 2 }, { 65507, 0, 7711 } };
			// GetLength(0) gives the row count (22), not the 66 total elements.
			int length = array.GetLength(0);
			for (int i = 0; i < length; i++)
			{
				// The middle column packs two fields: the value shifted right by two, and its low
				// two bits as MemoryInfo; for example, 29 gives 7 and 1.
				resolverInfo.ReplaceMenuItem.Add(new ResourceSettings(array[i, 0], (ushort)(array[i, 1] >> 2), (MemoryInfo)(array[i, 1] & 3), array[i, 2]));
			}
			ushort[] array2 = new ushort[] { 575, 574, 597, 7704 };
			resolverInfo.PublishDatabase.AddRange(array2);
			return resolverInfo;
		}
	}
}
