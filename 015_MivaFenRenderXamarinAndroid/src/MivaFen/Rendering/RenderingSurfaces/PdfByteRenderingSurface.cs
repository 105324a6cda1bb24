/*
 * Base for surfaces stored as a byte array with four bytes per pixel; the two pixel helpers treat
 * byte 3 as alpha and bytes 0 to 2 as colour. AttachDatabase delegates to ConvertFromRgba, so the
 * channel reordering is whatever the concrete surface implements.
 */
using System;
using System.ComponentModel;

namespace MivaFen.Rendering.RenderingSurfaces
{
    public class PdfByteRenderingSurface : PdfRenderingSurface
    {
        protected byte[] bitmap;

        internal PdfByteRenderingSurface()
            : base()
        {
        }

        public byte[] Bitmap
        {
            get { return this.bitmap; }
        }

        public override void SetColorForOpaquePixels(int argb)
        {
            byte[] sourceColor = new byte[] { (byte)((argb >> 16) & 0xFF), (byte)((argb >> 8) & 0xFF), (byte)(argb & 0xFF) };

            for (int i = 0; i < this.Width * this.Height * 4; i += 4)
            {
                if (this.bitmap[i + 3] != 0)
                {
                    Buffer.BlockCopy(sourceColor, 0, this.bitmap, i, 3);
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            for (int i = 0; i < this.bitmap.Length; i += 4)
            {
                // Uses the same scaling as the int surfaces, (255 + a * alpha) >> 8, so 255 with
                // alpha 128 becomes 128.
                this.bitmap[i + 3] = (byte)((255 + this.bitmap[i + 3] * alpha) >> 8);
            }
        }

        internal override void AttachDatabase()
        {
            ConvertFromRgba();
        }
    }
}
