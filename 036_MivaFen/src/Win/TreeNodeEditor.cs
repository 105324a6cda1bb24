/*
 * Shapes an array of input values with a font and returns the result as a DockingPaneLoader. The
 * glyph for code 32 and its advance serve as a fallback for any entry the shaping service leaves
 * unresolved. Shaping services are cached per TextFileService in a dictionary kept on the font's
 * ViewMemory, so each font builds one service per key and reuses it on later calls.
 */
using System.Collections.Generic;
using MivaFen.Graphics;

namespace MivaFen.Win
{

    internal class TreeNodeEditor
    {
        public TreeNodeEditor()
        {
        }

        internal DockingPaneLoader ReduceConnection(int[] namesList, PdfUnicodeTrueTypeFont nextUri, ClientSettings nameInstance, TextFileService lineHeader)
        {
            // A negative lookup result is clamped to glyph 0, so the fallback always has a
            // non-negative index.
            int glyph = nextUri.ViewMemory.HideDomain(32, nextUri.FontFeatures);
            if (glyph < 0)
            {
                glyph = 0;
            }

            int advance = nextUri.ViewMemory.ShowControl(glyph);
            ViewSettings fallback = new ViewSettings();
            fallback.EnableEmulator = advance;
            fallback.Allocate = advance;
            MethodSerializer shaper = new MethodSerializer(namesList, new AspectSite(nameInstance, lineHeader, null));
            // DeployTextFile must be null or this dictionary type; any other object makes the cast
            // yield null.
            Dictionary<TextFileService, ImageService> cache = nextUri.ViewMemory.DeployTextFile as Dictionary<TextFileService, ImageService>;
            if (nextUri.ViewMemory.DeployTextFile == null)
            {
                cache = new Dictionary<TextFileService, ImageService>();
                nextUri.ViewMemory.DeployTextFile = cache;
            }

            ImageService service = null;
            if (cache.ContainsKey(lineHeader))
            {
                service = cache[lineHeader];
            }
            else
            {
                service = ImageService.SelectConnection(nextUri.ViewMemory, shaper.NavigateBuilder);
                cache[lineHeader] = service;
            }

            service.JoinIcon(nextUri.ViewMemory, shaper);
            // Entries still marked -1 after shaping receive the fallback glyph, and their settings
            // are replaced by the fallback, whose two width fields both hold that glyph's advance.
            for (int index = 0; index < shaper.UncheckResource; index++)
            {
                if (shaper.JoinForm[index].ViewSelection == -1)
                {
                    shaper.JoinForm[index].ViewSelection = glyph;
                    shaper.ViewMemory[index] = fallback;
                }
            }

            // The returned flag is set for TextFileService values whose integer form is greater
            // than 2.
            return new DockingPaneLoader(shaper.JoinForm, shaper.ViewMemory, shaper.UncheckResource)
            {
                SearchContext = nameInstance,
                EnableWindow = (int)lineHeader > 2
            };
        }
    }
}
