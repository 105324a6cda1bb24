using System;
using System.ComponentModel;

namespace MivaFen.Rendering.RenderingSurfaces
{
    /// <summary>
    /// Represents the base class for <see cref="PdfByteRenderingSurface"/> rendering surface.
    /// </summary>
	public class PdfByteRenderingSurface : PdfRenderingSurface
	{
        protected byte[] bitmap;

        internal PdfByteRenderingSurface()
		{

        }

        /// <summary>
        /// Gets the array of bytes that represents PDF render surface.
        /// </summary>
        public byte[] Bitmap
        {
            get { return bitmap; }
        }

        /// <summary>
        /// Sets specified 32 bit color value for all opaque pixels in the rendering surface.
        /// </summary>
        /// <param name="argb">The color value to set.</param>
        public override void SetColorForOpaquePixels(int argb)
        {
            // Pixels are 4 bytes with alpha at offset 3. The colour is written as R, G, B into
            // offsets 0 to 2 of every pixel whose alpha is not zero, and the alpha stays as it
            // was.
            byte[] color = new byte[3];
            color[0] = (byte)(argb >> 16 & 0xff);
            color[1] = (byte)(argb >> 8 & 0xff);
            color[2] = (byte)(argb & 255);
            int i = 0;
            while (i < Width * Height * 4)
            {
                if (bitmap[i + 3] != 0)
                {
                    Buffer.BlockCopy(color, 0, bitmap, i, 3);
                }
                i += 4;
            }
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            // Multiplies each alpha by alpha/255, rounding up slightly. For example, 255 with 255
            // stays 255, and 128 with 128 gives (255 + 16384) >> 8 = 64.
            for (int i = 0; i < bitmap.Length; i += 4)
            {
                bitmap[i + 3] = (byte)((255 + bitmap[i + 3] * alpha) >> 8);
            }
        }

        internal override void PostProcess()
        {
            ConvertFromRgba();
        }
    }
}
