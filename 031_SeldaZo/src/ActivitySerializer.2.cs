/*
 * Builds a preconfigured ActivitySerializer: it sets RegisterSymbol and SearchGroup, seeds
 * HideCommand with one PluginScope, adds one ControlHelper to SplitAddin per row of a fixed table
 * and appends four fixed values to ShowIcon.
 */
using System.Collections.Generic;

namespace SeldaZo
{
	internal partial class ActivitySerializer
	{
		private static ActivitySerializer JoinDisk()
		{
			ActivitySerializer activitySerializer = new ActivitySerializer();
			activitySerializer.RegisterSymbol = ConditionSet.ShowStub(1466);
			activitySerializer.SearchGroup = true;
			activitySerializer.HideCommand.Add(new PluginScope(0, 0, 0));
			ushort[,] array = new ushort[22, 3]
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
			// GetLength(0) gives the row count, 22, so every row of the table becomes exactly one
			// ControlHelper.
			int i = array.GetLength(0);
			for (int j = 0; j < i; j++)
			{
				// The middle column packs two fields: the bits above the lowest two become the
				// second argument and the low two bits the AssemblyAttribute. For row {12296, 29,
				// 584}, 29 >> 2 gives 7 and 29 & 3 gives 1.
				activitySerializer.SplitAddin.Add(new ControlHelper(array[j, 0], (ushort)((array[j, 1] >> 2) & 0xFFFF), (AssemblyAttribute)(array[j, 1] & 3), array[j, 2]));
			}
			ushort[] collection = new ushort[4] { 575, 574, 597, 7704 };
			activitySerializer.ShowIcon.AddRange(collection);
			return activitySerializer;
		}
	}
}
