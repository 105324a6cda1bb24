using System.ComponentModel;
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Rendering.RenderingSurfaces
{
#if !(BUILD_ENABLESILVERLIGHT) && !(BUILD_ENABLEWINRT)
    [EditorBrowsable(EditorBrowsableState.Never)]
#endif
    public class ImageRenderingSurface : PdfRenderingSurface
    {
        private bool isMask;

        private PdfVisualImage visualImage;

        private bool interpolate;

#if !(BUILD_ENABLESILVERLIGHT) && !(BUILD_ENABLEWINRT)
        [EditorBrowsable(EditorBrowsableState.Never)]
#endif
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

            this.channelCount = cs != null ? cs.ColorComponentCount : 1;

            if (isMask == false)
            {
                this.channelCount++;
            }

            this.Bounds = new BoundingBox(0, 0, image.Width, image.Height);

            this.interpolate = image.Interpolate;
        }

#if !(BUILD_ENABLESILVERLIGHT) && !(BUILD_ENABLEWINRT)
        [EditorBrowsable(EditorBrowsableState.Never)]
#endif
        public bool IsMask
        {
            get
            {
                return this.isMask;
            }
        }

#if !(BUILD_ENABLESILVERLIGHT) && !(BUILD_ENABLEWINRT)
        [EditorBrowsable(EditorBrowsableState.Never)]
#endif
        public PdfVisualImage VisualImage
        {
            get
            {
                return this.visualImage;
            }
        }

#if !(BUILD_ENABLESILVERLIGHT) && !(BUILD_ENABLEWINRT)
        [EditorBrowsable(EditorBrowsableState.Never)]
#endif
        public bool Interpolate
        {
            get
            {
                return this.interpolate;
            }
        }

        #region [=== PdfRenderingSurface Overrides ===]

        internal override void OrderEditor(System.IO.Stream stream)
        {
            this.visualImage.ImageStream.WriteTo(stream);
        }

        #endregion

        #region [=== Methods ===]

        /// <summary>
        /// Creates a new ImageRenderingSurface that is a copy of the current instance.
        /// </summary>
        /// <returns> A new ImageRenderingSurface that is a copy of this instance. </returns>
#if !(BUILD_ENABLESILVERLIGHT) && !(BUILD_ENABLEWINRT)
        [EditorBrowsable(EditorBrowsableState.Never)]
#endif
        public ImageRenderingSurface Copy()
        {
            return new ImageRenderingSurface(new PdfVisualImage(this.visualImage), this.isMask);
        }

        #endregion
    }
}
