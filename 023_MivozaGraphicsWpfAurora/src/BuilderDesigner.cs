/*
 * Owns a native bitmap allocated by ServerScope, at either 4 bytes or 1 byte per pixel. It can be
 * created from a rectangle, over caller-supplied memory, or as a sub-rectangle of another
 * BuilderDesigner. Width and height are stored as right−left and bottom−top in valuesAvailable and
 * colorHandle. AssistantInvoker and ImageQueue read userDataInitialized to build native objects on
 * top of this bitmap. The handle is released once through ReplaceOptions, from Dispose or the
 * finalizer.
 */
using System;

namespace Mivoza.Graphics.Wpf.Aurora
{
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal class BuilderDesigner : System.IDisposable
    {
        /// <summary>
        /// Set to 4 for full color and 1 otherwise, and copied into any sub-bitmap built from this
        /// one.
        /// </summary>
        private int bytesPerPixel;
        internal nint userDataInitialized;
        internal int valuesAvailable;
        internal int colorHandle;
        private bool disposed;

        /// <summary>
        /// Defaults to the full-color, 4 bytes per pixel allocation.
        /// </summary>
        internal BuilderDesigner(int left, int top, int right, int bottom) : this(left, top, right, bottom, true)
        {
        }

        internal BuilderDesigner(int left, int top, int right, int bottom, bool fullColor)
        {
            // Width and height are derived, not passed in. For example, left 10 and right 110
            // store 100.
            this.valuesAvailable = right - left;
            this.colorHandle = bottom - top;

            if (fullColor)
            {
                this.bytesPerPixel = 4;
                this.userDataInitialized = ServerScope.ShowClient(left, top, right, bottom);
            }
            else
            {
                this.bytesPerPixel = 1;
                this.userDataInitialized = ServerScope.ClearIcon(left, top, right, bottom);
            }

            if (this.userDataInitialized == System.IntPtr.Zero)
            {
                throw new System.OutOfMemoryException(TextFileContext.CloneMenu(381));
            }
        }

        /// <summary>
        /// Only the full-color branch uses data. The 1-byte branch calls the same ClearIcon as the
        /// rectangle constructor and ignores the pointer.
        /// </summary>
        internal BuilderDesigner(nint data, int left, int top, int right, int bottom, bool fullColor)
        {
            this.valuesAvailable = right - left;
            this.colorHandle = bottom - top;

            if (fullColor)
            {
                this.bytesPerPixel = 4;
                this.userDataInitialized = ServerScope.PublishIcon(data, left, top, right, bottom);
            }
            else
            {
                this.bytesPerPixel = 1;
                this.userDataInitialized = ServerScope.ClearIcon(left, top, right, bottom);
            }

            if (this.userDataInitialized == System.IntPtr.Zero)
            {
                throw new System.OutOfMemoryException(TextFileContext.CloneMenu(381));
            }
        }

        /// <summary>
        /// The sub-bitmap inherits bytesPerPixel from source, and EditConfig builds its handle from
        /// the source handle, so source must be non-null.
        /// </summary>
        internal BuilderDesigner(Mivoza.Graphics.Wpf.Aurora.BuilderDesigner source, int left, int top, int right, int bottom)
        {
            this.bytesPerPixel = source.bytesPerPixel;
            this.valuesAvailable = right - left;
            this.colorHandle = bottom - top;

            this.userDataInitialized = ServerScope.EditConfig(source.userDataInitialized, left, top, right, bottom);

            if (this.userDataInitialized == System.IntPtr.Zero)
            {
                throw new System.OutOfMemoryException(TextFileContext.CloneMenu(381));
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (userDataInitialized != System.IntPtr.Zero)
                {
                    ServerScope.ReplaceOptions(userDataInitialized);
                }
                disposed = true;
            }
        }

        ~BuilderDesigner()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Uses the stored width and height at (x,y). LoadDomain reaches the same InsertDockingPane
        /// call with an explicit size.
        /// </summary>
        internal void TestAssembly(int x, int y)
        {
            ServerScope.InsertDockingPane(this.userDataInitialized, x, y, valuesAvailable, colorHandle);
        }

        internal void LoadDomain(int x, int y, int width, int height)
        {
            ServerScope.InsertDockingPane(this.userDataInitialized, x, y, width, height);
        }

        /// <summary>
        /// Both byte[] methods pass the whole array with no length, so its expected size is
        /// whatever the native side assumes.
        /// </summary>
        internal void RegisterQueue(byte[] data)
        {
            ServerScope.BuildSolution(userDataInitialized, data);
        }

        internal void ProcessBuilder(byte[] data)
        {
            ServerScope.SplitMenu(userDataInitialized, data);
        }
    }
}
