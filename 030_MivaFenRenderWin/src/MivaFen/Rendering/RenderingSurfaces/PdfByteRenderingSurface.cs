/*
 * Base for surfaces whose pixels are four bytes each in one byte array. It gives them shared
 * opaque-pixel recolouring and alpha scaling, both of which read the fourth byte as alpha.
 */
using System;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using MivaFen.Rendering.Core;

namespace MivaFen.Rendering.RenderingSurfaces
{
    /// <summary>
    /// Represents base class for byte based rendering surface.
    /// </summary>
	public class PdfByteRenderingSurface : PdfRenderingSurface
	{
        /// <summary>
        /// Gets the image raw bitmap data.
        /// </summary>
        /// <value>The bitmap.</value>
        protected byte[] bitmap;

        internal PdfByteRenderingSurface()
        {

		}

        /// <summary>
        /// Gets the image raw bitmap data.
        /// </summary>
        /// <value>The bitmap.</value>
		public byte[] Bitmap 
        {
            get 
            { 
                return bitmap; 
            }
		}

        #region [=== RenderingSurface overrides ===]

        public override void SetColorForOpaquePixels(int argb)
        {
            // Puts bits 16–23, 8–15 and 0–7 of argb into bytes 0, 1 and 2 of each pixel whose byte
            // 3 is nonzero.
            byte[] rgba = new byte[] { (Byte)((argb >> 16) & 255), (Byte)((argb >> 8) & 255), (Byte)((argb) & 255) };

            for (int i = 0; i < Width * Height * 4; i += 4)
            {
                if (bitmap[i + 3] != 0)
                {
                    Buffer.BlockCopy(rgba, 0, bitmap, i, 3);
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            for (int i = 0; i < bitmap.Length; i += 4)
            {
                // Scales byte 3 by alpha/256 with a bias of 255: 255 at alpha 255 stays 255, and 0
                // stays 0.
                bitmap[i + 3] = (Byte)((255 + bitmap[i + 3] * alpha) >> 8);
            }
        }

        internal override void BatchBuildDatabase()
        {
            // Runs this surface's ConvertFromRgba, so each subclass decides how the bytes are
            // reordered.
            ConvertFromRgba();
        }

        #endregion
    }
}
