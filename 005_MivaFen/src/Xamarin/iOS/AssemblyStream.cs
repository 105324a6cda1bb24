/*
 * When QuoteTemplate is set on the font's SaveProject viewed as MenuType, marks each of the
 * buffer's first IncreaseFunction glyphs that passes ReplaceCommand. Such a glyph's SaveProject
 * becomes 9 for an odd PrintQueue value and 8 otherwise, and versionCache gains bit 0x1000000.
 * Both paths return false.
 */
using MivaFen;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS {
	internal class AssemblyStream : NodeManager {
		
		public AssemblyStream() {
		}
		
		public bool SavePartition(ActivitySettings font, OtfFont otfFont, FormResolver buffer) {
			if ((((MenuType)(font.SaveProject)).QuoteTemplate == false)) {
				return false;
			}
			int count = buffer.IncreaseFunction;
			MenuItemCollection[] glyphs = buffer.JoinTemplate;
			for (int i = 0; (i < count); i = (i + 1)) {
				if (glyphs[i].ReplaceCommand()) {
					int value = glyphs[i].PrintQueue();
					glyphs[i].SaveProject = ((byte)(((value % 2) != 0 ? 9 : 8)));
					buffer.versionCache |= 0x1000000;
				}
			}
			return false;
		}
    }
}
