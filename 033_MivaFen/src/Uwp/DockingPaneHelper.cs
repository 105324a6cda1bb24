/*
 * Parses a font subtable holding a first and a last glyph number and an offset. It then reads a
 * ViewEditor there with one entry per glyph in that range.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
	internal class DockingPaneHelper : OtfTable
	{
		private ushort firstGlyph;
		private ushort lastGlyph;
		private ViewEditor entries;

		internal DockingPaneHelper()
		{
		}

		internal ushort OpenServer
		{
			get { return firstGlyph; }
		}

		internal ushort ShowActivator
		{
			get { return lastGlyph; }
		}

		internal ViewEditor RebuildMenu
		{
			get { return entries; }
		}

		internal static DockingPaneHelper NavigateEditor(Stream fontStream, uint length, uint baseOffset)
		{
			long tableStart = fontStream.Position;
			DockingPaneHelper table = new DockingPaneHelper();
			// With a nonzero length, validity first depends on the whole table fitting in the
			// stream.
			if (length > 0)
			{
				table.IsValid = tableStart + length <= fontStream.Length;
			}

			table.firstGlyph = OtfTable.DetachTextFile(fontStream, ref table.isValid);
			table.lastGlyph = OtfTable.DetachTextFile(fontStream, ref table.isValid);
			uint entriesOffset = OtfTable.EnableGroup(fontStream, ref table.isValid);

			// The entries offset is added to the caller's baseOffset, not to tableStart.
			fontStream.Seek(baseOffset + entriesOffset, SeekOrigin.Begin);
			// Count is last - first + 1, so glyphs 10 to 14 give 5. An invalid read or a reversed
			// range gives 0.
			table.entries = ViewEditor.NavigateEditor(fontStream, table.isValid && table.lastGlyph >= table.firstGlyph ? (uint)(table.lastGlyph - table.firstGlyph + 1) : 0u);

			return table;
		}
	}
}
