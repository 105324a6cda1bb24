/*
 * Parses the format-1 form that XmlFileConverter dispatches to. It reads a header with a coverage
 * offset, two value formats and a list of set offsets, where each set is a counted run of
 * BuilderTree records. Every record is read with both formats, so childOptions[set][record]
 * follows file order.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Xamarin.Mac {
	internal class ContextTree : XmlFileConverter {
		private BuilderTree [] [] childOptions;
		internal ContextTree () {
		}
		internal BuilderTree [] [] AddTeltanex {
			get { return (childOptions); }
		}
		internal static ContextTree OrderMethod (Stream addressInstance) {
			long rememberA;
			ContextTree containerTableFactory;
			int x;
			ushort colkey;
			ushort panelReason;
			ushort eventReason;
			ushort boxInstance;
			ushort k;
			ushort[] offsetArray;
			rememberA = addressInstance.Position;
			containerTableFactory = new ContextTree ();
			// The two signed format words go into nodeCollection and managerID, inherited from
			// XmlFileConverter, and they drive every record read below.
			containerTableFactory.variableCollection = MivaFen.Graphics.Fonts.Otf.OtfTable.BuildStream (addressInstance, ref containerTableFactory.isValid);
			colkey = MivaFen.Graphics.Fonts.Otf.OtfTable.BuildStream (addressInstance, ref containerTableFactory.isValid);
			containerTableFactory.nodeCollection = MivaFen.Graphics.Fonts.Otf.OtfTable.UncheckBuilder (addressInstance, ref containerTableFactory.isValid);
			containerTableFactory.managerID = MivaFen.Graphics.Fonts.Otf.OtfTable.UncheckBuilder (addressInstance, ref containerTableFactory.isValid);
			boxInstance = MivaFen.Graphics.Fonts.Otf.OtfTable.BuildStream (addressInstance, ref containerTableFactory.isValid);
			offsetArray = new ushort [boxInstance];
			MivaFen.Graphics.Fonts.Otf.OtfTable.CloseDialog (addressInstance, offsetArray, ref containerTableFactory.isValid);
			containerTableFactory.childOptions = new BuilderTree [boxInstance] [];
			for (k = 0; k < boxInstance; k++) {
				// Set offsets count from the table start; for example, a start of 500 plus an
				// offset of 26 seeks to 526.
				x = (int)addressInstance.Seek (rememberA + (long)offsetArray [k], SeekOrigin.Begin);
				panelReason = MivaFen.Graphics.Fonts.Otf.OtfTable.BuildStream (addressInstance, ref containerTableFactory.isValid);
				// Rejects a count whose 2-byte leading words alone would pass the stream end; the
				// set then becomes empty and the table is marked invalid. The long cast avoids
				// overflow.
				if ((long)panelReason * 2 > addressInstance.Length - addressInstance.Position) {
					containerTableFactory.isValid = false;
					panelReason = 0;
				}
				containerTableFactory.childOptions [k] = new BuilderTree [panelReason];
				// Records are contiguous, so each BuilderTree read leaves the stream on the next
				// record. Passing true makes each record read its leading word first.
				for (eventReason = 0; eventReason < panelReason; eventReason++) {
					containerTableFactory.childOptions [k] [eventReason] = BuilderTree.BuildComponent (addressInstance, true, containerTableFactory.nodeCollection, containerTableFactory.managerID);
				}
			}
			if (colkey > 0) {
				x = (int)addressInstance.Seek (rememberA + colkey, SeekOrigin.Begin);
				containerTableFactory.lockInstance = SolutionSet.BuildComponent (addressInstance);
			}
			return (containerTableFactory);
		}
		public override string ToString () {
			return (FileCollection.DetachQueue (131893));
		}
	}
}
