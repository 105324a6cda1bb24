/*
 * Wraps a table whose bytes are kept raw rather than parsed into fields. AllocateMenu copies up to
 * the declared length from the stream's current position into tableData, shortening the copy when
 * the stream ends early.
 */
using System.ComponentModel;
using System.IO;

namespace MivaFen.Graphics.Fonts.Otf
{
	/// \cond UNDOCUMENTED
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class OtfCffTable : OtfTable
	{
		internal OtfCffTable()
		{
			tag = 1128678944;
		}

		/// <summary>
		/// firstNode is the table's declared byte length; zero skips the bounds check and reads
		/// nothing. Example: with a 100-byte stream at position 90 and firstNode 20, IsValid
		/// becomes false and only 10 bytes are copied.
		/// </summary>
		internal static OtfCffTable AllocateMenu(Stream syncObjectHandle, uint firstNode)
		{
			long position = syncObjectHandle.Position;
			OtfCffTable otfCffTable = new OtfCffTable();
			if (firstNode > 0)
			{
				otfCffTable.IsValid = position + firstNode <= syncObjectHandle.Length;
			}
			long available = syncObjectHandle.Length - position;
			// A position past the end would make the count negative; clamping keeps the array size
			// non-negative.
			if (available < 0)
			{
				available = 0;
			}
			uint length = firstNode;
			if (length > available)
			{
				length = (uint)available;
			}
			otfCffTable.tableData = new byte[length];
			int num = syncObjectHandle.Read(otfCffTable.tableData, 0, (int)length);
			return otfCffTable;
		}
	}
	/// \endcond
}
