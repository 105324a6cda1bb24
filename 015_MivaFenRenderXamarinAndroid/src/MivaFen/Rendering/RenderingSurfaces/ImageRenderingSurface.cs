/*
 * Wraps a PDF image as a rendering surface with no pixel buffer of its own. The constructor works
 * out the channel count and bounds from the image. The properties expose the image and its flags,
 * and writing to a document stream emits the image's stream unchanged.
 */
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using System.ComponentModel;

namespace MivaFen.Rendering.RenderingSurfaces
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ImageRenderingSurface : PdfRenderingSurface
    {
        private bool isMask;

        private PdfVisualImage image;

        private bool interpolate;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public ImageRenderingSurface(PdfVisualImage image, bool isMask)
        {
            this.isMask = isMask;
            this.image = image;

            // An ICC color space is swapped for its alternate, so the component count comes from
            // the alternate space.
            var colorSpace = image.ColorSpace;

            if (image.ColorSpace != null)
            {
                if (image.ColorSpace.Type == PdfColorSpaceType.Icc)
                {
                    PdfIccColorSpace iccColorSpace = image.ColorSpace as PdfIccColorSpace;

                    colorSpace = iccColorSpace.AlternateColorSpace;
                }
            }

            // No color space counts as one channel, and a non-mask image adds one more. An RGB
            // image gives 3 + 1 = 4, while a mask with no color space gives 1.
            channelCount = colorSpace != null ? colorSpace.ColorComponentCount : 1;

            if (!isMask) channelCount++;

            // Bounds start at the origin and span the image size in pixels.
            Bounds = new BoundingBox(0, 0, image.Width, image.Height);

            interpolate = image.Interpolate;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool IsMask
        {
            get
            {
                return isMask;
            }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public PdfVisualImage VisualImage
        {
            get
            {
                return image;
            }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool Interpolate
        {
            get
            {
                return interpolate;
            }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public ImageRenderingSurface Copy()
        {
            // The copy wraps a new image built from the current one and keeps the same mask flag,
            // so the new constructor recomputes the channel count and bounds.
            PdfVisualImage img = new PdfVisualImage(image);

            return new ImageRenderingSurface(img, isMask);
        }

        internal override void SortContext(System.IO.Stream documentStream)
        {
            image.ImageStream.WriteTo(documentStream);
        }
    }
}
