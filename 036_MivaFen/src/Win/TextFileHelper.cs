/*
 * Shapes one run of code points with a Unicode TrueType font. It reuses or builds a layout context
 * for the run's script, cached on the font, and applies it to a PathContext. It then fills every
 * glyph still marked -1 with the font's value for code point 32 and that value's width. The result
 * carries the run direction and flags scripts whose enum value exceeds 2.
 */
namespace MivaFen.Win
{
	using System.Collections.Generic;
	using MivaFen.Graphics;
	using MivaFen.Graphics.Text;

	internal class TextFileHelper
	{
		internal ConfigResolver DetachFunction(int[] codePoints, PdfUnicodeTrueTypeFont font, WindowOptions runDirection, QueueType runScript)
		{
			int fontFlags = font.TogglePath.ShowActivator(32, font.FontFeatures);
			// A negative lookup result falls back to 0.
			if (fontFlags < 0)
			{
				fontFlags = 0;
			}
			int fontWidth = font.TogglePath.ShowToolbox(fontFlags);

			OptionsService kernedGlyphWidth = new OptionsService();
			kernedGlyphWidth.JoinPage = fontWidth;
			kernedGlyphWidth.EditOptions = fontWidth;
			PathContext noteContext = new PathContext(codePoints, new VectorSite(runDirection, runScript, null));

			Dictionary<QueueType, ComponentSettings> layoutContexts = font.TogglePath.RemoveXmlFile as Dictionary<QueueType, ComponentSettings>;
			// The cache is created once and stored on the font, so later runs share it.
			if (font.TogglePath.RemoveXmlFile == null)
			{
				layoutContexts = new Dictionary<QueueType, ComponentSettings>();
				font.TogglePath.RemoveXmlFile = layoutContexts;
			}
			ComponentSettings layoutContext = null;
			if (layoutContexts.ContainsKey(runScript))
			{
				layoutContext = layoutContexts[runScript];
			}
			else
			{
				layoutContext = ComponentSettings.DisposePackage(font.TogglePath, noteContext.SearchConfig);
				layoutContexts[runScript] = layoutContext;
			}
			layoutContext.ClearPath(font.TogglePath, noteContext);

			for (int glyphIndex = 0; glyphIndex < noteContext.ToggleReference; glyphIndex++)
			{
				// -1 marks glyphs that the layout context left unresolved.
				if (noteContext.FreeView[glyphIndex].DisconnectImage == -1)
				{
					noteContext.FreeView[glyphIndex].DisconnectImage = fontFlags;
					noteContext.TogglePath[glyphIndex] = kernedGlyphWidth;
				}
			}
			return new ConfigResolver(noteContext.FreeView, noteContext.TogglePath, noteContext.ToggleReference){AttachStream=runDirection, ClearDirectory = (int) runScript > 2};
		}
	}
}
