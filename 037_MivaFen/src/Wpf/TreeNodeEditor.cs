/*
 * Reads a fixed 12-byte OtfTable of single-byte fields into private fields. The read advances the
 * stream by exactly twelve bytes and leaves nothing else to parse.
 */
using MivaFen.Graphics.Fonts.Otf;
using System.IO;
namespace MivaFen.Wpf
{
	internal class TreeNodeEditor : OtfTable
	{
		private sbyte dataEnabled; private sbyte cancelHandle; private byte filterEnabled; private sbyte lastWindow;
		private sbyte parentUri; private sbyte categoryInitialized; private sbyte lockPosition; private sbyte lastCategory;
		private sbyte wrapperCache; private sbyte activeId;
		internal TreeNodeEditor()
		{
			tag         = 0x43424c43;
		}
		internal static TreeNodeEditor ShowRegistry(Stream syncMessage, uint optionsHandle)
		{
			long start = syncMessage.Position;
			TreeNodeEditor table = new TreeNodeEditor();
			if (optionsHandle > 0)
			{
				table.IsValid = (start + optionsHandle <= syncMessage.Length);
			}
			// Each byte is cast to sbyte, so values above 127 become negative; in an unchecked
			// context, 200 becomes -56.
			table.dataEnabled = (sbyte)ReplacePartition(syncMessage, ref table.isValid);
			table.cancelHandle = (sbyte)ReplacePartition(syncMessage, ref table.isValid);
			// This third field alone keeps the byte unsigned.
			table.filterEnabled = ReplacePartition(syncMessage, ref table.isValid);
			table.lastWindow = (sbyte)ReplacePartition(syncMessage, ref table.isValid);
			table.parentUri = (sbyte)ReplacePartition(syncMessage, ref table.isValid);
			table.categoryInitialized = (sbyte)ReplacePartition(syncMessage, ref table.isValid);
			table.lockPosition = (sbyte)ReplacePartition(syncMessage, ref table.isValid);
			table.lastCategory = (sbyte)ReplacePartition(syncMessage, ref table.isValid);
			table.wrapperCache = (sbyte)ReplacePartition(syncMessage, ref table.isValid);
			table.activeId = (sbyte)ReplacePartition(syncMessage, ref table.isValid);
			// The eleventh byte goes into a local and the twelfth is read and discarded. Both
			// reads still move the stream and update the validity flag.
			byte flags = ReplacePartition(syncMessage, ref table.isValid);
			ReplacePartition(syncMessage, ref table.isValid);
			return table;
		}
	}
}
