/*
 * Reads a run of ushort values and looks one up by id relative to a first id.
 */
using MivaFen.Graphics.Fonts.Otf;
using System.IO;
namespace MivaFen.Wpf
{
	internal class StreamSerializer : EmulatorInvoker
	{
		private ushort[] pathCollection;
		internal StreamSerializer()
		{
		}
		internal static StreamSerializer ShowRegistry(Stream syncMessage, uint optionsHandle)
		{
			StreamSerializer table = new StreamSerializer();
			table.pathCollection = new ushort[(optionsHandle)];
			FormatServer(syncMessage, table.pathCollection, ref table.isValid);
			return table;
		}
		internal override uint CheckStore(ushort syncMessage, ushort optionsHandle)
		{
			// With first id 100 and 5 values, id 102 gives element 2, while ids 99 and 105 give 0.
			if (syncMessage < optionsHandle || (syncMessage - optionsHandle) >= pathCollection.Length)
			{
				return 0;
			}
			return pathCollection[syncMessage - optionsHandle];
		}
	}
}
