/*
 * Copies a table's bytes from a stream into tableData, reading no more than the declared length
 * starting at the current position; the table tag is fixed in the constructor.
 */
using System.ComponentModel;

namespace MivaFen.Graphics.Fonts.Otf
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class OtfGlyfTable : OtfTable
	{
		private uint rootGenerator;

		private ushort rootPath;

		internal OtfGlyfTable()
		{
			tag = 1735162214u;
		}

		internal uint ConnectIcon
		{
			get
			{
				return rootGenerator;
			}
			set
			{
				rootGenerator = value;
			}
		}

		internal ushort CheckDockingPane
		{
			get
			{
				return rootPath;
			}
			set
			{
				rootPath = value;
			}
		}

		internal static OtfGlyfTable ViewDrive(System.IO.Stream handlerHeader, uint timerID)
		{
			long position = handlerHeader.Position;
			OtfGlyfTable otfGlyfTable = new OtfGlyfTable();
			if (timerID > 0)
			{
				otfGlyfTable.IsValid = position + timerID <= handlerHeader.Length;
			}
			long remaining = handlerHeader.Length - position;
			// Clamps the length to the bytes left: position 100, stream length 1000 and declared
			// length 950 give 900 bytes, and IsValid false because 1050 exceeds 1000.
			int length = (int)System.Math.Max(0L, System.Math.Min((long)timerID, remaining));
			otfGlyfTable.tableData = new byte[length];
			int num = handlerHeader.Read(otfGlyfTable.tableData, 0, length);
			return otfGlyfTable;
		}
	}
}
