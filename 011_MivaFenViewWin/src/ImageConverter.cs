/*
 * Wraps an unmanaged pixel buffer in a 32-bit ARGB Bitmap, so callers can use both the raw pointer
 * (ViewForm) and the Bitmap (SearchContext) over the same memory.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace MivaFen.View.Win {
    internal class ImageConverter : IDisposable {
        private MivaFen.View.Win.PaneConverter converter;

        private IntPtr buffer;

        private bool disposed;

        private Bitmap bitmap;

        internal ImageConverter(int width, int height, float resolution, MivaFen.View.Win.PaneConverter converter) {
            this.converter = converter;
            // Uses 4 bytes per pixel, e.g. 100 by 50 pixels need 20000 bytes; the stride passed to
            // the Bitmap is width * 4 to match.
            this.buffer = Marshal.AllocHGlobal(width * height * 4);
            this.bitmap = new Bitmap(width, height, width * 4, PixelFormat.Format32bppArgb, this.buffer);
            this.bitmap.SetResolution(resolution, resolution);
        }

        internal IntPtr ViewForm {
            get {
                return buffer;
            }
        }

        internal Bitmap SearchContext {
            get {
                return bitmap;
            }
        }

        protected virtual void FormatGroup(bool disposing) {
            if (!disposed) {
                // The Bitmap is disposed before the buffer it points into is freed, and only when
                // Dispose is called.
                if (disposing) {
                    bitmap.Dispose();
                    bitmap = null;
                    Marshal.FreeHGlobal(buffer);
                }

                disposed = true;
            }
        }

        public void Dispose() {
            FormatGroup(true);
            GC.SuppressFinalize(this);
        }
    }
}
