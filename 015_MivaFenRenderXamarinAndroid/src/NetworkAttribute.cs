/*
 * Exposes the bitmap of a black-and-white rendering surface as a read-only byte stream. The length
 * is fixed in the constructor, and Read copies bytes forward from the current position.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Black and white bitmap stream.
    /// </summary>
    internal class NetworkAttribute : IconInfo
    {
        /// <summary>
        /// The length is (generatorID + 7) / 8 whole bytes times managerToken; generatorID 10 and
        /// managerToken 4 give 2 * 4 = 8 bytes.
        /// </summary>
        internal NetworkAttribute(PdfBlackWhiteRenderingSurface Canvas) : base(Canvas)
        {
			//get total number of bytes in bitmap.
            mStreamLength = (Canvas.generatorID + 7) / 8 * Canvas.managerToken;
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (mStreamLength == 0 || mPosition == mStreamLength)
            {
                return 0;
            }

            // Copies no more than what remains; with length 8, position 6 and count 5, two bytes
            // are copied.
            int bytesToCopy = (int)Math.Min(mStreamLength - mPosition, count);

            PdfBlackWhiteRenderingSurface surface = mCanvas as PdfBlackWhiteRenderingSurface;

			//copy bitmap to buffer.
            Array.Copy(surface.Bitmap, (int)mPosition, buffer, offset, bytesToCopy);

            mPosition += bytesToCopy;

            return bytesToCopy;
        }
    }
}
