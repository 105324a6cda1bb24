using System.Collections.Generic;

namespace MivaFen.Inspector
{
    internal partial class StreamFactory
    {
        private static void DisposeGroup()
        {
            // Replaces any earlier table rather than adding to it.
            StreamFactory.lastPropStore = new Dictionary<char, int>();
            // Reads 315 eight-byte entries, key at the offset and value four later; a repeated key
            // keeps the last value.
            for (int entryOffset = 1355370; entryOffset <= 1357882; entryOffset += 8)
            {
                StreamFactory.lastPropStore[(char)PaneManagerContextEditor.SaveLine(entryOffset)] = PaneManagerContextEditor.SaveLine(entryOffset + 4);
            }
        }
    }
}
