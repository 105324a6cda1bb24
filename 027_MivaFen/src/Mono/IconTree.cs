/*
 * Holds a table's raw bytes in a MemoryStream so CheckRegistry can seek to an offset within them.
 * Depending on format 17, 18 or 19, CheckRegistry reads an optional DockingPaneCollection or
 * PartitionResolver header, then a length-prefixed byte block.
 */
using System;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
	internal class IconTree : OtfTable
	{
		private const int nextFilter = 4;

		private MemoryStream managerInstance;

		internal IconTree()
		{
			this.tag = 1128416340u;
		}

		internal static IconTree LoadGroup(Stream activeUserData, uint generatorHandle)
		{
			long position = activeUserData.Position;
			IconTree iconTree = new IconTree();
			if (generatorHandle > 0u)
			{
				iconTree.IsValid = (position + (long)((ulong)generatorHandle) <= activeUserData.Length);
			}
			// Copies at most the bytes left in the stream. A zero generatorHandle copies nothing
			// and leaves an empty buffer.
			int num = (int)Math.Min((long)((ulong)generatorHandle), Math.Max(0L, activeUserData.Length - position));
			iconTree.tableData = new byte[num];
			activeUserData.Read(iconTree.tableData, 0, num);
			iconTree.managerInstance = new MemoryStream(iconTree.tableData);
			return iconTree;
		}

		internal byte[] CheckRegistry(uint activeUserData, ushort generatorHandle, out DockingPaneCollection filterList, out PartitionResolver optionsToken)
		{
			filterList = null;
			optionsToken = null;
			byte[] array = null;
			bool flag = true;
			this.managerInstance.Seek((long)((ulong)activeUserData), SeekOrigin.Begin);
			// Any other format value leaves both outputs null and returns null.
			switch (generatorHandle)
			{
			case 17:
			{
				filterList = DockingPaneCollection.LoadGroup(this.managerInstance, 0u);
				array = this.PrintMemory(ref flag);
				break;
			}
			case 18:
				optionsToken = PartitionResolver.LoadGroup(this.managerInstance, 0u);
				array = this.PrintMemory(ref flag);
				break;
			case 19:
			{
				array = this.PrintMemory(ref flag);
				break;
			}
			}
			return array;
		}

		/// <summary>
		/// Reads a uint length and clamps it to the bytes left, so a length of 100 with 40
		/// remaining yields 40 bytes. The flag is local, so shortfalls here are not recorded on the
		/// table.
		/// </summary>
		private byte[] PrintMemory(ref bool flag)
		{
			uint num = OtfTable.CloneVector(this.managerInstance, ref flag);
			long num2 = Math.Max(0L, this.managerInstance.Length - this.managerInstance.Position);
			byte[] array = new byte[(int)Math.Min((long)((ulong)num), num2)];
			this.managerInstance.Read(array, 0, array.Length);
			return array;
		}
	}
}
