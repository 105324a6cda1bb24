using System;
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Content;
using MivaFen.Rendering.Core;
using System.IO;

namespace MivaFen.Rendering.RenderingSurfaces
{
	/// <summary>
	/// Imitates an image rendering surface. Used for optimizing image rendering.
	/// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public class ImageRenderingSurface : PdfRenderingSurface
    {
        #region Fields 

        private bool isMask;
        private PdfVisualImage visualImage;
        private bool interpolate;

        #endregion 
        #region Constructors

        /// <summary>
        /// Creates an ImageRenderingSurface object to imitate a pdf image.
        /// </summary>
        /// <param name="image">A PdfVisualImage object which represents a pdf image.</param>
        /// <param name="isMask">true if the image is a mask, otherwise, false.</param>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public ImageRenderingSurface(PdfVisualImage image, bool isMask)
        {
            this.isMask = isMask;
            this.visualImage = image;

            PdfColorSpace cs = image.ColorSpace;

            if (image.ColorSpace != null)
            {
                if (image.ColorSpace.Type == PdfColorSpaceType.Icc)
                {
                    cs = (image.ColorSpace as PdfIccColorSpace).AlternateColorSpace;
                }
            }

            // The colour components come from the ICC alternate space when there is one, or count
            // as 1 when there is no colour space. One more is added for alpha unless the image is
            // a mask. For example, a non-mask RGB image gives 4.
            this.channelCount = (cs != null ? cs.ColorComponentCount : 1) + (isMask ? 0 : 1);
            this.Bounds = new BoundingBox(0, 0, image.Width, image.Height);

            this.interpolate = image.Interpolate;
        }

        #endregion
        #region Read-Only Properties

        /// <summary>
        /// Information whether a pdf image is a mask.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool IsMask
        {
            get { return this.isMask; }
        }

        /// <summary>
        /// Referenced visual image.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public PdfVisualImage VisualImage
        {
            get { return this.visualImage; }
        }

        /// <summary>
        /// Information whether an image has interpolation flag set to true.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool Interpolate
        {
            get { return this.interpolate; }
        }

        #endregion 

        #region Methods 

        internal override void ToggleForm(Stream stream)
        {
            // Writes the image's own stream unchanged, not a pixel buffer.
            this.visualImage.ImageStream.WriteTo(stream);
        }

        /// <summary>
        /// Copies the ImageRenderingSurface.
        /// </summary>
        /// <returns>Copied ImageRenderingSurface.</returns>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public ImageRenderingSurface Copy()
        {
            // The copy wraps a new PdfVisualImage built from the current one and goes through the
            // constructor, so its channel count and bounds are computed again.
            return new ImageRenderingSurface(new PdfVisualImage(this.visualImage), this.isMask);
        }

        #endregion 

    }
}
