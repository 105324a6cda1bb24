/*
 * Wraps a native handle that PageQueue.SortPane builds from a BitmapTable's four channel values
 * and an alpha, and forwards calls with that handle to PageQueue. A zero handle makes the
 * constructor throw OutOfMemoryException. Dispose or the finalizer frees the handle once through
 * PageQueue.ChangeConfig.
 */
using System;
using System.Security;

namespace Mivoza.Graphics.Wpf.Aurora {
    [SuppressUnmanagedCodeSecurity]
    internal class TeltanexTable : IDisposable {
        internal IntPtr valuesEnabled;
        private bool disposed;

        /// <summary>
        /// color must be non-null; its struct is copied into the call by value.
        /// </summary>
        internal TeltanexTable(BitmapTable color, double alpha) {
            this.valuesEnabled = PageQueue.SortPane(color.valuesEnabled, alpha);
            if (this.valuesEnabled == IntPtr.Zero) {
                throw new OutOfMemoryException(XmlFileList.ViewDomain(322));
            }
        }

        protected virtual void SearchTextFile(bool disposing) {
            if (!disposed) {
                if (this.valuesEnabled != IntPtr.Zero) {
                    PageQueue.ChangeConfig(this.valuesEnabled);
                }
                disposed = true;
            }
        }

        ~TeltanexTable() {
            SearchTextFile(false);
        }

        public void Dispose() {
            SearchTextFile(true);
            GC.SuppressFinalize(this);
        }

        internal void ExtractIcon(double value1, double value2, double value3, double value4) {
            PageQueue.IncreaseEmulator(this.valuesEnabled, value1, value2, value3, value4);
        }

        internal void AddDatabase(double value1, double value2, double value3, double value4, double value5, double value6, double[] pattern, int mode1, int mode2, double value7) {
            // A null pattern is allowed and is sent with length 0, so the count passed along
            // always matches the array.
            int patternLength = (pattern != null ? pattern.Length : 0);
            PageQueue.ReduceSymbol(this.valuesEnabled, value1, value2, value3, value4, value5, value6, pattern, patternLength, mode1, mode2, value7);
        }

        /// <summary>
        /// layout must be non-null and not yet disposed, because disposal frees its handle without
        /// clearing the field.
        /// </summary>
        internal void ChangeGroup(DockingPaneLayout layout) {
            PageQueue.FindDomain(this.valuesEnabled, layout.valuesEnabled);
        }
    }
}
