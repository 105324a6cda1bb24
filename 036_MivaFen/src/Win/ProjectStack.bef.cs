/*
 * Parses a header of five ushorts, of which the last three are offsets from the table start. It
 * follows each offset to parse a SelectionType, a SymbolInfo and a FormInvoker, in that order. The
 * caller's PdfTrueTypeFontFeatures goes only to SymbolInfo. FormInvoker receives this table while
 * it is still being built. All parsed values stay reachable through read-write properties.
 */
using System.IO;

using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics;

namespace MivaFen.Win
{
	internal class ProjectStack:OtfTable
	{
		#region fields

		private ushort activeLock;
		private ushort caption;
		private ushort windowMap;
		private ushort lockInitialized;
		private ushort pathList;
		private SelectionType keywordsHandle;
		private SymbolInfo lockList;
		private FormInvoker rootReason;

		#endregion

		#region implementation

		#region constructors

		internal ProjectStack()
		{
			tag = 0x47535542;
		}

		#endregion

		#region properties

		internal ushort JoinVector { get { return activeLock; } set { activeLock = value; } }
		internal ushort LoadSelection { get { return caption; } set { caption = value; } }
		internal ushort RebuildTemplate { get { return windowMap; } set { windowMap = value; } }
		internal ushort SearchEmulator { get { return lockInitialized; } set { lockInitialized = value; } }
		internal ushort BuildXmlFile { get { return pathList; } set { pathList = value; } }

		internal SelectionType DeployMenuItem { get { return keywordsHandle; } set { keywordsHandle = value; } }
		internal SymbolInfo ChangeTextFile { get { return lockList; } set { lockList = value; } }
		internal FormInvoker EditStore { get { return rootReason; } set { rootReason = value; } }

		#endregion

		#region methods

		internal static ProjectStack PrintComponent(Stream activeMessage, uint nextReason, PdfTrueTypeFontFeatures activeLock)
		{
			var offset = activeMessage.Position;

			var table = new ProjectStack();

			// The length check covers only the stream's end; the offset-based seeks below are not
			// checked against it.
			if(nextReason > 0)
				table.IsValid = offset + nextReason <= activeMessage.Length;

			table.activeLock = OtfTable.SearchNetwork(activeMessage, ref table.isValid);
			table.caption = OtfTable.SearchNetwork(activeMessage, ref table.isValid);
			table.windowMap = OtfTable.SearchNetwork(activeMessage, ref table.isValid);
			table.lockInitialized = OtfTable.SearchNetwork(activeMessage, ref table.isValid);
			table.pathList = OtfTable.SearchNetwork(activeMessage, ref table.isValid);

			// Each part is found by an absolute seek from the saved start, so where the previous
			// parse stopped does not matter; for example, start 500 with windowMap 10 reads the
			// SelectionType at 510.
			var scriptListSeek = activeMessage.Seek(offset + table.windowMap, SeekOrigin.Begin);

			table.keywordsHandle = SelectionType.PrintComponent(activeMessage, 0);

			var featuresListSeek = activeMessage.Seek(offset + table.lockInitialized, SeekOrigin.Begin);

			// activeLock here is the caller's features object, not the ushort field of the same
			// name.
			table.lockList = SymbolInfo.PrintComponent(activeMessage, 0, activeLock);

			var lookupsListSeek = activeMessage.Seek(offset + table.pathList, SeekOrigin.Begin);

			// FormInvoker runs last, so the table it receives already holds its header and the
			// other two parts.
			table.rootReason = FormInvoker.PrintComponent(activeMessage, 0, null, table);

			return table;
		}

		#endregion

		#endregion
	}
}
