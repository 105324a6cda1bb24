/*
 * Reads the format word of a table and hands the stream to the matching parser. Format 1 goes to
 * FunctionSet, which stores one value record for the whole table, and format 2 goes to
 * AddinSettings, which stores a counted array of them. Both subclasses share the header fields
 * here and the coverage table in lockInstance, which AllocateStore queries.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Xamarin.Mac {
	internal class ClientTable : PackageQueue {
		protected short variableCollection;						
		protected short outputAvailable;
		protected SolutionSet lockInstance;		
		public ClientTable () : base () {
		}
		internal short AllocateDirectory {
			get { return (variableCollection); }
			set { variableCollection = value; }
		}
		internal short IncreasePath {
			get { return (outputAvailable); }
		}
		internal SolutionSet ShowFile {
			get { return (lockInstance); }
		}
		/// <summary>
		/// Returns null for any format other than 1 or 2, and also when the format read reports
		/// failure through the local isValid.
		/// </summary>
		internal static ClientTable BuildComponent (Stream addressInstance) {
			ClientTable sequenceTableFactory;
			ushort format;
			long rememberA;
			bool isValid;
			rememberA = addressInstance.Position;
			sequenceTableFactory = null;
			isValid = true;
			format = MivaFen.Graphics.Fonts.Otf.OtfTable.BuildStream (addressInstance, ref isValid);
			if (isValid) {
				// Rewinds over the 2-byte format so the chosen parser starts at the table start,
				// reads the format itself, and resolves its coverage offset from there.
				rememberA = addressInstance.Seek (-2, SeekOrigin.Current);
				switch (format) {
				case 1:
					sequenceTableFactory = FunctionSet.OrderMethod (addressInstance);
					break;
				case 2:
					sequenceTableFactory = AddinSettings.OpenTeltanex (addressInstance);
					break;
				}
			}
			return (sequenceTableFactory);
		}
		/// <summary>
		/// Throws if the table was parsed with a zero coverage offset, because lockInstance is then
		/// null.
		/// </summary>
		internal override bool AllocateStore (int addressInstance) {
			return (lockInstance.AllocateStore (addressInstance));
		}
	}

	internal class FunctionSet : ClientTable {
		private EmulatorOptions sessionAvailable;
		internal FunctionSet () {
		}
		internal EmulatorOptions UpdateAssistant {
			get { return (sessionAvailable); }
		}
		/// <summary>
		/// The header is format, coverage offset and value format. A single value record follows
		/// directly and is read with that format.
		/// </summary>
		internal static FunctionSet OrderMethod (Stream addressInstance) {
			long rememberA;
			FunctionSet multipleSubstitutionTable;
			ushort coverageOffset;
			rememberA = addressInstance.Position;
			multipleSubstitutionTable = new FunctionSet ();
			multipleSubstitutionTable.variableCollection = MivaFen.Graphics.Fonts.Otf.OtfTable.UncheckBuilder (addressInstance, ref multipleSubstitutionTable.isValid);
			coverageOffset = MivaFen.Graphics.Fonts.Otf.OtfTable.BuildStream (addressInstance, ref multipleSubstitutionTable.isValid);
			multipleSubstitutionTable.outputAvailable = MivaFen.Graphics.Fonts.Otf.OtfTable.UncheckBuilder (addressInstance, ref multipleSubstitutionTable.isValid);
			multipleSubstitutionTable.sessionAvailable = EmulatorOptions.UncheckDomain (addressInstance, multipleSubstitutionTable.outputAvailable);
			// Zero means there is no coverage; otherwise the offset is relative to the table start
			// saved in rememberA.
			if (coverageOffset > 0) {
				addressInstance.Seek (rememberA + coverageOffset, SeekOrigin.Begin);
				multipleSubstitutionTable.lockInstance = SolutionSet.BuildComponent (addressInstance);
			}
			return (multipleSubstitutionTable);
		}
		public override string ToString () {
			return (FileCollection.DetachQueue (132027));
		}
	}
}
