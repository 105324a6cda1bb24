/*
 * Reads a run of per-entry records from a stream, keeping each entry's raw unsigned value in
 * SortStore and a copy scaled by 1000 / reasonHeader in Widths. The entry count and the divisor
 * are caller parameters, not read from the stream.
 */
using System.ComponentModel;

namespace MivaFen.Graphics.Fonts.Otf
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class OtfHmtxTable : OtfTable
	{
		private ushort[] previousMessage;

		private ushort[] windowMap;

		internal OtfHmtxTable()
		{
			tag = 1752003704u;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public ushort[] Widths
		{
			get
			{
				return previousMessage;
			}
			set
			{
				previousMessage = value;
			}
		}

		internal ushort[] SortStore
		{
			get
			{
				return windowMap;
			}
			set
			{
				windowMap = value;
			}
		}

		internal static OtfHmtxTable ViewDrive(System.IO.Stream handlerHeader, uint timerID, int uriMap, int reasonHeader)
		{
			long position = handlerHeader.Position;
			OtfHmtxTable otfHmtxTable = new OtfHmtxTable();
			if (timerID > 0)
			{
				otfHmtxTable.IsValid = position + timerID <= handlerHeader.Length;
			}
			otfHmtxTable.previousMessage = new ushort[uriMap];
			otfHmtxTable.windowMap = new ushort[uriMap];
			for (int i = 0; i < uriMap; i++)
			{
				otfHmtxTable.windowMap[i] = IncreaseCommand(handlerHeader, ref otfHmtxTable.isValid);
				// Rounds to nearest by adding 0.5 before the cast truncates: 1229 * 1000 / 2048 =
				// 600.09, plus 0.5 gives 600.59, stored as 600.
				otfHmtxTable.previousMessage[i] = (ushort)((double)(int)otfHmtxTable.windowMap[i] * 1000.0 / (double)reasonHeader + 0.5);
				short num = CheckSolution(handlerHeader, ref otfHmtxTable.isValid);
			}
			return otfHmtxTable;
		}
	}
}
