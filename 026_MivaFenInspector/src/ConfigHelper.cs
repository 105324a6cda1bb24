/*
 * Holds one static short array, lineAvailable, which the static constructor sizes from SaveLine
 * and then hands to ToggleDatabase.
 */
using DevExpress.Utils;
using DevExpress.Skins;
using DevExpress.Utils.Svg;
using DevExpress.XtraEditors;

namespace MivaFen.Inspector
{
    internal class ConfigHelper
    {
        internal static short[] lineAvailable;

        static ConfigHelper()
        {
            short[] values = new short[PaneManagerContextEditor.SaveLine(1410478)];
            PaneManagerContextEditor.ToggleDatabase(values, 1410482);
            // The field is set only after ToggleDatabase returns.
            lineAvailable = values;
        }
    }
}
