/*
 * Reads an offset array from a stream in one of two encodings into reasonHeader + 1 uint byte
 * offsets, doubling the 16-bit form back to bytes on load. A length check sets the table's
 * validity flag, and the flag is then passed by reference through the helper reads.
 */
using System;
using System.ComponentModel;
using System.IO;

namespace MivaFen.Graphics.Fonts.Otf
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class OtfLocaTable : OtfTable
	{
		private uint[] containerLength;

		internal OtfLocaTable()
		{
			tag = 1819239265u;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public uint[] Offsets
		{
			get
			{
				return containerLength;
			}
			set
			{
				containerLength = value;
			}
		}

		internal static OtfLocaTable ViewDrive(Stream handlerHeader, uint timerID, int uriMap, int reasonHeader)
		{
			long position = handlerHeader.Position;
			OtfLocaTable otfLocaTable = new OtfLocaTable();
			if (timerID > 0)
			{
				otfLocaTable.IsValid = position + timerID <= handlerHeader.Length;
			}
			// Sized reasonHeader + 1 whatever the format; for any format other than 0, 1 or 256
			// the array stays all zeros.
			otfLocaTable.containerLength = new uint[reasonHeader + 1];
			switch (uriMap)
			{
			case 0:
			{
				// Never reads more words than the table length allows: with timerID 6 and 5 slots,
				// only 3 values are read and the last 2 offsets stay 0.
				ushort[] array = new ushort[Math.Min(otfLocaTable.containerLength.Length, timerID / 2u)];
				AllocateMemory(handlerHeader, array, ref otfLocaTable.isValid);
				for (int i = 0; i < array.Length; i++)
				{
					otfLocaTable.containerLength[i] = (uint)(array[i] * 2);
				}
				break;
			}
			case 1:
			case 256:
			{
				bool flag = otfLocaTable.isValid;
				CloseOptions(handlerHeader, otfLocaTable.containerLength, ref otfLocaTable.isValid);
				// A failed read here does not clear validity if the earlier length check had
				// passed.
				if (flag && !otfLocaTable.isValid)
				{
					otfLocaTable.isValid = true;
				}
				break;
			}
			}
			return otfLocaTable;
		}
	}
}
