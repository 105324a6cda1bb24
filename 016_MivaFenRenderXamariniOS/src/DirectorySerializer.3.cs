/*
 * Builds and returns a preconfigured DirectorySerializer. It sets InsertProject and FindToolbox,
 * seeds SplitDatabase with one all-zero RegistryLayout, turns each row of a fixed three-column
 * table into a ProcessAttribute in FindPath, and appends four fixed values to RegisterDatabase.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class DirectorySerializer
	{
		private static DirectorySerializer GenerateToolbox()
		{
			var simplifiedChineseEncodingExt = new DirectorySerializer();

			simplifiedChineseEncodingExt.InsertProject = ContextInvoker.GeneratePackage(1341);
			simplifiedChineseEncodingExt.FindToolbox = true;

			simplifiedChineseEncodingExt.SplitDatabase.Add(new RegistryLayout(0, 0, 0));

			ushort[,] entries = new ushort[,] {  { 8212, 0, 598}, 
												{ 8230, 0, 599},
												{ 8741, 0, 7708},
												{ 12289, 6, 0},
												{ 12296, 29, 584},
												{ 12304, 5, 594},
												{ 12307, 0, 7706},
												{ 12308, 5, 582},
												{ 12310, 5, 592},
												{ 65281, 0, 578},
												{ 65288, 5, 580},
												{ 65292, 0, 573},
												{ 65294, 0, 7707},
												{ 65306, 5, 576},
												{ 65309, 0, 7708},
												{ 65311, 0, 579},
												{ 65339, 0, 7709},
												{ 65341, 0, 7710},
												{ 65343, 0, 600},
												{ 65371, 0, 596},
												{ 65373, 6, 2},
												{ 65507, 0, 7711} };

			ushort count = (ushort)entries.GetLength(0);
			for (int i = 0; i < count; i++)
			{
				// The middle column packs two values: the bits above the low two become the second
				// argument, and the low two bits become a TreeNodeConverter. So 29 gives 7 and 1,
				// and 5 gives 1 and 1.
				simplifiedChineseEncodingExt.FindPath.Add(new ProcessAttribute(entries[i, 0], (ushort)((entries[i, 1]) >> 2), (TreeNodeConverter)(entries[i, 1] & 0x3), entries[i, 2]));
			}

			var multiCodes = new ushort[] { 575, 574, 597, 7704 };
			simplifiedChineseEncodingExt.RegisterDatabase.AddRange(multiCodes);

			return simplifiedChineseEncodingExt;
		}
	}
}
