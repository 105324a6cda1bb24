/*
 * Scans the layout's symbols range by range and sets ProcessSymbol to 18 on the first symbol in
 * each range whose CloseResource is true, after reading a bit mask from the solution's
 * UpdateDirectory; a zero mask returns false at once.
 */
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Mono
{
	internal class DockingPaneOptions : MenuItemOptions
	{
		public DockingPaneOptions()
		{
		}

		public bool FindCommand(SolutionOptions rootPath, OtfFont captionCollection, ReferenceLayout addressHeader)
		{
			int mask = ((ProcessSite)rootPath.UpdateDirectory).rootPath;
			if (mask == 0)
			{
				return false;
			}
			ViewStream[] symbols = addressHeader.ProcessSymbol;
			int count = addressHeader.DisconnectPartition;
			int start = 0;
			int end = count != 0 ? addressHeader.RebuildForm(0) : 0;
			while (start < count)
			{
				// The scan of each range halts at the first symbol that shares no bit with the
				// mask.
				for (int i = start; i < end && (symbols[i].ReduceReference & mask) != 0; i++)
				{
					ViewStream composite = symbols[i];
					if (composite.CloseResource())
					{
						composite.ProcessSymbol = 18;
						break;
					}
				}
				start = end;
				end = addressHeader.RebuildForm(start);
			}
			return false;
		}
	}
}
