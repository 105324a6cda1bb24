/*
 * Wraps a native handle that ToolbarDesigner.ConnectRegistry creates from two ints, and forwards
 * each instance method to a ToolbarDesigner call with that handle first. Release goes through
 * DeployPartition, called from Dispose or the finalizer, and a flag keeps ListNode from running
 * twice. Other types read the handle field directly, so the object must stay undisposed while they
 * use it.
 */
using System;
using System.Security;

namespace Mivoza.Graphics.Wpf.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    internal class ConfigType : IDisposable
    {
        internal IntPtr activeCancel;

        private bool optionsHandle;

        /// <summary>
        /// A zero handle from ConnectRegistry is raised as OutOfMemoryException, so every
        /// constructed instance starts with a non-zero handle.
        /// </summary>
        internal ConfigType(int activeCancel, int optionsHandle)
        {
            this.activeCancel = ToolbarDesigner.ConnectRegistry(activeCancel, optionsHandle);

            if (this.activeCancel == IntPtr.Zero)
            {
                throw (new OutOfMemoryException(Plugin.RebuildConfig(194)));
            }
        }

        /// <summary>
        /// The flag is set even when the handle was zero, and the handle field itself is not
        /// cleared after ListNode, so it still holds the released pointer.
        /// </summary>
        protected virtual void DeployPartition(bool activeCancel)
        {
            if (!optionsHandle)
            {
                if (this.activeCancel != IntPtr.Zero)
                {
                    ToolbarDesigner.ListNode(this.activeCancel);
                }

                optionsHandle = true;
            }
        }

        ~ConfigType()
        {
            DeployPartition(false);
        }

        public void Dispose()
        {
            DeployPartition(true);
            GC.SuppressFinalize(this);
        }

        internal void DeleteBookmark(double activeCancel, double optionsHandle)
        {
            ToolbarDesigner.InsertBitmap(this.activeCancel, activeCancel, optionsHandle);
        }

        internal void DeleteConnection(double activeCancel, double optionsHandle)
        {
            ToolbarDesigner.CopyLine(this.activeCancel, activeCancel, optionsHandle);
        }

        internal void OrderAssistant(double activeCancel, double optionsHandle, double handlerToken, double dataCount, double managerDisposed, double currentGenerator)
        {
            ToolbarDesigner.FindDomain(this.activeCancel, activeCancel, optionsHandle, handlerToken, dataCount, managerDisposed, currentGenerator);
        }

        internal void PrintResource()
        {
            ToolbarDesigner.ClearControl(activeCancel);
        }

        /// <summary>
        /// Each array is passed with its own length; a null array throws NullReferenceException
        /// here before any native call.
        /// </summary>
        internal void AllocateContext(byte[] activeCancel, double[] optionsHandle)
        {
            ToolbarDesigner.FormatStore(this.activeCancel, activeCancel, activeCancel.Length, optionsHandle, optionsHandle.Length);
        }
    }
}
