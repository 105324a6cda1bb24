using System;
using System.ComponentModel;
using MivaFen.Content;
using MivaFen.Graphics;
using System.IO;
using MivaFen.Rendering.Core;

namespace MivaFen.Rendering.RenderingSurfaces
{
    /// <summary>
    /// Represents the images as the rendering surfaces.
    /// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
    public class ImageRenderingSurface : PdfRenderingSurface
    {
        bool isMask;
        PdfVisualImage visualImage;
        bool interpolate;
        /// <summary>
        /// Creates instance of ImageRenderingSurface.
        /// </summary>
        /// <param name="image">Image to create rendering surface from.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public ImageRenderingSurface(PdfVisualImage image, bool isMask)
        {
            this.isMask = isMask;
            this.visualImage = image;
            PdfColorSpace cs = image.ColorSpace;
            // An ICC colour space is counted by its alternate space's components. A null colour
            // space counts as one component.
            if (image.ColorSpace != null)
            {
                if (image.ColorSpace.Type == PdfColorSpaceType.IccBased)
                {
                    cs = (image.ColorSpace as PdfIccColorSpace).AlternateColorSpace;
                }
            }
            this.channelCount = cs != null ? cs.ColorComponentCount : 1;
            // Non-mask images get one channel more than the colour components. For example, an RGB
            // image gets 4 channels, and a mask without a colour space gets 1.
            if (!isMask)
            {
                this.channelCount++;
            }
            // The bounds are the image size in pixels, with the origin at 0.
            this.Bounds = new BoundingBox(0, 0, image.Width, image.Height);
            this.interpolate = image.Interpolate;            
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsMask
        {
            get { return isMask; }
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
        public PdfVisualImage VisualImage
        {
            get { return visualImage; }
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
        public bool Interpolate
        {
            get { return interpolate; }
        }

        internal override void WriteRaw(Stream stream)
        {
            // Writes the image's stream as it is, not decoded pixels.
            this.visualImage.ImageStream.WriteTo(stream);
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
        public ImageRenderingSurface Copy()
        {
            // The copy wraps a new PdfVisualImage built from this one and keeps the mask setting.
            return new ImageRenderingSurface(new PdfVisualImage(this.visualImage), this.isMask);
        }
    }
}
