/*
 * Parses one rule made of four int arrays, read in stream order. First comes a counted ClosePage
 * array. Next, a count whose value minus one sizes ShowTemplate. Then a counted ReduceMemory
 * array. Last, a count whose doubled value sizes ExitCommand. SolutionStream compares ClosePage
 * with values for glyphs before the current one, ShowTemplate with those after it, and
 * ReduceMemory with those beyond the run.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
	internal class DialogSerializer : OtfTable
	{
		private int[] windowSet;
		private ushort firstCancel; 
		private int[] childPropStore;
		private int[] wrapperCache;
		private int[] fontEnabled;

		public DialogSerializer()
		{
		}

		internal int[] ClosePage
		{
			get { return windowSet; }

		}

		internal int[] ShowTemplate
		{
			get { return childPropStore; }

		}


		internal int[] ReduceMemory
		{
			get { return wrapperCache; }

		}

		internal int[] ExitCommand
		{
			get { return fontEnabled; }

		}

		internal static DialogSerializer UncheckOutline(Stream source)
		{
			DialogSerializer table = new DialogSerializer();

			ushort glyphCount = OtfTable.BuildTreeNode(source, ref table.isValid);
			table.windowSet = new int[glyphCount];
			OtfTable.EnableMethod(source, table.windowSet, ref table.isValid);
			// All glyphs have 1 input (including first input glyph).
			table.firstCancel = OtfTable.BuildTreeNode(source, ref table.isValid);
			table.childPropStore = new int[table.firstCancel - 1];
			OtfTable.EnableMethod(source, table.childPropStore, ref table.isValid);
			ushort backtrackGlyphCount = OtfTable.BuildTreeNode(source, ref table.isValid);
			table.wrapperCache = new int[backtrackGlyphCount];
			OtfTable.EnableMethod(source, table.wrapperCache, ref table.isValid);
			ushort lookaheadGlyphCount = OtfTable.BuildTreeNode(source, ref table.isValid);
			// Two ints per record, so a count of 3 reads six values, later taken as index and
			// lookup pairs.
			table.fontEnabled = new int[lookaheadGlyphCount * 2];
			OtfTable.EnableMethod(source, table.fontEnabled, ref table.isValid);

			return table;
		}
	}
}
