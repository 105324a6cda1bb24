/*
 * Owns a native handle that WindowSettings.PublishView creates from a DirectoryQueue's four-double
 * struct and a double. A zero result throws OutOfMemoryException. The handle is freed once,
 * through WindowSettings.LoadOutline, on Dispose or finalization. The other methods pass the
 * handle first to one WindowSettings call each. AllocateRegistry pairs it with a
 * DatabaseSerializer handle, and LineDesigner reads dataSet in Build and BuildTreeNode.
 */
using System;
using System.Security;

namespace Mivoza.Graphics.Win.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    internal class FileLoader : IDisposable
    {
        internal IntPtr dataSet;
        /// <summary>
        /// Release flag; once true, later Dispose or finalizer calls do nothing.
        /// </summary>
        private bool keywordsList;

        internal FileLoader(DirectoryQueue dataSet, double keywordsList)
        {
            this.dataSet = WindowSettings.PublishView(dataSet.dataSet, keywordsList);

            if (this.dataSet == IntPtr.Zero)
            {
                throw new OutOfMemoryException(ViewInvoker.NavigateActivity(322));
            }
        }

        /// <summary>
        /// The bool is not read; the flag is set even when the handle was zero.
        /// </summary>
        protected virtual void AttachFile(bool dataSet)
        {
            if (!keywordsList)
            {
                if (this.dataSet != IntPtr.Zero)
                {
                    WindowSettings.LoadOutline(this.dataSet);
                }

                keywordsList = true;
            }
        }

        ~FileLoader()
        {
            AttachFile(false);
        }

        public void Dispose()
        {
            AttachFile(true);
            GC.SuppressFinalize(this);
        }

        internal void ReduceNetwork(double dataSet, double keywordsList, double lineList, double valuesHandle)
        {
            WindowSettings.SavePlugin(this.dataSet, dataSet, keywordsList, lineList, valuesHandle);
        }

        internal void DisconnectComponent(double dataSet, double keywordsList, double lineList, double valuesHandle, double previousQuery, double managerCache, double[] outputDisposed, int rootSyncObject, int captionInitialized, double activeContainer)
        {
            // The array length travels as a separate count; a null array is passed with a count of
            // zero instead of throwing.
            int activeComponent = outputDisposed != null ? outputDisposed.Length : 0;

            WindowSettings.ListFile(this.dataSet, dataSet, keywordsList, lineList, valuesHandle, previousQuery, managerCache, outputDisposed, activeComponent, rootSyncObject, captionInitialized, activeContainer);
        }

        /// <summary>
        /// dataSet must be non-null because its handle is read without a check.
        /// </summary>
        internal void AllocateRegistry(DatabaseSerializer dataSet)
        {
            WindowSettings.UnregisterLine(this.dataSet, dataSet.dataSet);
        }
    }
}
