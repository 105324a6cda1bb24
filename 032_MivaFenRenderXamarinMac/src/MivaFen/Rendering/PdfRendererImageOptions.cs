namespace MivaFen.Rendering
{
    /// <summary>
    /// Class is used to specify image scaling options during pdf rendering.
    /// </summary>
    public class PdfRendererImageOptions
    {
        /// <summary>
        /// Transparent upscaling.
        /// </summary>
        private PdfRendererImageScalingMode _transparentUpscaling;
        /// <summary>
        /// Transparent downscaling
        /// </summary>
        private PdfRendererImageScalingMode _transparentDownscaling;
        /// <summary>
        /// Opaque upscaling.
        /// </summary>
        private PdfRendererImageScalingMode _opaqueUpscaling;
        /// <summary>
        /// Opaque downscaling
        /// </summary>
        private PdfRendererImageScalingMode _opaqueDownscaling;
        /// <summary>
        /// Indexed upscaling
        /// </summary>
        private PdfRendererImageScalingMode _indexedUpscaling;
        /// <summary>
        /// Indexed downscaling
        /// </summary>
        private PdfRendererImageScalingMode _indexedDownscaling;
        /// <summary>
        /// Bitmap upscaling
        /// </summary>
        private PdfRendererImageScalingMode _bitmapUpscaling;
        /// <summary>
        /// Bitmap downscaling
        /// </summary>
        private PdfRendererImageScalingMode _bitmapDownscaling;

        /// <summary>
        /// Initializes new instance of the PdfRendererImageOptions class.
        /// </summary>
        public PdfRendererImageOptions()
        {
            // Transparent images default to bicubic in both directions, unlike the other kinds
            // whose upscaling defaults to nearest neighbour; changing one default here changes
            // only that image kind and direction.
            _transparentUpscaling = PdfRendererImageScalingMode.Bicubic;
            _transparentDownscaling = PdfRendererImageScalingMode.Bicubic;

            // Opaque upscaling defaults to nearest neighbour while downscaling defaults to
            // bicubic, so enlarged pixels keep hard edges and reduced images are smoothed.
            _opaqueUpscaling = PdfRendererImageScalingMode.NearestNeighbour;
            _opaqueDownscaling = PdfRendererImageScalingMode.Bicubic;

            // Indexed images follow the same split as opaque ones: nearest neighbour when
            // enlarging, bicubic when reducing.
            _indexedUpscaling = PdfRendererImageScalingMode.NearestNeighbour;
            _indexedDownscaling = PdfRendererImageScalingMode.Bicubic;

            // The black and white properties read and write these bitmap fields, so the bitmap
            // pair and the BlackWhite properties are the same setting under two names.
            _bitmapUpscaling = PdfRendererImageScalingMode.NearestNeighbour;
            _bitmapDownscaling = PdfRendererImageScalingMode.Bicubic;
        }

        /// <summary>
        /// Gets or sets scaling mode for transparent images during upscaling.
        /// </summary>
        public PdfRendererImageScalingMode TransparentImageUpscalingMode
        {
            get
            {
                return _transparentUpscaling;
            }
            // No validation is done; any enum value, including one outside the declared members,
            // is stored as given.
            set
            {
                _transparentUpscaling = value;
            }
        }

        /// <summary>
        /// Gets or sets scaling mode for transparent images during downscaling.
        /// </summary>
        public PdfRendererImageScalingMode TransparentImageDownscalingMode
        {
            get
            {
                return _transparentDownscaling;
            }
            set
            {
                _transparentDownscaling = value;
            }
        }


        /// <summary>
        /// Gets or sets scaling mode for opaque images during upscaling.
        /// </summary>
        public PdfRendererImageScalingMode OpaqueImageUpscalingMode
        {
            get
            {
                return _opaqueUpscaling;
            }
            set
            {
                _opaqueUpscaling = value;
            }
        }

        /// <summary>
        /// Gets or sets scaling mode for opaque images during downscaling.
        /// </summary>
        public PdfRendererImageScalingMode OpaqueImageDownscalingMode
        {
            get
            {
                return _opaqueDownscaling;
            }
            set
            {
                _opaqueDownscaling = value;
            }
        }

        /// <summary>
        /// Gets or sets scaling mode for indexed images during upscaling.
        /// </summary>
        public PdfRendererImageScalingMode IndexedImageUpscalingMode
        {
            get
            {
                return _indexedUpscaling;
            }
            set
            {
                _indexedUpscaling = value;
            }
        }

         /// <summary>
        /// Gets or sets scaling mode for indexed images during downscaling.
        /// </summary>
        public PdfRendererImageScalingMode IndexedImageDownscalingMode
        {
            get
            {
                return _indexedDownscaling;
            }
            set
            {
                _indexedDownscaling = value;
            }
        }


        /// <summary>
        /// Gets or sets scaling mode for black\white images during upscaling.
        /// </summary>
        public PdfRendererImageScalingMode BlackWhiteImageUpscalingMode
        {
            get
            {
                // Backed by the bitmap field, not a separate black and white field.
                return _bitmapUpscaling;
            }
            set
            {
                _bitmapUpscaling = value;
            }
        }

        /// <summary>
        /// Gets or sets scaling mode for black\white images during downscaling.
        /// </summary>
        public PdfRendererImageScalingMode BlackWhiteImageDownscalingMode
        {
            get
            {
                return _bitmapDownscaling;
            }
            set
            {
                _bitmapDownscaling = value;
            }
        }
    }
}
