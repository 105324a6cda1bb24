/*
 * Inserts a copy of a template FileProvider into a DriveResolver at each run of entries sharing a
 * SaveProcess whose low four bits equal keywordsMap. The template's EditIcon comes from
 * OtfFont.DeployMethod(9676, null) and its InsertOutline from versionSet. Unless nextData is -1,
 * its GeneratePlugin comes from nextData. Each copy takes CheckTextFile, ExtractDeployment and
 * SaveProcess from the entry that opens its run. The walk moves the resolver's AllocateTreeNode
 * cursor from 0 to InsertOutline and sits between ChangeOutline and IncreaseNode.
 */
namespace MivaFen.Xamarin.iOS
{
	internal class BitmapSet
	{
		internal static bool ConnectComponent(MivaFen.Graphics.Fonts.Otf.OtfFont activeValues, DriveResolver urlDisposed, int keywordsMap, int versionSet, int valuesLength, int nextData)
		{
			// Nothing is inserted when bit 16 of queryInstance is set or bit 64 of timerID is
			// clear. Both checks run before the font is queried.
			if ((urlDisposed.queryInstance & 16) != 0)
			{
				return false;
			}
			if ((urlDisposed.timerID & 64) == 0)
			{
				return false;
			}
			int num = activeValues.DeployMethod(9676, null);
			// A -1 from DeployMethod returns false before the resolver is touched.
			if (num == -1)
			{
				return false;
			}
			FileProvider fileProvider = new FileProvider();
			fileProvider.EditIcon = 9676;
			fileProvider.InsertOutline = (byte)versionSet;
			if (nextData != -1)
			{
				fileProvider.GeneratePlugin = (byte)nextData;
			}
			// This replaces the 9676 assigned above, so copies carry DeployMethod's result
			// instead.
			fileProvider.EditIcon = num;
			urlDisposed.ChangeOutline();
			urlDisposed.AllocateTreeNode = 0;
			int num2 = 0;
			while (urlDisposed.AllocateTreeNode < urlDisposed.InsertOutline)
			{
				int saveProcess = urlDisposed.GeneratePartition().SaveProcess;
				// num2 remembers the last run handled, so each run gets one copy. Example with
				// SaveProcess values 0x21, 0x21, 0x33 and keywordsMap 1: only the first 0x21
				// matches, since 0x21 & 15 is 1. The second 0x21 equals num2, and 0x33 & 15 is 3.
				// Because num2 starts at 0, a run with SaveProcess 0 never gets a copy.
				if (num2 != saveProcess && (saveProcess & 15) == keywordsMap)
				{
					num2 = saveProcess;
					FileProvider fileProvider2 = new FileProvider(fileProvider);
					fileProvider2.CheckTextFile = urlDisposed.GeneratePartition().CheckTextFile;
					fileProvider2.ExtractDeployment = urlDisposed.GeneratePartition().ExtractDeployment;
					fileProvider2.SaveProcess = urlDisposed.GeneratePartition().SaveProcess;
					if (valuesLength != -1)
					{
						// When valuesLength is not -1, leading entries of the run whose
						// InsertOutline equals it are passed on first, so the copy lands after
						// them.
						while (urlDisposed.AllocateTreeNode < urlDisposed.InsertOutline && num2 == urlDisposed.GeneratePartition().SaveProcess && urlDisposed.GeneratePartition().InsertOutline == valuesLength)
						{
							bool flag = urlDisposed.PrintAssembly();
						}
					}
					urlDisposed.AllocateDomain(fileProvider2);
				}
				else
				{
					bool flag2 = urlDisposed.PrintAssembly();
				}
			}
			urlDisposed.IncreaseNode();
			return true;
		}
	}
}
