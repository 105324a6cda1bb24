/*
 * Owns a native handle that PageQueue.UncheckDomain creates from two integers, and forwards each
 * drawing call to PageQueue together with that handle. The constructor throws OutOfMemoryException
 * when the handle comes back zero. Dispose or the finalizer releases the handle exactly once
 * through PageQueue.ShowMemory, guarded by the disposed flag.
 */
using System;
using System.Security;

namespace Mivoza.Graphics.Wpf.Aurora {
    [SuppressUnmanagedCodeSecurity]
    internal class BuilderQueue : IDisposable {
        internal IntPtr valuesEnabled;
        private bool disposed;

        internal BuilderQueue(int value1, int value2) {
            this.valuesEnabled = PageQueue.UncheckDomain(value1, value2);
            if (this.valuesEnabled == IntPtr.Zero) {
                throw new OutOfMemoryException(XmlFileList.ViewDomain(194));
            }
        }

        /// <summary>
        /// Reached from both Dispose and the finalizer. Once the flag is set, any later call does
        /// nothing, so the handle is never freed twice.
        /// </summary>
        protected virtual void SearchTextFile(bool disposing) {
            if (!disposed) {
                if (this.valuesEnabled != IntPtr.Zero) {
                    PageQueue.ShowMemory(this.valuesEnabled);
                }
                disposed = true;
            }
        }

        ~BuilderQueue() {
            SearchTextFile(false);
        }

        public void Dispose() {
            SearchTextFile(true);
            // The handle is already released, so the finalizer has nothing left to do.
            GC.SuppressFinalize(this);
        }

        internal void ExtractIcon(double x, double y) {
            PageQueue.DisconnectServer(this.valuesEnabled, x, y);
        }

        internal void AddDatabase(double x, double y) {
            PageQueue.BuildToolbar(this.valuesEnabled, x, y);
        }

        internal void ChangeGroup(double x1, double y1, double x2, double y2, double x3, double y3) {
            PageQueue.DisablePlugin(this.valuesEnabled, x1, y1, x2, y2, x3, y3);
        }

        internal void CloneXmlFile() {
            PageQueue.JoinCondition(valuesEnabled);
        }

        /// <summary>
        /// Both arrays must be non-null, because their Length is read before the native call. Each
        /// array is passed together with its own length.
        /// </summary>
        internal void HideActivity(byte[] commands, double[] points) {
            PageQueue.ReduceWindow(this.valuesEnabled, commands, commands.Length, points, points.Length);
        }
    }
}
