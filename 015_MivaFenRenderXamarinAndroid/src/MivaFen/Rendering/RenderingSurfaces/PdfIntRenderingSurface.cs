/*
 * Base for surfaces stored as an int array with one packed pixel per element and alpha in the top
 * byte. ExtractMethod fills activeCancel with count SlopeReader instances tied to this surface.
 * AttachDatabase calls OpenTreeNode, which does nothing here; PdfArgbIntRenderingSurface overrides
 * it to flatten translucent pixels onto white.
 */
using System.ComponentModel;

namespace MivaFen.Rendering.RenderingSurfaces
{
    public class PdfIntRenderingSurface : PdfRenderingSurface
    {
        protected int[] bitmap;

        internal PdfIntRenderingSurface()
        {
        }

        public int[] Bitmap
        {
            get { return this.bitmap; }
        }

        internal override void ExtractMethod(int count)
        {
            this.activeCancel = new SlopeReader[count];
            for (int i = 0; i < count; ++i)
            {
                this.activeCancel[i] = new SlopeReader(this);
            }
        }

        public override void SetColorForOpaquePixels(int argb)
        {
            for (int i = 0; i < this.Width * this.Height; i++)
            {
                // Pixels with zero alpha are skipped. The others keep their alpha and take the low
                // 24 bits of argb as their colour.
                if ((this.bitmap[i] & 0xFF000000) != 0)
                {
                    this.bitmap[i] = (int)(this.bitmap[i] & 0xFF000000) + (argb & 0xFFFFFF);
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            byte shapeAlpha = 0;

            for (int i = 0; i < this.bitmap.Length; i++)
            {
                shapeAlpha = (byte)(this.bitmap[i] >> 24);
                shapeAlpha = (byte)((255 + shapeAlpha * alpha) >> 8);
                this.bitmap[i] = (shapeAlpha << 24) + (this.bitmap[i] & 0xFFFFFF);
            }
        }

        internal override void AttachDatabase()
        {
            OpenTreeNode();
        }

        internal virtual void OpenTreeNode()
        {
        }
    }
}
