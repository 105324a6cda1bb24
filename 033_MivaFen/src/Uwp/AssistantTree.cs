/*
 * Reads a table of 4-byte entries from the reader region between nextLock and lineCollection. It
 * keeps each entry as a raw array and exposes fields on demand: the DiskScope.UpdatePackage value
 * of bytes 0–1 masked to 16 bits, and bytes 2 and 3 as unsigned values. Parsing runs once, in the
 * constructor.
 */
using System.Collections.Generic;
namespace MivaFen.Uwp
{
  internal sealed class AssistantTree : RegistryScope
{
    private int entryCount;
    static AssistantTree()
		{
			// Assigns the base class's static pathID when this type is first used.
			RegistryScope.pathID = 1668112752;
		}
		private readonly List<object> entries = new List<object>(10);
		internal AssistantTree(BitmapInvoker reader, int offset) : base(reader, offset)
		{
			SortAssembly();
		}
		internal int ExtractDrive
		{
			get
			{
				return entryCount;
			}

			private set
			{
				entryCount = value;
			}
		}
		internal int DetachDirectory(int index)
		{
			return (DiskScope.UpdatePackage((byte[])entries[index], 0) & 0xFFFF);
		}
		internal short DeployActivity(int index)
		{
			return (short)(((byte[])entries[index])[2] & 0xFF);
		}
		internal short DetachActivator(int index)
		{
			return (short)(((byte[])entries[index])[3] & 0xFF);
		}
		internal void SortAssembly()
		{
			// Entry count is the region length divided by four, so a 12-byte region reports 3.
			ExtractDrive = (lineCollection - nextLock) / 4;
			windowMap.DetachActivator(nextLock);

			// Each pass reads the next four bytes from the reader into a fresh array, so the order
			// of entries follows the order in the data.
			for (int position = nextLock; position < lineCollection; position += 4)
			{
				byte[] entry;

				entry = new byte[4];
				windowMap.BatchBuildDevice(entry, 0, 4);
				entries.Add(entry);
			}
		}
	}
}
