/*
 * Scans a ReferenceLayout's symbols range by range, each range ending where RebuildForm places it,
 * and sets ProcessSymbol to 22 on the first symbol in each range whose CloseResource is true; the
 * method then returns false.
 */
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Mono
{
	internal class AssistantContext : MenuItemOptions
	{
		public AssistantContext()
		{
		}

		public bool FindCommand(SolutionOptions rootPath, OtfFont captionCollection, ReferenceLayout addressHeader)
		{
			ViewStream[] symbols = addressHeader.ProcessSymbol;
			int count = addressHeader.DisconnectPartition;
			int start = 0;
			int end = count != 0 ? addressHeader.RebuildForm(0) : 0;
			while (start < count)
			{
				for (int i = start; i < end; i++)
				{
					ViewStream composite = symbols[i];
					if (composite.CloseResource())
					{
						composite.ProcessSymbol = 22;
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
