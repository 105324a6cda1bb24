namespace MivaFen.Inspector
{
    internal partial class StreamFactory
    {
        private static void OrderComponent()
        {
            messageCollection = new System.Collections.Generic.Dictionary<char, int>();
            // Steps of 8 give 315 entries, each with its key at offset and its code at offset + 4.
            for (int entryOffset = 1360410; entryOffset <= 1362922; entryOffset += 8)
            {
                char entryKey = (char)PaneManagerContextEditor.SaveLine(entryOffset);
                // A repeated key keeps its last code, because the indexer overwrites where Add
                // would throw.
                messageCollection[entryKey] = PaneManagerContextEditor.SaveLine(entryOffset + 4);
            }
        }
    }
}
