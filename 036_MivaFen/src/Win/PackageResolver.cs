/*
 * Parses a stream into a jagged array of StreamQueue entries plus an optional sub-table. A header
 * gives the sub-table offset, two values passed to every entry parse, and offsets to counted runs
 * of entries.
 */
namespace MivaFen.Win {
	using System.IO;
	
	using MivaFen.Graphics.Fonts.Otf;

	internal class PackageResolver : ResourceScope {
		private StreamQueue[][] messageInstance;
		
		internal PackageResolver() {
		}

		internal StreamQueue[][] ProcessResource {
			get {
				return messageInstance;
			}
		}
		
		internal static PackageResolver TestAddin(Stream stream) {
			// Each offset is added to this start, so the stream must sit at the table's first
			// byte, and it is not restored afterwards.
			long start = stream.Position;

			PackageResolver gdefTable = new PackageResolver();
			gdefTable.previousKeywords = OtfTable.EditBuilder(stream, ref gdefTable.isValid);

			ushort classDefOffset = OtfTable.EditBuilder(stream, ref gdefTable.isValid);
			gdefTable.previousVariable = OtfTable.UnregisterWindow(stream, ref gdefTable.isValid);
			gdefTable.fontCollection = OtfTable.UnregisterWindow(stream, ref gdefTable.isValid);
			ushort count = OtfTable.EditBuilder(stream, ref gdefTable.isValid);

			ushort[] offsets = new ushort[count];
			OtfTable.InsertSymbol(stream, offsets, ref gdefTable.isValid);

			gdefTable.messageInstance = new StreamQueue[count][];

			for (int index = 0; index < count; index++) {
				stream.Seek(start + offsets[index], SeekOrigin.Begin);
				ushort itemCount = OtfTable.EditBuilder(stream, ref gdefTable.isValid);
				gdefTable.messageInstance[index] = new StreamQueue[itemCount];
				
				for (int item = 0; item < itemCount; item++) {
					gdefTable.messageInstance[index][item] = StreamQueue.SortSelection(stream, true, gdefTable.previousVariable, gdefTable.fontCollection);
				}
			}

			// A zero offset means there is no sub-table, and reasonSet is then not assigned here.
			if (classDefOffset > 0) {
				stream.Seek(start + classDefOffset, SeekOrigin.Begin);
				gdefTable.reasonSet = TextFileStream.SortSelection(stream);
			}

			return gdefTable;
		}

		public override string ToString() {
			return CommandInvoker.SortCommand(93659);
		}
	}
}
