/*
 * Wraps a native pixel surface handle and remembers its width and height. Constructors create a
 * fresh surface, wrap caller data, or take a sub-rectangle of another surface, choosing four bytes
 * per pixel for colour and one otherwise. Each constructor throws OutOfMemoryException when the
 * native call returns zero. The handle in filterEnabled is passed by other classes into drawing
 * calls and is freed once on disposal.
 */
using System;
using System.Security;

namespace Mivoza.Graphics.Wpf.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    internal class FormEventArgs : IDisposable
    {
        #region Internal Constructors

        /// <summary>
        /// Defaults to a colour surface.
        /// </summary>
        internal FormEventArgs(int x1, int y1, int x2, int y2)
            : this(x1, y1, x2, y2, true)
        {
        }

        internal FormEventArgs(int x1, int y1, int x2, int y2, bool color)
        {
            // Size is derived from corner coordinates: corners (10, 20) and (110, 70) give width
            // 100 and height 50.
            this.rootReason = x2 - x1;
            this.versionID = y2 - y1;

            if (color)
            {
                this.bytesPerPixel = 4;
                this.filterEnabled = MethodAttribute.UnregisterDockingPane(x1, y1, x2, y2);
            }
            else
            {
                this.bytesPerPixel = 1;
                this.filterEnabled = MethodAttribute.DeleteComponent(x1, y1, x2, y2);
            }

            if (this.filterEnabled == IntPtr.Zero) throw new OutOfMemoryException(CommandLayout.SearchPackage(381));
        }

        /// <summary>
        /// In the colour case the native surface is built over the caller's data pointer.
        /// </summary>
        internal FormEventArgs(IntPtr data, int x1, int y1, int x2, int y2, bool color)
        {
            this.rootReason = x2 - x1;
            this.versionID = y2 - y1;

            if (color)
            {
                this.bytesPerPixel = 4;
                this.filterEnabled = MethodAttribute.PublishImage(data, x1, y1, x2, y2);
            }
            else
            {
                this.bytesPerPixel = 1;
                this.filterEnabled = MethodAttribute.DeleteComponent(x1, y1, x2, y2);
            }

            if (this.filterEnabled == IntPtr.Zero) throw new OutOfMemoryException(CommandLayout.SearchPackage(381));
        }

        /// <summary>
        /// Creates a surface over the rectangle (x1, y1)-(x2, y2) of source and keeps its pixel
        /// size.
        /// </summary>
        internal FormEventArgs(FormEventArgs source, int x1, int y1, int x2, int y2)
        {
            this.bytesPerPixel = source.bytesPerPixel;
            this.rootReason = x2 - x1;
            this.versionID = y2 - y1;

            this.filterEnabled = MethodAttribute.UpdateStore(source.filterEnabled, x1, y1, x2, y2);
            if (this.filterEnabled == IntPtr.Zero) throw new OutOfMemoryException(CommandLayout.SearchPackage(381));
        }

        #endregion

        #region Protected Methods

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (filterEnabled != IntPtr.Zero) MethodAttribute.CloneDisk(filterEnabled);
                disposed = true;
            }
        }

        #endregion

        #region Destructors

        ~FormEventArgs()
        {
            Dispose(false);
        }

        #endregion

        #region Public Methods

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Internal Methods

        internal void FreeConnection(int x, int y)
        {
            // Passes the stored width and height along with (x, y); ClearDeployment makes the same
            // call with an explicit size.
            MethodAttribute.IncreaseActivator(this.filterEnabled, x, y, rootReason, versionID);
        }

        internal void ClearDeployment(int x, int y, int width, int height)
        {
            MethodAttribute.IncreaseActivator(this.filterEnabled, x, y, width, height);
        }

        /// <summary>
        /// FormatStub and DisableDevice each hand the byte array, with the surface handle, to a
        /// different native call.
        /// </summary>
        internal void FormatStub(byte[] data)
        {
            MethodAttribute.UncheckPane(filterEnabled, data);
        }

        internal void DisableDevice(byte[] data)
        {
            MethodAttribute.ListVector(filterEnabled, data);
        }

        #endregion

        #region Internal Fields

        internal IntPtr filterEnabled;
        /// <summary>
        /// Width and height in pixels, computed as x2 - x1 and y2 - y1.
        /// </summary>
        internal int rootReason;
        internal int versionID;
        private int bytesPerPixel;
        private bool disposed;

        #endregion
    }
}
