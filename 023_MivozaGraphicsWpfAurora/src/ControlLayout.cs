/*
 * Holds a native handle that ToolbarDesigner.UpdateOptions creates from a ViewDictionary's
 * four-double struct, and releases it once through DisposeDockingPane on Dispose or finalization.
 * Its two operations pass the handle to native calls, one with four doubles and one with a
 * ConditionFactory's handle.
 */
using System;
using System.Security;

namespace Mivoza.Graphics.Wpf.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    internal class ControlLayout : IDisposable
    {
        internal IntPtr activeCancel;

        private bool optionsHandle;

        /// <summary>
        /// The ViewDictionary must be non-null; a zero handle becomes OutOfMemoryException, so a
        /// live instance starts with a non-zero handle.
        /// </summary>
        internal ControlLayout(ViewDictionary activeCancel)
        {
            this.activeCancel = ToolbarDesigner.UpdateOptions(activeCancel.activeCancel);

            if (this.activeCancel == IntPtr.Zero)
            {
                throw (new OutOfMemoryException(Plugin.RebuildConfig(1)));
            }
        }

        protected virtual void DeployPartition(bool activeCancel)
        {
            if (!optionsHandle)
            {
                if (this.activeCancel != IntPtr.Zero)
                {
                    ToolbarDesigner.DisposeDockingPane(this.activeCancel);
                }

                optionsHandle = true;
            }
        }

        ~ControlLayout()
        {
            DeployPartition(false);
        }

        public void Dispose()
        {
            DeployPartition(true);
            GC.SuppressFinalize(this);
        }

        internal void DeleteBookmark(double activeCancel, double optionsHandle, double handlerToken, double dataCount)
        {
            ToolbarDesigner.DisposeSelection(this.activeCancel, activeCancel, optionsHandle, handlerToken, dataCount);
        }

        /// <summary>
        /// The ConditionFactory is dereferenced, so null throws before the native call, and it must
        /// not be disposed yet.
        /// </summary>
        internal void DeleteConnection(ConditionFactory activeCancel)
        {
            ToolbarDesigner.SortComponent(this.activeCancel, activeCancel.activeCancel);
        }
    }
}
