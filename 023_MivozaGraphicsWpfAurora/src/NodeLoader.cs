using System;


using System.Security;
using System.Runtime.ConstrainedExecution;

namespace Mivoza.Graphics.Wpf.Aurora
{
    /// <summary>
    /// Owns a native pixel buffer. The cached width and height come from the bounds, and
    /// bytesPerPixel is 4 for color and 1 otherwise.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    internal class NodeLoader : IDisposable
    {
        int bytesPerPixel;
        internal IntPtr handle;
        internal int width;
        internal int height;
        bool disposed;

        /// <summary>
        /// Defaults to a color (4 bytes per pixel) buffer.
        /// </summary>
        internal NodeLoader(int left, int top, int right, int bottom)
            : this(left, top, right, bottom, true)
        {
            ;
        }

        internal NodeLoader(int left, int top, int right, int bottom, bool color)
        {
            // Sizes are edge differences. Example: left 0 and right 100 give width 100.
            this.width = right - left;
            this.height = bottom - top;

            if (color)
            {
                this.bytesPerPixel = 4;
                this.handle = Directory.SaveLine(left, top, right, bottom);
            }
            else
            {
                this.bytesPerPixel = 1;
                this.handle = Directory.PublishSymbol(left, top, right, bottom);
            }
            
            if (this.handle == IntPtr.Zero)
                throw new OutOfMemoryException(StoreEventArgs.OrderProcess(381));
        }

        /// <summary>
        /// Wraps existing pixel data for the color case.
        /// </summary>
        internal NodeLoader(IntPtr data, int left, int top, int right, int bottom, bool color)
        {
           
            this.width = right - left;
            this.height = bottom - top;

            if (color)
            {
                this.bytesPerPixel = 4;
                this.handle = Directory.ResolveAssistant(data, left, top, right, bottom);
            }
            else
            {
                this.bytesPerPixel = 1;
                this.handle = Directory.PublishSymbol(left, top, right, bottom);
            }

            if (this.handle == IntPtr.Zero)
                throw new OutOfMemoryException(StoreEventArgs.OrderProcess(381));
        }

        /// <summary>
        /// Region of an existing buffer. It inherits the source's bytes per pixel, and source must
        /// not be null.
        /// </summary>
        internal NodeLoader(NodeLoader source, int left, int top, int right, int bottom)
        {
            this.bytesPerPixel = source.bytesPerPixel;
            this.width = right - left;
            this.height = bottom - top;

            this.handle = Directory.ReduceGroup(source.handle, left, top, right, bottom);

            if (this.handle == IntPtr.Zero)
                throw new OutOfMemoryException(StoreEventArgs.OrderProcess(381));
        }

        /// <summary>
        /// The disposed flag keeps the native buffer from being released twice.
        /// </summary>
        protected virtual void CopyAssistant(bool disposing)
        {
            if (!disposed)
            {
                if (handle != IntPtr.Zero)
                {
                    Directory.QuoteOutline(handle);
                }

                disposed = true;
            }
        }

        ~NodeLoader()
        {
            CopyAssistant(false);
        }

        public void Dispose()
        {
            CopyAssistant(true);

            GC.SuppressFinalize(this);
        }
        
        /// <summary>
        /// Same native call as ChangeVector, but passes this buffer's own width and height as the
        /// last two arguments.
        /// </summary>
        internal void GenerateTeltanex(int width, int height)
        {
            Directory.EditClient(handle, width, height, this.width, this.height);
        }

        internal void ChangeVector(int width, int height, int x, int y)
        {
            Directory.EditClient(handle, width, height, x, y);
        }

        internal void ReduceBuilder(Byte[] x)
        {
            Directory.RegisterNetwork(handle, x);
        }

        internal void InsertXmlFile(Byte[] x)
        {
            Directory.SelectNode(handle, x);
        }
    }
}
