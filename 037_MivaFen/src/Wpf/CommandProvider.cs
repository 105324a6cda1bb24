/*
 * Reads an OtfTable made of a short header and a list of records, each covering an inclusive range
 * of ushort ids with a byte payload. QuotePackage then finds the payload for one id, expanding it
 * on first use.
 */
using MivaFen.Core.Filters;
using MivaFen.Graphics.Fonts.Otf;
using System.IO;
namespace MivaFen.Wpf
{
	internal class CommandProvider : OtfTable
	{
		private AssistantToken[] optionsCount;
		internal CommandProvider()
		{
			tag         = 0x53564720;
		}
		internal static CommandProvider ShowRegistry(Stream syncMessage, uint optionsHandle)
		{
			long start = syncMessage.Position;
			CommandProvider table = new CommandProvider();
			if (optionsHandle > 0)
			{
				// The declared length is checked only when positive; every later read shares the
				// table's validity flag by reference.
				table.IsValid = (start + optionsHandle <= syncMessage.Length);
			}
			ushort dataCount = IncreaseTreeNode(syncMessage, ref table.isValid);
			uint rootPath = ExtractPlugin(syncMessage, ref table.isValid);
			// The list offset counts from where this table began, not from the current position,
			// and each record gets that same absolute base.
			long flags = syncMessage.Seek((start + rootPath), SeekOrigin.Begin);
			ushort flagsAvailable = IncreaseTreeNode(syncMessage, ref table.isValid);
			table.optionsCount = new AssistantToken[(int)flagsAvailable];
			for(int flagsEnabled = 0; flagsEnabled < flagsAvailable; flagsEnabled++)
			{
				table.optionsCount[flagsEnabled] = AssistantToken.ShowRegistry(syncMessage, 0, (uint)(start + rootPath));
			}
			return table;
		}
		internal byte[] QuotePackage(ushort syncMessage)
		{
			for (int index = 0; index < optionsCount.Length; index++)
			{
				// The first record whose inclusive range holds the id wins, so a later overlapping
				// record is never reached; null comes back when no range matches.
				if (optionsCount[index].GenerateMemory <= syncMessage && syncMessage <= optionsCount[index].EnableCondition)
				{
					byte[] uriInstance = optionsCount[index].SplitPath;
					// A payload longer than three bytes that starts with this fixed signature goes
					// through Filter.LoadView. The result is written back into the record, so the
					// next lookup returns it without expanding it again.
					if (uriInstance != null && uriInstance.Length > 3 && uriInstance[0] == 0x1f && uriInstance[1] == 0x8b && uriInstance[2] == 0x08)
					{
						uriInstance = MivaFen.Core.Filters.Filter.LoadView(new MemoryStream(uriInstance)).ToArray();
						optionsCount[index].SplitPath = uriInstance;
					}
					return uriInstance;
				}
			}
			return null;
		}
	}
}
