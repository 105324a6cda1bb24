/*
 * Wraps a native pixel buffer behind a handle. The buffer is created as a new four- or
 * one-component area, over caller-supplied memory, or as a sub-area of another NativeBitmap. Every
 * constructor throws OutOfMemoryException when native code returns a zero handle, so a constructed
 * instance starts with a non-zero Handle. Clear, ReadPixels and WritePixels pass that handle to
 * native calls, and NativeRenderSurface and NativeShading read it through Handle. Dispose or the
 * finalizer releases it at most once.
 */
using System;
using System.Security;

namespace Mivoza.Graphics.Win.Aurora
{
    /// <summary>
    /// Lets calls from this class into unmanaged code skip the runtime's per-call security stack
    /// walk on .NET Framework.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    internal class NativeBitmap : IDisposable
    {
        /// <summary>
        /// Components per pixel: 4 for colour and 1 for the single-channel form; the sub-area
        /// constructor copies it from its source.
        /// </summary>
        private int componentCount;

        internal IntPtr Handle;

        internal int Width;

        internal int Height;

        private bool disposed;

        internal NativeBitmap(int left, int top, int right, int bottom) : this(left, top, right, bottom, true)
        {
        }

        internal NativeBitmap(int left, int top, int right, int bottom, bool hasColor)
        {
            // Size is right minus left and bottom minus top, so a box from 10 to 110 gives Width
            // 100; a right edge below the left yields a negative Width.
            this.Width = right - left;
            this.Height = bottom - top;

            if (hasColor)
            {
                this.componentCount = 4;
                this.Handle = NativeMethods.fz_new_pixmap_rgba(left, top, right, bottom); //RGBA
            }
            else
            {
                this.componentCount = 1;
                this.Handle = NativeMethods.fz_new_pixmap(left, top, right, bottom); //A
            }

            if (this.Handle == IntPtr.Zero)
            {
                throw new OutOfMemoryException(StringResources.ValidationCommon_NotEnoughMemory);
            }
        }

        /// <summary>
        /// Only the colour branch hands data to native code; with hasColor false, data is not
        /// passed and a new one-component area is allocated, as in the constructor above.
        /// </summary>
        internal NativeBitmap(IntPtr data, int left, int top, int right, int bottom, bool hasColor)
        {
            this.Width = right - left;
            this.Height = bottom - top;
            if (hasColor)
            {
                this.componentCount = 4;
                this.Handle = NativeMethods.fz_new_default_pixmap_with_data(data, left, top, right, bottom); //RGBA
            }
            else
            {
                this.componentCount = 1;
                this.Handle = NativeMethods.fz_new_pixmap(left, top, right, bottom); //A
            }

            if (this.Handle == IntPtr.Zero)
            {
                throw new OutOfMemoryException(StringResources.ValidationCommon_NotEnoughMemory);
            }
        }

        internal NativeBitmap(NativeBitmap source, int left, int top, int right, int bottom)
        {
            this.componentCount = source.componentCount;
            this.Width = right - left;
            this.Height = bottom - top;
            // The sub-area is created from the source's handle with the given bounds; Dispose on
            // this instance drops only its own handle.
            this.Handle = NativeMethods.fz_new_pixmap_subarea_with_bbox(source.Handle, left, top, right, bottom);
            if (this.Handle == IntPtr.Zero)
            {
                throw new OutOfMemoryException(StringResources.ValidationCommon_NotEnoughMemory);
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            // The disposed flag makes the native release run at most once, whether Dispose or the
            // finalizer arrives first; the disposing argument is not consulted.
            if (disposed)
            {
                return;
            }
            
            if (Handle != IntPtr.Zero)
            {
                NativeMethods.fz_drop_pixmap(Handle);
            }

            disposed = true;
        }

        ~NativeBitmap()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Uses the bitmap's full Width and Height as the area size, starting from x and y; the
        /// overload below takes an explicit size instead.
        /// </summary>
        internal void Clear(int x, int y)
        {
            NativeMethods.fz_clear_pixmap_with_value(this.Handle, x, y, Width, Height);
        }

        internal void Clear(int x, int y, int width, int height)
        {
            NativeMethods.fz_clear_pixmap_with_value(this.Handle, x, y, width, height);
        }

        internal void ReadPixels(byte[] buffer)
        {
            // The buffer's length is not passed along, so native code gets no bound on it from
            // this side; the same holds for WritePixels.
            NativeMethods.fz_copy_pixmap_rect(Handle, buffer);
        }

        internal void WritePixels(byte[] buffer)
        {
            NativeMethods.fz_unpack_tile(Handle, buffer);
        }
    }
}
