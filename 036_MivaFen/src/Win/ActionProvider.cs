/*
 * Holds a whole table's bytes in memory and pulls records out of them on demand. DisposeActivator
 * copies the requested number of bytes from the current stream position into tableData and wraps
 * them in a private MemoryStream. RebuildRegistry later seeks inside that copy by offset, parses a
 * header object chosen by format, and returns the block of bytes whose uint length follows.
 */
using System.IO;

namespace MivaFen.Win
{
	// 1128416340
	internal class ActionProvider : Graphics.Fonts.Otf.OtfTable
	{
		private const int dataSet = 4;

		private MemoryStream keywordsList;

		internal ActionProvider() : base()
		{
			tag = 0x43424454;
		}


		// static methods
		internal static ActionProvider DisposeActivator(Stream dataSet, uint keywordsList)
		{
			long s = dataSet.Position;

			ActionProvider act = new ActionProvider();

			// A zero length skips the bounds check, so IsValid keeps its default; otherwise the
			// table must end within the stream.
			if (keywordsList > 0)
				act.IsValid = (s + keywordsList <= dataSet.Length);

			act.tableData = new byte[keywordsList];

			int read = dataSet.Read(act.tableData, 0, (int)keywordsList);

			act.keywordsList = new MemoryStream(act.tableData);

			return act;
		}

		internal byte[] RebuildRegistry(uint dataSet, ushort keywordsList, out OptionsManager lineList, out AspectEditor valuesHandle)
		{
			lineList = null;
			valuesHandle = null;

			byte[] data = null;

			bool isValid = true;

			// The offset is relative to the start of the copied table, because the private stream
			// holds only the table bytes.
			this.keywordsList.Seek(dataSet, SeekOrigin.Begin);

			// Formats 17 and 18 parse a header through their own reader before the uint byte
			// count; format 19 has only the count. Any other format returns null and leaves both
			// outputs null.
			switch (keywordsList)
			{
				case 17:
					lineList = OptionsManager.DisposeActivator(this.keywordsList, 0);
					data = new byte[CopyPane(this.keywordsList, ref isValid)];
					int read1 = this.keywordsList.Read(data, 0, data.Length);
					break;

				case 18:
					valuesHandle = AspectEditor.DisposeActivator(this.keywordsList, 0);
					data = new byte[CopyPane(this.keywordsList, ref isValid)];
					int read2 = this.keywordsList.Read(data, 0, data.Length);
					break;

				case 19:
					data = new byte[CopyPane(this.keywordsList, ref isValid)];
					int read3 = this.keywordsList.Read(data, 0, data.Length);
					break;
			}

			return data;
		}
	}

}
