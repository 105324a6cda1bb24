/*
 * Reads metricsCount horizontal metric records from the stream, keeping each raw advance width and
 * a copy scaled to 1000 units per em and rounded to the nearest integer.
 */
using System.ComponentModel;
using System.IO;

namespace MivaFen.Graphics.Fonts.Otf
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class OtfHmtxTable : OtfTable
	{
		private ushort[] widths;

		private ushort[] advanceWidths;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public ushort[] Widths
		{
			get
			{
				return widths;
			}
			set
			{
				widths = value;
			}
		}

		internal ushort[] BatchBuildOutline
		{
			get
			{
				return advanceWidths;
			}
			set
			{
				advanceWidths = value;
			}
		}

		internal OtfHmtxTable()
		{
			tag = 1752003704u;
		}

		internal static OtfHmtxTable AllocateMenu(Stream stream, uint length, int metricsCount, int unitsPerEm)
		{
			long startPosition = stream.Position;
			OtfHmtxTable otfHmtxTable = new OtfHmtxTable();

			if (length > 0)
			{
				otfHmtxTable.IsValid = (startPosition + (long)length <= stream.Length);
			}
			otfHmtxTable.widths = new ushort[metricsCount];
			otfHmtxTable.advanceWidths = new ushort[metricsCount];
			for (int i = 0; i < metricsCount; i++)
			{
				otfHmtxTable.advanceWidths[i] = OtfTable.JoinImage(stream, ref otfHmtxTable.isValid);
				// Adds 0.5 before the cast to round: 1139 at 2048 units per em gives 556.15, plus
				// 0.5 is 556.65, stored as 556.
				otfHmtxTable.widths[i] = (ushort)((otfHmtxTable.advanceWidths[i] * 1000.0 / (double)unitsPerEm + 0.5));

				// The side bearing is read only to move past the second half of each four-byte
				// record.
				short leftSideBearing = OtfTable.ListFile(stream, ref otfHmtxTable.isValid);
			}
			return otfHmtxTable;
		}
	}
}
