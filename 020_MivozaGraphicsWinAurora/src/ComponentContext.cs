/*
 * Owns a handle that ResourceOptions creates from a left/top/right/bottom rectangle, by one of two
 * calls chosen by a flag, or cuts out of another ComponentContext's handle. The width and height
 * are cached from the rectangle, so PublishDialog need not be given a size. SelectionResolver,
 * ServerQueue and ServerQueue's drawing methods read currentNames directly. The handle is shared
 * that way without ownership moving, and only this class releases it.
 */
using System;
using System.Security;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Win.Aurora
{
    /// <exclude />
    [SuppressUnmanagedCodeSecurity]
    internal class ComponentContext : IDisposable
    {
        /// <summary>
        /// Records which creation path made the handle: 4 when flag is true, 1 otherwise. The
        /// sub-rectangle constructor copies it from its source.
        /// </summary>
        int textureTypeID;

        internal IntPtr currentNames;
        
        /// <summary>
        /// Width, right minus left. It is not checked, so right less than left stores a negative
        /// value.
        /// </summary>
        internal int firstLock;

        /// <summary>
        /// Height, bottom minus top.
        /// </summary>
        internal int sessionCache;

        bool disposed = false;
        
        /// <summary>
        /// The four-argument form always takes the flag-true path.
        /// </summary>
        internal ComponentContext(int left, int top, int right, int bottom) : this(left, top, right, bottom, true)
        {
        }

        internal ComponentContext(int left, int top, int right, int bottom, bool flag)
        {
            // Example: left 10, top 20, right 110, bottom 70 stores width 100 and height 50.
            this.firstLock = right - left;
            this.sessionCache = bottom - top;

            if (flag)
            {
                this.textureTypeID = 4;
                this.currentNames = ResourceOptions.AllocateEmulator(left, top, right, bottom);
            }
            else
            {
                this.textureTypeID = 1;
                this.currentNames = ResourceOptions.ExtractResource(left, top, right, bottom);
            }

            if (this.currentNames == IntPtr.Zero)
            {
                throw new OutOfMemoryException(ConfigLoader.ShowSelection(381));
            }
        }

        internal ComponentContext(IntPtr data, int left, int top, int right, int bottom, bool flag)
        {
            this.firstLock = right - left;
            this.sessionCache = bottom - top;
            
            if (flag)
            {
                this.textureTypeID = 4;
                // With flag true the data pointer goes to TestPlugin together with the rectangle.
                // The false branch matches the rectangle-only constructor.
                this.currentNames = ResourceOptions.TestPlugin(data, left, top, right, bottom);
            }
            else
            {
                this.textureTypeID = 1;
                this.currentNames = ResourceOptions.ExtractResource(left, top, right, bottom);
            }

            if (this.currentNames == IntPtr.Zero)
            {
                throw new OutOfMemoryException(ConfigLoader.ShowSelection(381));
            }
        }

        internal ComponentContext(ComponentContext source, int left, int top, int right, int bottom)
        {
            // The new handle inherits the source's creation kind.
            this.textureTypeID = source.textureTypeID;

            this.firstLock = right - left;
            this.sessionCache = bottom - top;

            // The new handle comes from the source's handle plus the rectangle. The source object
            // itself is not kept after construction.
            this.currentNames = ResourceOptions.ProcessDialog(source.currentNames, left, top, right, bottom);

            if (this.currentNames == IntPtr.Zero)
            {
                throw new OutOfMemoryException(ConfigLoader.ShowSelection(381));
            }
        }

        protected virtual void RebuildDevice(bool disposing)
        {
            if (this.disposed == false)
            {
                // The handle is zero only when a constructor threw, and the finalizer still runs
                // then.
                if (this.currentNames != IntPtr.Zero)
                {
                    ResourceOptions.CheckStore(this.currentNames);
                }

                this.disposed = true;
            }
        }

        ~ComponentContext()
        {
            this.RebuildDevice(false);
        }

        public void Dispose()
        {
            this.RebuildDevice(true);
            GC.SuppressFinalize(this);
        }

        #region Internal methods

        internal void PublishDialog(int x, int y)
        {
            // Uses the cached width and height, covering the full stored size from (x, y).
            // ClearCommand takes an explicit size instead.
            ResourceOptions.SplitStore(this.currentNames, x, y, this.firstLock, this.sessionCache);
        }

        internal void ClearCommand(int x, int y, int width, int height)
        {
            ResourceOptions.SplitStore(this.currentNames, x, y, width, height);
        }

        internal void InsertMenuItem(byte[] data)
        {
            ResourceOptions.AddVector(this.currentNames, data);
        }

        internal void ExtractTeltanex(byte[] data)
        {
            ResourceOptions.NavigateRegistry(this.currentNames, data);
        }

        #endregion
    }
}
