/*
 * Base type with overridable hooks: AttachNetwork leaves both ref arguments unchanged and returns
 * a SaveLine value, and EditSymbol does nothing.
 */
using System;
namespace MivaFen.Inspector {
    internal class ViewInfo {
        public ViewInfo() {
        }
        internal virtual Int32 AttachNetwork(ref Double lineAvailable, ref Double managerInitialized) {
            return PaneManagerContextEditor.SaveLine(53877);
        }
        internal virtual void EditSymbol(Int32 lineAvailable) {
        }
    }
}
