/*
 * Owns a native handle that WindowSettings.CheckClient creates from a DirectoryQueue's four-double
 * struct. A zero result throws OutOfMemoryException. The handle is freed once, through
 * WindowSettings.UnregisterNetwork, on Dispose or finalization. LineDesigner.TestBitmap reads the
 * handle, and DisconnectComponent pairs it with a DatabaseSerializer handle.
 */
using System;
using System.Security;

namespace Mivoza.Graphics.Win.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    internal class SolutionResolver : IDisposable
    {
        internal IntPtr dataSet;
        /// <summary>
        /// Release flag that stops UnregisterNetwork from running twice.
        /// </summary>
        private bool keywordsList;

        internal SolutionResolver(DirectoryQueue dataSet)
        {
            this.dataSet = WindowSettings.CheckClient(dataSet.dataSet);

            if (this.dataSet == IntPtr.Zero)
            {
                throw new OutOfMemoryException(ViewInvoker.NavigateActivity(1));
            }
        }

        /// <summary>
        /// The bool is not read, so disposal and finalization share one path.
        /// </summary>
        protected virtual void AttachFile(bool dataSet)
        {
            if (!keywordsList)
            {
                if (this.dataSet != IntPtr.Zero)
                {
                    WindowSettings.UnregisterNetwork(this.dataSet);
                }

                keywordsList = true;
            }
        }

        ~SolutionResolver()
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
            WindowSettings.NavigateSelection(this.dataSet, dataSet, keywordsList, lineList, valuesHandle);
        }

        /// <summary>
        /// dataSet must be non-null because its handle is read without a check.
        /// </summary>
        internal void DisconnectComponent(DatabaseSerializer dataSet)
        {
            WindowSettings.TestPage(this.dataSet, dataSet.dataSet);
        }
    }
}
