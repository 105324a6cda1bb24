/*
 * Owns one native handle that ToolbarDesigner.ViewAddin builds from a FormSerializer's handle plus
 * numeric arguments, and frees it through CopyDirectory. Both Dispose and the finalizer go through
 * DeployPartition, whose flag makes the release happen at most once.
 */
using System;
using System.Security;

namespace Mivoza.Graphics.Wpf.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    internal class ConditionFactory : IDisposable
    {
        internal IntPtr activeCancel;

        private bool optionsHandle;

        /// <summary>
        /// The FormSerializer must be non-null and its handle still live; a zero result from the
        /// native call is raised as OutOfMemoryException, so a constructed instance starts with a
        /// non-zero handle.
        /// </summary>
        internal ConditionFactory(FormSerializer activeCancel, double optionsHandle, double handlerToken, double dataCount, double managerDisposed, double currentGenerator, double rootKeywords, double uriInstance, double lineLength, double parentFilter, double propStoreHandle, double childUserData, double childId, int colorMap)
        {
            this.activeCancel = ToolbarDesigner.ViewAddin(activeCancel.optionsHandle, optionsHandle, handlerToken, dataCount, managerDisposed, currentGenerator, rootKeywords, uriInstance, lineLength, parentFilter, propStoreHandle, childUserData, childId, colorMap);

            if (this.activeCancel == IntPtr.Zero)
            {
                throw (new OutOfMemoryException(Plugin.RebuildConfig(255)));
            }
        }

        /// <summary>
        /// The bool argument is not read, so explicit disposal and finalization take the same path.
        /// </summary>
        protected virtual void DeployPartition(bool activeCancel)
        {
            if (!optionsHandle)
            {
                if (this.activeCancel != IntPtr.Zero)
                {
                    ToolbarDesigner.CopyDirectory(this.activeCancel);
                }

                optionsHandle = true;
            }
        }

        ~ConditionFactory()
        {
            DeployPartition(false);
        }

        public void Dispose()
        {
            DeployPartition(true);
            GC.SuppressFinalize(this);
        }
    }
}
