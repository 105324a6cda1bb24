using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace MivaFen.View.Win
{
    /// <summary>
    /// Represents stencil mask, which is an array of integers representing color mask values, backed by a bitmap sharing the same memory.
    /// </summary>
    internal class EditorCollection : IDisposable
    {
        private int[] pixels;

        GCHandle handle;
        private Bitmap bitmap;

        private bool disposed;

        internal EditorCollection(int width, int height, float resolution)
        {
            this.pixels = new int[width * height];

            // Pinned so the array cannot move while the bitmap points into it.
            this.handle = GCHandle.Alloc(this.pixels, GCHandleType.Pinned);
            var arrayAddress = System.Runtime.InteropServices.Marshal.UnsafeAddrOfPinnedArrayElement(this.pixels, 0);

            // A stride of width*4 matches one int per pixel, so pixels[y*width+x] is the pixel at
            // (x, y). Writes to the array show in the bitmap directly.
            this.bitmap = new Bitmap(width, height, width * 4, PixelFormat.Format32bppArgb, arrayAddress);
            this.bitmap.SetResolution(resolution, resolution);
        }

        /// <summary>
        /// Gets the array representing stencil mask of this <see cref="EditorCollection"/> instance.
        /// </summary>
        internal int[] AttachOutline
        {
            get
            {
                return this.pixels;
            }
        }

        internal Bitmap BuildPage
        {
            get
            {
                return this.bitmap;
            }
        }

        /// <summary>
        /// Releases the unmanaged resources used by <see cref="EditorCollection"/> instance and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">Performs unmanaged and managed resources dispose if true, performs only unmanaged resources dispose otherwise.</param>
        protected virtual void IncreaseStream(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    // The bitmap is disposed before the handle is freed, so the bitmap never
                    // points at unpinned memory.
                    this.bitmap.Dispose();
                    this.bitmap = null;

                    this.handle.Free();
                    this.pixels = null;
                }

                this.disposed = true;
            }
        }

        /// <summary>
        /// Releases managed and unmanaged resources used by this <see cref="EditorCollection"/> instance. 
        /// </summary>
        public void Dispose()
        {
            this.IncreaseStream(true);
            GC.SuppressFinalize(this);
        }
    }
}
