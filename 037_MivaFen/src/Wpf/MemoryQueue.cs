/*
 * Parses a table from a font stream: a header, then offsets to groups, where each group is a count
 * followed by that many BitmapAttribute records read one after another. Offsets are relative to
 * the table start. The two values read after the first offset are stored and passed to every
 * BitmapAttribute parse. The QueueDictionary at scriptListOffset is read last, after all groups.
 */
using System;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
	internal class MemoryQueue : FunctionService
	{
		#region constructors

		internal MemoryQueue()
			: base()
		{

		}

		#endregion

		#region properties

		internal BitmapAttribute[][] ExitNetwork
		{
			get { return this.timerCount; }
		}

		#endregion

		#region members

		internal static MemoryQueue DisconnectSymbol(Stream fontStream)
		{
			long tablePosition = fontStream.Position;

			MemoryQueue resultingTable = new MemoryQueue();

			resultingTable.parentCancel = PrintBookmark(fontStream, ref resultingTable.isValid);
			ushort scriptListOffset = PrintBookmark(fontStream, ref resultingTable.isValid);
			resultingTable.outputID = SearchBookmark(fontStream, ref resultingTable.isValid);
			resultingTable.optionsPosition = SearchBookmark(fontStream, ref resultingTable.isValid);
			ushort scriptCount = PrintBookmark(fontStream, ref resultingTable.isValid);
			ushort[] scriptOffsets = new ushort[scriptCount];	

			SearchSelection(fontStream, scriptOffsets, ref resultingTable.isValid);

			resultingTable.timerCount = new BitmapAttribute[scriptCount][];

			for (int i = 0; i < scriptCount; i++)
			{
				// Each group offset is measured from the table start, so the stream is
				// repositioned before the group's count is read.
				long seekResult = fontStream.Seek(tablePosition + scriptOffsets[i], SeekOrigin.Begin);

				ushort languageSystemCount = PrintBookmark(fontStream, ref resultingTable.isValid);

				resultingTable.timerCount[i] = new BitmapAttribute[languageSystemCount];

				for (int j = 0; j < languageSystemCount; j++)
				{
					resultingTable.timerCount[i][j] = BitmapAttribute.ViewToolbox(fontStream, true, resultingTable.outputID, resultingTable.optionsPosition);
				}
			}

			// A zero offset leaves optionsToken unset, and the BatchBuildImage property then
			// returns null.
			if (scriptListOffset > 0)
			{
				fontStream.Seek(tablePosition + scriptListOffset, SeekOrigin.Begin);

				resultingTable.optionsToken = QueueDictionary.ViewToolbox(fontStream);
			}

			return resultingTable;
		}

		#endregion

		#region System.Object Members

		public override string ToString()
		{
			return ActivatorDictionary.CopyFunction(130891);
		}

		#endregion

		private BitmapAttribute[][] timerCount;
	}
}
