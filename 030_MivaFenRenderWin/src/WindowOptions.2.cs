/*
 * Builds one preset WindowOptions by filling a new instance: a value from Pane.SplitSolution, the
 * EnableNetwork flag, a zeroed StoreSite in HideGroup, one AddinStream per table row in
 * ResolveMenu, and four fixed values in ConnectComponent.
 */
namespace MivaFen.Render.Win
{
	internal partial class WindowOptions
	{
		private static WindowOptions ViewDeployment()
		{
			WindowOptions commandContext = new WindowOptions();
			commandContext.HideTreeNode = Pane.SplitSolution(45844);
			commandContext.EnableNetwork = true;
			commandContext.HideGroup.Add(new StoreSite(0, 0, 0));
			// Each row holds three values; the middle one packs two fields, split apart in the
			// loop below.
			ushort[,] array = new ushort[,]
			{
				{
					8212,
					0,
					598
				},
				{
					8230,
					0,
					599
				},
				{
					8741,
					0,
					7708
				},
				{
					12289,
					6,
					0
				},
				{
					12296,
					29,
					584
				},
				{
					12304,
					5,
					594
				},
				{
					12307,
					0,
					7706
				},
				{
					12308,
					5,
					582
				},
				{
					12310,
					5,
					592
				},
				{
					65281,
					0,
					578
				},
				{
					65288,
					5,
					580
				},
				{
					65292,
					0,
					573
				},
				{
					65294,
					0,
					7707
				},
				{
					65306,
					5,
					576
				},
				{
					65309,
					0,
					7708
				},
				{
					65311,
					0,
					579
				},
				{
					65339,
					0,
					7709
				},
				{
					65341,
					0,
					7710
				},
				{
					65343,
					0,
					600
				},
				{
					65371,
					0,
					596
				},
				{
					65373,
					6,
					2
				},
				{
					65507,
					0,
					7711
				}
			};
			// GetLength(0) counts rows, not the three columns, so each row yields one AddinStream,
			// added in table order.
			int length = array.GetLength(0);
			for (int i = 0; i < length; i++)
			{
				// Example: a middle value of 29 gives 29 >> 2 = 7 as the second argument and 29 &
				// 3 = 1 as the ActionType.
				commandContext.ResolveMenu.Add(new AddinStream(array[i, 0], (ushort)(array[i, 1] >> 2 & 65535), (ActionType)(array[i, 1] & 3), array[i, 2]));
			}
			ushort[] array2 = new ushort[]
			{
				575,
				574,
				597,
				7704
			};
			commandContext.ConnectComponent.AddRange(array2);
			return commandContext;
		}
	}
}
