/*
 * Base for lookup subtables that read a shared ImageLoader header and let it choose which subclass
 * reader takes the rest of the stream.
 */
using MivaFen.Graphics.Fonts.Otf;
using System.IO;
namespace MivaFen.Wpf
{
	internal class EmulatorInvoker : OtfTable
	{
		protected ImageLoader handlerHandle;
		internal EmulatorInvoker()
		{
		}
		internal ImageLoader AddServer
		{
			get
			{
				return handlerHandle;
			}
		}
		internal static EmulatorInvoker ShowRegistry(Stream syncMessage, uint optionsHandle)
		{
			EmulatorInvoker table = null;
			ImageLoader header = ImageLoader.ShowRegistry(syncMessage, 0);
			// Only header values 1 to 5 pick a reader. Any other value returns null and the header
			// is dropped.
			switch(header.DeleteDrive)
			{
				case 1: table = ComponentSet.ShowRegistry(syncMessage, optionsHandle); break;
				case 2: table = DiskInfo.ShowRegistry(syncMessage); break;
				case 3: table = StreamSerializer.ShowRegistry(syncMessage, optionsHandle); break;
				case 4: table = SelectionConverter.ShowRegistry(syncMessage); break;
				case 5: table = PaneList.ShowRegistry(syncMessage); break;
			}
			if (table != null)
			{
				table.handlerHandle = header;
			}
			return table;
		}
		/// <summary>
		/// Returns 0 for every pair of ids here. Subclasses override it with their own mapping.
		/// </summary>
		internal virtual uint CheckStore(ushort syncMessage, ushort optionsHandle)
		{
			return 0;
		}
	}
}
