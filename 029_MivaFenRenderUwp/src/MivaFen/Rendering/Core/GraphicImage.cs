/*
 * Pairs a rendering surface with the interpolation flag and chroma-key mask used to draw it. When
 * the surface is an ImageRenderingSurface, both values are copied from it once, at construction.
 * For any other surface they keep their defaults (false and null) until a caller sets them.
 * IsPrepared starts false and is set only from outside.
 */
namespace MivaFen.Rendering.Core
{
    using System;
    using System.ComponentModel;
    using MivaFen.Rendering.RenderingSurfaces;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class GraphicImage
    {
        PdfRenderingSurface image;

        int[] chromaKeyMask;

        bool interpolate;

        bool isPrepared;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public GraphicImage(PdfRenderingSurface image)
        {
            this.image = image;

            ImageRenderingSurface image2 = image as ImageRenderingSurface;
            // Any other surface type, or a null surface, skips this block, leaving interpolate
            // false and chromaKeyMask null.
            if ((object)image2 != null)
            {
                this.interpolate = image2.Interpolate;
                this.chromaKeyMask = image2.VisualImage.ChromaKeyMask;
            }

            this.isPrepared = false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfRenderingSurface Image
        {
            get { return this.image; }
            set
            {
                // Replacing the surface does not re-read Interpolate or ChromaKeyMask; those keep
                // the values taken from the first surface.
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(Image));
                }

                this.image = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int[] ChromaKeyMask
        {
            get { return this.chromaKeyMask; }
            set { this.chromaKeyMask = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool Interpolate
        {
            get { return this.interpolate; }
            set { this.interpolate = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsPrepared
        {
            get { return this.isPrepared; }
            set { this.isPrepared = value; }
        }
    }
}
