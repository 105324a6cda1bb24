/*
 * Owns a native pixel surface and records its width and height from the bounds it was created
 * with. A surface is either 4-byte color or 1-byte grayscale. It can also be created over a caller
 * buffer in color mode, or derived from a region of another surface, in which case it keeps that
 * source's pixel size. Other wrappers read its handle to draw into it or to copy from it. Every
 * constructor throws OutOfMemoryException when the native side returns zero.
 */
using System;
using System.Security;

namespace Mivoza.Graphics.Wpf.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    internal class GroupResolver : IDisposable
    {
        /// <summary>
        /// Bytes per pixel: 4 for color, 1 for grayscale.
        /// </summary>
        private int bytesPerPixel;

        /// <summary>
        /// Native surface handle, used here and by contexts, patterns and copies.
        /// </summary>
        internal IntPtr colorHeader;

        /// <summary>
        /// Width, computed as right minus left; left 10 and right 110 store 100.
        /// </summary>
        internal int propStoreAvailable;

        /// <summary>
        /// Height, computed as bottom minus top.
        /// </summary>
        internal int nodeCount;

        private bool disposed;

        /// <summary>
        /// Defaults to a color surface.
        /// </summary>
        internal GroupResolver(int left, int top, int right, int bottom)
            : this(left, top, right, bottom, true)
        {
        }

        internal GroupResolver(int left, int top, int right, int bottom, bool isColor)
        {
            this.propStoreAvailable = right - left;
            this.nodeCount = bottom - top;
            if (isColor)
            {
                this.bytesPerPixel = 4;
                this.colorHeader = ControlToken.CleanAddin(left, top, right, bottom);
            }
            else
            {
                this.bytesPerPixel = 1;
                this.colorHeader = ControlToken.ViewSelection(left, top, right, bottom);
            }
            if (this.colorHeader == IntPtr.Zero)
            {
                throw new OutOfMemoryException(DialogLoader.TestPartition(381));
            }
        }

        /// <summary>
        /// In color mode the native surface is created over buffer. Grayscale mode uses the same
        /// native call as the bounds-only constructor.
        /// </summary>
        internal GroupResolver(IntPtr buffer, int left, int top, int right, int bottom, bool isColor)
        {
            this.propStoreAvailable = right - left;
            this.nodeCount = bottom - top;
            if (isColor)
            {
                this.bytesPerPixel = 4;
                this.colorHeader = ControlToken.QuoteAssembly(buffer, left, top, right, bottom);
            }
            else
            {
                this.bytesPerPixel = 1;
                this.colorHeader = ControlToken.ViewSelection(left, top, right, bottom);
            }
            if (this.colorHeader == IntPtr.Zero)
            {
                throw new OutOfMemoryException(DialogLoader.TestPartition(381));
            }
        }

        /// <summary>
        /// Derives a surface from source's handle over the given bounds, so source must be non-null
        /// and not yet disposed.
        /// </summary>
        internal GroupResolver(GroupResolver source, int left, int top, int right, int bottom)
        {
            this.bytesPerPixel = source.bytesPerPixel;
            this.propStoreAvailable = right - left;
            this.nodeCount = bottom - top;
            this.colorHeader = ControlToken.ResolveForm(source.colorHeader, left, top, right, bottom);
            if (this.colorHeader == IntPtr.Zero)
            {
                throw new OutOfMemoryException(DialogLoader.TestPartition(381));
            }
        }

        /// <summary>
        /// Frees the native surface once; disposing is not read.
        /// </summary>
        protected virtual void ListBitmap(bool disposing)
        {
            if (!disposed)
            {
                if (colorHeader != IntPtr.Zero)
                {
                    ControlToken.SplitEmulator(colorHeader);
                }
                disposed = true;
            }
        }

        ~GroupResolver()
        {
            ListBitmap(false);
        }

        public void Dispose()
        {
            ListBitmap(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Uses the stored width and height as the extent, whereas DisconnectPage passes an
        /// explicit extent to the same native call.
        /// </summary>
        internal void SearchAspect(int x, int y)
        {
            ControlToken.CleanDirectory(this.colorHeader, x, y, propStoreAvailable, nodeCount);
        }

        internal void DisconnectPage(int x, int y, int width, int height)
        {
            ControlToken.CleanDirectory(this.colorHeader, x, y, width, height);
        }

        /// <summary>
        /// Hands data to native code without passing its length.
        /// </summary>
        internal void AllocateStub(byte[] data)
        {
            ControlToken.TestNetwork(colorHeader, data);
        }

        internal void UncheckPlugin(byte[] data)
        {
            ControlToken.ExitFunction(colorHeader, data);
        }
    }
}
