namespace MivaFen.Rendering
{
	/// <summary>
	/// Provides PDF renderer image settings.
	/// </summary>
	public class PdfRendererImageOptions
	{
		/// <summary>
		/// There is one mode for each image kind and each scaling direction. The constructor sets
		/// all eight, so none of them keeps the enum's default value.
		/// </summary>
		private PdfRendererImageScalingMode privateTransparentImageUpscalingMode;
		private PdfRendererImageScalingMode privateTransparentImageDownscalingMode;
		private PdfRendererImageScalingMode privateOpaqueImageUpscalingMode;
		private PdfRendererImageScalingMode privateOpaqueImageDownscalingMode;
		private PdfRendererImageScalingMode privateIndexedImageUpscalingMode;
		private PdfRendererImageScalingMode privateIndexedImageDownscalingMode;
		private PdfRendererImageScalingMode privateBlackWhiteImageUpscalingMode;
		private PdfRendererImageScalingMode privateBlackWhiteImageDownscalingMode;
		
		/// <summary>
		/// Initializes new instance of <see cref="PdfRendererImageOptions"/> class.
		/// </summary>
		public PdfRendererImageOptions()
		{
			// Transparent images use bicubic in both directions. Opaque, indexed and
			// black-and-white images upscale with nearest neighbour and downscale with bicubic.
			privateTransparentImageUpscalingMode = PdfRendererImageScalingMode.Bicubic;
			privateTransparentImageDownscalingMode = PdfRendererImageScalingMode.Bicubic;
			privateOpaqueImageUpscalingMode = PdfRendererImageScalingMode.NearestNeighbour;
			privateOpaqueImageDownscalingMode = PdfRendererImageScalingMode.Bicubic;
			privateIndexedImageUpscalingMode = PdfRendererImageScalingMode.NearestNeighbour;
			privateIndexedImageDownscalingMode = PdfRendererImageScalingMode.Bicubic;
			privateBlackWhiteImageUpscalingMode = PdfRendererImageScalingMode.NearestNeighbour;
			privateBlackWhiteImageDownscalingMode = PdfRendererImageScalingMode.Bicubic;
		}

		/// <summary>
		/// Specifies image scaling mode of transparent image.
		/// </summary>
		public PdfRendererImageScalingMode TransparentImageUpscalingMode
		{
			// The setters store any value without checking it. Each PdfRendererSettings creates
			// its own options instance, so a change here does not reach other settings objects.
			get { return privateTransparentImageUpscalingMode; }
			set { privateTransparentImageUpscalingMode = value; }
		}

		/// <summary>
		/// Specifies image scaling mode of transparent image.
		/// </summary>
		public PdfRendererImageScalingMode TransparentImageDownscalingMode
		{
			get { return privateTransparentImageDownscalingMode; }
			set { privateTransparentImageDownscalingMode = value; }
		}

		/// <summary>
		/// Specifies image scaling mode of opaque image.
		/// </summary>
		public PdfRendererImageScalingMode OpaqueImageUpscalingMode
		{
			get { return privateOpaqueImageUpscalingMode; }
			set { privateOpaqueImageUpscalingMode = value; }
		}

		/// <summary>
		/// Specifies image scaling mode of opaque image.
		/// </summary>
		public PdfRendererImageScalingMode OpaqueImageDownscalingMode
		{
			get { return privateOpaqueImageDownscalingMode; }
			set { privateOpaqueImageDownscalingMode = value; }
		}

		/// <summary>
		/// Specifies image scaling mode of indexed image.
		/// </summary>
		public PdfRendererImageScalingMode IndexedImageUpscalingMode
		{
			get { return privateIndexedImageUpscalingMode; }
			set { privateIndexedImageUpscalingMode = value; }
		}

		/// <summary>
		/// Specifies image scaling mode of indexed image.
		/// </summary>
		public PdfRendererImageScalingMode IndexedImageDownscalingMode
		{
			get { return privateIndexedImageDownscalingMode; }
			set { privateIndexedImageDownscalingMode = value; }
		}

		/// <summary>
		/// Specifies image scaling mode of black white image.
		/// </summary>
		public PdfRendererImageScalingMode BlackWhiteImageUpscalingMode
		{
			get { return privateBlackWhiteImageUpscalingMode; }
			set { privateBlackWhiteImageUpscalingMode = value; }
		}

		/// <summary>
		/// Specifies image scaling mode of black white image.
		/// </summary>
		public PdfRendererImageScalingMode BlackWhiteImageDownscalingMode
		{
			get { return privateBlackWhiteImageDownscalingMode; }
			set { privateBlackWhiteImageDownscalingMode = value; }
		}
	}
}
