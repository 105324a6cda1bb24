/*
 * Wraps a 32-bit ARGB bitmap whose pixels live in unmanaged memory allocated here. Both the Bitmap
 * and the raw pointer are exposed, so pixels can be written through either one. Dispose releases
 * the bitmap first and then the memory.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace MivaFen.View.Win
{
    internal class DockingPaneAttribute : IDisposable
    {
        private ProcessHelper owner;
        private IntPtr buffer;
        private bool disposed;
        private Bitmap bitmap;
        internal DockingPaneAttribute(int width, int height, float resolution, ProcessHelper owner)
        {
            this.owner = owner;
            // Four bytes per pixel: 100×50 allocates 20,000 bytes. The stride of width*4 means
            // rows are packed with no padding.
            this.buffer = Marshal.AllocHGlobal(width * height * 4);
            this.bitmap = new Bitmap(width, height, width * 4, System.Drawing.Imaging.PixelFormat.Format32bppArgb, this.buffer);
            this.bitmap.SetResolution(resolution, resolution);
        }
        internal Bitmap AttachStream
        {
            get
            {
                return bitmap;
            }
        }
        internal System.IntPtr FormatNetwork
        {
            get
            {
                return buffer;
            }
        }
        /// <summary>
        /// Only the disposing path releases anything. The bitmap is disposed before the memory is
        /// freed, because the bitmap reads its pixels from that buffer. A false argument just marks
        /// the object as disposed.
        /// </summary>
        protected virtual void CloseProject(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    bitmap.Dispose();
                    bitmap = null;
                    Marshal.FreeHGlobal(buffer);
                }
                disposed = true;
            }
        }
        public void Dispose()
        {
            this.CloseProject(true);
            System.GC.SuppressFinalize(this);
        }
    }
}
