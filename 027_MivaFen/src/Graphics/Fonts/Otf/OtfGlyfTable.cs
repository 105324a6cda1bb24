/*
 * Holds the raw bytes of one font table: AllocateMenu copies up to length bytes from the stream's
 * current position without parsing them.
 */
using System.ComponentModel;
using System.IO;

namespace MivaFen.Graphics.Fonts.Otf
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class OtfGlyfTable : OtfTable
	{
		private uint storedOffset;

		private ushort storedIndex;

		internal uint DisconnectResource
		{
			get
			{
				return storedOffset;
			}
			set
			{
				storedOffset = value;
			}
		}

		internal ushort EnableView
		{
			get
			{
				return storedIndex;
			}
			set
			{
				storedIndex = value;
			}
		}

		internal OtfGlyfTable()
		{
			tag = 1735162214u;
		}

		internal static OtfGlyfTable AllocateMenu(Stream stream, uint length)
		{
			long startPosition = stream.Position;
			OtfGlyfTable table = new OtfGlyfTable();
			if (length > 0)
			{
				table.IsValid = (startPosition + (long)length <= stream.Length);
			}
			// Clips the copy to what the stream still holds: at position 90 of a 100-byte stream
			// with length 20, count is 10 and IsValid is false.
			long available = System.Math.Max(0L, stream.Length - startPosition);
			int count = (int)System.Math.Min((long)length, available);
			table.tableData = new byte[count];
			int bytesRead = stream.Read(table.tableData, 0, count);
			return table;
		}
	}
}
