/*
 * Wraps a rendering surface used as an image in the graphic state, together with its interpolation
 * flag, chroma-key mask and prepared flag. The constructor copies the flag and the mask from the
 * surface when it is an ImageRenderingSurface. After that, every value can be replaced through its
 * property, and IsPrepared starts false for callers to set.
 */
using System;
using System.ComponentModel;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Rendering.Core
{
    /// <summary>
    /// Represents graphic image for the graphic state in a device-independent manner.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class GraphicImage
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public GraphicImage(PdfRenderingSurface image)
        {
            this.image = image;

            // A null surface or a non-image surface fails this type test, so Interpolate stays
            // false and ChromaKeyMask stays null; the constructor does not reject null, only the
            // Image setter does.
            if (image is ImageRenderingSurface imageSurface)
            {
                this.interpolate = imageSurface.Interpolate;
                this.chromaKeyMask = imageSurface.VisualImage.ChromaKeyMask;
            }

            this.isPrepared = false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfRenderingSurface Image
        {
            get
            {
                return this.image;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("image");
                }

                this.image = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int[] ChromaKeyMask
        {
            get
            {
                return this.chromaKeyMask;
            }
            set
            {
                this.chromaKeyMask = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool Interpolate
        {
            get
            {
                return this.interpolate;
            }
            set
            {
                this.interpolate = value;
            }
        }

        /// <summary>
        /// Starts false from the constructor, and nothing in this class changes it, so callers own
        /// this flag.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsPrepared
        {
            get
            {
                return this.isPrepared;
            }
            set
            {
                this.isPrepared = value;
            }
        }

        PdfRenderingSurface image;
        int[] chromaKeyMask;
        bool interpolate;
        bool isPrepared;
    }
}
