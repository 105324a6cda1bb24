/*
 * Rebuilds the shared char-to-int table from value pairs computed from a run of numbers.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace MivaFen.Inspector
{
    internal partial class DriveContext
    {
        private static void DisconnectXmlFile() {
            managerInstance = new Dictionary<char, int>();
            // 315 keys, eight apart, each reading two values.
            for (int key = 1368021; key <= 1370533; key += 8)
            {
                // A repeated char overwrites its earlier entry.
                managerInstance[(char)PaneScopeAspectDesigner.HideSolution(key)] = PaneScopeAspectDesigner.HideSolution(key + 4);
            }
        }
    }
}
