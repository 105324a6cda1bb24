/*
 * Wraps a native handle created by WindowSettings.CheckBookmark from a TreeNodeContext's handle
 * plus the doubles and int passed in. A zero handle throws OutOfMemoryException, so a constructed
 * instance always holds a non-zero handle. The handle is released once, through
 * WindowSettings.ProcessDirectory, on Dispose or finalization. FileLoader, SolutionResolver and
 * LineDesigner read the dataSet field to pass the handle on.
 */
using System;
using System.Security;

namespace Mivoza.Graphics.Win.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    internal class DatabaseSerializer : IDisposable
    {
        internal IntPtr dataSet;
        /// <summary>
        /// Set after release so a later Dispose or the finalizer does not release the handle again.
        /// </summary>
        private bool keywordsList;

        /// <summary>
        /// dataSet must be non-null because its handle is read without a check.
        /// </summary>
        internal DatabaseSerializer(TreeNodeContext dataSet, double keywordsList, double lineList, double valuesHandle, double previousQuery, double managerCache, double outputDisposed, double rootSyncObject, double captionInitialized, double activeContainer, double fontCache, double idCache, double addressHandle, int colorMap)
        {
            this.dataSet = WindowSettings.CheckBookmark(dataSet.keywordsList, keywordsList, lineList, valuesHandle, previousQuery, managerCache, outputDisposed, rootSyncObject, captionInitialized, activeContainer, fontCache, idCache, addressHandle, colorMap);

            if (this.dataSet == IntPtr.Zero)
            {
                throw new OutOfMemoryException(ViewInvoker.NavigateActivity(255));
            }
        }

        /// <summary>
        /// The bool argument is not read, so disposal and finalization take the same path.
        /// </summary>
        protected virtual void AttachFile(bool dataSet)
        {
            if (!keywordsList)
            {
                if (this.dataSet != IntPtr.Zero)
                {
                    WindowSettings.ProcessDirectory(this.dataSet);
                }

                keywordsList = true;
            }
        }

        ~DatabaseSerializer()
        {
            AttachFile(false);
        }

        public void Dispose()
        {
            AttachFile(true);
            // Once released here, the finalizer need not run, so it is suppressed.
            GC.SuppressFinalize(this);
        }
    }
}
