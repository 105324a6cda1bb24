/*
 * Parses a table at nextLock, once, in the constructor. It holds a 16-bit entry count, a one-byte
 * column count and one descriptor byte per column, followed by entry-by-column values. Descriptor
 * bit 0x80 marks a signed column, and the low 7 bits plus one give its width. Each value takes 1
 * or 2 bytes and is stored sign-extended or masked to the column's width.
 */
using System;
namespace MivaFen.Uwp
{
  internal sealed class StoreManager : RegistryScope
{
    private short[] bitDepths;
		private int[][] entries;
		private int entryCount;
		private int columnCount;
		static StoreManager()
		{
			RegistryScope.pathID = 1885564018;
		}
		internal StoreManager(BitmapInvoker reader, int offset) : base(reader, offset)
		{
			SortAssembly();
		}
		internal int ResolveAction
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
		internal int DeleteEditor
		{
			get
			{
				return columnCount;
			}

			private set
			{
				columnCount = value;
			}
		}
		internal void SortAssembly()
		{
			byte[] buffer = new byte[4];

			windowMap.DetachActivator(nextLock);
			// Three bytes are read into a 4-byte buffer: the count from bytes 0–1 and the column
			// count from byte 2.
			windowMap.BatchBuildDevice(buffer, 0, 3);
			ResolveAction = DiskScope.UpdatePackage(buffer, 0) & 0xFFFF;
			DeleteEditor = buffer[2] & 0xFFFF;
			bitDepths = new short[DeleteEditor];
			buffer = new byte[DeleteEditor];
			windowMap.BatchBuildDevice(buffer, 0, DeleteEditor);

			for (int i = 0; i < DeleteEditor; i++)
			{
				bitDepths[i] = (short)(buffer[i] & 0xFFF);
			}

			entries = new int[ResolveAction][];
			buffer = new byte[2];

			for (int entry = 0; entry < ResolveAction; entry++)
			{
				int mask;
				entries[entry] = new int[DeleteEditor];

				for (int column = 0; column < DeleteEditor; column++)
				{
					int value;
					int depth;
					bool isSigned;

					depth = DeployGroup(column);
					isSigned = RegisterPath(column);

					// Bytes per value are the width divided by 8, rounded up: widths 1–8 use one
					// byte, 9–16 use two, and wider columns throw.
					switch (EnablePane(column))
					{
						case 1:
							windowMap.BatchBuildDevice(buffer, 0, 1);
							value = buffer[0];

							break;

						case 2:
							windowMap.BatchBuildDevice(buffer, 0, 2);
							value = DiskScope.UpdatePackage(buffer, 0);

							break;

						default:
							throw new Exception();
					}

					// Sign extension: for width 5 and value 0x13, bit 4 is set, so the mask ~0x1F
					// gives 0xFFFFFFF3, which is -13.
					if (isSigned)
					{
						if ((value & (1 << (depth - 1))) == 0)
						{
							mask = (1 << depth) - 1;
							entries[entry][column] = mask & value;
						}
						else
						{
							mask = ~((1 << depth) - 1);
							entries[entry][column] = mask | value;
						}
					}

					else
					{
						// Unsigned values keep only the width's low bits, so width 5 turns 0xFF
						// into 0x1F.
						mask = (1 << depth) - 1;
						entries[entry][column] = mask & value;
					}
				}
			}
		}
		internal bool RegisterPath(int column)
		{
			return ((bitDepths[column] & 0x80) != 0);
		}
		internal bool BatchBuildDevice(int column)
		{
			return !RegisterPath(column);
		}
		internal short DeployGroup(int column)
		{
			return (short)((bitDepths[column] & 0x7F) + 1);
		}
		internal int DisconnectIcon(int column, int entry)
		{
			// An entry index outside the table, a null row or a column past the row's end falls
			// back to row 0.
			if ((entry < 0) || entry >= entries.Length || entries[entry] == null || column >= entries[entry].Length)
			{
				entry = 0;
			}

			return entries[entry][column];
		}
		private int EnablePane(int column)
		{
			int depth = DeployGroup(column);

			return depth / 8 + (depth % 8 != 0 ? 1 : 0);
		}
	}
}
