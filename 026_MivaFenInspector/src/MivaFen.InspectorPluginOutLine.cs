/*
 * Prepares and then processes the nodes of a PackageSettings in DirectoryService.NavigateXmlFile.
 * ExitAssistant first fills DisableAssistant on nodes still holding a marker value.
 * EditorDesigner.OrderPartition may then change the result flag. Last, each range from
 * BatchBuildNetwork is dispatched by kind bits in its first node's ProcessMenu byte, which
 * ActivityCollection.EditConfig writes.
 */
using DevExpress.XtraBars;
using DevExpress.XtraTreeList.Nodes;
using MivaFen;
using MivaFen.Inspector;

namespace MivaFen.Inspector {
    internal partial class DirectoryService : BuilderEventArgs {
        public DirectoryService () {
        }

        /// <summary>
        /// The result keeps its initial value unless OrderPartition returns true; the range loop
        /// never changes it.
        /// </summary>
        public bool NavigateXmlFile (MethodHelper lineAvailable, NetworkDictionary managerInitialized, PackageSettings activeMessage) {
            bool result = PaneManagerContextEditor.SaveLine(1478960) != 0;

            ExitAssistant (lineAvailable, managerInitialized, activeMessage);
            if (EditorDesigner.OrderPartition (managerInitialized, activeMessage, PaneManagerContextEditor.SaveLine(1478964), PaneManagerContextEditor.SaveLine(1478968), PaneManagerContextEditor.SaveLine(1478972), PaneManagerContextEditor.SaveLine(1478976))) {
                result = PaneManagerContextEditor.SaveLine(1478980) != 0;
            }

            int count = activeMessage.ExitToolbar;
            int next = (count != 0x00) ? activeMessage.BatchBuildNetwork (PaneManagerContextEditor.SaveLine(1478992)) : PaneManagerContextEditor.SaveLine(1478988);

            int current = PaneManagerContextEditor.SaveLine(1478984);
            while (current < count) {
                AttachNetwork (lineAvailable, managerInitialized, activeMessage, current, next);
                current = next;
                next = activeMessage.BatchBuildNetwork (current);
            }

            return result;
        }


        /// <summary>
        /// Does nothing unless scope.PublishReference returns more than a threshold. When it does,
        /// only nodes whose DisableAssistant still equals a fixed marker get a value from
        /// EditSymbol, and nodes holding any other value keep it.
        /// </summary>
        private void ExitAssistant (MethodHelper lineAvailable, NetworkDictionary managerInitialized, PackageSettings activeMessage) {
            // The direct cast throws InvalidCastException if EditBuilder is not a StubScope.
            var scope = (StubScope)lineAvailable.EditBuilder;
            int reference = scope.PublishReference (managerInitialized);
            if (reference > PaneManagerContextEditor.SaveLine(1478996)) {
                int count = activeMessage.ExitToolbar;
                VectorTree [] nodes = activeMessage.OrderComponent;
                for (int index = PaneManagerContextEditor.SaveLine(1479000); index < count; index += PaneManagerContextEditor.SaveLine(1479008)) {
                    if (nodes[index].DisableAssistant == PaneManagerContextEditor.SaveLine(1479004)) {
                        int code = nodes[index].JoinEmulator;
                        nodes [index].DisableAssistant = (byte)EditSymbol (scope, code, reference, managerInitialized);
                    }
                }
            }
        }

        /// <summary>
        /// The kind comes from the range's first node, at index lastPropStore. Kinds 0 and 1 go
        /// straight to RebuildAddin, and kinds 2 and 4 go through ReduceDialog's check. Kinds 3 and
        /// 5, and any other value, leave the range untouched.
        /// </summary>
        private void AttachNetwork (MethodHelper lineAvailable, NetworkDictionary managerInitialized, PackageSettings activeMessage, int lastPropStore, int childVariable) {
            int kind = activeMessage.OrderComponent [lastPropStore].ProcessMenu & PaneManagerContextEditor.SaveLine(1479128);
            switch (kind) {
                case 0x00:
                case 0x01:
                    RebuildAddin (lineAvailable, managerInitialized, activeMessage, lastPropStore, childVariable);
                    break;
                case 0x02:
                case 0x04:
                    ReduceDialog (lineAvailable, managerInitialized, activeMessage, lastPropStore, childVariable);
                    break;
                case 0x03:
                    break;
                case 0x05:
                    break;
            }
        }


        /// <summary>
        /// When scope.EditSymbol is set, the range is skipped if the node at childVariable minus a
        /// fixed offset has a matching SelectMenuItem. Otherwise the range is handled like kinds 0
        /// and 1. childVariable must be large enough for that index to stay inside OrderComponent.
        /// </summary>
        private void ReduceDialog (MethodHelper lineAvailable, NetworkDictionary managerInitialized, PackageSettings activeMessage, int lastPropStore, int childVariable) {
            var scope = (StubScope)lineAvailable.EditBuilder;
            if (scope.EditSymbol) {
                if (activeMessage.OrderComponent[childVariable - PaneManagerContextEditor.SaveLine(1479132)].SelectMenuItem == PaneManagerContextEditor.SaveLine(1479136))
                    return;
            }
            RebuildAddin (lineAvailable, managerInitialized, activeMessage, lastPropStore, childVariable);
        }
    }
}
