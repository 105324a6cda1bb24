namespace MivaFen.Rendering
{
    /// <summary>
    /// Defines pdf renderer image options.
    /// </summary>
    public class PdfRendererImageOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfRendererImageOptions"/> class.
        /// </summary>
        public PdfRendererImageOptions()
        {
            // Transparent images use bicubic scaling in both directions, smoothing the edges of
            // alpha masks.
            this.TransparentImageUpscalingMode = PdfRendererImageScalingMode.Bicubic;
            this.TransparentImageDownscalingMode = PdfRendererImageScalingMode.Bicubic;
            // Opaque, indexed and black/white images upscale by nearest neighbour, which keeps
            // pixel edges sharp and adds no new colours, and downscale bicubically.
            this.OpaqueImageUpscalingMode = PdfRendererImageScalingMode.NearestNeighbour;
            this.OpaqueImageDownscalingMode = PdfRendererImageScalingMode.Bicubic;
            // Blending indexed pixels while upscaling would create colours that are not in the
            // palette, so the same default applies.
            this.IndexedImageUpscalingMode = PdfRendererImageScalingMode.NearestNeighbour;
            this.IndexedImageDownscalingMode = PdfRendererImageScalingMode.Bicubic;
            // Nearest neighbour keeps black/white images two-toned when they are enlarged.
            this.BlackWhiteImageUpscalingMode = PdfRendererImageScalingMode.NearestNeighbour;
            this.BlackWhiteImageDownscalingMode = PdfRendererImageScalingMode.Bicubic;
        }


        /// <summary>
        /// Gets or sets image scaling mode to upscale transparent images.
        /// </summary>
        public PdfRendererImageScalingMode TransparentImageUpscalingMode { get; set; }



        /// <summary>
        /// Gets or sets image scaling mode to downscale transparent images.
        /// </summary>
        public PdfRendererImageScalingMode TransparentImageDownscalingMode { get; set; }



        /// <summary>
        /// Gets or sets image scaling mode to upscale opaque images.
        /// </summary>
        public PdfRendererImageScalingMode OpaqueImageUpscalingMode { get; set; }



        /// <summary>
        /// Gets or sets image scaling mode to downscale opaque images.
        /// </summary>
        public PdfRendererImageScalingMode OpaqueImageDownscalingMode { get; set; }



        /// <summary>
        /// Gets or sets image scaling mode to upscale indexed images.
        /// </summary>
        public PdfRendererImageScalingMode IndexedImageUpscalingMode { get; set; }



        /// <summary>
        /// Gets or sets image scaling mode to downscale indexed images.
        /// </summary>
        public PdfRendererImageScalingMode IndexedImageDownscalingMode { get; set; }



        /// <summary>
        /// Gets or sets image scaling mode to upscale black/white images.
        /// </summary>
        public PdfRendererImageScalingMode BlackWhiteImageUpscalingMode { get; set; }



        /// <summary>
        /// Gets or sets image scaling mode to downscale black/white images.
        /// </summary>
        public PdfRendererImageScalingMode BlackWhiteImageDownscalingMode { get; set; }
    }
}
