/*
 * Holds one static short array, sized by the static constructor from SaveLine and then passed to
 * ToggleDatabase.
 */
using DevExpress.Utils;
using DevExpress.Skins;
using DevExpress.Utils.Svg;
using DevExpress.XtraEditors;

namespace MivaFen.Inspector
{
    internal class QueueList
    {
        internal static short[] lineAvailable;

        static QueueList()
        {
            short[] values = new short[PaneManagerContextEditor.SaveLine(1408822)];
            PaneManagerContextEditor.ToggleDatabase(values, 1408826);
            // The field is assigned only after ToggleDatabase returns.
            lineAvailable = values;
        }
    }
}
