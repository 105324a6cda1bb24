/*
 * Builds the static char-to-int table charWidths7 from values PaneManagerContextEditor.SaveLine
 * returns, one entry per eight-step offset.
 */
namespace MivaFen.Inspector
{
    using System.Collections.Generic;

    internal partial class StandardFontMetrics
    {
        private static void FillCharWidths7()
        {
            StandardFontMetrics.charWidths7 = new Dictionary<char, int>();
            // The inclusive bounds give 315 passes.
            for (int offset = 1367970; offset <= 1370482; offset += 8)
            {
                // The key is read at offset and the value at offset + 4; a repeated key overwrites
                // the earlier entry.
                StandardFontMetrics.charWidths7[(char)PaneManagerContextEditor.SaveLine(offset)] = PaneManagerContextEditor.SaveLine(offset + 4);
            }
        }
    }
}
