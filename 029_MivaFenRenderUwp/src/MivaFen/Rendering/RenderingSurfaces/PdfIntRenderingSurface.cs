using System.ComponentModel;

namespace MivaFen.Rendering.RenderingSurfaces
{
    /// <summary>
    /// Provides the abstract base class for <see cref="PdfIntRenderingSurface"/> rendering surfaces.
    /// </summary>
    public class PdfIntRenderingSurface : PdfRenderingSurface
    {
        protected int[] bitmap;

        internal PdfIntRenderingSurface()
        {
        }

        /// <summary>
        /// Gets the rendering surface bitmap.
        /// </summary>
        public int[] Bitmap
        {
            get
            {
                return this.bitmap;
            }

        }

        internal override void CreateRenderers(int threadCount)
        {
            // Creates one helper per thread index, from 0 to threadCount − 1, and each one is
            // bound to this surface.
            MivaFen.Render.Uwp.SurfaceRenderer[] helpers = new MivaFen.Render.Uwp.ArgbSurfaceRenderer[threadCount];
            renderers = helpers;
            for (int i = 0; i < threadCount; i++)
            {
                renderers[i] = new MivaFen.Render.Uwp.ArgbSurfaceRenderer(this);
            }
        }

        /// <summary>
        /// Sets the specified color to all opaque pixels in the rendering surface.
        /// </summary>
        /// <param name="argb">Specified integer color.</param>
        public override void SetColorForOpaquePixels(int argb)
        {
            for (int i = 0; i < Width * Height; i++)
            {
                // Only pixels whose top alpha byte is not zero are recoloured. Their alpha is kept
                // and the low 24 colour bits are replaced.
                if ((bitmap[i] & 0xff000000) != 0)
                {
                    bitmap[i] = (int)((bitmap[i] & 0xff000000) + (argb & 0x00FFFFFF));
                }
            }
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            byte old = 0;
            for (int i = 0; i < bitmap.Length; i++)
            {
                old = (byte)(bitmap[i] >> 24);
                // Same scaling as the byte surface. For example, alpha 128 with factor 128 gives
                // (255 + 16384) >> 8 = 64, and the colour bits are kept.
                old = (byte)((255 + (old * alpha)) >> 8);
                bitmap[i] = (int)((old << 24) + (bitmap[i] & 0x00ffffff));
            }
        }

        internal override void PostProcess()
        {
            UpdateGroup();
        }


        internal virtual void UpdateGroup()
        {
        }


    }
}
