/*
 * Applies adjustments from a ContextDesigner to an EmulatorEditor. Each mask test on the
 * designer's AddWindow flags enables one update. That update converts a designer value through the
 * line's NetworkDictionary, with TestSelection or QuoteWindow, and adds it to an editor field, or
 * for DisposeMethod subtracts it. The tests are independent, so several updates can apply in one
 * call.
 */
using System.Windows.Forms;

namespace MivaFen.Inspector {
    class DatabaseToken {
        internal static bool OrderPartition(LineService lineAvailable, ContextDesigner managerInitialized, EmulatorEditor activeMessage) {
            // The return value is fixed by this read and does not depend on the inputs.
            bool result = PaneManagerContextEditor.SaveLine(1464474) != 0;
            short flags = managerInitialized.AddWindow;
            NetworkDictionary dictionary = lineAvailable.DisableAssistant;
            bool enabled = PackageTable.ExitAssistant(lineAvailable.SelectMenuItem.DetachVector.managerInitialized);
            if ((flags & PaneManagerContextEditor.SaveLine(1464478)) == PaneManagerContextEditor.SaveLine(1464482)) {
                activeMessage.ExitAssistant += dictionary.TestSelection(managerInitialized.HideView);
            }
            if ((flags & PaneManagerContextEditor.SaveLine(1464486)) == PaneManagerContextEditor.SaveLine(1464490)) {
                activeMessage.EditSymbol += dictionary.QuoteWindow(managerInitialized.SortMethod);
            }
            if ((flags & PaneManagerContextEditor.SaveLine(1464494)) == PaneManagerContextEditor.SaveLine(1464498)) {
                if (enabled) {
                    activeMessage.RemoveProcess += dictionary.TestSelection(managerInitialized.SortView);
                }
            }
            if ((flags & PaneManagerContextEditor.SaveLine(1464502)) == PaneManagerContextEditor.SaveLine(1464506)) {
                if ((enabled ? 1 : 0) == PaneManagerContextEditor.SaveLine(1464510)) {
                    activeMessage.DisposeMethod -= dictionary.QuoteWindow(managerInitialized.BatchBuildBookmark);
                }
            }
            return result;
        }
    }
}
