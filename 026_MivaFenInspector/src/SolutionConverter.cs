/*
 * Allocates the static short array lineAvailable at a read length and fills it once in the static
 * constructor, before first use.
 */
using System.Windows.Forms;

namespace MivaFen.Inspector
{
    class SolutionConverter
    {
        static SolutionConverter()
        {
            short[] values = new short[PaneManagerContextEditor.SaveLine(1427526)];
            PaneManagerContextEditor.ToggleDatabase(values, 1427530);
            lineAvailable = values;
        }
        internal static short[] lineAvailable;
    }
}
