/*
 * Wraps a native handle that PageQueue.HideNetwork builds from a GroupDesigner's native pointer,
 * twelve doubles and a mode. A zero handle makes the constructor throw OutOfMemoryException.
 * Dispose or the finalizer frees the handle once through PageQueue.JoinNode.
 * TeltanexTable.ChangeGroup passes this handle on to PageQueue.FindDomain.
 */
using System;
using System.Security;

namespace Mivoza.Graphics.Wpf.Aurora {
    [SuppressUnmanagedCodeSecurity]
    internal class DockingPaneLayout : IDisposable {
        internal IntPtr valuesEnabled;
        private bool disposed;

        /// <summary>
        /// surface must be non-null, since its optionsCollection pointer is read and passed to the
        /// native call.
        /// </summary>
        internal DockingPaneLayout(GroupDesigner surface, double value1, double value2, double value3, double value4, double value5, double value6, double value7, double value8, double value9, double value10, double value11, double value12, int mode) {
            this.valuesEnabled = PageQueue.HideNetwork(surface.optionsCollection, value1, value2, value3, value4, value5, value6, value7, value8, value9, value10, value11, value12, mode);
            if (this.valuesEnabled == IntPtr.Zero) {
                throw new OutOfMemoryException(XmlFileList.ViewDomain(255));
            }
        }

        /// <summary>
        /// The flag makes repeated calls from Dispose and the finalizer harmless.
        /// </summary>
        protected virtual void SearchTextFile(bool disposing) {
            if (!disposed) {
                if (this.valuesEnabled != IntPtr.Zero) {
                    PageQueue.JoinNode(this.valuesEnabled);
                }
                disposed = true;
            }
        }

        ~DockingPaneLayout() {
            SearchTextFile(false);
        }

        public void Dispose() {
            SearchTextFile(true);
            GC.SuppressFinalize(this);
        }
    }
}
