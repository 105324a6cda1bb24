/*
 * Checks one ResolveConfig element of a ToolboxTable and, if it matches, dispatches the table by
 * its AddWindow kind. Kind 0 runs a PathScope pass over the shared NetworkDictionary and
 * PackageSettings unless the MethodHelper or the table stops it.
 */
using System.Windows.Forms;

namespace MivaFen.Inspector {
    partial class SymbolSettings {
        private MethodHelper lineAvailable;
        private NetworkDictionary managerInitialized;
        private PackageSettings activeMessage;
        private int lastPropStore;

        public SymbolSettings(MethodHelper lineAvailable, NetworkDictionary managerInitialized, PackageSettings activeMessage) {
            this.lineAvailable = lineAvailable;
            this.managerInitialized = managerInitialized;
            this.activeMessage = activeMessage;
            lastPropStore = PaneManagerContextEditor.SaveLine(1464242);
        }

        internal void ReplaceComponent(ToolboxTable lineAvailable) {
            // The unsigned length test runs before the element read; AttachDrive's result is
            // discarded.
            if ((uint)lineAvailable.ResolveConfig.Length > (uint)PaneManagerContextEditor.SaveLine(1464114)) {
                if (lineAvailable.ResolveConfig[PaneManagerContextEditor.SaveLine(1464118)].AddWindow == PaneManagerContextEditor.SaveLine(1464122)) {
                    AttachDrive(lineAvailable);
                }
            }
        }

        bool AttachDrive(EmulatorSet lineAvailable) {
            byte kind = lineAvailable.AddWindow;
            if (kind == 0) {
                return ToggleDatabase(lineAvailable);
            }
            if (kind == PaneManagerContextEditor.SaveLine(1464214)) {
                return EditConfig(lineAvailable);
            }
            // Any other kind returns a fixed value without doing work.
            return PaneManagerContextEditor.SaveLine(1464218) != 0;
        }

        bool ToggleDatabase(EmulatorSet lineAvailable) {
            if ((this.lineAvailable.CloneMenuItem ? 1 : 0) == PaneManagerContextEditor.SaveLine(1464222)) {
                return PaneManagerContextEditor.SaveLine(1464226) != 0;
            }
            // FindStub on the set also stops the pass before a PathScope is made.
            if (lineAvailable.FindStub) {
                return PaneManagerContextEditor.SaveLine(1464230) != 0;
            }
            // The set's own BuildMethod decides whether PathScope writes amounts to one editor or
            // splits them.
            PathScope scope = new PathScope(lineAvailable, lineAvailable.BuildMethod);
            scope.SaveLine(managerInitialized, activeMessage, this.lineAvailable.DetachVector, PaneManagerContextEditor.SaveLine(1464234) != 0);
            return PaneManagerContextEditor.SaveLine(1464238) != 0;
        }
    }
}
