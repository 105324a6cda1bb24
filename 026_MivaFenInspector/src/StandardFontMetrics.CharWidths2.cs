/*
 * Builds the charWidths2 table from character and width pairs read through
 * PaneManagerContextEditor.SaveLine.
 */
using System.Collections.Generic;

namespace MivaFen.Inspector
{
    internal partial class StandardFontMetrics
    {
        private static void FillCharWidths2()
        {
            StandardFontMetrics.charWidths2 = new Dictionary<char, int>();
            // Visits 315 entries, 8 apart, including both bounds.
            for (int entryOffset = 1355370; entryOffset <= 1357882; entryOffset += 8)
            {
                // A repeated character keeps its last width.
                StandardFontMetrics.charWidths2[(char)PaneManagerContextEditor.SaveLine(entryOffset)] = PaneManagerContextEditor.SaveLine(entryOffset + 4);
            }
        }
    }
}
