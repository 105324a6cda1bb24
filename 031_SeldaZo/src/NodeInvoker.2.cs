/*
 * Builds a new NodeInvoker from hard-coded tables: it sets two properties, adds one zeroed
 * StubLayout, turns each table row into a ProjectScope, and appends four extra values to
 * DeployOutline.
 */
using System.Collections.Generic;

namespace SeldaZo
{
	internal partial class NodeInvoker
	{
		#region private methods
		private static NodeInvoker RebuildTeltanex()
		{
			NodeInvoker fallBack = new NodeInvoker();

			fallBack.ProcessAssistant = DomainResolver.SearchEditor(1466);

			fallBack.BatchBuildPage = true;

			fallBack.SelectControl.Add(new StubLayout(0, 0, 0));

			ushort[,] lookupCheck = new ushort[,]
			{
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

			// GetLength(0) counts rows, 22 here.
			int lookupCount = lookupCheck.GetLength(0);

			for (int i = 0; i < lookupCount; i++)
			{
				// The middle column packs two fields: for row {12296, 29, 584}, 29 >> 2 gives 7
				// and 29 & 3 gives 1, cast to LineDesigner.
				fallBack.PrintDisk.Add(new ProjectScope(lookupCheck[i, 0], (ushort)(lookupCheck[i, 1] >> 2), (LineDesigner)(lookupCheck[i, 1] & 0x0003), lookupCheck[i, 2]));
			}

			ushort[] lookupExceptionCheck = new ushort[]
			{
				575,
				574,
				597,
				7704
			};

			// Appended in the order listed.
			fallBack.DeployOutline.AddRange(lookupExceptionCheck);

			return fallBack;
		}
		#endregion /private methods
	}
}
