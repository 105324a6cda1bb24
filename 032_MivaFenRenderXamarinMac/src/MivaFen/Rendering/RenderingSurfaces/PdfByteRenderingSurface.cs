using System;
using System.ComponentModel;
namespace MivaFen.Rendering.RenderingSurfaces
{
	/// <summary>
	/// Provides byte access for the underlying rendering surface.
	/// </summary>
    public class PdfByteRenderingSurface : PdfRenderingSurface
    {
        #region Fields 

        /// <summary>
        /// Contains a reference to bitmap.
        /// </summary>
        protected byte[] bitmap = null;
        #endregion

        #region Constructors 

        internal PdfByteRenderingSurface()
        { }

        #endregion 

        #region Read Only Properties 

        /// <summary>
        /// Gets the bitmap.
        /// </summary>
        public byte[] Bitmap
        {
            get
            {
                return this.bitmap;
            }
        }


        #endregion 

        #region Methods 

        /// <summary>
        /// Sets the a bitmap surface's opaque pixels to the specified ARGB value.
        /// </summary>
        /// <param name="argb">the color converted to an ARGB integer value.</param>
        public override void SetColorForOpaquePixels(int argb)
        {
            // Only the RGB bytes of argb are used; its alpha is ignored. For example, 0xFF336699
            // gives 0x33, 0x66, 0x99.
            byte[] rgb = new byte[]{(byte)(argb >> 16 & 0xFF),
				(byte)(argb >> 8 & 0xFF), (byte)(argb & 0xFF)};

            // Each pixel is four bytes, with alpha taken from the fourth byte. Pixels whose alpha
            // is zero keep their colour.
            for (int i = 0; i < Width * Height * 4; i += 4)
            {
                if (bitmap[i + 3] != 0)
                {
                    Buffer.BlockCopy(rgb, 0, bitmap, i, 3);
                }
            }
        }

        /// <summary>
        /// Adjusts alpha values.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            for (int i = 0; i < bitmap.Length; i += 4)
            {
                // Scales alpha by alpha / 256, rounding up through the +255. For example, a = 255
                // with alpha = 128 gives (255 + 32640) >> 8 = 128; with alpha = 255 it stays 255.
                bitmap[i + 3] = (byte)((255 + bitmap[i + 3] * alpha) >> 8);
            }
        }

        /// <summary>
        /// The pixel byte order is converted before the data is handed on.
        /// </summary>
        internal override void DisconnectPlugin()
        {
            ConvertFromRgba();
        }

        #endregion 
    }
}
