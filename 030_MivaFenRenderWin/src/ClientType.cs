/*
 * Wraps either a byte-per-channel ARGB surface or an int-based ARGB surface, picked from the type
 * argument S, and exposes the inner surface's pixel array as S[]. The constructor builds the inner
 * surface and caches its Bitmap. PublishPath resizes the inner surface and then re-reads Bitmap,
 * because resizing can allocate a new array.
 */
using System;
using System.Drawing;
using MivaFen.Rendering.RenderingSurfaces;
using System.ComponentModel;

namespace MivaFen.Render.Win
{
    internal class ClientType<S> : PdfRenderingSurface where S : struct
    {
        /// <summary>
        /// Cached reference to the inner surface's Bitmap, kept as object because its element type
        /// depends on S.
        /// </summary>
        private Object pixels;

        internal ClientType(int width, int height) : this(0, 0, width, height) { }
        internal ClientType() : this(0, 0, 0, 0) { }
        internal ClientType(int x, int y, int width, int height) : this(null, x, y, width, height) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ClientType(S[] buffer, int x, int y, int width, int height)
        {
            // The buffer argument is ignored when S is byte; only the int case passes it on to the
            // inner surface.
            if (typeof(S) == typeof(byte))
            {
                this.baseSurface = new PdfArgbByteRenderingSurface(x, y, width, height);
                this.pixels = (this.baseSurface as PdfArgbByteRenderingSurface).Bitmap;
            }
            else if (typeof(S) == typeof(int))
            {
                int[] buff = buffer as int[];
                this.baseSurface = new PdfArgbIntRenderingSurface(buff, x, y, width, height);
                this.pixels = (this.baseSurface as PdfArgbIntRenderingSurface).Bitmap;
            }
            else
                throw new ArgumentOutOfRangeException(TeltanexHelper.InsertSolution(1250));
        }

        public S[] NavigateQueue
        {
            get
            {
                return this.pixels as S[];
            }
        }

        internal override void PublishPath(int x, int y, int width, int height)
        {
            this.baseSurface.PublishPath(x, y, width, height);

            // Re-read after resizing, because the inner surface may now hold a different array
            // than the cached one.
            if (typeof(S) == typeof(byte))
                this.pixels = (this.baseSurface as PdfArgbByteRenderingSurface).Bitmap;
            else if (typeof(S) == typeof(int))
                this.pixels = (this.baseSurface as PdfArgbIntRenderingSurface).Bitmap;
        }
    }
}
