/*
 * Builds a ProcessFactory preset named UniGB-UCS2-V: it sets the name and flag, seeds one all-zero
 * entry, adds one ActivityManager per table row to RegisterWindow, then appends four values to
 * DisposePage.
 */
namespace MivaFen.Render.Uwp
{
	internal partial class ProcessFactory
	{
		private static ProcessFactory DisposeCommand()
		{
			ProcessFactory processFactory = new ProcessFactory();
			processFactory.FormatSolution = "UniGB-UCS2-V";
			processFactory.SplitDeployment = true;

			processFactory.OrderConnection.Add(new MenuItemContext(0, 0, 0));

			ushort[,] values = new ushort[,] {
				{ 0x2014, 0, 0x256 },
				{ 0x2026, 0, 0x257 },
				{ 0x2225, 0, 0x1E1C },
				{ 0x3001, 6, 0 },
				{ 0x3008, 29, 0x248 },
				{ 0x3010, 5, 0x252 },
				{ 0x3013, 0, 0x1E1A },
				{ 0x3014, 5, 0x246 },
				{ 0x3016, 5, 0x250 },
				{ 0xFF01, 0, 0x242 },
				{ 0xFF08, 5, 0x244 },
				{ 0xFF0C, 0, 0x23D },
				{ 0xFF0E, 0, 0x1E1B },
				{ 0xFF1A, 5, 0x240 },
				{ 0xFF1D, 0, 0x1E1C },
				{ 0xFF1F, 0, 0x243 },
				{ 0xFF3B, 0, 0x1E1D },
				{ 0xFF3D, 0, 0x1E1E },
				{ 0xFF3F, 0, 0x258 },
				{ 0xFF5B, 0, 0x254 },
				{ 0xFF5D, 6, 2 },
				{ 0xFFE3, 0, 0x1E1F }
			};

			// Rows are counted from the table, so adding a row needs no other change.
			int rows = values.GetLength(0);
			for (int index = 0; index < rows; ++index)
			{
				// The middle column packs two fields: the bits above the lowest two become the
				// second argument, and the low two bits become the ConnectionCollection. For
				// example, 29 gives 7 and 1, and 6 gives 1 and 2.
				processFactory.RegisterWindow.Add(new ActivityManager(values[index, 0],
					(ushort)((values[index, 1] >> 2) & 0xFFFF), (ConnectionCollection)(values[index, 1] & 0x03), values[index, 2]));
			}

			ushort[] more = new ushort[4] { 0x23F, 0x23E, 0x255, 0x1E18 };

			processFactory.DisposePage.AddRange(more);

			return processFactory;
		}
	}
}
