/*
 * Parses a table with two coverage offsets, a column count and two array offsets, and builds a
 * two-level grid of PathLayout records from the second array. The table start is saved first, and
 * every nonzero offset is followed with an absolute seek from it. AllocatePackage reads the grid
 * by row and column, returning null for anything absent, and AllocateStore queries the first
 * coverage table.
 */
using System.IO;
namespace MivaFen.Xamarin.Mac {
	internal class ToolbarFactory : PackageQueue {
		protected ushort variableCollection;
		private SolutionSet lastReason;
		private SolutionSet lastLine;
		private PageTree [] currentWrapper;
		private PathLayout [] [] lastColor;
		public ToolbarFactory () : base () {
		}
		internal ushort AllocateDirectory {
			get { return (variableCollection); }
			set { variableCollection = value; }
		}
		internal SolutionSet PrintBookmark {
			get { return (lastReason); }
		}		
		internal SolutionSet UnregisterPartition {
			get { return (lastLine); }
		}		
		internal PageTree [] TestSymbol {
			get { return (currentWrapper); }
		}		
		internal PathLayout [] [] NavigateTemplate {
			get { return (lastColor); }
		}
		internal static ToolbarFactory BuildComponent (Stream addressInstance) {
			long i;
			ToolbarFactory stateFactoryCollection;
			int x;
			ushort colkey;
			ushort subCollection;
			ushort panelReason;
			ushort eventReason;
			ushort boxInstance;
			ushort k;
			ushort l;
			ushort q;
			ushort[] panelInstance;
			i = addressInstance.Position;
			stateFactoryCollection = new ToolbarFactory ();
			stateFactoryCollection.variableCollection = MivaFen.Graphics.Fonts.Otf.OtfTable.BuildStream (addressInstance, ref stateFactoryCollection.isValid);
			colkey = MivaFen.Graphics.Fonts.Otf.OtfTable.BuildStream (addressInstance, ref stateFactoryCollection.isValid);
			subCollection = MivaFen.Graphics.Fonts.Otf.OtfTable.BuildStream (addressInstance, ref stateFactoryCollection.isValid);
			// The column count is the fourth header word here, ahead of the two array offsets. The
			// read order must match the stored order, or every later seek lands in the wrong
			// place.
			eventReason = MivaFen.Graphics.Fonts.Otf.OtfTable.BuildStream (addressInstance, ref stateFactoryCollection.isValid);
			panelReason = MivaFen.Graphics.Fonts.Otf.OtfTable.BuildStream (addressInstance, ref stateFactoryCollection.isValid);
			boxInstance = MivaFen.Graphics.Fonts.Otf.OtfTable.BuildStream (addressInstance, ref stateFactoryCollection.isValid);
			if (colkey > 0) {
				x = (int)addressInstance.Seek (i + (long)colkey, SeekOrigin.Begin);
				stateFactoryCollection.lastReason = SolutionSet.BuildComponent (addressInstance);
			}
			if (subCollection > 0) {
				x = (int)addressInstance.Seek (i + (long)subCollection, SeekOrigin.Begin);
				stateFactoryCollection.lastLine = SolutionSet.BuildComponent (addressInstance);
			}
			if (panelReason > 0) {
				x = (int)addressInstance.Seek (i + (long)panelReason, SeekOrigin.Begin);
				stateFactoryCollection.currentWrapper = BuilderCollection.BuildComponent (addressInstance);
			}
			// The second array is a row count followed by rows × columns offsets, all relative to
			// the array start at i + boxInstance.
			if (boxInstance > 0) {
				x = (int)addressInstance.Seek (i + (long)boxInstance, SeekOrigin.Begin);
				q = MivaFen.Graphics.Fonts.Otf.OtfTable.BuildStream (addressInstance, ref stateFactoryCollection.isValid);
				// Rejects a row count whose offset block would pass the stream end; the table is
				// marked invalid and no rows are kept. For example, 2 rows × 3 columns need 12
				// bytes. The long cast keeps the product from overflowing.
				if ((long)q * eventReason * 2 > addressInstance.Length - addressInstance.Position) {
					stateFactoryCollection.isValid = false;
					q = 0;
				}
				panelInstance = new ushort [q * eventReason];
				MivaFen.Graphics.Fonts.Otf.OtfTable.CloseDialog (addressInstance, panelInstance, ref stateFactoryCollection.isValid);
				stateFactoryCollection.lastColor = new PathLayout [(int)q] [];
				for (k = 0; k < q; k++) {
					stateFactoryCollection.lastColor [(int)k] = new PathLayout [eventReason];
					for (l = 0; l < eventReason; l++) {
						// Offsets are row-major, so with 3 columns, row 1, column 2 is index 5. A
						// zero offset leaves that slot null and skips the seek.
						if (panelInstance [k * eventReason + l] != 0) {
							x = (int)addressInstance.Seek (i + (long)boxInstance + (long)panelInstance [k * eventReason + l], SeekOrigin.Begin);
							stateFactoryCollection.lastColor [(int)k] [(int)l] = PathLayout.BuildComponent (addressInstance);
						}
					}
				}
			}
			return (stateFactoryCollection);
		}
		/// <summary>
		/// Checks lastColor for null first, so a table whose second array offset was zero yields
		/// null. Any index at or past a bound also yields null.
		/// </summary>
		internal PathLayout AllocatePackage (int addressInstance, int queryHeader) {
			PathLayout result;
			result = null;
			if (lastColor != null && addressInstance < lastColor.Length) {
				if (lastColor [(int)addressInstance] != null) {
					if (queryHeader < lastColor [(int)addressInstance].Length) {
						result = (lastColor [(int)addressInstance] [(int)queryHeader]);
					}
				}
			}
			return (result);
		}
		/// <summary>
		/// Requires a nonzero first coverage offset at parse time, since lastReason is otherwise
		/// null.
		/// </summary>
		internal override bool AllocateStore (int addressInstance) {
			return (lastReason.AllocateStore (addressInstance));
		}
		public override string ToString () {
			return (FileCollection.DetachQueue (131810));
		}
	}
}
