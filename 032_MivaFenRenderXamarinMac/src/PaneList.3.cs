/*
 * Builds a PaneList preset from fixed data: two flag properties, one ActivityQueue, one
 * SolutionHelper per row of a three-column table, and four ushort codes.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
	internal partial class PaneList
	{
		static PaneList ClearView()
		{
			PaneList pane = new PaneList();
			pane.EnablePage = TreeNodeProvider.ShowComponent(1466);
			pane.AddDockingPane = true;
			pane.DetachStub.Add(new ActivityQueue(0, 0, 0));
			ushort[,] del = { { 8212, 0, 598 }, { 8230, 0, 599 }, { 8741, 0, 7708 }, { 12289, 6, 0 }, { 12296, 29, 584 }, { 12304, 5, 594 }, { 12307, 0, 7706 }, { 12308, 5, 582 }, { 12310, 5, 592 }, { 65281, 0, 578 }, { 65288, 5, 580 }, { 65292, 0, 573 }, { 65294, 0, 7707 }, { 65306, 5, 576 }, { 65309, 0, 7708 }, { 65311, 0, 579 }, { 65339, 0, 7709 }, { 65341, 0, 7710 }, { 65343, 0, 600 }, { 65371, 0, 596 }, { 65373, 6, 2 }, { 65507, 0, 7711 } };
			{
				int doneR = del.GetLength(0);
				for (int done = 0; done < doneR; done++)
				{
					// The middle column packs two fields: the value shifted right by two becomes
					// the second argument, and the low two bits become the PartitionResolver, so
					// 29 gives 7 and 1.
					pane.DisconnectAspect.Add(new SolutionHelper(del[done, 0], (ushort)(del[done, 1] >> 2), (PartitionResolver)(del[done, 1] & 3), del[done, 2]));
				}
			}
			ushort[] doneS = { 575, 574, 597, 7704 };
			pane.ResolveActivator.AddRange(doneS);
			return pane;
		}
	}
}
