namespace Mivoza.Graphics.Wpf.Aurora
{
    using System;
    using System.Security;
    
    [SuppressUnmanagedCodeSecurity]
    internal class PluginTree : IDisposable
    {
        /// <summary>
        /// currentData and parentId hold the pixel width and height, taken as right - left and
        /// bottom - top.
        /// </summary>
        private Int32 bytesPerPixel;
        internal IntPtr nextNode;
        internal Int32 currentData;
        internal Int32 parentId;
        private Boolean disposed;
        
        internal PluginTree(Int32 left, Int32 top, Int32 right, Int32 bottom)
            : this(left, top, right, bottom, true)
        {
        }
        
        internal PluginTree(Int32 left, Int32 top, Int32 right, Int32 bottom, Boolean useColor)
        {
            // Example: left 10 and right 110 give width 100. Top 0 and bottom 50 give height 50.
            this.currentData = right - left;
            this.parentId = bottom - top;

            // Color bitmaps use 4 bytes per pixel. Otherwise a separate native allocator makes a
            // 1-byte-per-pixel bitmap.
            if (useColor)
            {
                this.bytesPerPixel = 4;
                this.nextNode = DirectoryProvider.DetachEmulator(left, top, right, bottom);
            }
            else
            {
                this.bytesPerPixel = 1;
                this.nextNode = DirectoryProvider.SearchVector(left, top, right, bottom);
            }

            // A zero handle throws, so nextNode is nonzero for any instance that exists.
            if (this.nextNode == IntPtr.Zero)
            {
                throw new OutOfMemoryException(DirectoryHelper.JoinBuilder(381));
            }
        }
        
        internal PluginTree(IntPtr data, Int32 left, Int32 top, Int32 right, Int32 bottom, Boolean useColor)
        {
            this.currentData = right - left;
            this.parentId = bottom - top;

            if (useColor)
            {
                this.bytesPerPixel = 4;
                this.nextNode = DirectoryProvider.RebuildFile(data, left, top, right, bottom);
            }
            else
            {
                // When useColor is false, data is not passed on, and the bitmap is made as in the
                // constructor without data.
                this.bytesPerPixel = 1;
                this.nextNode = DirectoryProvider.SearchVector(left, top, right, bottom);
            }

            if (this.nextNode == IntPtr.Zero)
            {
                throw new OutOfMemoryException(DirectoryHelper.JoinBuilder(381));
            }
        }
        
        internal PluginTree(PluginTree source, Int32 left, Int32 top, Int32 right, Int32 bottom)
        {
            // A region copy keeps the source's bytes per pixel. Width and height come from the new
            // edges.
            this.bytesPerPixel = source.bytesPerPixel;
            this.currentData = right - left;
            this.parentId = bottom - top;
            this.nextNode = DirectoryProvider.CloseComponent(source.nextNode, left, top, right, bottom);

            if (this.nextNode == IntPtr.Zero)
            {
                throw new OutOfMemoryException(DirectoryHelper.JoinBuilder(381));
            }
        }
        
        protected virtual void Dispose(Boolean disposing)
        {
            if (!this.disposed)
            {
                if (this.nextNode != IntPtr.Zero)
                {
                    DirectoryProvider.DisposeMemory(this.nextNode);
                }

                this.disposed = true;
            }
        }
        
        ~PluginTree()
        {
            Dispose(false);
        }
        
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        
        internal void ConnectNode(Int32 x, Int32 y)
        {
            // Uses the bitmap's full stored width and height, unlike ShowAspect, which takes them
            // as arguments.
            DirectoryProvider.DeleteBitmap(this.nextNode, x, y, currentData, parentId);
        }

        internal void ShowAspect(Int32 x, Int32 y, Int32 width, Int32 height)
        {
            DirectoryProvider.DeleteBitmap(this.nextNode, x, y, width, height);
        }

        internal void DetachAssembly(Byte[] buffer)
        {
            DirectoryProvider.UncheckClient(this.nextNode, buffer);
        }

        internal void ChangeWindow(Byte[] buffer)
        {
            DirectoryProvider.ConnectDirectory(this.nextNode, buffer);
        }
    }
}
