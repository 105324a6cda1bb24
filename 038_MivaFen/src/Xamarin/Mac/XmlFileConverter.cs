/*
 * Base for a two-format table family: BuildComponent reads the format word and dispatches to
 * ContextTree for 1 or DialogHelper for 2. The coverage table in lockInstance answers both
 * AllocateStore and BatchBuildDrive.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Xamarin.Mac {
	internal class XmlFileConverter : PackageQueue {
		protected ushort variableCollection;
		protected short nodeCollection;
		protected short managerID;
		protected SolutionSet lockInstance;		
		public XmlFileConverter () : base () {
		}
		internal ushort AllocateDirectory {
			get { return (variableCollection); }
			set { variableCollection = value; }
		}
		internal static XmlFileConverter BuildComponent (Stream addressInstance) {
			XmlFileConverter enumeratorTableFactory;
			ushort format;
			long rememberA;
			bool isValid;
			rememberA = addressInstance.Position;
			enumeratorTableFactory = null;
			isValid = true;
			format = MivaFen.Graphics.Fonts.Otf.OtfTable.BuildStream (addressInstance, ref isValid);
			if (isValid) {
				// Rewinds 2 bytes so the chosen parser reads the format itself and measures its
				// offsets from the table start. Any other format, or a failed read, gives null.
				rememberA = addressInstance.Seek (-2, SeekOrigin.Current);
				switch (format) {
				case 1:
					enumeratorTableFactory = ContextTree.OrderMethod (addressInstance);
					break;
				case 2:
					enumeratorTableFactory = DialogHelper.OpenTeltanex (addressInstance);
					break;
				}
			}
			return (enumeratorTableFactory);
		}
		internal override bool AllocateStore (int addressInstance) {
			return (lockInstance.AllocateStore (addressInstance));
		}
		internal int BatchBuildDrive (int addressInstance) {
			return (lockInstance.SortLine (addressInstance));
		}
	}
}
