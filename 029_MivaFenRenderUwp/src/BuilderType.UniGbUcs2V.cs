/*
 * Builds a new BuilderType from fixed tables: it sets a name and flag, adds one all-zero scope,
 * turns each table row into a SelectImage entry, and appends four values to EnableConfig.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Uwp
{
	partial class BuilderType
	{
		private static BuilderType CloneDatabase()
		{
			var db = new BuilderType();
			db.JoinIcon = "UniGB-UCS2-V";
			db.ToggleControl = true;
			db.PrintProject.Add(new AssistantScope(0, 0, 0));
			ushort[,] tenBDirectory = {
{8212, 0, 598},
{8230, 0, 599},
{8741, 0, 7708},
{12289, 6, 0},
{12296, 29, 584},
{12304, 5, 594},
{12307, 0, 7706},
{12308, 5, 582},
{12310, 5, 592},
{65281, 0, 578},
{65288, 5, 580},
{65292, 0, 573},
{65294, 0, 7707},
{65306, 5, 576},
{65309, 0, 7708},
{65311, 0, 579},
{65339, 0, 7709},
{65341, 0, 7710},
{65343, 0, 600},
{65371, 0, 596},
{65373, 6, 2},
{65507, 0, 7711}
};
			for (var index = 0; index < tenBDirectory.GetLength(0); index++)
			{
				// The middle column packs two fields: the bits above the lowest two become the
				// second argument and the lowest two bits become the PartitionDictionary, so 29
				// gives 7 and 1.
				db.SelectImage.Add(new LineDictionary( 
					tenBDirectory[index, 0], 
					(ushort)(tenBDirectory[index, 1] >> 2), 
					(PartitionDictionary)(tenBDirectory[index, 1] & 0x3), 
					tenBDirectory[index, 2]));
			}
			
			var ushorts = new ushort[] { 575, 574, 597, 7704 };
			db.EnableConfig.AddRange(ushorts);
			return db;
		}

	}
}
