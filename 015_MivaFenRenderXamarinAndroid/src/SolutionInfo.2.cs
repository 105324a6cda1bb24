/*
 * Builds one SolutionInfo from fixed tables: it sets two fields, adds one zero VectorStream, turns
 * each table row into an AssistantToken in SplitMenu, and appends four values to UnregisterMethod.
 */
using System.Collections.Generic;
namespace MivaFen.Render.Xamarin.Android
{
	internal partial class SolutionInfo
	{
		static SolutionInfo PublishConnection ()
		{
			SolutionInfo info = new SolutionInfo ();
			info.BuildDomain = OutlineStack.UpdateCondition (1466);
			info.BuildAspect = true;
			info.EditPartition.Add (new VectorStream (0, 0, 0));
			ushort[,] entries = {
				{ 8212, 0, 598 },
				{ 8230, 0, 599 },
				{ 8741, 0, 7708 },
				{ 12289, 6, 0 },
				{ 12296, 29, 584 },
				{ 12304, 5, 594 },
				{ 12307, 0, 7706 },
				{ 12308, 5, 582 },
				{ 12310, 5, 592 },
				{ 65281, 0, 578 },
				{ 65288, 5, 580 },
				{ 65292, 0, 573 },
				{ 65294, 0, 7707 },
				{ 65306, 5, 576 },
				{ 65309, 0, 7708 },
				{ 65311, 0, 579 },
				{ 65339, 0, 7709 },
				{ 65341, 0, 7710 },
				{ 65343, 0, 600 },
				{ 65371, 0, 596 },
				{ 65373, 6, 2 },
				{ 65507, 0, 7711 }
			};
			int count;
			// Counts rows, so a new table row needs no other change.
			count = entries.GetLength (0);
			int i = 0;
			for (; i < count; i++) {
				// Column 1 packs two values: its low two bits become the ActionType and the rest,
				// shifted right by two, the middle argument; 29 gives 7 and type 1.
				info.SplitMenu.Add (new AssistantToken (entries[i, 0],
					(ushort)((entries[i, 1] >> 2) & 0xffff),
					(ActionType)(entries[i, 1] & 3),
					entries[i, 2]));
			}

			ushort[] unregistered = {
				575,
				574,
				597,
				7704
			};
			info.UnregisterMethod.AddRange (unregistered);

			return info;
		}
	}
}
