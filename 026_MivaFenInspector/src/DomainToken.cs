/*
 * Allocates the static byte array lineAvailable at a read length and fills it once, before the
 * class is first used.
 */
using System.Windows.Forms;

namespace MivaFen.Inspector {
    class DomainToken {
        static DomainToken() {
            byte[] values = new byte[PaneManagerContextEditor.SaveLine(1446222)];
            PaneManagerContextEditor.ToggleDatabase(values, 1446226);
            lineAvailable = values;
        }

        internal static byte[] lineAvailable;
    }
}
