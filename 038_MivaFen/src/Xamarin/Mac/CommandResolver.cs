/*
 * Parses a format-2 entry, which holds a single uint step and a trailing ConfigToken. It computes
 * a glyph's value as a linear multiple of that step, counted from the run's first glyph.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
	internal class CommandResolver : NodeEventArgs
	{
		private uint delta;
		private ConfigToken metrics;

		internal CommandResolver()
		{
		}

		internal static CommandResolver CloseDockingPane(Stream fontStream)
		{
			CommandResolver neu = new CommandResolver();
			neu.delta = LoadDeployment(fontStream, ref neu.isValid);
			// Reads the ConfigToken directly after the four-byte step, without a length bound.
			neu.metrics = ConfigToken.CloseDockingPane(fontStream, 0);
			return neu;
		}

		internal override uint TestComponent(ushort glyphIndex, ushort firstGlyphIndex)
		{
			// For example, glyph 10 with first glyph 4 and delta 500 gives 6 × 500 = 3000.
			return (uint)((glyphIndex - firstGlyphIndex) * delta);
		}
	}
}
