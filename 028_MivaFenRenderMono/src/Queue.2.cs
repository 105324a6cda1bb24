/*
 * Builds a configured Queue by setting two fields, adding one GroupQueue, turning each row of a
 * three-column table into a BookmarkSerializer, and appending four extra values to TestDisk.
 */
namespace MivaFen.Render.Mono
{
	internal partial class Queue
	{
		static Queue InsertAssistant()
		{
			var item = new Queue();
			item.UpdateBuilder = PluginTable.AllocateControl(44459);
			item.TestTeltanex = true;
			item.JoinNode.Add(new GroupQueue(0, 0, 0));
			ushort[,] tmpValues = new ushort[,]{
				{8212,0x0000,0x0256},
				{8230,0x0000,0x0257},
				{8741,0x0000,0x1E1C},
				{12289,0x0006,0x0000},
				{12296,0x001D,0x0248},
				{12304,0x0005,0x0252},
				{12307,0x0000,0x1E1A},
				{12308,0x0005,0x0246},
				{12310,0x0005,0x0250},
				{65281,0x0000,0x0242},
				{65288,0x0005,0x0244},
				{65292,0x0000,0x023d},
				{65294,0x0000,0x1E1B},
				{65306,0x0005,0x0240},
				{65309,0x0000,0x1E1C},
				{65311,0x0000,0x0243},
				{65339,0x0000,0x1E1D},
				{65341,0x0000,0x1E1E},
				{65343,0x0000,0x0258},
				{65371,0x0000,0x0254},
				{65373,0x0006,0x0002},
				{65507,0x0000,0x1E1F}
			};
			// GetLength(0) is the row count (22 here), so adding or removing rows needs no other
			// change.
			var c = tmpValues.GetLength(0);

			for (var i = 0; i < c; i++)
			{
				// The middle column packs two values: bits above the lowest two become the second
				// argument and the low two bits the TreeNodeResolver, e.g. 0x001D (29) gives 7 and
				// 1, and 0x0006 gives 1 and 2.
				item.FormatOutline.Add(new BookmarkSerializer(tmpValues[i, 0],
				                                                                (ushort)((tmpValues[i, 1] >> 2) & ushort.MaxValue),
				                                                                (TreeNodeResolver)(tmpValues[i, 1] & 3),
				                                                                tmpValues[i, 2]));
			}
			
			ushort[] tmp2 = {0x023f,0x023e,0x0255,0x1E18};
			item.TestDisk.AddRange(tmp2);
			
			return item;
		}
	}
}
