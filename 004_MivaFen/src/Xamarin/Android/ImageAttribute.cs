/*
 * Parses a subtable from a stream positioned at its start. Six 16-bit header fields are read
 * first; then, for each nonzero offset among them, the stream is moved to the table start plus
 * that offset and a nested structure is parsed. The parsed pieces are kept in fields exposed
 * through read-only properties. ExtractDeployment indexes the two-dimensional MenuItemStack grid
 * built from the last offset, and SplitDisk delegates to the structure read through the first
 * offset. Every read passes isValid by reference, so a bad read is recorded on the result rather
 * than thrown.
 */
namespace MivaFen.Xamarin.Android {
	using System.IO;
	using MivaFen.Graphics.Fonts.Otf;

	internal class ImageAttribute : OutlineHelper {
		protected ushort windowPosition;
		private AssistantSettings optionsLength;
		private AssistantSettings windowCache;
		private int messageCache;
		private XmlFileAttribute[] uriInitialized;
		private MenuItemStack[][] urlSet;

		public ImageAttribute() : base() {
		}

		internal ushort TestTextFile {
			get {
				return this.windowPosition;
			}
			set {
				this.windowPosition = value;
			}
		}

		internal AssistantSettings SearchQueue {
			get {
				return this.optionsLength;
			}
		}
		internal AssistantSettings IncreasePlugin {
			get {
				return this.windowCache;
			}
		}
		internal int SelectServer {
			get {
				return this.messageCache;
			}
		}
		internal XmlFileAttribute[] SelectAssembly {
			get {
				return this.uriInitialized;
			}
		}
		internal MenuItemStack[][] ConnectReference {
			get {
				return this.urlSet;
			}
		}
		/// <summary>
		/// The six header reads must stay in this order because each call advances the stream.
		/// Offsets are relative to tableOffset, the position on entry, not to the current position.
		/// An offset of zero means the nested structure is absent, and its field stays null.
		/// </summary>
		internal static new ImageAttribute ResolveCommand(Stream windowSet) {
			long tableOffset = windowSet.Position;
			var result = new ImageAttribute();

			result.windowPosition = OtfTable.Navigate(windowSet, ref result.isValid);
			ushort layoutRecordOffset = OtfTable.Navigate(windowSet, ref result.isValid);
			ushort backgroudRecordOffset = OtfTable.Navigate(windowSet, ref result.isValid);
			result.messageCache = OtfTable.Navigate(windowSet, ref result.isValid);
			ushort nextRecordOffset = OtfTable.Navigate(windowSet, ref result.isValid);
			ushort fallbackRecordOffset = OtfTable.Navigate(windowSet, ref result.isValid);

			if (layoutRecordOffset > 0) {
				long p = windowSet.Seek(tableOffset + layoutRecordOffset, SeekOrigin.Begin);
				result.optionsLength = AssistantSettings.ResolveCommand(windowSet);
			}
			if (backgroudRecordOffset > 0) {
				windowSet.Seek(tableOffset + backgroudRecordOffset, SeekOrigin.Begin);
				result.windowCache = AssistantSettings.ResolveCommand(windowSet);
			}
			if (nextRecordOffset > 0) {
				long p = windowSet.Seek(tableOffset + nextRecordOffset, SeekOrigin.Begin);
				result.uriInitialized = BookmarkOptions.ResolveCommand(windowSet);
			}
			if (fallbackRecordOffset > 0) {
				long p = windowSet.Seek(tableOffset + fallbackRecordOffset, SeekOrigin.Begin);
				// At the last offset a row count is followed by describeCount × messageCache
				// 16-bit offsets laid out row by row. For example, with 2 rows and messageCache 3,
				// cell [1][2] comes from index 1*3+2 = 5.
				ushort describeCount = OtfTable.Navigate(windowSet, ref result.isValid);
				ushort[] describeOffset = new ushort[describeCount * result.messageCache];
				OtfTable.CheckClient(windowSet, describeOffset, ref result.isValid);

				result.urlSet = new MenuItemStack[describeCount][];
				for (int i = 0; i < describeCount; i++) {
					result.urlSet[i] = new MenuItemStack[result.messageCache];
					for (int j = 0; j < result.messageCache; j++)
						if (describeOffset[i * result.messageCache + j] != 0) {
							long q = windowSet.Seek(tableOffset + fallbackRecordOffset + describeOffset[i * result.messageCache + j], SeekOrigin.Begin);
							result.urlSet[i][j] = MenuItemStack.ResolveCommand(windowSet);
						}
				}
			}

			return result;
		}
		/// <summary>
		/// Returns the cell at row windowSet and column currentHandler. It returns null instead
		/// when the row index is past urlSet, the row itself is null, or the column index is past
		/// that row.
		/// </summary>
		internal MenuItemStack ExtractDeployment(int windowSet, int currentHandler) {
			MenuItemStack result = null;
			if (windowSet < this.urlSet.Length) {
				if (this.urlSet[windowSet] != null)
					if (currentHandler < this.urlSet[windowSet].Length)
						result = this.urlSet[windowSet][currentHandler];
			}
			return result;
		}

		/// <summary>
		/// Forwards the test to optionsLength, the structure parsed through the first header
		/// offset.
		/// </summary>
		internal override bool SplitDisk(int windowSet) {
			return this.optionsLength.SplitDisk(windowSet);
		}

		public override string ToString() {
			return TextFileStack.ShowDomain(131636);
		}
	}
}
