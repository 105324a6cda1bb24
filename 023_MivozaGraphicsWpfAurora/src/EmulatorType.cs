/*
 * Wraps a native handle for a rectangular region given as left, top, right and bottom, and records
 * its width, height and channel count. Depending on the constructor and the alpha flag, the handle
 * comes from one of three native factories, or from EditTextFile when a region of another instance
 * is copied. MethodCollection and SolutionFactory read currentManager to pass this object to their
 * native calls. The handle is released once, through Dispose or the finalizer.
 */
using System;
using System.Security;

namespace Mivoza.Graphics.Wpf.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    internal class EmulatorType : IDisposable
    {
        /// <summary>
        /// Set to four with alpha and one without; it is only read when another instance is built
        /// from this one.
        /// </summary>
        private int channels;
        internal readonly IntPtr currentManager;
        /// <summary>
        /// Width, computed as right minus left; with left 10 and right 110 it is 100.
        /// </summary>
        internal readonly int parentAddress;
        /// <summary>
        /// Height, computed as bottom minus top.
        /// </summary>
        internal readonly int syncObjectLength;
        private bool disposed;

        /// <summary>
        /// Defaults to the alpha case, so the handle comes from DeleteEmulator.
        /// </summary>
        internal EmulatorType(int left, int top, int right, int bottom)
            : this(left, top, right, bottom, true)
        {
        }

        internal EmulatorType(int left, int top, int right, int bottom, bool hasAlpha)
        {
            this.parentAddress = right - left;
            this.syncObjectLength = bottom - top;
            if (hasAlpha)
            {
                this.channels = 4;
                this.currentManager = PartitionProvider.DeleteEmulator(left, top, right, bottom);
            }
            else
            {
                this.channels = 1;
                this.currentManager = PartitionProvider.SelectDomain(left, top, right, bottom);
            }
            if (this.currentManager == IntPtr.Zero)
            {
                throw new OutOfMemoryException(TeltanexConverter.ShowStub(381));
            }
        }

        internal EmulatorType(IntPtr data, int left, int top, int right, int bottom, bool hasAlpha)
        {
            this.parentAddress = right - left;
            this.syncObjectLength = bottom - top;
            if (hasAlpha)
            {
                this.channels = 4;
                this.currentManager = PartitionProvider.DisposeBookmark(data, left, top, right, bottom);
            }
            else
            {
                this.channels = 1;
                this.currentManager = PartitionProvider.SelectDomain(left, top, right, bottom);
            }
            if (this.currentManager == IntPtr.Zero)
            {
                throw new OutOfMemoryException(TeltanexConverter.ShowStub(381));
            }
        }

        /// <summary>
        /// Copies the channel count from source, but takes width and height from the new bounds
        /// rather than from source.
        /// </summary>
        internal EmulatorType(EmulatorType source, int left, int top, int right, int bottom)
        {
            this.channels = source.channels;
            this.parentAddress = right - left;
            this.syncObjectLength = bottom - top;
            this.currentManager = PartitionProvider.EditTextFile(source.currentManager, left, top, right, bottom);
            if (this.currentManager == IntPtr.Zero)
            {
                throw new OutOfMemoryException(TeltanexConverter.ShowStub(381));
            }
        }

        /// <summary>
        /// Frees the handle with GenerateStream on the first call only, whether it comes from
        /// Dispose or from the finalizer.
        /// </summary>
        protected virtual void OpenAssistant(bool disposing)
        {
            // Ensures that we only free/call Dispose once.
            if (!disposed)
            {
                // Dispose handle
                if (currentManager != IntPtr.Zero)
                {
                    PartitionProvider.GenerateStream(currentManager);
                }
                disposed = true;
            }
        }

        ~EmulatorType()
        {
            OpenAssistant(false);
        }

        public void Dispose()
        {
            OpenAssistant(true);
            GC.SuppressFinalize(this);
        }

        internal void RegisterSymbol(int x, int y)
        {
            // Passes the stored width and height, whereas RemoveStream lets the caller choose
            // them.
            PartitionProvider.OrderEditor(this.currentManager, x, y, parentAddress, syncObjectLength);
        }

        internal void RemoveStream(int x, int y, int width, int height)
        {
            PartitionProvider.OrderEditor(this.currentManager, x, y, width, height);
        }

        internal void SearchGroup(byte[] data)
        {
            PartitionProvider.ExtractControl(currentManager, data);
        }

        internal void HideCommand(byte[] data)
        {
            PartitionProvider.AllocateWindow(currentManager, data);
        }
    }
}
