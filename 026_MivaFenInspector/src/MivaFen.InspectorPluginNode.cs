/*
 * Walks the nodes of a PackageSettings range by range in PaneType.NavigateXmlFile and hands each
 * range to DisposeMethod.
 */
using DevExpress.XtraBars;
using DevExpress.XtraTreeList.Nodes;
using MivaFen;
using MivaFen.Inspector;

namespace MivaFen.Inspector {
    internal partial class PaneType : BuilderEventArgs {
        public PaneType () {
        }

        /// <summary>
        /// If ExitToolbar equals a fixed value, the method returns at once. Otherwise
        /// BatchBuildNetwork(current) gives the end of each range, and each [current, next) pair
        /// goes to DisposeMethod. When the count is 0, next takes a fixed value instead.
        /// </summary>
        public bool NavigateXmlFile (MethodHelper lineAvailable, NetworkDictionary managerInitialized, PackageSettings activeMessage) {
            if (activeMessage.ExitToolbar == PaneManagerContextEditor.SaveLine(1478212)) {
                return PaneManagerContextEditor.SaveLine(1478216) != 0;
            } else {
                int count = activeMessage.ExitToolbar;
                int next = (count != 0) ? activeMessage.BatchBuildNetwork (PaneManagerContextEditor.SaveLine(1478228)) : PaneManagerContextEditor.SaveLine(1478224);
                int current = PaneManagerContextEditor.SaveLine(1478220);
                while (current < count) {
                    DisposeMethod (lineAvailable, activeMessage, current, next);
                    current = next;
                    next = activeMessage.BatchBuildNetwork (current);
                }
                return PaneManagerContextEditor.SaveLine(1478232) != 0;
            }
        }
    }
}
