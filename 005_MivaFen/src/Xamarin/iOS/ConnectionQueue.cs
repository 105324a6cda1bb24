/*
 * Reads one StreamToken variant from a stream positioned at its start: a header of counts, offsets
 * and two signed values, then a grid of records stored inline, then the tables the offsets point
 * to. The two signed values are handed to every grid record. The offsets are followed only after
 * the grid is read, because the grid's data lies directly after the header.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
	internal class ConnectionQueue : StreamToken
	{
		private ProjectTree syncObjectHeader;
		private ProjectTree fontAvailable;
		private AssistantCollection[][] parentLine;

		internal ProjectTree ExtractSymbol {
			get { return this.syncObjectHeader; }
		}

		internal ProjectTree BatchBuildSelection {
			get { return this.fontAvailable; }
		}

		internal AssistantCollection[][] CloseTreeNode {
			get { return this.parentLine; }
		}

		internal static ConnectionQueue EnablePage (Stream sessionCount)
		{
			long num = sessionCount.Position;
			ConnectionQueue connectionQueue = new ConnectionQueue();
			connectionQueue.managerList = (ushort)OtfTable.ClearAssistant (sessionCount, ref connectionQueue.isValid);
			ushort num2 = (ushort)OtfTable.ClearAssistant (sessionCount, ref connectionQueue.isValid);
			connectionQueue.lockToken = OtfTable.ShowAspect (sessionCount, ref connectionQueue.isValid);
			connectionQueue.propStoreToken = OtfTable.ShowAspect (sessionCount, ref connectionQueue.isValid);
			ushort num3 = (ushort)OtfTable.ClearAssistant (sessionCount, ref connectionQueue.isValid);
			ushort num4 = (ushort)OtfTable.ClearAssistant (sessionCount, ref connectionQueue.isValid);
			ushort num5 = (ushort)OtfTable.ClearAssistant (sessionCount, ref connectionQueue.isValid);
			ushort num6 = (ushort)OtfTable.ClearAssistant (sessionCount, ref connectionQueue.isValid);
			// Rows come from num5 and columns from num6, filled row by row: with 2 rows and 3
			// columns, the fourth record read becomes parentLine[1][0].
			connectionQueue.parentLine = new AssistantCollection[(int)num5][];
			for (int i = 0; i < (int)num5; i++) {
				connectionQueue.parentLine [i] = new AssistantCollection[(int)num6];
                for (int j = 0; j < (int)num6; j++) {
                    connectionQueue.parentLine[i][j] = AssistantCollection.AttachView(sessionCount, false, connectionQueue.lockToken, connectionQueue.propStoreToken);
                }
            }
			// A zero offset means the table is absent and its field stays null. Otherwise the
			// offset counts from the record start saved in num.
			if (num2 > 0) {
				long offset = sessionCount.Seek (num + (long)num2, SeekOrigin.Begin);
				connectionQueue.node = RegistryOptions.AttachView (sessionCount);
			}
			if (num3 > 0) {
				long offset2 = sessionCount.Seek (num + (long)num3, SeekOrigin.Begin);
				connectionQueue.syncObjectHeader = ProjectTree.AttachView (sessionCount);
			}
			if (num4 > 0) {
				long offset3 = sessionCount.Seek (num + (long)num4, SeekOrigin.Begin);
				connectionQueue.fontAvailable = ProjectTree.AttachView (sessionCount);
			}
			return connectionQueue;
		}

		public override string ToString ()
		{
			return PaneToken.SplitClient (131960);
		}
	}
}
