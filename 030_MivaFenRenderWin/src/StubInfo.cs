/*
 * Wraps a BGRA rendering surface whose pixel storage matches the type argument. Byte selects
 * PdfBgraByteRenderingSurface, int selects PdfBgraIntRenderingSurface, and any other type throws
 * during construction. The wrapped surface lives in baseSurface, and pixelData caches its Bitmap
 * so that NavigateQueue can return it as T[]. PublishPath passes resizing on and then refreshes
 * that cache.
 */
using System;
using System.ComponentModel;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    internal class StubInfo<T> : PdfRenderingSurface where T : struct
    {
        /// <summary>
        /// Stores the wrapped surface's Bitmap as object, so one field covers both byte[] and
        /// int[].
        /// </summary>
        private object pixelData;

        internal StubInfo(int width, int height)
            : this(0, 0, width, height)
        {
        }

        internal StubInfo()
            : this(0, 0, 0, 0)
        {
        }

        internal StubInfo(int x, int y, int width, int height)
            : this(null, x, y, width, height)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal StubInfo(T[] data, int x, int y, int width, int height)
        {
            // For byte the data argument is not used, and the wrapped surface allocates its own
            // array. Only the int branch hands data over.
            if (typeof(T) == typeof(byte))
            {
                baseSurface = new PdfBgraByteRenderingSurface(x, y, width, height);
                this.pixelData = (baseSurface as PdfBgraByteRenderingSurface).Bitmap;
            }
            else
            {
                if (!(typeof(T) == typeof(int)))
                {
                    throw new ArgumentOutOfRangeException(TeltanexHelper.InsertSolution(1250));
                }
                int[] intData = (object)data as int[];
                baseSurface = new PdfBgraIntRenderingSurface(intData, x, y, width, height);
                this.pixelData = (baseSurface as PdfBgraIntRenderingSurface).Bitmap;
            }
        }

        public T[] NavigateQueue
        {
            get
            {
                // Gives out the same array the wrapped surface draws into.
                return pixelData as T[];
            }
        }

        internal override void PublishPath(int x, int y, int width, int height)
        {
            baseSurface.PublishPath(x, y, width, height);
            // Read again after resizing so that pixelData matches the wrapped surface's current
            // Bitmap.
            if (typeof(T) == typeof(byte))
            {
                this.pixelData = (baseSurface as PdfBgraByteRenderingSurface).Bitmap;
            }
            else if (typeof(T) == typeof(int))
            {
                this.pixelData = (baseSurface as PdfBgraIntRenderingSurface).Bitmap;
            }
        }
    }
}
