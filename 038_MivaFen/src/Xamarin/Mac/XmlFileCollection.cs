/*
 * Parses a table of two coverage offsets, a column count and two array offsets into a two-level
 * grid of PathLayout records taken from the second array. BuildComponent remembers the table start
 * and resolves every nonzero offset from it by absolute seek, leaving a field null when its offset
 * is zero. TestMenuItem then looks up the grid by row and column, and AllocateStore delegates to
 * the first coverage table.
 */
using System.IO;
namespace MivaFen.Xamarin.Mac {
	internal class XmlFileCollection : PackageQueue {
		protected ushort variableCollection;		
		private SolutionSet timerHeader;
		private SolutionSet previousName;
		/// <summary>
		/// Column count, used both as the width of each namesMap row and as the row stride in the
		/// offset block.
		/// </summary>
		private int lastUserData;
		private PageTree [] optionsEnabled;
		private PathLayout [] [] namesMap;
		public XmlFileCollection () : base () {
		}
		internal ushort AllocateDirectory {
			get { return (variableCollection); }
			set { variableCollection = value; }
		}
		internal SolutionSet PublishClient {
			get { return (timerHeader); }
		}
		internal SolutionSet InsertSelection {
			get { return (previousName); }
		}		
		internal int IncreaseDisk {
			get { return (lastUserData); }
		}
		internal PageTree [] AllocateMethod {
			get { return (optionsEnabled); }
		}
		internal PathLayout [] [] EnableToolbox {
			get { return (namesMap); }
		}
		internal static XmlFileCollection BuildComponent (Stream addressInstance) {
			long i;
			XmlFileCollection xmlFileCollection;
			int x;
			ushort colkey;
			ushort subCollection;
			ushort panelReason;
			ushort eventReason;
			ushort boxInstance;
			ushort k;
			ushort l;
			ushort[] panelInstance;
			i = addressInstance.Position;
			xmlFileCollection = new XmlFileCollection ();
			xmlFileCollection.variableCollection = MivaFen.Graphics.Fonts.Otf.OtfTable.BuildStream (addressInstance, ref xmlFileCollection.isValid);
			colkey = MivaFen.Graphics.Fonts.Otf.OtfTable.BuildStream (addressInstance, ref xmlFileCollection.isValid);
			subCollection = MivaFen.Graphics.Fonts.Otf.OtfTable.BuildStream (addressInstance, ref xmlFileCollection.isValid);
			// Header order is format, two coverage offsets, column count, first array offset, then
			// second array offset; the reads must follow that order exactly.
			xmlFileCollection.lastUserData = MivaFen.Graphics.Fonts.Otf.OtfTable.BuildStream (addressInstance, ref xmlFileCollection.isValid);
			panelReason = MivaFen.Graphics.Fonts.Otf.OtfTable.BuildStream (addressInstance, ref xmlFileCollection.isValid);
			eventReason = MivaFen.Graphics.Fonts.Otf.OtfTable.BuildStream (addressInstance, ref xmlFileCollection.isValid);
			if (colkey > 0) {
				x = (int)addressInstance.Seek (i + (long)colkey, SeekOrigin.Begin);
				xmlFileCollection.timerHeader = SolutionSet.BuildComponent (addressInstance);
			}
			if (subCollection > 0) {
				x = (int)addressInstance.Seek (i + (long)subCollection, SeekOrigin.Begin);
				xmlFileCollection.previousName = SolutionSet.BuildComponent (addressInstance);
			}
			if (panelReason > 0) {
				x = (int)addressInstance.Seek (i + (long)panelReason, SeekOrigin.Begin);
				xmlFileCollection.optionsEnabled = BuilderCollection.BuildComponent (addressInstance);
			}
			// The second array is a row count followed by rows × columns 16-bit offsets, each
			// relative to the array start at i + eventReason.
			if (eventReason > 0) {
				x = (int)addressInstance.Seek (i + (long)eventReason, SeekOrigin.Begin);
				boxInstance = MivaFen.Graphics.Fonts.Otf.OtfTable.BuildStream (addressInstance, ref xmlFileCollection.isValid);
				// If the offset block cannot fit in the rest of the stream, the table is marked
				// invalid and zero rows are kept, so the grid is empty rather than partly read.
				// For example, 5 rows × 2 columns need 20 bytes. The long cast prevents overflow.
				if ((long)boxInstance * xmlFileCollection.lastUserData * 2 > addressInstance.Length - addressInstance.Position) {
					xmlFileCollection.isValid = false;
					boxInstance = 0;
				}
				panelInstance = new ushort[boxInstance * xmlFileCollection.lastUserData];
				MivaFen.Graphics.Fonts.Otf.OtfTable.CloseDialog (addressInstance, panelInstance, ref xmlFileCollection.isValid);
				xmlFileCollection.namesMap = new PathLayout [boxInstance] [];
				for (l = 0; l < boxInstance; l++) {
					xmlFileCollection.namesMap [l] = new PathLayout [xmlFileCollection.lastUserData];
					for (k = 0; k < xmlFileCollection.lastUserData; k++) {
						// The index is row × columns + column. A zero offset means no record, and
						// the slot stays null. Example: with the array at 1200, a stored offset of
						// 30 seeks to 1230.
						if (panelInstance [l * xmlFileCollection.lastUserData + k] != 0) {
							x = (int)addressInstance.Seek (i + (long)eventReason + (long)panelInstance [l * xmlFileCollection.lastUserData + k], SeekOrigin.Begin);
							xmlFileCollection.namesMap [(int)l] [(int)k] = PathLayout.BuildComponent (addressInstance);
						}
					}
				}
			}
			return xmlFileCollection;
		}
		/// <summary>
		/// Returns null for an index at or past a bound, or for an unset row. namesMap must be
		/// non-null, so the second array offset must have been nonzero at parse time.
		/// </summary>
		internal PathLayout TestMenuItem (int addressInstance, int queryHeader) {
			PathLayout result;
			result = null;
			if (addressInstance < namesMap.Length) {
				if (namesMap [addressInstance] != null) {
					if (queryHeader < namesMap [addressInstance].Length) {
						result = (namesMap [addressInstance] [queryHeader]);
					}
				}
			}
			return (result);
		}
		/// <summary>
		/// Requires the first coverage offset to have been nonzero at parse time, since timerHeader
		/// is otherwise null.
		/// </summary>
		internal override bool AllocateStore (int addressInstance) {
			return (timerHeader.AllocateStore (addressInstance));
		}
		public override string ToString () {
			return (FileCollection.DetachQueue (131636));
		}
	}
}
