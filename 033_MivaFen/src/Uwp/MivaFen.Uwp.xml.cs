/*
 * Parses positioning subtables from a seekable stream into in-memory objects. Each static parser
 * records the stream position at the start of its subtable and resolves every stored 16-bit offset
 * against that start, except anchor records, which resolve against the start of the array that
 * holds them. A zero offset marks an absent part and leaves the matching field null. Reads pass
 * the inherited isValid flag by reference, so a failed read marks the object invalid instead of
 * ending the parse. NodeTree.OrderDirectory peeks at the format word to choose a parser, and
 * MenuItemStream reads a list of offsets and hands each target to one of two sub-parsers,
 * depending on which context argument is given.
 */
using System;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp {
	#region Internal Classes

	/// <summary>
	/// Holds a parsed subtable of the kind named in ToString: two coverage tables, a class count, a
	/// mark array and a base-by-class matrix of anchor records.
	/// </summary>
	internal class EditorToken : ConfigToken {
		protected ushort uriInstance;
		private ActivatorTree activeFont;
		private ActivatorTree parentSyncObject;
		/// <summary>
		/// Class count read from the header; it is the row width of both the stored offset matrix
		/// and nodeInitialized.
		/// </summary>
		private int messageInitialized;
		private PageSet[] firstNames;
		/// <summary>
		/// Indexed [base][class]; an entry stays null where its stored offset was zero.
		/// </summary>
		private Toolbox[][] nodeInitialized;

		public EditorToken() {
		}

		#region Properties
		internal ushort GenerateFunction {
			get {
				return uriInstance;
			}
			set {
				uriInstance = value;
			}
		}

		internal ActivatorTree SortLine {
			get {
				return activeFont;
			}
		}

		internal ActivatorTree ReplaceDrive {
			get {
				return parentSyncObject;
			}
		}

		internal int FindQueue {
			get {
				return messageInitialized;
			}
		}

		internal PageSet[] LoadDatabase {
			get {
				return firstNames;
			}
		}

		internal Toolbox[][] PublishMenuItem {
			get {
				return nodeInitialized;
			}
		}
		#endregion

		#region Internal Methods
		/// <summary>
		/// Expects the stream to be at the subtable start. All six header words are read before any
		/// seek, because each Seek moves the position away from the header.
		/// </summary>
		internal static EditorToken OrderDirectory(Stream versionID) {
			long start = versionID.Position;

			var lookup = new EditorToken();

			lookup.uriInstance = OtfTable.QuoteFile(versionID, ref lookup.isValid);
			var markCoverageOffset = OtfTable.QuoteFile(versionID, ref lookup.isValid);
			var baseCoverageOffset = OtfTable.QuoteFile(versionID, ref lookup.isValid);
			lookup.messageInitialized = OtfTable.QuoteFile(versionID, ref lookup.isValid);
			var markArrayOffset = OtfTable.QuoteFile(versionID, ref lookup.isValid);
			var baseArrayOffset = OtfTable.QuoteFile(versionID, ref lookup.isValid);

			if (markCoverageOffset > 0) {
				versionID.Seek(start + markCoverageOffset, SeekOrigin.Begin);
				lookup.activeFont = ActivatorTree.OrderDirectory(versionID);
			}

			if (baseCoverageOffset > 0) {
				versionID.Seek(start + baseCoverageOffset, SeekOrigin.Begin);
				lookup.parentSyncObject = ActivatorTree.OrderDirectory(versionID);
			}

			if (markArrayOffset > 0) {
				versionID.Seek(start + markArrayOffset, SeekOrigin.Begin);
				lookup.firstNames = ConnectionAttribute.OrderDirectory(versionID);
			}

			if (baseArrayOffset > 0) {
				versionID.Seek(start + baseArrayOffset, SeekOrigin.Begin);

				var baseCount = OtfTable.QuoteFile(versionID, ref lookup.isValid);

				// Guards the allocation below. With 4 bases and 3 classes the matrix needs 4*3*2 =
				// 24 bytes, and if fewer remain after the count, the lookup is returned invalid
				// with no matrix. The long cast keeps the product from overflowing int.
				if ((long)baseCount * lookup.messageInitialized * sizeof(ushort) > versionID.Length - versionID.Position) {
					lookup.isValid = false;
					return lookup;
				}

				var offsets = new ushort[baseCount * lookup.messageInitialized];

				OtfTable.DisconnectOptions(versionID, offsets, ref lookup.isValid);

				Toolbox[][] records = new Toolbox[baseCount][];

				for (int i = 0; i < baseCount; i++) {
					records[i] = new Toolbox[lookup.messageInitialized];

					for (int l = 0; l < lookup.messageInitialized; l++) {
						// Offsets are row-major: with 3 classes, base 2 class 1 sits at index
						// 2*3+1 = 7. They are relative to the base array start, not to the
						// subtable start.
						if (offsets[i * lookup.messageInitialized + l] != 0) {
							versionID.Seek(start + baseArrayOffset + offsets[i * lookup.messageInitialized + l], SeekOrigin.Begin);
							records[i][l] = Toolbox.OrderDirectory(versionID);
						}
					}
				}

				lookup.nodeInitialized = records;
			}

			return lookup;
		}

		/// <summary>
		/// Returns the anchor for row versionID and class lastData. It returns null when the row
		/// index is past the end, the row is null, or the class index is past the row's length.
		/// </summary>
		internal Toolbox InsertDialog(int versionID, int lastData) {
			Toolbox result = null;
			if (versionID < nodeInitialized.Length) {
				if (nodeInitialized[versionID] != null && lastData < nodeInitialized[versionID].Length) {
					result = nodeInitialized[versionID][lastData];
				}
			}

			return result;
		}

		/// <summary>
		/// Delegates to the first coverage table named in the header.
		/// </summary>
		internal override bool DisconnectProcess(int versionID) {
			return activeFont.DisconnectProcess(versionID);
		}
		#endregion

		#region Overrides
		public override string ToString() {
			return "Mark-to-Base attachment lookup - format 1";
		}
		#endregion
	}

	/// <summary>
	/// Parsed like EditorToken, except that the class count lives only as a local; currentVersion
	/// is indexed [record][class].
	/// </summary>
	internal class TeltanexScope : ConfigToken {
		protected ushort uriInstance;
		private ActivatorTree currentPropStore;
		private ActivatorTree propStoreCache;
		private PageSet[] handlerToken;
		private Toolbox[][] currentVersion;

		public TeltanexScope() {
		}

		#region Properties
		internal ushort GenerateFunction {
			get {
				return uriInstance;
			}
			set {
				uriInstance = value;
			}
		}

		internal ActivatorTree RebuildServer {
			get {
				return currentPropStore;
			}
		}

		internal ActivatorTree AddDisk {
			get {
				return propStoreCache;
			}
		}

		internal PageSet[] ResolveEmulator {
			get {
				return handlerToken;
			}
		}

		internal Toolbox[][] PrintWindow {
			get {
				return currentVersion;
			}
		}
		#endregion

		#region Internal Methods
		internal static TeltanexScope OrderDirectory(Stream versionID) {
			long start = versionID.Position;

			var lookup = new TeltanexScope();

			lookup.uriInstance = OtfTable.QuoteFile(versionID, ref lookup.isValid);
			var firstCoverageOffset = OtfTable.QuoteFile(versionID, ref lookup.isValid);
			var secondCoverageOffset = OtfTable.QuoteFile(versionID, ref lookup.isValid);
			var classCount = OtfTable.QuoteFile(versionID, ref lookup.isValid);
			var firstArrayOffset = OtfTable.QuoteFile(versionID, ref lookup.isValid);
			var secondArrayOffset = OtfTable.QuoteFile(versionID, ref lookup.isValid);

			if (firstCoverageOffset > 0) {
				versionID.Seek(start + firstCoverageOffset, SeekOrigin.Begin);
				lookup.currentPropStore = ActivatorTree.OrderDirectory(versionID);
			}

			if (secondCoverageOffset > 0) {
				versionID.Seek(start + secondCoverageOffset, SeekOrigin.Begin);
				lookup.propStoreCache = ActivatorTree.OrderDirectory(versionID);
			}

			if (firstArrayOffset > 0) {
				versionID.Seek(start + firstArrayOffset, SeekOrigin.Begin);
				lookup.handlerToken = ConnectionAttribute.OrderDirectory(versionID);
			}

			if (secondArrayOffset > 0) {
				versionID.Seek(start + secondArrayOffset, SeekOrigin.Begin);

				var recordCount = OtfTable.QuoteFile(versionID, ref lookup.isValid);

				// Same remaining-bytes check as in EditorToken; on failure currentVersion is left
				// null.
				if ((long)recordCount * classCount * sizeof(ushort) > versionID.Length - versionID.Position) {
					lookup.isValid = false;
					return lookup;
				}

				var offsets = new ushort[recordCount * classCount];

				OtfTable.DisconnectOptions(versionID, offsets, ref lookup.isValid);

				Toolbox[][] records = new Toolbox[recordCount][];

				for (int i = 0; i < recordCount; i++) {
					records[i] = new Toolbox[classCount];

					for (int l = 0; l < classCount; l++) {
						if (offsets[i * classCount + l] != 0) {
							versionID.Seek(start + secondArrayOffset + offsets[i * classCount + l], SeekOrigin.Begin);
							records[i][l] = Toolbox.OrderDirectory(versionID);
						}
					}
				}

				lookup.currentVersion = records;
			}

			return lookup;
		}

		/// <summary>
		/// Same lookup rules as EditorToken.InsertDialog, applied to currentVersion.
		/// </summary>
		internal Toolbox SortView(int versionID, int lastData) {
			Toolbox result = null;

			if (versionID < currentVersion.Length) {
				if (currentVersion[versionID] != null) {
					if (lastData < currentVersion[versionID].Length) {
						result = currentVersion[versionID][lastData];
					}
				}
			}

			return result;
		}

		internal override bool DisconnectProcess(int versionID) {
			return currentPropStore.DisconnectProcess(versionID);
		}
		#endregion

		#region Overrides
		public override string ToString() {
			return "Mark-to-Mark attachment lookup - format 1";
		}
		#endregion
	}

	#region General
	/// <summary>
	/// Base for subtables that keep a signed format word, a signed second header word and a
	/// coverage table.
	/// </summary>
	internal class NodeTree : ConfigToken {
		protected short uriInstance;
		protected short previousUrl;
		protected ActivatorTree handlerAvailable;

		public NodeTree() {
		}

		#region Properties
		internal short GenerateFunction {
			get {
				return uriInstance;
			}
			set {
				uriInstance = value;
			}
		}

		internal short DetachMenuItem {
			get {
				return previousUrl;
			}
		}

		internal ActivatorTree ListDeployment {
			get {
				return handlerAvailable;
			}
		}
		#endregion

		#region Internal Methods
		/// <summary>
		/// Reads the format word with a local validity flag, since no object exists yet to carry
		/// one.
		/// </summary>
		internal static NodeTree OrderDirectory(Stream versionID) {
			NodeTree result = null;

			var valid = true;

			ushort format = OtfTable.QuoteFile(versionID, ref valid);

			if (valid) {
				// Steps back over the format word so the chosen parser, which takes Position as
				// its start, reads the whole subtable.
				versionID.Seek(-2, SeekOrigin.Current);
				// Formats other than 1 and 2 give null, as does a failed format read.
				switch (format) {
					case 1:
						result = AssistantLoader.BatchBuildMemory(versionID);
						break;
					case 2:
						result = ServerStack.BuildContext(versionID);
						break;
				}
			}

			return result;
		}

		internal override bool DisconnectProcess(int versionID) {
			return handlerAvailable.DisconnectProcess(versionID);
		}
		#endregion
	}
	#endregion

	#region Format 2
	internal class ServerStack : NodeTree {
		private AspectType[] nodeHandle;

		internal ServerStack() {
		}

		#region Properties
		internal AspectType[] CleanDockingPane {
			get {
				return nodeHandle;
			}
		}
		#endregion

		#region Internal Methods
		internal static ServerStack BuildContext(Stream versionID) {
			long start = versionID.Position;

			var lookup = new ServerStack();

			// The format and previousUrl are read as signed shorts, while the offset and count are
			// read unsigned.
			lookup.uriInstance = OtfTable.ProcessStore(versionID, ref lookup.isValid);
			var coverageOffset = OtfTable.QuoteFile(versionID, ref lookup.isValid);
			lookup.previousUrl = OtfTable.ProcessStore(versionID, ref lookup.isValid);
			var valueCount = OtfTable.QuoteFile(versionID, ref lookup.isValid);

			lookup.nodeHandle = new AspectType[valueCount];

			// Records are read one after another straight after the header, each given
			// previousUrl. This must happen before the coverage seek below moves the stream
			// position.
			for (int i = 0; i < valueCount; i++) {
				lookup.nodeHandle[i] = AspectType.SearchConnection(versionID, lookup.previousUrl);
			}

			if (coverageOffset > 0) {
				versionID.Seek(start + coverageOffset, SeekOrigin.Begin);
				lookup.handlerAvailable = ActivatorTree.OrderDirectory(versionID);
			}

			return lookup;
		}
		#endregion

		#region Overrides
		public override string ToString() {
			return "Single adjustment lookup - format 2";
		}

		#endregion
	}
	#endregion



	/// <summary>
	/// Reads a count followed by that many offsets, then parses the object at each offset with a
	/// sub-parser chosen by the context argument.
	/// </summary>
	internal class MenuItemStream : OtfTable {
		private ushort childData;
		private ushort[] outputCache;
		private ConnectionQueue[] nextLine;

		internal MenuItemStream() {
		}

		internal ushort AllocateSolution {
			get {
				return childData;
			}
			set {
				childData = value;
			}
		}

		internal ushort[] CloseCommand {
			get {
				return outputCache;
			}
			set {
				outputCache = value;
			}
		}

		internal ConnectionQueue[] DisableContext {
			get {
				return nextLine;
			}
			set {
				nextLine = value;
			}
		}

		#region Internal Methods
		internal static MenuItemStream OrderDirectory(Stream versionID, int lastData, DeploymentOptions colorInitialized, DeploymentTree reasonHeader) {
			long start = versionID.Position;

			var table = new MenuItemStream();

			// lastData is treated as the table length. When it is positive, the table is invalid
			// if it would run past the stream end; zero or a negative value skips the check.
			if (lastData > 0) {
				table.IsValid = (start + lastData) <= versionID.Length;
			}

			table.childData = QuoteFile(versionID, ref table.isValid);

			table.outputCache = new ushort[table.childData];

			DisconnectOptions(versionID, table.outputCache, ref table.isValid);

			// Sized to the count even when neither context is given, in which case every entry
			// stays null.
			table.nextLine = new ConnectionQueue[table.childData];

			// colorInitialized wins when both contexts are non-null. Offsets resolve against the
			// table start, so an offset of 10 in a table at position 200 seeks to 210.
			if (colorInitialized != null) {
				for (int i = 0; i < table.childData; i++) {
					versionID.Seek((start + table.outputCache[i]), SeekOrigin.Begin);
					table.nextLine[i] = PartitionTable.OrderDirectory(versionID, 0, colorInitialized);
				}
			} else if (reasonHeader != null) {
				for (int i = 0; i < table.childData; i++) {
					versionID.Seek((start + table.outputCache[i]), SeekOrigin.Begin);
					table.nextLine[i] = MemorySite.OrderDirectory(versionID, 0, reasonHeader);
				}
			}

			return table;
		}
		#endregion
	}
	#endregion
}
