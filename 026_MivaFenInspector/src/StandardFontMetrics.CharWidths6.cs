/*
 * Fills charWidths6 with character-to-width pairs read through SaveLine.
 */
using System.Collections.Generic;

namespace MivaFen.Inspector
{
    internal partial class StandardFontMetrics
    {

        private static void FillCharWidths6()
        {
            charWidths6 = new Dictionary<char, int>();
            // Steps of 8 give 315 pairs, each width read 4 past its character; a repeated
            // character keeps its later width.
            for (int entryId = 1365450; entryId <= 1367962; entryId += 8)
            {
                charWidths6[(char)PaneManagerContextEditor.SaveLine(entryId)] = PaneManagerContextEditor.SaveLine(entryId + 4);
            }
        }
    }

}
