/*
 * Builds a fresh EmulatorLayout from fixed tables on each call and returns it: it sets QuoteAspect
 * and ProcessGroup, adds one ConditionToken, adds one BookmarkService per table row, then appends
 * four values to IncreaseDockingPane.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
	internal partial class EmulatorLayout
	{
		
		private static EmulatorLayout CopyVector()
		{
			EmulatorLayout emulatorLayout = new EmulatorLayout();
			emulatorLayout.QuoteAspect = IconManager.UpdateDrive(44555);
			emulatorLayout.ProcessGroup = true;
			emulatorLayout.SplitWindow.Add(new ConditionToken(0, 0, 0));
			// Each row holds three columns: the first and third are passed on unchanged, and the
			// middle one packs two values.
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
			for (int i = 0; i < array.GetLength(0); i++)
			{
				// The middle column is split into its upper bits and its low two bits; for 29, 29
				// >> 2 gives 7 and 29 & 3 gives 1, which is cast to RegistryQueue.
				emulatorLayout.ConnectControl.Add(new BookmarkService(array[i, 0], (ushort)(array[i, 1] >> 2), (RegistryQueue)(array[i, 1] & 3), array[i, 2]));
			}
			ushort[] collection = new ushort[]
			{
				575,
				574,
				597,
				7704
			};
			// AddRange appends the four values in the order they are listed.
			emulatorLayout.IncreaseDockingPane.AddRange(collection);
			return emulatorLayout;
		}
	}
}
