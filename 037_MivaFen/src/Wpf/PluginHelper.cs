/*
 * Reads an OtfTable whose header holds a ushort, two counts and two offsets from the table start.
 * It fills a dictionary of GroupOptions and an array of PluginTree records, exposed through
 * BatchBuildMemory and AddDomain.
 */
using MivaFen.Graphics.Fonts.Otf;
using System.Collections.Generic;
using System.IO;
namespace MivaFen.Wpf
{
	internal class PluginHelper : OtfTable
	{
		private ushort reasonAvailable;
		private Dictionary<ushort, GroupOptions> lastReason;
		private PluginTree[] currentHandler;
		internal PluginHelper()
		{
			tag         = 0x434f4c52;
			lastReason = new Dictionary<ushort, GroupOptions>();
		}
		internal Dictionary<ushort, GroupOptions> BatchBuildMemory
		{
			get
			{
				return lastReason;
			}
		}
		internal PluginTree[] AddDomain
		{
			get
			{
				return currentHandler;
			}
		}
		internal static PluginHelper ShowRegistry(Stream syncMessage, uint optionsHandle)
		{
			long start = syncMessage.Position;
			PluginHelper table = new PluginHelper();
			if (optionsHandle > 0)
			{
				table.IsValid = (start + optionsHandle <= syncMessage.Length);
			}
			table.reasonAvailable = IncreaseTreeNode(syncMessage, ref table.isValid);
			ushort index = IncreaseTreeNode(syncMessage, ref table.isValid);
			uint reasonEnabled = ExtractPlugin(syncMessage, ref table.isValid);
			uint selected = ExtractPlugin(syncMessage, ref table.isValid);
			ushort usage = IncreaseTreeNode(syncMessage, ref table.isValid);
			// Both lists are read after seeking to their own offsets, so the header's field order
			// need not match where the data lies.
			long positon = syncMessage.Seek((start + reasonEnabled), SeekOrigin.Begin);
			for(int location = 0; location < index; location++)
			{
				GroupOptions dataCount = GroupOptions.ShowRegistry(syncMessage, 0);
				// Keys come from each record's ProcessPage, and a duplicate key keeps the last
				// record read.
				table.lastReason[dataCount.ProcessPage] = dataCount;
			}
			table.currentHandler = new PluginTree[(int)usage];
			long possible = syncMessage.Seek((start + selected), SeekOrigin.Begin);
			for(int selection = 0; selection < usage; selection++)
			{
				table.currentHandler[selection] = PluginTree.ShowRegistry(syncMessage, 0);
			}
			return table;
		}
	}
}
