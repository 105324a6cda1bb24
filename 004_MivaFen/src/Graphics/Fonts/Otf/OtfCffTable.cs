/*
 * Reads a CFF table as one opaque byte block: Load notes the start position, marks the table
 * invalid when its declared length runs past the stream's end, and copies no more bytes than the
 * stream still holds.
 */
using System.ComponentModel;
using System.IO;

namespace MivaFen.Graphics.Fonts.Otf
{
	/// <summary>
	/// Compact Font Format table in an Open Type Font.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class OtfCffTable : OtfTable
	{
		internal OtfCffTable()
		{
			// "CFF "
			tag = 0x43464620;
		}

		internal static OtfCffTable Load(Stream stream, uint length)
		{
			long start = stream.Position;

			OtfCffTable cff = new OtfCffTable();

			if (length > 0)
			{
				cff.IsValid = start + length <= stream.Length;
			}

			long available = stream.Length - start;
			if (available < 0)
			{
				available = 0;
			}
			// The read is clamped to the bytes left: a declared length of 100 with 60 bytes left
			// reads 60.
			int size = length > available ? (int)available : (int)length;

			cff.tableData = new byte[size];
			stream.Read(cff.tableData, 0, size);

			return cff;
		}
	}
}
