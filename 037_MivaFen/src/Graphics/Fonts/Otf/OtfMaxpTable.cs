/*
 * Reads a short fixed header from a stream: a 32-bit value followed by the 16-bit count exposed as
 * NumGlyphs. A length check sets the validity flag, which is then passed by reference through both
 * reads.
 */
using System.ComponentModel;
using System.IO;

namespace MivaFen.Graphics.Fonts.Otf
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class OtfMaxpTable : OtfTable
	{
		private uint rootGenerator;

		private ushort rootPath;

		internal OtfMaxpTable()
		{
			tag = 1835104368u;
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

		[EditorBrowsable(EditorBrowsableState.Never)]
		public ushort NumGlyphs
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

		internal static OtfMaxpTable ViewDrive(Stream handlerHeader, uint timerID)
		{
			long position = handlerHeader.Position;
			OtfMaxpTable otfMaxpTable = new OtfMaxpTable();
			if (timerID > 0)
			{
				otfMaxpTable.IsValid = position + timerID <= handlerHeader.Length;
			}
			// Read order matters: the uint comes first and the ushort directly after it.
			otfMaxpTable.rootGenerator = LoadSolution(handlerHeader, ref otfMaxpTable.isValid);
			otfMaxpTable.rootPath = IncreaseCommand(handlerHeader, ref otfMaxpTable.isValid);
			return otfMaxpTable;
		}
	}
}
