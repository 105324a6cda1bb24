/*
 * Handles format 1 of the glyph-to-class mapping: a start glyph plus a contiguous array of class
 * values, looked up by the glyph's distance from the start.
 */
using System.IO;

namespace MivaFen.Mono
{
	internal class StubProvider : DockingPaneStack
	{
		private ushort startGlyph;

		private ushort[] classValues;

		internal StubProvider()
		{
			this.urlInstance = 1;
		}

		internal static StubProvider RemoveDialog(Stream stream)
		{
			StubProvider classDefinition = new StubProvider();
			classDefinition.startGlyph = MivaFen.Graphics.Fonts.Otf.OtfTable.JoinImage(stream, ref classDefinition.isValid);
			ushort num = MivaFen.Graphics.Fonts.Otf.OtfTable.JoinImage(stream, ref classDefinition.isValid);
			// If isValid is false after the two header reads, classValues is not allocated.
			if (classDefinition.isValid)
			{
				classDefinition.classValues = new ushort[(int)num];
				MivaFen.Graphics.Fonts.Otf.OtfTable.RegisterBitmap(stream, classDefinition.classValues, ref classDefinition.isValid);
			}
			return classDefinition;
		}

		internal override int ProcessMenu(int glyph)
		{
			// For example, with startGlyph 10 and three values, glyph 12 gives classValues[2],
			// while glyph 9 or glyph 13 gives -1.
			int num = glyph - (int)this.startGlyph;
			if (num >= 0 && num < this.classValues.Length)
			{
				return (int)this.classValues[num];
			}
			return -1;
		}
	}
}
