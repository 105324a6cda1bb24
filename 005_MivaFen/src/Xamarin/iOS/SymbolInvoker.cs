/*
 * Adds two hooks to PathTree. RegisterXmlFile composes a base code point and a mark into a single
 * code point, and LoadDirectory swaps at most one glyph pair within a buffer range.
 * RegisterXmlFile uses its own switch and the dageshForms table only when BuilderList.AttachMenu
 * finds nothing and the shaper's CloneActivator.ReduceDirectory is false.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS {
	internal class SymbolInvoker : PathTree {
		
		internal SymbolInvoker() {
			addressMap = false;
			filterID = false;
			childSession = false;
			variableLength = false;
			idCache = false;
			syncObjectHandle = false;
			messageInitialized = true;
			containerHandle = false;
			cancelInstance = true;
			filterInitialized = ClientSettings.addressMap;
			containerCache = GroupFactory.filterInitialized;
		}
		
		/// <summary>
		/// Indexed by baseChar - 0x5D0, with 27 entries for the bases 0x5D0 to 0x5EA. A zero entry
		/// means that base has no composed form; for example, 0x5D7 gives index 7, whose entry is
		/// 0.
		/// </summary>
		private static int[] dageshForms = new int[] {
			0xFB30,
			0xFB31,
			0xFB32,
			0xFB33,
			0xFB34,
			0xFB35,
			0xFB36,
			0x0,
			0xFB38,
			0xFB39,
			0xFB3A,
			0xFB3B,
			0xFB3C,
			0x0,
			0xFB3E,
			0x0,
			0xFB40,
			0xFB41,
			0x0,
			0xFB43,
			0xFB44,
			0x0,
			0xFB46,
			0xFB47,
			0xFB48,
			0xFB49,
			0xFB4A
		};
		
		internal override bool RegisterXmlFile(BookmarkHelper shaper, int baseChar, int mark, out int composed) {
			bool found = BuilderList.AttachMenu(shaper, baseChar, mark, out composed);
			if (!found) {
				if ((shaper.CloneActivator .ReduceDirectory == false)) {
					switch (mark) {
						case 0x5B4:
							if ((baseChar == 0x5D9)) {
								composed = 0xFB1D;
								found = true;
							}
							break;
						case 0x5B7:
							if ((baseChar == 0x5F2)) {
								composed = 0xFB1F;
								found = true;
							} else if ((baseChar == 0x5D0)) {
								composed = 0xFB2E;
								found = true;
							}
							break;
						case 0x5B8:
							if ((baseChar == 0x5D0)) {
								composed = 0xFB2F;
								found = true;
							}
							break;
						case 0x5B9:
							if ((baseChar == 0x5D5)) {
								composed = 0xFB4B;
								found = true;
							}
							break;
						case 0x5BC:
							if ((baseChar >= 0x5D0L 
										&& baseChar <= 0x5EA)) {
								// A zero entry still overwrites composed and leaves found false,
								// so the caller gets 0 back instead of AttachMenu's output.
								composed = dageshForms[(int)((baseChar - 0x5D0L))];
								found = (composed != 0x0);
							} else if ((baseChar == 0xFB2A)) {
								composed = 0xFB2C;
								found = true;
							} else if ((baseChar == 0xFB2B)) {
								composed = 0xFB2D;
								found = true;
							}
							break;
						case 0x5BF:
							if ((baseChar == 0x5D1)) {
								composed = 0xFB4C;
								found = true;
							} else if ((baseChar == 0x5DB)) {
								composed = 0xFB4D;
								found = true;
							} else if ((baseChar == 0x5E4)) {
								composed = 0xFB4E;
								found = true;
							}
							break;
						case 0x5C1:
							if ((baseChar == 0x5E9)) {
								composed = 0xFB2A;
								found = true;
							} else if ((baseChar == 0xFB49)) {
								composed = 0xFB2C;
								found = true;
							}
							break;
						case 0x5C2:
							if ((baseChar == 0x5E9)) {
								composed = 0xFB2B;
								found = true;
							} else if ((baseChar == 0xFB49)) {
								composed = 0xFB2D;
								found = true;
							}
							break;
					}
				}
			}
			return found;
		}
		
		internal override void LoadDirectory(ActivitySettings font, FormResolver buffer, int start, int end) {
			MenuItemCollection[] glyphs = buffer.JoinTemplate;
			// Checks each run of three glyphs in [start, end), so a range shorter than three does
			// nothing. The first run with classes 20 or 21, then 22 or 23, then 25 or 220 gets
			// BatchBuildAspect over i-1 to i+1 and a swap of its last two glyphs, and then the
			// method returns.
			for (int i = (start + 2); (i < end); i++) {
				int firstClass = glyphs[(int)((i - 2))].UpdateMemory();
				int secondClass = glyphs[(int)((i - 1))].UpdateMemory();
				int thirdClass = glyphs[i].UpdateMemory();
				if (((((firstClass == 20) 
							|| (firstClass == 21)) 
							&& ((secondClass == 22) 
							|| (secondClass == 23))) 
							&& ((thirdClass == 25) 
							|| (thirdClass == 220)))) {
					buffer.BatchBuildAspect((i - 1), (i + 1));
					MenuItemCollection temp = glyphs[i];
					glyphs[i] = glyphs[(i - 1)];
					glyphs[(i - 1)] = temp;
					return ;
				}
			}
		}
    }
}
