/*
 * BookmarkOptions reads a counted list of back-to-back XmlFileAttribute records and passes each
 * record the list's start position. Each record reads two 16-bit values; when the second is
 * nonzero, it jumps to the list start plus that offset and parses a MenuItemStack.
 */
namespace MivaFen.Xamarin.Android {
	using System.IO;
	using MivaFen.Graphics.Fonts.Otf;

	internal class BookmarkOptions : OtfTable {
		public BookmarkOptions() : base() {
		}
		internal static XmlFileAttribute[] ResolveCommand(Stream windowSet) {
			XmlFileAttribute[] result = null;
			bool isValid = true;
			uint headerOffset = (uint)windowSet.Position;

			ushort count = OtfTable.Navigate(windowSet, ref isValid);
			result = new XmlFileAttribute[count];
			for (ushort i = 0; i < count; i++)
				result[(int)i] = XmlFileAttribute.ResolveCommand(windowSet, headerOffset);

			return result;
		}
	}

	internal class XmlFileAttribute : OtfTable {
		private int variableCount;
		private MenuItemStack valuesAvailable;
		public XmlFileAttribute() {
		}
		internal int PublishPackage {
			get {
				return this.variableCount;
			}
		}
		internal MenuItemStack OpenComponent {
			get {
				return this.valuesAvailable;
			}
		}
		internal static XmlFileAttribute ResolveCommand(Stream windowSet, uint currentHandler) {
			var result = new XmlFileAttribute();
			result.variableCount = OtfTable.Navigate(windowSet, ref result.isValid);
			ushort classCount = OtfTable.Navigate(windowSet, ref result.isValid);

			if (classCount != 0) {
				long currentPosition = windowSet.Position;
				windowSet.Seek((long)(currentHandler + classCount), SeekOrigin.Begin);
				result.valuesAvailable = MenuItemStack.ResolveCommand(windowSet);
				// Restoring the position lets the caller's loop read the next record in sequence.
				// Without it, every later record would be read from inside the MenuItemStack data.
				windowSet.Position = currentPosition;
			}
			return result;
		}
	}
}
