/*
 * Parses a table whose header holds two coverage offsets, a column count and two array offsets,
 * and builds a three-level grid of PathLayout records from the second array. The builder records
 * the table start, then follows each nonzero offset with an absolute seek, so sub-tables can be
 * read in any order. UpdateComponent later indexes that grid by top-level entry, row and column,
 * and AllocateStore defers to the first coverage table.
 */
using System.IO;
namespace MivaFen.Xamarin.Mac {
	internal class AssemblyScope : PackageQueue {
		protected ushort variableCollection;
		/// <summary>
		/// Column count for every row of the grid. It also scales the size check and the offset
		/// block that is read for each entry.
		/// </summary>
		protected int lastUserData;
		private SolutionSet timerHeader;
		private SolutionSet lineEnabled;
		private PageTree [] optionsEnabled;
		/// <summary>
		/// Indexed as [entry][row][column]. A null column slot means its stored offset was zero.
		/// </summary>
		private PathLayout [] [] [] lastPath;
		public AssemblyScope () : base () {
		}
		internal ushort AllocateDirectory {
			get { return (variableCollection); }
			set { variableCollection = value; }
		}
		internal int IncreaseDisk {
			get { return (lastUserData); }
			set { lastUserData = value; }
		}
		internal SolutionSet PublishClient {
			get { return (timerHeader); }
		}
		internal SolutionSet QuoteToolbox {
			get { return (lineEnabled); }
		}
		internal PageTree[] AllocateMethod {
			get { return (optionsEnabled); }
		}
		internal PathLayout [] [] [] PrintActivator {
			get { return (lastPath); }
		}
		internal static AssemblyScope BuildComponent (Stream addressInstance) {
			long i;
			AssemblyScope assemblySceneCollection;
			int x;
			ushort colkey;
			ushort subCollection;
			ushort panelReason;
			ushort eventReason;
			ushort boxInstance;
			ushort k;
			ushort l;
			ushort[] panelInstance;
			ushort j;
			ushort[] legReason;
			ushort ab;
			// Table start; every header offset, and the array offsets below it, are resolved
			// against this position.
			i = addressInstance.Position;
			assemblySceneCollection = new AssemblyScope ();
			assemblySceneCollection.variableCollection = MivaFen.Graphics.Fonts.Otf.OtfTable.BuildStream (addressInstance, ref assemblySceneCollection.isValid);
			colkey = MivaFen.Graphics.Fonts.Otf.OtfTable.BuildStream (addressInstance, ref assemblySceneCollection.isValid);
			subCollection = MivaFen.Graphics.Fonts.Otf.OtfTable.BuildStream (addressInstance, ref assemblySceneCollection.isValid);
			assemblySceneCollection.lastUserData = MivaFen.Graphics.Fonts.Otf.OtfTable.BuildStream (addressInstance, ref assemblySceneCollection.isValid);
			panelReason = MivaFen.Graphics.Fonts.Otf.OtfTable.BuildStream (addressInstance, ref assemblySceneCollection.isValid);
			eventReason = MivaFen.Graphics.Fonts.Otf.OtfTable.BuildStream (addressInstance, ref assemblySceneCollection.isValid);
			// Each zero offset leaves the matching field null instead of seeking back to the table
			// start.
			if (colkey > 0) {
				x = (int)addressInstance.Seek (i + (long)colkey, SeekOrigin.Begin);
				assemblySceneCollection.timerHeader = SolutionSet.BuildComponent (addressInstance);
			}
			if (subCollection > 0) {
				x = (int)addressInstance.Seek (i + (long)subCollection, SeekOrigin.Begin);
				assemblySceneCollection.lineEnabled = SolutionSet.BuildComponent (addressInstance);
			}
			if (panelReason > 0) {
				x = (int)addressInstance.Seek (i + (long)panelReason, SeekOrigin.Begin);
				assemblySceneCollection.optionsEnabled = BuilderCollection.BuildComponent (addressInstance);
			}
			// The top-level array is a count followed by that many offsets, each relative to the
			// array itself at i + eventReason, not to the table.
			if (eventReason > 0) {
				x = (int)addressInstance.Seek (i + (long)eventReason, SeekOrigin.Begin);
				boxInstance = MivaFen.Graphics.Fonts.Otf.OtfTable.BuildStream (addressInstance, ref assemblySceneCollection.isValid);
				legReason = new ushort[boxInstance];
				MivaFen.Graphics.Fonts.Otf.OtfTable.CloseDialog (addressInstance, legReason, ref assemblySceneCollection.isValid);
				assemblySceneCollection.lastPath = new PathLayout [boxInstance][][];
				for (k = 0; k < boxInstance; k++) {
					// Example: a table start of 1000, an array offset of 40 and an entry offset of
					// 20 give 1060, where that entry's row count is read.
					x = (int)addressInstance.Seek (i + (long)eventReason + (long)legReason [k], SeekOrigin.Begin);
					j = MivaFen.Graphics.Fonts.Otf.OtfTable.BuildStream (addressInstance, ref assemblySceneCollection.isValid);
					// The row block needs j × columns words. The long cast keeps the product from
					// overflowing int. If the block would run past the stream end, the table is
					// marked invalid and the entry gets zero rows; for example, 3 rows × 4 columns
					// need 24 bytes.
					if ((long)j * assemblySceneCollection.lastUserData * 2 > addressInstance.Length - addressInstance.Position) {
						assemblySceneCollection.isValid = false;
						j = 0;
					}
					assemblySceneCollection.lastPath [k] = new PathLayout [j] [];
					// Row offsets are stored row-major, one per column, and are relative to the
					// entry start.
					panelInstance = new ushort [j * assemblySceneCollection.lastUserData];
					MivaFen.Graphics.Fonts.Otf.OtfTable.CloseDialog (addressInstance, panelInstance, ref assemblySceneCollection.isValid);
					for (l = 0; l < j; l++) {
						assemblySceneCollection.lastPath [(int)k] [(int)l] = new PathLayout [assemblySceneCollection.lastUserData];
						for (ab = 0; ab < assemblySceneCollection.lastUserData; ab++) {
							// An offset of zero means no record: the slot stays null and no seek
							// happens. With 4 columns, row 1, column 2 reads index 6. A stored
							// value of 12, with the entry at 1060, seeks to 1072.
							if (panelInstance [l * assemblySceneCollection.lastUserData + ab] != 0) {
								x = (int)addressInstance.Seek (i + (long)eventReason + (long)legReason [k] + (long)panelInstance [l * assemblySceneCollection.lastUserData + ab], SeekOrigin.Begin);
								assemblySceneCollection.lastPath [k] [(int)l] [(int)ab] = PathLayout.BuildComponent (addressInstance);
							}
						}
					}
				}
			}
			return (assemblySceneCollection);
		}
		/// <summary>
		/// Returns null when any index is at or past its array length, or when the row array is
		/// null. Indices must not be negative, and lastPath must have been built.
		/// </summary>
		internal PathLayout UpdateComponent (int addressInstance, int queryHeader, int currentCategory) {
			PathLayout result;
			result = null;
			if (addressInstance < lastPath.Length) {
				if (queryHeader < lastPath [(int)addressInstance].Length) {
					if (lastPath [(int)addressInstance] [(int)queryHeader] != null) {
						if (currentCategory < lastPath [(int)addressInstance] [(int)queryHeader].Length) {
							result = (lastPath [(int)addressInstance] [(int)queryHeader] [(int)currentCategory]);
						}
					}
				}
			}
			return (result);
		}
		/// <summary>
		/// Requires the first coverage offset to have been nonzero at parse time; otherwise
		/// timerHeader is null.
		/// </summary>
		internal override bool AllocateStore (int addressInstance) {
			return (timerHeader.AllocateStore (addressInstance));
		}
		public override string ToString () {
			return (FileCollection.DetachQueue (131719));
		}
	}
}
