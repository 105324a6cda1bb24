/*
 * Builds the charWidths4 table from char-and-width pairs read through
 * PaneManagerContextEditor.SaveLine.
 */
namespace MivaFen.Inspector
{
    internal partial class StandardFontMetrics
    {
        private static void FillCharWidths4()
        {
            charWidths4 = new System.Collections.Generic.Dictionary<char, int>();
            // Each 8-step reads a key at the offset and its value 4 later, giving 315 reads; a
            // repeated key keeps the last value.
            for (int entryOffset = 1360410; entryOffset <= 1362922; entryOffset += 8)
            {
                char entryKey = (char)PaneManagerContextEditor.SaveLine(entryOffset);
                charWidths4[entryKey] = PaneManagerContextEditor.SaveLine(entryOffset + 4);
            }
        }
    }
}
