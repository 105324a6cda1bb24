/*
 * Resolves an index into an AssistantLoader by casting the pane's LoadContext.InsertCondition
 * entry to DiskLayout and wrapping it in a new ServerSet; the constructor sets inherited fields
 * from read values.
 */
using System.Windows.Forms;

namespace MivaFen.Inspector {
    class PathEventArgs : FormHelper {
        internal PathEventArgs(DockingPaneInfo lineAvailable) {
            lastPropStore = PaneManagerContextEditor.SaveLine(1464466);
            this.lineAvailable = lineAvailable;
            activeMessage = PaneManagerContextEditor.SaveLine(1464470) != 0;
        }
        internal override AssistantLoader ReplaceComponent(int lineAvailable) {
            DiskLayout layout = (DiskLayout)(this.lineAvailable.LoadContext.InsertCondition[lineAvailable]);
            return new ServerSet(layout);
        }

        private DockingPaneInfo lineAvailable;

    }
}
