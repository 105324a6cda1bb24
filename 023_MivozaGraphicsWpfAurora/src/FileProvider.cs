/*
 * Owns a native object built from a ProcessInvoker's handle plus thirteen numbers and one integer,
 * all passed through in order. A zero handle raises OutOfMemoryException, so every constructed
 * instance holds a live handle. EnableControl frees it once, from Dispose or, failing that, from
 * the finalizer. PackageLayout and BitmapSet read previousName to pass this object to their native
 * calls.
 */
using System;
using System.Security;

namespace Mivoza.Graphics.Wpf.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    internal class FileProvider : IDisposable
    {
        internal IntPtr previousName;
        /// <summary>
        /// Release flag that keeps the handle from being freed twice.
        /// </summary>
        private bool nextLog = false;
        internal FileProvider(ProcessInvoker previousName, double nextLog, double versionList, double lockAvailable, double lockInstance, double rootValues, double outputLength, double wrapperMap, double outputDisposed, double fontCollection, double queryInitialized, double keywordsSet, double colorEnabled, int currentNode)
        {
            this.previousName = AddinSerializer.SearchNetwork(previousName.nextLog, nextLog, versionList, lockAvailable, lockInstance, rootValues, outputLength, wrapperMap, outputDisposed, fontCollection, queryInitialized, keywordsSet, colorEnabled, currentNode);
            if (this.previousName == IntPtr.Zero)
            {
                throw new OutOfMemoryException(TemplateScope.CopyFunction(255));
            }
        }

        protected virtual void EnableControl(bool previousName)
        {
            if (!this.nextLog)
            {
                if (this.previousName != IntPtr.Zero)
                {
                    AddinSerializer.RebuildDevice(this.previousName);
                }

                this.nextLog = true;
            }
        }

        ~FileProvider()
        {
            this.EnableControl(false);
        }

        public void Dispose()
        {
            this.EnableControl(true);
            GC.SuppressFinalize(this);
        }
    }
}
