/*
 * Holds a run of unsigned values read from a stream, one per glyph, starting at a given first
 * glyph.
 */
using System;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
	internal class OutlineInvoker : FormTree
	{
		private UInt32[] childData;

		internal OutlineInvoker()
			: base()
		{

		}

		internal static new OutlineInvoker EditVector(Stream stream, uint count)
		{
			OutlineInvoker table = new OutlineInvoker();

			table.childData = new uint[(int)count];
			OtfTable.CloneProject(stream, table.childData, ref table.isValid);

			return table;
		}

		internal override uint ChangeBitmap(UInt16 glyph, UInt16 firstGlyph)
		{
			// Out-of-range glyphs give 0: with first glyph 10 and five entries, glyph 12 reads
			// entry 2 and glyph 15 gives 0.
			if (glyph < firstGlyph || glyph - firstGlyph >= childData.Length)
			{
				return 0;
			}
			return childData[glyph - firstGlyph];
		}
	}
}
