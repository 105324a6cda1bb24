/*
 * Parses one font table. The header holds a ushort, a record count, two offsets from the table
 * start and a second count. Then come a keyed set of MenuItemFactory records and an array of
 * AddinDesigner records, each read after seeking to its offset.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
	internal class ConfigList : OtfTable
	{
		private ushort syncObjectSet;

		private Dictionary<ushort, MenuItemFactory> lockInstance;

		private AddinDesigner[] lineLength;

		internal Dictionary<ushort, MenuItemFactory> ReduceAssembly
		{
			get
			{
				return this.lockInstance;
			}
		}

		internal AddinDesigner[] BuildTemplate
		{
			get
			{
				return this.lineLength;
			}
		}

		internal ConfigList()
		{
			this.tag = 1129270354u;
			this.lockInstance = new Dictionary<ushort, MenuItemFactory>();
		}

		/// <summary>
		/// A non-zero generatorHandle only sets IsValid, by checking that the declared length fits
		/// in the stream. The reads that follow report shortfalls through isValid.
		/// </summary>
		internal static ConfigList LoadGroup(Stream activeUserData, uint generatorHandle)
		{
			long position = activeUserData.Position;
			ConfigList configList = new ConfigList();
			if (generatorHandle > 0u)
			{
				configList.IsValid = (position + (long)((ulong)generatorHandle) <= activeUserData.Length);
			}
			configList.syncObjectSet = OtfTable.ExitBitmap(activeUserData, ref configList.isValid);
			ushort num = OtfTable.ExitBitmap(activeUserData, ref configList.isValid);
			uint num2 = OtfTable.CloneVector(activeUserData, ref configList.isValid);
			uint offset = OtfTable.CloneVector(activeUserData, ref configList.isValid);
			ushort num3 = OtfTable.ExitBitmap(activeUserData, ref configList.isValid);
			// Both offsets are relative to position, the table start captured before any read.
			activeUserData.Seek(position + (long)((ulong)num2), SeekOrigin.Begin);
			for (int i = 0; i < (int)num; i++)
			{
				MenuItemFactory menuItemFactory = MenuItemFactory.LoadGroup(activeUserData, 0u);
				// A record whose FreeNode key is already present overwrites the earlier one, so
				// the dictionary can hold fewer than num entries.
				configList.lockInstance[menuItemFactory.FreeNode] = menuItemFactory;
			}
			configList.lineLength = new AddinDesigner[(int)num3];
			activeUserData.Seek(position + (long)((ulong)offset), SeekOrigin.Begin);
			for (int j = 0; j < (int)num3; j++)
			{
				configList.lineLength[j] = AddinDesigner.LoadGroup(activeUserData, 0u);
			}
			return configList;
		}
	}
}
