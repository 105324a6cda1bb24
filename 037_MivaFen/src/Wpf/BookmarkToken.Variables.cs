/*
 * Parses one rule record from the stream. It reads two ushort counts first. The first count minus
 * one sizes ShowTemplate. The second count, doubled, sizes ExitCommand. Both arrays are then read
 * in that order. Any read failure is recorded in the inherited isValid flag.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
	internal class BookmarkToken : OtfTable
	{
		private ushort firstCancel;
		private int[] childPropStore;

		private int[] fontEnabled;

		public BookmarkToken()
		{
		}



		internal int[] ShowTemplate
		{
			get { return childPropStore; }

		}

		internal int[] ExitCommand
		{
			get { return fontEnabled; }

		}

		internal static BookmarkToken UncheckOutline(Stream source)
		{
			BookmarkToken table = new BookmarkToken(); 

			// All glyphs have 1 input (including first input glyph).
			table.firstCancel = OtfTable.BuildTreeNode(source, ref table.isValid); 
			ushort lookupGlyphCount = OtfTable.BuildTreeNode(source, ref table.isValid);
			table.childPropStore = new int[table.firstCancel - 1];
			OtfTable.EnableMethod(source, table.childPropStore, ref table.isValid);
			// ExitCommand holds two ints per record, so a count of 3 reads six values; callers
			// read each pair as a position and a lookup index.
			table.fontEnabled = new int[lookupGlyphCount * 2];
			OtfTable.EnableMethod(source, table.fontEnabled, ref table.isValid);

			return table;
		}
	}
}
