/*
 * Wraps an RGBA rendering surface whose pixel storage matches the type argument. Byte selects
 * PdfRgbaByteRenderingSurface, int selects PdfRgbaIntRenderingSurface, and any other type throws
 * during construction. The wrapped surface lives in baseSurface, and pixelData caches its Bitmap
 * so that NavigateQueue can return it as T[]. PublishPath passes resizing on to the wrapped
 * surface and then refreshes that cache.
 */
using System;
using System.ComponentModel;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    internal class BookmarkList<T> : PdfRenderingSurface where T : struct
    {
        /// <summary>
        /// Holds the wrapped surface's Bitmap as object, so one field serves both the byte[] and
        /// int[] cases.
        /// </summary>
        private object pixelData;

        internal BookmarkList(int width, int height)
            : this(0, 0, width, height)
        {
        }

        internal BookmarkList()
            : this(0, 0, 0, 0)
        {
        }

        internal BookmarkList(int x, int y, int width, int height)
            : this(null, x, y, width, height)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal BookmarkList(T[] data, int x, int y, int width, int height)
        {
            // Only the int branch passes data on. For byte the data argument is not used, and the
            // new surface creates its own storage.
            if (typeof(T) == typeof(byte))
            {
                baseSurface = new PdfRgbaByteRenderingSurface(x, y, width, height);
                this.pixelData = (baseSurface as PdfRgbaByteRenderingSurface).Bitmap;
            }
            else if (typeof(T) == typeof(int))
            {
                int[] intData = (object)data as int[];
                baseSurface = new PdfRgbaIntRenderingSurface(intData, x, y, width, height);
                this.pixelData = (baseSurface as PdfRgbaIntRenderingSurface).Bitmap;
            }
            else
            {
                throw new ArgumentOutOfRangeException(TeltanexHelper.InsertSolution(1250));
            }
        }

        public T[] NavigateQueue
        {
            get
            {
                // Returns the cached array typed as T[], which is the same array the wrapped
                // surface draws into.
                return pixelData as T[];
            }
        }

        internal override void PublishPath(int x, int y, int width, int height)
        {
            baseSurface.PublishPath(x, y, width, height);
            // Fetched again after resizing so that pixelData tracks the Bitmap the wrapped surface
            // holds now rather than the one from construction.
            if (typeof(T) == typeof(byte))
            {
                this.pixelData = (baseSurface as PdfRgbaByteRenderingSurface).Bitmap;
            }
            else if (typeof(T) == typeof(int))
            {
                this.pixelData = (baseSurface as PdfRgbaIntRenderingSurface).Bitmap;
            }
        }
    }
}
