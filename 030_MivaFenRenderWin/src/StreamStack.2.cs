/*
 * Builds a preset StreamStack: it takes RebuildXmlFile from BuilderDesigner, turns on
 * BuildSelection, seeds one zero BuilderToken, loads UncheckConfig from a table and appends four
 * values to TestEditor.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Win
{
	internal partial class StreamStack
	{
		static StreamStack OrderBitmap()
		{
			StreamStack shouldClient = new StreamStack() { RebuildXmlFile = BuilderDesigner.RebuildEmulator(45844), BuildSelection = true };
			shouldClient.QuoteRegistry.Add(new BuilderToken(0, 0, 0));
			ushort[,] glueError = { { 8212, 0, 598 }, { 8230, 0, 599 }, { 8741, 0, 7708 }, { 12289, 6, 0 }, { 12296, 29, 584 }, { 12304, 5, 594 }, { 12307, 0, 7706 }, { 12308, 5, 582 }, { 12310, 5, 592 }, { 65281, 0, 578 }, { 65288, 5, 580 }, { 65292, 0, 573 }, { 65294, 0, 7707 }, { 65306, 5, 576 }, { 65309, 0, 7708 }, { 65311, 0, 579 }, { 65339, 0, 7709 }, { 65341, 0, 7710 }, { 65343, 0, 600 }, { 65371, 0, 596 }, { 65373, 6, 2 }, { 65507, 0, 7711 } };
			// GetLength(0) gives the row count, so each three-column row becomes one ProjectInfo.
			int modifiedPath = glueError.GetLength(0);
			for (int dicWidths = 0; dicWidths < modifiedPath; dicWidths++)
			{
				// The middle column packs two fields: shifting right by two gives the first, the
				// low two bits become the ToolboxStack; for example, 29 gives 7 and 1.
				shouldClient.UncheckConfig.Add(new ProjectInfo(glueError[dicWidths, 0], (ushort)((glueError[dicWidths, 1] >> 2) & 0xFFFF), (ToolboxStack)(glueError[dicWidths, 1] & 3), glueError[dicWidths, 2]));
			}

			ushort[] catalog = { 575, 574, 597, 7704 };
			shouldClient.TestEditor.AddRange(catalog);
			return shouldClient;
		}
	}
}
