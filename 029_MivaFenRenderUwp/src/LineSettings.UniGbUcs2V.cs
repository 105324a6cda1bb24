/*
 * Builds a LineSettings named "UniGB-UCS2-V" with DeletePane set, filling its ShowProcess,
 * ClearDeployment and FindPane collections from fixed tables.
 */
namespace MivaFen.Render.Uwp
{
	internal partial class LineSettings
	{
		private static LineSettings DetachSolution()
		{
			var lineSettings = new LineSettings()
			{
				InsertProject = "UniGB-UCS2-V",
				DeletePane = true
			};

			lineSettings.ShowProcess.Add(new ResourceStream(0, '\x0', 0));

			// Each row holds a code value, a packed middle field and a third value, which are
			// passed to ComponentType.
			var fontMetricsSource = new ushort[,] {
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

			{
				var s = fontMetricsSource.GetLength(0);
				
				for (int i = 0; i < s; i++)
				{
					// The middle column packs two values: bits above the lowest two become the
					// ushort argument and the low two bits become the ReferenceLoader, so 29 gives
					// 7 and 1.
					lineSettings.ClearDeployment.Add(new ComponentType(fontMetricsSource[i, 0], (ushort)((fontMetricsSource[i, 1] >> 2) & 0xFFFF), (ReferenceLoader)(fontMetricsSource[i, 1] & 3), fontMetricsSource[i, 2]));
				}
			}

			var fontMetricsSource2 = new ushort[]
			{
					575,
					574,
					597,
					7704,
			};

			// These values are appended to FindPane in the order listed.
			lineSettings.FindPane.AddRange(fontMetricsSource2);

			return lineSettings;
		}
	}
}
