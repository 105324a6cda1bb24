/*
 * Parses a Component subtype from a stream in three reads: a signed format word, an offset, and a
 * flag word whose set bits decide which fields ConnectionTable.ListBitmap reads next. A nonzero
 * offset is resolved against the table start and parsed into the inherited lockSet.
 */
namespace MivaFen.Xamarin.Android {
	using System.IO;
	using MivaFen.Graphics.Fonts.Otf;

	internal class NodeAttribute : Component {
		private ConnectionTable versionDisposed;
		internal NodeAttribute()
			: base() {
		}
		internal ConnectionTable IncreaseCommand {
			get {
				return this.versionDisposed;
			}
		}
		internal static new NodeAttribute CleanActivity(Stream windowSet) {
			long tableOffset = windowSet.Position;
			var result = new NodeAttribute();

			result.windowPosition = OtfTable.FormatResource(windowSet, ref result.isValid);
			ushort selectedRecordOffset = OtfTable.Navigate(windowSet, ref result.isValid);
			// The flag word must be read before ListBitmap, since it controls how many bytes that
			// record consumes.
			result.variableSet = OtfTable.FormatResource(windowSet, ref result.isValid);
			result.versionDisposed = ConnectionTable.ListBitmap(windowSet, result.variableSet);

			if (selectedRecordOffset > 0) {
				long p = windowSet.Seek(tableOffset + selectedRecordOffset, SeekOrigin.Begin);
				result.lockSet = AssistantSettings.ResolveCommand(windowSet);
			}

			return result;
		}

		public override string ToString() {
			return TextFileStack.ShowDomain(132027);
		}
	}
}
