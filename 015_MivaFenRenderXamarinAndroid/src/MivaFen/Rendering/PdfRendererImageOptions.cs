/*
 * Holds the interpolation mode the renderer uses when scaling an image. The mode is chosen
 * separately for four image kinds (transparent, opaque, indexed and black-and-white), and for each
 * kind separately for enlarging and shrinking. The eight values are plain fields behind get/set
 * properties with no checks, so any enum value a caller sets is kept as given. PdfRendererSettings
 * creates one instance and exposes it through a read-only property, so changes are made on that
 * instance rather than by swapping it out.
 */
namespace MivaFen.Rendering
{
    public class PdfRendererImageOptions
    {
        private PdfRendererImageScalingMode transparentImageUpscalingMode;

        private PdfRendererImageScalingMode transparentImageDownscalingMode;

        private PdfRendererImageScalingMode opaqueImageUpscalingMode;

        private PdfRendererImageScalingMode opaqueImageDownscalingMode;

        private PdfRendererImageScalingMode indexedImageUpscalingMode;

        private PdfRendererImageScalingMode indexedImageDownscalingMode;

        private PdfRendererImageScalingMode blackWhiteImageUpscalingMode;

        private PdfRendererImageScalingMode blackWhiteImageDownscalingMode;

        /// <summary>
        /// Defaults: every kind shrinks with Bicubic. Only transparent images also enlarge with
        /// Bicubic; opaque, indexed and black-and-white images enlarge with NearestNeighbour, which
        /// repeats source pixels instead of blending them.
        /// </summary>
        public PdfRendererImageOptions()
        {
            this.transparentImageUpscalingMode = PdfRendererImageScalingMode.Bicubic;
            this.transparentImageDownscalingMode = PdfRendererImageScalingMode.Bicubic;
            this.opaqueImageUpscalingMode = PdfRendererImageScalingMode.NearestNeighbour;
            this.opaqueImageDownscalingMode = PdfRendererImageScalingMode.Bicubic;
            this.indexedImageUpscalingMode = PdfRendererImageScalingMode.NearestNeighbour;
            this.indexedImageDownscalingMode = PdfRendererImageScalingMode.Bicubic;
            this.blackWhiteImageUpscalingMode = PdfRendererImageScalingMode.NearestNeighbour;
            this.blackWhiteImageDownscalingMode = PdfRendererImageScalingMode.Bicubic;
        }

        /// <summary>
        /// Each of the eight properties maps to exactly one field and none affects another, so
        /// setting this one changes only the transparent-image upscaling case.
        /// </summary>
        public PdfRendererImageScalingMode TransparentImageUpscalingMode
        {
            get
            {
                return this.transparentImageUpscalingMode;
            }
            set
            {
                this.transparentImageUpscalingMode = value;
            }
        }

        public PdfRendererImageScalingMode TransparentImageDownscalingMode
        {
            get
            {
                return this.transparentImageDownscalingMode;
            }
            set
            {
                this.transparentImageDownscalingMode = value;
            }
        }

        public PdfRendererImageScalingMode OpaqueImageUpscalingMode
        {
            get
            {
                return this.opaqueImageUpscalingMode;
            }
            set
            {
                this.opaqueImageUpscalingMode = value;
            }
        }

        public PdfRendererImageScalingMode OpaqueImageDownscalingMode
        {
            get
            {
                return this.opaqueImageDownscalingMode;
            }
            set
            {
                this.opaqueImageDownscalingMode = value;
            }
        }

        public PdfRendererImageScalingMode IndexedImageUpscalingMode
        {
            get
            {
                return this.indexedImageUpscalingMode;
            }
            set
            {
                this.indexedImageUpscalingMode = value;
            }
        }

        public PdfRendererImageScalingMode IndexedImageDownscalingMode
        {
            get
            {
                return this.indexedImageDownscalingMode;
            }
            set
            {
                this.indexedImageDownscalingMode = value;
            }
        }

        public PdfRendererImageScalingMode BlackWhiteImageUpscalingMode
        {
            get
            {
                return this.blackWhiteImageUpscalingMode;
            }
            set
            {
                this.blackWhiteImageUpscalingMode = value;
            }
        }

        public PdfRendererImageScalingMode BlackWhiteImageDownscalingMode
        {
            get
            {
                return this.blackWhiteImageDownscalingMode;
            }
            set
            {
                this.blackWhiteImageDownscalingMode = value;
            }
        }
    }
}
