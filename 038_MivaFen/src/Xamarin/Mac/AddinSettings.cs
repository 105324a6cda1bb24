/*
 * Parses one form of a table: a header, a counted list of records that all share one value format,
 * and an optional coverage table reached through an offset. ClientTable.BuildComponent dispatches
 * here after rewinding to the format word, so the header is read from the table's first byte.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Xamarin.Mac {
	internal class AddinSettings : ClientTable {
		private EmulatorOptions[] currentLog;
		internal AddinSettings () {
		}
		internal EmulatorOptions[] FreeBookmark {
			get { return (currentLog); }
		}
		internal static AddinSettings OpenTeltanex (Stream addressInstance) {
			long rememberA;
			AddinSettings alternateSubstitutionTable;
			int x;
			ushort coverageOffset;
			ushort boxInstance;
			ushort k;
			rememberA = addressInstance.Position;
			alternateSubstitutionTable = new AddinSettings ();
			// The header is read in stored order: format, coverage offset, value format, record
			// count.
			alternateSubstitutionTable.variableCollection = MivaFen.Graphics.Fonts.Otf.OtfTable.UncheckBuilder (addressInstance, ref alternateSubstitutionTable.isValid);
			coverageOffset = MivaFen.Graphics.Fonts.Otf.OtfTable.BuildStream (addressInstance, ref alternateSubstitutionTable.isValid);
			alternateSubstitutionTable.outputAvailable = MivaFen.Graphics.Fonts.Otf.OtfTable.UncheckBuilder (addressInstance, ref alternateSubstitutionTable.isValid);
			boxInstance = MivaFen.Graphics.Fonts.Otf.OtfTable.BuildStream (addressInstance, ref alternateSubstitutionTable.isValid);
			alternateSubstitutionTable.currentLog = new EmulatorOptions[boxInstance];
			// The records sit back to back after the header, so they are read without seeking, and
			// each one uses the shared value format held in outputAvailable.
			for (k = 0; k < boxInstance; k++) {
				alternateSubstitutionTable.currentLog [k] = EmulatorOptions.UncheckDomain (addressInstance, alternateSubstitutionTable.outputAvailable);
			}
			// An offset of zero means there is no coverage, and lockInstance stays null. Otherwise
			// the offset counts from the table start: a start of 200 plus an offset of 14 seeks to
			// 214.
			if (coverageOffset > 0) {
				x = (int)addressInstance.Seek (rememberA + coverageOffset, SeekOrigin.Begin);
				alternateSubstitutionTable.lockInstance = SolutionSet.BuildComponent (addressInstance);
			}
			return (alternateSubstitutionTable);
		}
		public override string ToString () {
			return (FileCollection.DetachQueue (132098));
		}
	}
}
