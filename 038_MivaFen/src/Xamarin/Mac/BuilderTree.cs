/*
 * Holds one record of a pair set: an optional leading 16-bit value followed by up to two value
 * records, each read only when its format is nonzero.
 */
using System.IO;
namespace MivaFen.Xamarin.Mac {
	internal class BuilderTree : MivaFen.Graphics.Fonts.Otf.OtfTable {
		private ushort parentSyncObject;
		private EmulatorOptions managerHeader;
		private EmulatorOptions pathLength;
		public BuilderTree () : base () {
		}
		internal ushort ListWindow {
			get { return (parentSyncObject); }
		}		
		internal EmulatorOptions BuildBookmark {
			get { return (managerHeader); }
		}		
		internal EmulatorOptions ListStore {
			get { return (pathLength); }
		}
		/// <summary>
		/// Reads in a fixed order from the current position, so the stream must sit on the record
		/// start. A zero format skips that part and leaves its field null.
		/// </summary>
		internal static BuilderTree BuildComponent (Stream addressInstance, bool queryHeader, short currentCategory, short urlHandle) {
			BuilderTree result;
			result = new BuilderTree ();
			if (queryHeader) {
				result.parentSyncObject = MivaFen.Graphics.Fonts.Otf.OtfTable.BuildStream (addressInstance, ref result.isValid);
			}
			if (currentCategory != 0) {
				result.managerHeader = EmulatorOptions.UncheckDomain (addressInstance, currentCategory);
			}
			if (urlHandle != 0) {
				result.pathLength = EmulatorOptions.UncheckDomain (addressInstance, urlHandle);
			}
			return (result);
		}
	}
}
