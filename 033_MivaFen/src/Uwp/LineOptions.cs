using System.Collections.Generic;
using MivaFen;

namespace MivaFen.Uwp
{
    partial class LineOptions
    {
        static LineOptions QuotePlugin()
        {
            var strip = new LineOptions();
            strip.PublishFile = "UniGB-UCS2-V";
            strip.PrintActivity = true;
            // Added before the punctuation rows, so ViewSelection always starts with this zero
            // entry.
            strip.ViewSelection.Add(new BookmarkType(0x0000, 0, 0));

            // Each row holds a code point, a packed field that the loop splits, and the third
            // value passed to AssemblyService. Two rows share 7708.
            ushort[,] values = {
                { 0x2014, 0, 598 },   // Em dash
                { 0x2026, 0, 599 },   // Horizontal ellipsis
                { 0x2225, 0, 7708 },  // Parallel to
                { 0x3001, 6, 0 },     // Ideographic comma
                { 0x3008, 29, 584 },  // Left angle bracket
                { 0x3010, 5, 594 },   // Left black lenticular bracket
                { 0x3013, 0, 7706 },  // Geta mark
                { 0x3014, 5, 582 },   // Left tortoise shell bracket
                { 0x3016, 5, 592 },   // Left white lenticular bracket
                { 0xFF01, 0, 578 },   // Fullwidth exclamation mark
                { 0xFF08, 5, 580 },   // Fullwidth left parenthesis
                { 0xFF0C, 0, 573 },   // Fullwidth comma
                { 0xFF0E, 0, 7707 },  // Fullwidth full stop
                { 0xFF1A, 5, 576 },   // Fullwidth colon
                { 0xFF1D, 0, 7708 },  // Fullwidth equals sign
                { 0xFF1F, 0, 579 },   // Fullwidth question mark
                { 0xFF3B, 0, 7709 },  // Fullwidth left square bracket
                { 0xFF3D, 0, 7710 },  // Fullwidth right square bracket
                { 0xFF3F, 0, 600 },   // Fullwidth low line
                { 0xFF5B, 0, 596 },   // Fullwidth left curly bracket
                { 0xFF5D, 6, 2 },     // Fullwidth right curly bracket
                { 0xFFE3, 0, 7711 }   // Fullwidth macron
                };

            int numOfValues = values.GetLength(0);
            for (int i = 0; i < numOfValues; i++)
            {
                // Column 1 packs two fields: its low 2 bits become the OutlineInvoker value and
                // the remaining bits, shifted right by 2, the ushort argument. For example, 29
                // gives 7 and 1, 6 gives 1 and 2, and 5 gives 1 and 1. The mask with 0xFFFF cannot
                // change the result for a ushort source.
                strip.CopyAction.Add(new AssemblyService(values[i, 0], (ushort)((values[i, 1] >> 2) & 0xFFFF), (OutlineInvoker)(values[i, 1] & 3), values[i, 2]));
            }

            ushort[] copyableCharacters = {
                575,
                574,
                597,
                7704
                };

            // These codes go into ProcessCondition as a group, separate from the CopyAction
            // substitutions.
            strip.ProcessCondition.AddRange(copyableCharacters);

            return strip;
        }
    }
}
