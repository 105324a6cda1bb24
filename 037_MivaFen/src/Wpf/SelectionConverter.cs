/*
 * Reads an OtfTable of ushort pairs and maps each first value to its second. Lookups of missing
 * ids return 0, and the second argument is not used.
 */
using MivaFen.Graphics.Fonts.Otf;
using System.Collections.Generic;
using System.IO;
namespace MivaFen.Wpf
{
	internal class SelectionConverter : EmulatorInvoker
	{
		private Dictionary<ushort, ushort> firstFont;
		internal SelectionConverter()
		{
		}
		internal static SelectionConverter ShowRegistry(Stream syncMessage)
		{
			SelectionConverter table = new SelectionConverter();
			// The stored count is one less than the number of pairs, and each pair takes 4 bytes.
			// A count of 2 means 3 pairs and 12 bytes; when fewer remain, the table is marked
			// invalid and reads only what fits.
			long entries = (long)ExtractPlugin(syncMessage, ref table.isValid) + 1;
			long available = (syncMessage.Length - syncMessage.Position) / 4;
			if (available < 0)
			{
				available = 0;
			}
			if (entries > available)
			{
				table.isValid = false;
				entries = available;
			}
			ushort[] optionsHandle = new ushort[entries * 2];
			FormatServer(syncMessage, optionsHandle, ref table.isValid);
			table.firstFont = new Dictionary<ushort, ushort>();
			for(int data = 0; data < optionsHandle.Length; data += 2)
			{
				// A repeated first value keeps the last pair read.
				table.firstFont[optionsHandle[data]] = optionsHandle[data + 1];
			}
			return table;
		}
		internal override uint CheckStore(ushort syncMessage, ushort optionsHandle)
		{
			if(!firstFont.ContainsKey(syncMessage))
			{
				return 0;
			}
			return firstFont[syncMessage];
		}
	}
}
