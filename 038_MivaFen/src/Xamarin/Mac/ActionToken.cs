/*
 * Holds one width per glyph for a consecutive run of glyphs and answers width lookups by offset
 * from the run's first glyph. NodeEventArgs.CloseDockingPane dispatches here for format 3.
 */
using System;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
	internal class ActionToken : NodeEventArgs
	{
		ushort[] widths;
		
		internal ActionToken()
		{
		}

		internal static ActionToken CloseDockingPane(Stream fontStream, uint expectedTableLength)
		{
			ActionToken neu = new ActionToken();
			// The remaining bytes are halved because each entry is a ushort. For example, 10 bytes
			// left gives room for 5 widths.
			long available = (fontStream.Length - fontStream.Position) / 2;
			// Here expectedTableLength is used as a count of widths, not a byte length.
			uint widthCount = expectedTableLength;
			if (widthCount > available)
			{
				neu.isValid = false;
				// The count is clamped to what the stream can hold. For example, asking for 8
				// widths with 5 available reads 5 and marks the table invalid. Math.Max keeps the
				// count from going negative if the position is past the end.
				widthCount = (uint)Math.Max(0L, available);
			}
			neu.widths = new ushort[widthCount];
			ReduceConnection(fontStream, neu.widths, ref neu.isValid);
			return neu;
		}

		internal override uint TestComponent(ushort glyphIndex, ushort firstGlyphIndex)
		{
			// The index is relative to the run's first glyph. With firstGlyphIndex 100, glyph 103
			// reads widths[3], and glyph 99 gives -1 and returns 0.
			int index = glyphIndex - firstGlyphIndex;
			if (index < 0 || index >= widths.Length)
			{
				return 0;

			}
			return widths[index];
		}
	}
}
