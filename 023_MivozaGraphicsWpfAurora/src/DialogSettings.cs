/*
 * Owns a native object created from the four values held in a MenuStream; a zero handle from
 * creation raises OutOfMemoryException. EnableControl frees the handle once, from Dispose or from
 * the finalizer. The other methods forward numbers, or a FileProvider's raw handle, to
 * AddinSerializer with this handle first.
 */
using System;
using System.Security;

namespace Mivoza.Graphics.Wpf.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    internal class DialogSettings : IDisposable
    {
        internal IntPtr previousName;
        /// <summary>
        /// True after release, so the handle is never freed twice.
        /// </summary>
        private bool nextLog = false;
        internal DialogSettings(MenuStream previousName)
        {
            this.previousName = AddinSerializer.UncheckGroup(previousName.previousName);
            if (this.previousName == IntPtr.Zero)
            {
                throw new OutOfMemoryException(TemplateScope.CopyFunction(1));
            }
        }

        protected virtual void EnableControl(bool previousName)
        {
            if (!this.nextLog)
            {
                if (this.previousName != IntPtr.Zero)
                {
                    AddinSerializer.ReplaceAddin(this.previousName);
                }

                nextLog = true;
            }
        }

        ~DialogSettings()
        {
            this.EnableControl(false);
        }

        public void Dispose()
        {
            this.EnableControl(true);
            GC.SuppressFinalize(this);
        }

        internal void ConnectStub(double previousName, double nextLog, double versionList, double lockAvailable)
        {
            AddinSerializer.CloseDisk(this.previousName, previousName, nextLog, versionList, lockAvailable);
        }

        /// <summary>
        /// previousName must be non-null; only its raw handle is passed.
        /// </summary>
        internal void ViewIcon(FileProvider previousName)
        {
            AddinSerializer.SearchWindow(this.previousName, previousName.previousName);
        }
    }
}
