using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering;
using MivaFen.Render.Xamarin.iOS;

namespace MivaFen.Rendering
{
	/// <summary>
	/// Provides PDF renderer settings.
	/// </summary>
	public class PdfRendererSettings
	{
		private Dictionary<long, object> privateCache;
		private PdfCosDictionary privateDefaultResources;
		private bool privateSnapRectanglesToGridEnabled;
		private int privateBackgroundColor; //RGBA
		private double privateDpiX;
		private double privateDpiY;
		private double privateInfoDpiX;
		private double privateInfoDpiY;
		private PdfRenderingSurface privateRenderingSurface;
		private bool privateRenderingCacheEnabled;
		private bool privateEnableRenderingCache;
		private PdfFontSubstitution privateFontSubstitution;
		private bool privateRenderText;
		private bool privateRenderImages;
		private bool privateRenderGraphics;
		private bool privateRenderAnnotations;
		private bool privateRenderFormFields;
		private PdfRenderingErrorHandling privateErrorHandling;
		private PdfLayerRenderTarget privateLayerRenderTarget;
		private int privateRenderThreadCount;
		private PdfRendererImageOptions privateImageOptions;

		private PdfVisualRectangle privateRenderArea;
		private PdfSize privateOutputImageSize;
		private bool privateIsViewerContext;

		private PdfRendererContext privateInternalContext;

		/// <summary>
		/// Initializes a new instance of <see cref="PdfRendererSettings"/> class.
		/// </summary>
		public PdfRendererSettings() : this(96d, 96d)
		{
		}

		/// <summary>
		/// Initializes a new instance of <see cref="PdfRendererSettings"/> class.
		/// </summary>
		/// <param name="dpiX">A value in dots per inch to use for horizontal rendering resolution.</param>
		/// <param name="dpiY">A value in dots per inch to use for vertical rendering resolution.</param>
		public PdfRendererSettings(double dpiX, double dpiY) : this(dpiX, dpiY, null)
		{
		}

		/// <summary>
		/// Initializes a new instance of <see cref="PdfRendererSettings"/> class.
		/// </summary>
		/// <param name="dpiX">A value in dots per inch to use for horizontal rendering resolution.</param>
		/// <param name="dpiY">A value in dots per inch to use for vertical rendering resolution.</param>
		/// <param name="renderingSurface">Rendering surface where rendered PDF will be painted on.</param>
		public PdfRendererSettings(double dpiX, double dpiY, PdfRenderingSurface renderingSurface)
		{
			// Both resolutions are copied to the info resolutions, so InfoDpiX and InfoDpiY start
			// out equal to DpiX and DpiY.
			privateDpiX = dpiX;
			privateDpiY = dpiY;
			privateInfoDpiX = dpiX;
			privateInfoDpiY = dpiY;
			// A null surface is accepted here, and it is what the two shorter constructors pass.
			privateRenderingSurface = renderingSurface;
			privateBackgroundColor = 0xFFFFFF;
			privateRenderingCacheEnabled = false;
			privateSnapRectanglesToGridEnabled = false;
			privateEnableRenderingCache = false;
			privateRenderText = true;
			privateRenderImages = true;
			privateRenderGraphics = true;
			privateRenderAnnotations = true;
			privateRenderFormFields = true;
			// By default everything is drawn, page content errors are ignored, the thread count is
			// 0, all content is the layer target, and caching and grid snapping are off.
			privateErrorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;
			// Each instance gets its own cache, image options and internal context, so none of
			// them are shared between settings objects.
			privateCache = new Dictionary<long, object>();
			privateRenderThreadCount = 0;
			privateIsViewerContext = false;
			privateLayerRenderTarget = PdfLayerRenderTarget.AllContent;
			privateImageOptions = new PdfRendererImageOptions();
			privateInternalContext = new PdfRendererContext();
		}

		/// <summary>
		/// Specifies global rendering cache.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public Dictionary<long, object> GlobalCache
		{
			// The cache is created once per settings object and has no setter. Its entries last as
			// long as this instance is reused.
			get { return privateCache; }
		}

		/// <summary>
		/// Gets or sets the default inherithable resource dictionary.
		/// </summary>
		internal PdfCosDictionary DefaultResources
		{
			get { return privateDefaultResources; }
			set { privateDefaultResources = value; }
		}

		/// <summary>
		/// Gets a boolean value indicating whether the background color has been set explicitly.
		/// </summary>
		internal bool SubpixelRenderingEnabled
		{
			// This becomes true once BackgroundColor is assigned, even if the value assigned is
			// the current one. The constructor sets it false, and nothing here sets it back.
			get { return privateRenderingCacheEnabled; }
		}

		/// <summary>
		/// Specifies background color in RGBA.
		/// </summary>
		public int BackgroundColor
		{
			get { return privateBackgroundColor; }
			set
			{
				// Any assignment marks the colour as set, and SubpixelRenderingEnabled reports
				// that.
				privateBackgroundColor = value;
				privateRenderingCacheEnabled = true;
			}
		}

		/// <summary>
		/// Gets or sets current rendering resolution in DPI(Dots Per Inch) for horizontal measures.
		/// </summary>
		public double DpiX
		{
			get { return privateDpiX; }
			set
			{
				// Setting the resolution also overwrites InfoDpiX, so set InfoDpiX after DpiX when
				// the two are meant to differ.
				privateDpiX = value;
				privateInfoDpiX = value;
			}
		}

		/// <summary>
		/// Gets or sets current rendering resolution in DPI(Dots Per Inch) for vertical measures.
		/// </summary>
		public double DpiY
		{
			get { return privateDpiY; }
			set
			{
				// Setting the resolution also overwrites InfoDpiY, so set InfoDpiY after DpiY when
				// the two are meant to differ.
				privateDpiY = value;
				privateInfoDpiY = value;
			}
		}

		/// <summary>
		/// Gets or sets the DPI of processed image information.
		/// </summary>
		public double InfoDpiX
		{
			// This starts equal to DpiX and follows every DpiX assignment. Only a direct
			// assignment here makes it differ.
			get { return privateInfoDpiX; }
			set { privateInfoDpiX = value; }
		}

		/// <summary>
		/// Gets or sets the DPI of processed image information.
		/// </summary>
		public double InfoDpiY
		{
			get { return privateInfoDpiY; }
			set { privateInfoDpiY = value; }
		}

		/// <summary>
		/// Specifies rendering surface where PDF will be rendered on.
		/// </summary>
		public PdfRenderingSurface RenderingSurface
		{
			get { return privateRenderingSurface; }
			set { privateRenderingSurface = value; }
		}

		/// <summary>
		/// Specifies whether rendered rectangles are snapped to the pixel grid.
		/// </summary>
		public bool SnapRectanglesToGrid
		{
			get { return privateSnapRectanglesToGridEnabled; }
			set { privateSnapRectanglesToGridEnabled = value; }
		}

		/// <summary>
		/// Specifies whether the rendering caching is enabled.
		/// </summary>
		public bool EnableRenderingCache
		{
			get { return privateEnableRenderingCache; }
			set { privateEnableRenderingCache = value; }
		}

		/// <summary>
		/// Specifies font substitution in case of symbolic non-embedded glyphs.
		/// </summary>
		public PdfFontSubstitution FontSubstitution
		{
			get { return privateFontSubstitution; }
			set { privateFontSubstitution = value; }
		}

		/// <summary>
		/// Specifies whether the text will be rendered.
		/// </summary>
		public bool RenderText
		{
			get { return privateRenderText; }
			set { privateRenderText = value; }
		}

		/// <summary>
		/// Specifies whether the images will be rendered.
		/// </summary>
		public bool RenderImages
		{
			get { return privateRenderImages; }
			set { privateRenderImages = value; }
		}

		/// <summary>
		/// Specifies whether the vector graphics (paths and shadings) will be rendered. 
		/// </summary>
		public bool RenderGraphics
		{
			get { return privateRenderGraphics; }
			set { privateRenderGraphics = value; }
		}

		/// <summary>
		/// Specifies whether the annotations will be rendered. 
		/// </summary>
		public bool RenderAnnotations
		{
			get { return privateRenderAnnotations; }
			set { privateRenderAnnotations = value; }
		}

		/// <summary>
		/// Specifies whether form fields will be rendered. 
		/// </summary>
		public bool RenderFormFields
		{
			get { return privateRenderFormFields; }
			set { privateRenderFormFields = value; }
		}

		/// <summary>
		/// Specifies ignore error behavior when rendering.
		/// </summary>
		public PdfRenderingErrorHandling ErrorHandling
		{
			get { return privateErrorHandling; }
			set { privateErrorHandling = value; }
		}

		/// <summary>
		/// Specifies what content to render in case PDF provides several alternate views.
		/// </summary>
		public PdfLayerRenderTarget LayerRenderTarget
		{
			get { return privateLayerRenderTarget; }
			set { privateLayerRenderTarget = value; }
		}

		/// <summary>
		/// Specifies in how many threads perform rendering. Allowed values are 0, 1, 2 and 4.
		/// </summary>
		public int RenderThreadCount
		{
			get { return privateRenderThreadCount; }
			set
			{
				// Only 0, 1, 2 and 4 are stored. Any other value, such as 3 or a negative count,
				// throws and leaves the previous count in place.
				switch (value)
				{
					case 0:
					case 1:
					case 2:
					case 4:
						privateRenderThreadCount = value;
						break;
					default:
						throw new System.ArgumentOutOfRangeException(ToolbarService.NavigateProcess(30299));
				}
			}
		}

		/// <summary>
		/// Specifies rendering settings for PDF images.
		/// </summary>
		public PdfRendererImageOptions ImageOptions
		{
			// There is no setter. The options object is created together with the settings and is
			// changed in place through its properties.
			get { return privateImageOptions; }
		}

		/// <summary>
		/// Gets or sets the rendering area.
		/// </summary>
		public PdfVisualRectangle RenderArea
		{
			get { return privateRenderArea; }
			set { privateRenderArea = value; }
		}

		/// <summary>
		/// Gets or sets the size of the output image.
		/// </summary>
		public PdfSize OutputImageSize
		{
			get { return privateOutputImageSize; }
			set { privateOutputImageSize = value; }
		}

		/// <summary>
		/// Specifies whether rendering context is a viewer context.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool IsViewerContext
		{
			get { return privateIsViewerContext; }
			set { privateIsViewerContext = value; }
		}

		/// <summary>
		/// Specifies an internal object used in rendering.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public PdfRendererContext InternalContext
		{
			get { return privateInternalContext; }
			// The constructor always supplies a context. A replacement, including null, is stored
			// without checks.
			set { privateInternalContext = value; }
		}
	}
}
