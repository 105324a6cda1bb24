/*
 * Loads a table as a raw byte block: OrderDirectory copies lastData bytes from the stream's
 * current position into tableData.
 */
using System.ComponentModel;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Graphics.Fonts.Otf
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class OtfCffTable : OtfTable
	{
		internal OtfCffTable()
		{
			tag = 1128678944u;
		}
		internal static OtfCffTable OrderDirectory(Stream versionID, uint lastData)
		{
			long position = versionID.Position;
			OtfCffTable otfCffTable = new OtfCffTable();
			if (lastData > 0)
			{
				otfCffTable.IsValid = position + lastData <= versionID.Length;
			}
			long num2 = System.Math.Max(0L, versionID.Length - position);
			uint num3 = lastData;
			// With 10 bytes left and lastData 20, the buffer shrinks to 10 and IsValid becomes
			// false.
			if (num3 > num2)
			{
				otfCffTable.IsValid = false;
				num3 = (uint)System.Math.Min(num2, int.MaxValue);
			}
			otfCffTable.tableData = new byte[num3];
			int num = versionID.Read(otfCffTable.tableData, 0, (int)num3);
			return otfCffTable;
		}
	}
}
