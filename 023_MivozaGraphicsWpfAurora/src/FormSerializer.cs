/*
 * Owns a native handle created from two int pairs, keeping the differences between them and an int
 * mode for later calls. Three constructors pick the native factory: four ints alone, four ints
 * plus an existing pointer, or another FormSerializer whose handle and mode are reused; each
 * throws OutOfMemoryException on a zero handle. Other wrappers read the handle field directly, and
 * release happens once through OrderAssistant from Dispose or the finalizer.
 */
using System;
using System.Security;

namespace Mivoza.Graphics.Wpf.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    internal class FormSerializer : IDisposable
    {
        /// <summary>
        /// Set to 4 when the first factory path is taken and 1 otherwise; the third constructor
        /// copies it from its source.
        /// </summary>
        private int activeCancel;

        internal IntPtr optionsHandle;

        internal int handlerToken;

        internal int dataCount;

        private bool managerDisposed;

        internal FormSerializer(int activeCancel, int optionsHandle, int handlerToken, int dataCount)
            : this(activeCancel, optionsHandle, handlerToken, dataCount, true)
        {
        }

        internal FormSerializer(int activeCancel, int optionsHandle, int handlerToken, int dataCount, bool managerDisposed)
        {
            // Example: (10, 20, 110, 70) stores handlerToken 100 and dataCount 50; the native call
            // still receives all four raw values.
            this.handlerToken = handlerToken - activeCancel;
            this.dataCount = dataCount - optionsHandle;

            if (managerDisposed)
            {
                this.activeCancel = 4;
                this.optionsHandle = ToolbarDesigner.DetachNetwork(activeCancel, optionsHandle, handlerToken, dataCount);
            }
            else
            {
                this.activeCancel = 1;
                this.optionsHandle = ToolbarDesigner.PrintGroup(activeCancel, optionsHandle, handlerToken, dataCount);
            }

            if (this.optionsHandle == IntPtr.Zero)
            {
                throw (new OutOfMemoryException(Plugin.RebuildConfig(381)));
            }
        }

        /// <summary>
        /// In this form the first int pairs with the third and the second with the fourth; in the
        /// false branch the pointer is not passed on, and PrintGroup gets only the four ints.
        /// </summary>
        internal FormSerializer(IntPtr activeCancel, int optionsHandle, int handlerToken, int dataCount, int managerDisposed, bool currentGenerator)
        {
            this.handlerToken = dataCount - optionsHandle;
            this.dataCount = managerDisposed - handlerToken;

            if (currentGenerator)
            {
                this.activeCancel = 4;
                this.optionsHandle = ToolbarDesigner.JoinAction(activeCancel, optionsHandle, handlerToken, dataCount, managerDisposed);
            }
            else
            {
                this.activeCancel = 1;
                this.optionsHandle = ToolbarDesigner.PrintGroup(optionsHandle, handlerToken, dataCount, managerDisposed);
            }

            if (this.optionsHandle == IntPtr.Zero)
            {
                throw (new OutOfMemoryException(Plugin.RebuildConfig(381)));
            }
        }

        /// <summary>
        /// The source's mode is copied and its handle passed to PublishAddin, so the source must be
        /// non-null and undisposed; differences are computed as in the pointer constructor.
        /// </summary>
        internal FormSerializer(FormSerializer activeCancel, int optionsHandle, int handlerToken, int dataCount, int managerDisposed)
        {
            this.activeCancel = activeCancel.activeCancel;
            this.handlerToken = dataCount - optionsHandle;
            this.dataCount = managerDisposed - handlerToken;

            this.optionsHandle = ToolbarDesigner.PublishAddin(activeCancel.optionsHandle, optionsHandle, handlerToken, dataCount, managerDisposed);

            if (this.optionsHandle == IntPtr.Zero)
            {
                throw (new OutOfMemoryException(Plugin.RebuildConfig(381)));
            }
        }

        /// <summary>
        /// The flag is set even if the handle was zero, and the handle field is not reset, so
        /// readers after Dispose still see the old pointer.
        /// </summary>
        protected virtual void OrderAssistant(bool activeCancel)
        {
            if (!managerDisposed)
            {
                if (optionsHandle != IntPtr.Zero)
                {
                    ToolbarDesigner.TogglePackage(optionsHandle);
                }

                managerDisposed = true;
            }
        }

        ~FormSerializer()
        {
            OrderAssistant(false);
        }

        public void Dispose()
        {
            OrderAssistant(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Both PrintResource and AllocateContext call FreeMethod; this one supplies the stored
        /// differences as the last two arguments, while AllocateContext's parameters shadow those
        /// fields and pass the caller's values instead.
        /// </summary>
        internal void PrintResource(int activeCancel, int optionsHandle)
        {
            ToolbarDesigner.FreeMethod(this.optionsHandle, activeCancel, optionsHandle, handlerToken, dataCount);
        }

        internal void AllocateContext(int activeCancel, int optionsHandle, int handlerToken, int dataCount)
        {
            ToolbarDesigner.FreeMethod(this.optionsHandle, activeCancel, optionsHandle, handlerToken, dataCount);
        }

        internal void LoadView(byte[] activeCancel)
        {
            ToolbarDesigner.UpdateToolbar(optionsHandle, activeCancel);
        }

        internal void FormatResource(byte[] activeCancel)
        {
            ToolbarDesigner.DisableCondition(optionsHandle, activeCancel);
        }
    }
}
