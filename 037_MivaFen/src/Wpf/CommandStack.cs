/*
 * Builds a preset CommandStack: sets two fixed properties, seeds one DomainLayout entry, turns a
 * table of character codes into PaneOptions entries, then appends a fixed list of codes.
 */
using System.Collections.Generic;


namespace MivaFen.Wpf
{
    internal partial class CommandStack
    {
        private static CommandStack EditCommand()
        {
            CommandStack result = new CommandStack();
            result.SelectActivator = MemoryInfo.BatchBuildMethod(607743);
            result.CloseConnection = true;
            result.SelectAssistant.Add(new DomainLayout(0, 0, 0));

            // Each row holds a character code, a packed value that the loop below splits, and a
            // third number.
            ushort[,] characterInfo = new ushort[,]{
            {0x2014, 0, 598 },
            {0x2026, 0, 599 },
            {0x2225, 0, 7708},
            // CJK characters,also used for Japanese and Korean
            {0x3001, 6, 0},
            {0x3008, 29, 584},
            {0x3010, 5, 594},
            {0x3013, 0, 7706},
            {0x3014, 5, 582},
            {0x3016, 5, 592},
            // Full width ASCII variants
            {0xFF01, 0, 578},
            {0xFF08, 5, 580},
            {0xFF0C, 0, 573},
            {0xFF0E, 0, 7707},
            {0xFF1A, 5, 576},
            {0xFF1D, 0, 7708},
            {0xFF1F, 0, 579},
            {0xFF3B, 0, 7709 },
            {0xFF3D, 0, 7710 },
            {0xFF3F, 0, 600 },
            {0xFF5B, 0, 596 },
            {0xFF5D, 6, 2 },
            {0xFFE3, 0, 7711 }
             };
            int count, i;
            // The packed column is split so that bits above the lowest two become the second
            // argument and the lowest two become the MemoryOptions value; for example, 29 gives 29
            // >> 2 = 7 and 29 & 3 = 1.
            for (i = 0, count = characterInfo.GetLength(0); i < count; i += 1)
                result.ReplaceFile.Add(new PaneOptions(characterInfo[i, 0], (ushort)(characterInfo[i, 1] >> 2), (MemoryOptions)(characterInfo[i, 1] & 0b0011), characterInfo[i, 2]));
            ushort[] codepoints = { 575, 574, 597, 7704 };
            // The codes are added in the order listed.
            result.ShowDockingPane.AddRange(codepoints);
            return result;
        }
    }
}
