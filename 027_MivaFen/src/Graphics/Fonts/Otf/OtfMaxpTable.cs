/*
 * Reads two fields from the stream's current position in order, a 32-bit version and a 16-bit
 * glyph count, and parses nothing after them.
 */
using System.ComponentModel;
using System.IO;

namespace MivaFen.Graphics.Fonts.Otf
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class OtfMaxpTable : OtfTable
	{
		private uint version;

		private ushort numGlyphs;

		internal uint DisconnectResource
		{
			get
			{
				return version;
			}
			set
			{
				version = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public ushort NumGlyphs
		{
			get
			{
				return numGlyphs;
			}
			set
			{
				numGlyphs = value;
			}
		}

		internal OtfMaxpTable()
		{
			tag = 1835104368u;
		}

		internal static OtfMaxpTable AllocateMenu(Stream stream, uint length)
		{
			long position = stream.Position;
			OtfMaxpTable otfMaxpTable = new OtfMaxpTable();
			// A nonzero length marks the table invalid when it would run past the stream's end;
			// zero leaves the flag as it was.
			if (length > 0)
			{
				otfMaxpTable.IsValid = position + length <= stream.Length;
			}
			otfMaxpTable.version = OtfTable.DisableControl(stream, ref otfMaxpTable.isValid);
			otfMaxpTable.numGlyphs = OtfTable.JoinImage(stream, ref otfMaxpTable.isValid);
			return otfMaxpTable;
		}
	}
}
