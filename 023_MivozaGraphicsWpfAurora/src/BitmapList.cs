/*
 * Wraps a native handle that BookmarkSettings.SelectPackage creates from a ClientSet's packed
 * color struct. The handle is freed once through the dispose pattern. In between, it passes four
 * doubles, or a ProcessLoader's handle, to native calls on that handle.
 */
using System;
using System.Security;

namespace Mivoza.Graphics.Wpf.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    internal class BitmapList : IDisposable
    {
        internal IntPtr activeVersion;

        private bool disposed;

        internal BitmapList(ClientSet color)
        {
            // The ConnectionHelper struct is passed to the native call. A zero result is treated
            // as allocation failure and throws, so a constructed instance never holds a zero
            // handle.
            this.activeVersion = BookmarkSettings.SelectPackage(color.activeVersion);

            if (this.activeVersion == IntPtr.Zero)
            {
                throw new OutOfMemoryException(MethodConverter.EnableVector(0x1));
            }
        }

        protected virtual void DisconnectTemplate(bool disposing)
        {
            // The disposed flag makes a second Dispose, or the finalizer after Dispose, a no-op,
            // so AllocateMenuItem runs at most once per instance.
            if (!disposed)
            {
                if (this.activeVersion != IntPtr.Zero)
                {
                    BookmarkSettings.AllocateMenuItem(this.activeVersion);
                }

                disposed = true;
            }
        }

        ~BitmapList()
        {
            DisconnectTemplate(false);
        }

        public void Dispose()
        {
            DisconnectTemplate(true);
            GC.SuppressFinalize(this);
        }

        internal void LoadDeployment(double value1, double value2, double value3, double value4)
        {
            BookmarkSettings.RebuildOptions(this.activeVersion, value1, value2, value3, value4);
        }

        internal void SearchPage(ProcessLoader loader)
        {
            BookmarkSettings.GenerateStream(this.activeVersion, loader.activeVersion);
        }
    }
}
