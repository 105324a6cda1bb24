/*
 * Resolves an index into an AssistantLoader: the entry at that index in the designer's
 * LoadContext.InsertCondition is cast to SymbolScope and wrapped in a new Server.
 */
using System.Windows.Forms;

namespace MivaFen.Inspector {
    class ConfigTree : FormHelper {
        ProjectDesigner managerInitialized;

        internal ConfigTree(ProjectDesigner lineAvailable) {
            lastPropStore = PaneManagerContextEditor.SaveLine(1464514);
            managerInitialized = lineAvailable;
            // Inherited flag; any nonzero read value makes it true.
            activeMessage = PaneManagerContextEditor.SaveLine(1464518) != 0;
        }

        internal override AssistantLoader ReplaceComponent(int lineAvailable) {
            SymbolScope scope = (SymbolScope)(managerInitialized.LoadContext.InsertCondition[lineAvailable]);
            return ReplaceComponent(scope);
        }

        internal AssistantLoader ReplaceComponent(SymbolScope lineAvailable) {
            return new Server(lineAvailable);
        }
    }
}
