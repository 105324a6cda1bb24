/*
 * The static constructor sizes the short array lineAvailable from a read count and fills it once,
 * before the class is first used.
 */
using System.Windows.Forms;

namespace MivaFen.Inspector {
    class ContextFactory {
        static ContextFactory() {
            short[] values = new short[PaneManagerContextEditor.SaveLine(1427128)];
            PaneManagerContextEditor.ToggleDatabase(values, 1427132);
            lineAvailable = values;
        }

        internal static short[] lineAvailable;
    }
}
