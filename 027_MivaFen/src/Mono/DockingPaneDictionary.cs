/*
 * Keeps a table's raw bytes in memory and extracts glyph data records from them by offset and
 * format number. EditVector copies the bytes and wraps them in a stream. DeployConfig seeks within
 * that stream, reads any metrics the format carries, then reads a data block whose length
 * CleanView supplies.
 */
using System;
using System.IO;

namespace MivaFen.Mono
{
	internal class DockingPaneDictionary : Graphics.Fonts.Otf.OtfTable
	{
		private const int reason = 4;
		private MemoryStream timerSet;

		internal DockingPaneDictionary()
			: base()
		{
			tag = 0x43424454;
		}

		internal static new DockingPaneDictionary EditVector(Stream stream, uint length)
		{
			long start = stream.Position;
			DockingPaneDictionary table = new DockingPaneDictionary();

			if (length > 0)
			{
				// Validity is only checked when a length is given: the table must end within the
				// stream.
				table.IsValid = (start + length <= stream.Length);
			}

			table.tableData = new byte[(int)length];

			stream.Read(table.tableData, 0, (int)length);

			table.timerSet = new MemoryStream(table.tableData);

			return table;
		}

		internal byte[] DeployConfig(UInt32 offset, UInt16 format, out ToolboxDesigner smallMetrics, out ViewFactory bigMetrics)
		{
			smallMetrics = null;
			bigMetrics = null;
			byte[] data = null;
			bool valid = true;
			long position = timerSet.Seek(offset, SeekOrigin.Begin);

			// Format 17 carries small metrics, 18 big metrics and 19 none; any other format
			// returns null data.
			switch (format)
			{
				case 17:
					smallMetrics = ToolboxDesigner.EditVector(timerSet, 0);
					data = new byte[CleanView(timerSet, ref valid)];
					int smallRead = timerSet.Read(data, 0, data.Length);
					break;
				case 18:
					bigMetrics = ViewFactory.EditVector(timerSet, 0);
					data = new byte[CleanView(timerSet, ref valid)];
					timerSet.Read(data, 0, data.Length);
					break;
				case 19:
					data = new byte[CleanView(timerSet, ref valid)];
					int plainRead = timerSet.Read(data, 0, data.Length);
					break;
			}
			return data;
		}
	}
}
