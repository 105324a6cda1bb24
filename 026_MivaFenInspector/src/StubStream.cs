/*
 * Fills the static lineAvailable table once, on first use of StubStream, from values SaveLine
 * returns for a run of keys.
 */
namespace MivaFen.Inspector
{
    internal class StubStream
    {
        internal static long[] lineAvailable;

        public StubStream()
        {
        }

        static StubStream()
        {
            long[] table = new long[PaneManagerContextEditor.SaveLine(1420916)];
            for (int entry = 0; entry < 388; entry++)
            {
                // Each entry uses four keys 4 apart: its slot index, then three ProcessMenu
                // arguments.
                int key = 1420920 + entry * 16;
                table[PaneManagerContextEditor.SaveLine(key)] = ServerConverter.ProcessMenu(
                    PaneManagerContextEditor.SaveLine(key + 4),
                    PaneManagerContextEditor.SaveLine(key + 8),
                    PaneManagerContextEditor.SaveLine(key + 12));
            }
            lineAvailable = table;
        }
    }
}
