using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Render.Mono;
using System;
using System.Collections.Generic;
using System.ComponentModel;

#region MivaFen.Rendering.PdfRenderList.cs
namespace MivaFen.Rendering
{
	/// <summary>
	/// Represents PDF page render list.
	/// </summary>
	public class PdfRenderList
	{
		protected PdfRenderNode root;

		protected int rotation;

		/// <summary>
		/// Initializes new instance of <see cref="PdfRenderList" /> class
		/// </summary>
		public PdfRenderList()
			: this(new PdfRenderNode(PdfRenderCommand.None))
		{}

		/// <summary>
		/// Initializes new instance of <see cref="PdfRenderList" /> class.
		/// </summary>
		internal PdfRenderList(PdfRenderNode root)
		{
			// The node is stored as given, without a copy, so changes made through Root are seen
			// by anyone holding the node.
			this.root = root;
		}

		/// <summary>
		/// Gets or sets root render node.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfRenderNode Root
		{
			get { return this.root; }
			internal set { this.root = value; }
		}

		/// <summary>
		/// Gets or sets rotation of render list.
		/// </summary>
		internal int BatchBuildTeltanex
		{
			// Despite its name, this property reads and writes the rotation field.
			get { return this.rotation; }
			set { this.rotation = value; }
		}
	}
}
#endregion

#region MivaFen.Rendering.PdfRenderingGraphicsState.cs
namespace MivaFen.Rendering
{
	/// <summary>
	/// Represents PDF rendering graphics state.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class PdfRenderingGraphicsState : PdfGraphicsState
	{
		private string symbolName;

		private GraphicPattern strokePattern;

		private GraphicPattern fillPattern;

		private GraphicSoftMask softMask;

		private bool excludeContent;

		private int clippingLevel;

		private PartitionResolver emulator;

		private List<GlyphDisplayContext> glyphsToNullify;

		private ExtensibleGraphicPath clipPath;

		private PdfMatrix textMatrix;

		private PdfMatrix textLineMatrix;

		/// <summary>
		/// A fresh state starts from the defaults set in Reset.
		/// </summary>
		internal PdfRenderingGraphicsState()
		{
			// The matrices are created here through Reset, and UpdateFromGraphicsState later
			// writes into textMatrix in place.
			Reset();
		}

		internal PdfRenderingGraphicsState(PdfRenderingGraphicsState state)
		{
			// The state is built as a copy of an existing rendering state rather than from
			// defaults.
			UpdateFromGraphicsState(state);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Reset()
		{
			// The text and line matrices return to new PdfMatrix instances, and clipping depth
			// returns to 0. Patterns, the soft mask, the clip path and the glyph list keep their
			// values.
			base.Reset();
			this.textMatrix = new PdfMatrix();
			this.textLineMatrix = new PdfMatrix();
			this.excludeContent = false;
			this.clippingLevel = 0;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void UpdateFromGraphicsState(PdfGraphicsState source)
		{
			// The base state is copied first. After that, the render-only fields are taken from
			// the source, which must be a PdfRenderingGraphicsState.
			base.UpdateFromGraphicsState(source);
			PdfRenderingGraphicsState pdfRenderingGraphicsState = source as PdfRenderingGraphicsState;
			// Patterns, the soft mask and the emulator are copied by reference, so both states
			// point at the same objects.
			this.strokePattern = pdfRenderingGraphicsState.StrokePattern;
			this.fillPattern = pdfRenderingGraphicsState.FillPattern;
			this.emulator = pdfRenderingGraphicsState.emulator;
			// The glyph list is copied into a new list, so later additions on either state do not
			// show up in the other. When the source has no list, this state keeps whatever list it
			// already held.
			if (pdfRenderingGraphicsState.UnregisterSymbol != null)
			{
				this.glyphsToNullify = new List<GlyphDisplayContext>();
				this.glyphsToNullify.AddRange(pdfRenderingGraphicsState.UnregisterSymbol);
			}
			// The text matrix is updated in place rather than replaced, so this state never shares
			// a matrix object with the source. The text line matrix, clip path and symbol name are
			// not copied here.
			this.textMatrix.UpdateFrom(pdfRenderingGraphicsState.ResolveToolbox);
			this.excludeContent = pdfRenderingGraphicsState.excludeContent;
			this.softMask = pdfRenderingGraphicsState.softMask;
			this.clippingLevel = pdfRenderingGraphicsState.clippingLevel;
		}

		internal string SplitSymbol
		{
			get { return this.symbolName; }
			set { this.symbolName = value; }
		}

		/// <summary>
		/// Gets or sets stroke color color.
		/// </summary>
		public override double[] StrokeColor
		{
			get { return base.StrokeColor; }
			set
			{
				// Setting a plain stroke colour drops any stroke pattern, so a later colour always
				// wins over an earlier pattern.
				base.StrokeColor = value;
				this.strokePattern = null;
			}
		}

		/// <summary>
		/// Gets or sets fill color.
		/// </summary>
		public override double[] FillColor
		{
			get { return base.FillColor; }
			set
			{
				// Setting a plain fill colour drops any fill pattern, keeping colour and pattern
				// mutually exclusive.
				base.FillColor = value;
				this.fillPattern = null;
			}
		}

		/// <summary>
		/// Gets or sets the graphics pattern to use when stroking paths.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public GraphicPattern StrokePattern
		{
			get { return this.strokePattern; }
			set
			{
				// A pattern and a plain stroke colour exclude each other. Setting a pattern clears
				// the colour through base, bypassing the override so the new pattern is not nulled
				// again.
				base.StrokeColor = null;
				this.strokePattern = value;
			}
		}

		/// <summary>
		/// Gets or sets graphics pattern to use when drawing or filling regions of color or image.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public GraphicPattern FillPattern
		{
			get { return this.fillPattern; }
			set
			{
				// Setting a fill pattern clears the fill colour through base for the same reason,
				// so that only one of the two is ever active.
				base.FillColor = null;
				this.fillPattern = value;
			}
		}

		/// <summary>
		/// Gets or sets graphic soft mask.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal GraphicSoftMask DisconnectToolbar
		{
			get { return this.softMask; }
			set { this.softMask = value; }
		}

		/// <summary>
		/// Indicates whether content should be excluded from rendering.
		/// </summary>
		internal bool HideQueue
		{
			get { return this.excludeContent; }
			set { this.excludeContent = value; }
		}

		/// <summary>
		/// Gets or sets clipping nesting level.
		/// </summary>
		internal int ClearControl
		{
			get { return this.clippingLevel; }
			set { this.clippingLevel = value; }
		}

		/// <summary>
		/// Gets or sets PDF document emulator.
		/// </summary>
		internal PartitionResolver InsertEmulator
		{
			get { return this.emulator; }
			set { this.emulator = value; }
		}

		/// <summary>
		/// Gets or sets glyphs to nullify.
		/// </summary>
		internal List<GlyphDisplayContext> UnregisterSymbol
		{
			get { return this.glyphsToNullify; }
			set { this.glyphsToNullify = value; }
		}

		/// <summary>
		/// Gets or sets the graphics path to be used when clipping.
		/// </summary>
		internal ExtensibleGraphicPath ChangeComponent
		{
			get { return this.clipPath; }
			set { this.clipPath = value; }
		}

		/// <summary>
		/// Gets or sets text drawing matrix.
		/// </summary>
		internal PdfMatrix ResolveToolbox
		{
			get { return this.textMatrix; }
			set { this.textMatrix = value; }
		}

		/// <summary>
		/// Gets or sets text line position matrix.
		/// </summary>
		internal PdfMatrix PublishMenuItem
		{
			get { return this.textLineMatrix; }
			set { this.textLineMatrix = value; }
		}
	}
}
#endregion

#region MivaFen.Rendering.PdfRenderingError.cs
namespace MivaFen.Rendering
{
	/// <summary>
	/// Represents PDF rendering error.
	/// </summary>
	public class PdfRenderingError
	{
		private int pageNumber;

		private PdfRenderingErrorType errorType;

		private string message;

		/// <summary>
		/// Errors are created only inside this assembly and are read-only afterwards.
		/// </summary>
		internal PdfRenderingError(int pageNumber, PdfRenderingErrorType errorType, string message)
		{
			this.pageNumber = pageNumber;
			this.errorType = errorType;
			this.message = message;
		}

		/// <summary>
		/// Returns PDF page number.
		/// </summary>
		public int PageNumber
		{
			get { return this.pageNumber; }
		}

		/// <summary>
		/// Returns error type.
		/// </summary>
		public PdfRenderingErrorType ErrorType
		{
			get { return this.errorType; }
		}

		/// <summary>
		/// Returns error message.
		/// </summary>
		public string Message
		{
			get { return this.message; }
		}
	}
}
#endregion

#region MivaFen.Rendering.PdfRendererImageOptions.cs
namespace MivaFen.Rendering
{
	/// <summary>
	/// Represents PDF renderer image options.
	/// </summary>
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
		/// Initializes a new instance of the <see cref="PdfRendererImageOptions" /> class.
		/// </summary>
		public PdfRendererImageOptions()
		{
			// By default, transparent images use bicubic filtering in both directions. Opaque,
			// indexed and black-white images use nearest neighbour when enlarged and bicubic when
			// reduced.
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
		/// Gets or sets transparent image upscaling algorithm.
		/// </summary>
		public PdfRendererImageScalingMode TransparentImageUpscalingMode
		{
			get { return this.transparentImageUpscalingMode; }
			set { this.transparentImageUpscalingMode = value; }
		}

		/// <summary>
		/// Gets or sets transparent image downscaling algorithm.
		/// </summary>
		public PdfRendererImageScalingMode TransparentImageDownscalingMode
		{
			get { return this.transparentImageDownscalingMode; }
			set { this.transparentImageDownscalingMode = value; }
		}

		/// <summary>
		/// Gets or sets opaque image upscaling algorithm.
		/// </summary>
		public PdfRendererImageScalingMode OpaqueImageUpscalingMode
		{
			get { return this.opaqueImageUpscalingMode; }
			set { this.opaqueImageUpscalingMode = value; }
		}

		/// <summary>
		/// Gets or sets opaque image downscaling algorithm.
		/// </summary>
		public PdfRendererImageScalingMode OpaqueImageDownscalingMode
		{
			get { return this.opaqueImageDownscalingMode; }
			set { this.opaqueImageDownscalingMode = value; }
		}

		/// <summary>
		/// Gets or sets indexed image upscaling algorithm.
		/// </summary>
		public PdfRendererImageScalingMode IndexedImageUpscalingMode
		{
			get { return this.indexedImageUpscalingMode; }
			set { this.indexedImageUpscalingMode = value; }
		}

		/// <summary>
		/// Gets or sets indexed image downscaling algorithm.
		/// </summary>
		public PdfRendererImageScalingMode IndexedImageDownscalingMode
		{
			get { return this.indexedImageDownscalingMode; }
			set { this.indexedImageDownscalingMode = value; }
		}

		/// <summary>
		/// Gets or sets black-white image upscaling algorithm.
		/// </summary>
		public PdfRendererImageScalingMode BlackWhiteImageUpscalingMode
		{
			get { return this.blackWhiteImageUpscalingMode; }
			set { this.blackWhiteImageUpscalingMode = value; }
		}

		/// <summary>
		/// Gets or sets black-white image downscaling algorithm.
		/// </summary>
		public PdfRendererImageScalingMode BlackWhiteImageDownscalingMode
		{
			get { return this.blackWhiteImageDownscalingMode; }
			set { this.blackWhiteImageDownscalingMode = value; }
		}
	}
}
#endregion

#region MivaFen.Rendering.PdfRendererSettings.cs
namespace MivaFen.Rendering
{
	/// <summary>
	/// Represents PDF renderer settings.
	/// </summary>
	public class PdfRendererSettings
	{
		private Dictionary<long, object> globalCache;

		private PdfCosDictionary sortDictionary;

		private bool clearBackground;

		private int backgroundColor;

		private double dpiX;

		private double dpiY;

		private double infoDpiX;

		private double infoDpiY;

		private PdfRenderingSurface renderingSurface;

		private bool snapRectanglesToGrid;

		private bool enableRenderingCache;

		private PdfFontSubstitution fontSubstitution;

		private bool renderText;

		private bool renderImages;

		private bool renderGraphics;

		private bool renderAnnotations;

		private bool renderFormFields;

		private PdfRenderingErrorHandling errorHandling;

		private PdfLayerRenderTarget layerRenderTarget;

		private int renderThreadCount;

		private PdfRendererImageOptions imageOptions;

		private PdfVisualRectangle renderArea;

		private PdfSize outputImageSize;

		private bool isViewerContext;

		private PdfRendererContext internalContext;

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfRendererSettings" /> class, using 96 DPI and null <see cref="PdfRenderingSurface" />.
		/// </summary>
		public PdfRendererSettings()
			: this(96, 96)
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfRendererSettings" /> class, using specified DPI values and null <see cref="PdfRenderingSurface" />.
		/// </summary>
		/// <param name="dpiX">Horizontal scale.</param>
		/// <param name="dpiY">Vertical scale.</param>
		public PdfRendererSettings(double dpiX, double dpiY)
			: this(dpiX, dpiY, null)
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfRendererSettings" /> class, using specified parameters.
		/// </summary>
		/// <param name="dpiX">Horizontal scale.</param>
		/// <param name="dpiY">Vertical scale.</param>
		/// <param name="renderingSurface">Rendering surface.</param>
		public PdfRendererSettings(double dpiX, double dpiY, PdfRenderingSurface renderingSurface)
		{
			this.dpiX = dpiX;
			this.dpiY = dpiY;
			// The reported DPI starts equal to the scale DPI. For example, new
			// PdfRendererSettings(150, 300) reports 150 and 300 until InfoDpiX or InfoDpiY is set.
			this.infoDpiX = dpiX;
			this.infoDpiY = dpiY;
			this.renderingSurface = renderingSurface;
			// The default 16777215 is 0xFFFFFF, every RGB byte at 255. Assigning the field
			// directly leaves clearBackground false, so the surface is cleared only after a caller
			// sets BackgroundColor.
			this.backgroundColor = 16777215;
			this.clearBackground = false;
			this.snapRectanglesToGrid = false;
			this.enableRenderingCache = false;
			this.renderText = true;
			this.renderImages = true;
			this.renderGraphics = true;
			this.renderAnnotations = true;
			this.renderFormFields = true;
			this.errorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;
			// Each settings instance owns its own cache dictionary, keyed by long. The dictionary
			// is not shared between instances and only its contents can change.
			this.globalCache = new Dictionary<long, object>();
			// A value of 0 is the default thread count. RenderThreadCount limits it to 0, 1, 2 or
			// 4.
			this.renderThreadCount = 0;
			this.IsViewerContext = false;
			this.layerRenderTarget = PdfLayerRenderTarget.AllContent;
			// Image scaling options are created once here. The ImageOptions property has no
			// setter, so callers adjust this instance in place.
			this.imageOptions = new PdfRendererImageOptions();
			// A fresh context is created per settings object. It can be replaced through
			// InternalContext.
			this.internalContext = new PdfRendererContext();
		}

		/// <summary>
		/// Gets cache dictionary.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Dictionary<long, object> GlobalCache
		{
			get { return this.globalCache; }
		}

		/// <summary>
		/// Gets or sets sort dictionary (used by PDF viewer).
		/// </summary>
		internal PdfCosDictionary SortBuilder
		{
			get { return this.sortDictionary; }
			set { this.sortDictionary = value; }
		}

		/// <summary>
		/// Gets whether the current graphics surface should be cleared.
		/// </summary>
		internal bool ClearServer
		{
			get { return this.clearBackground; }
		}

		/// <summary>
		/// Returns or sets background color (device color space encoded as RGB byte values).
		/// </summary>
		public int BackgroundColor
		{
			get { return this.backgroundColor; }
			set
			{
				// Any assignment, even of the current value, turns clearing on. Nothing shown
				// turns it back off.
				this.backgroundColor = value;
				this.clearBackground = true;
			}
		}

		/// <summary>
		/// Gets or sets horizontal DPI.
		/// </summary>
		public double DpiX
		{
			get { return this.dpiX; }
			set
			{
				// Setting DpiX also overwrites InfoDpiX. To keep a different reported value, set
				// InfoDpiX after DpiX, because the reverse order loses it.
				this.dpiX = value;
				this.infoDpiX = value;
			}
		}

		/// <summary>
		/// Gets or sets vertical DPI.
		/// </summary>
		public double DpiY
		{
			get { return this.dpiY; }
			set
			{
				// Setting DpiY also overwrites InfoDpiY. To keep a different reported value, set
				// InfoDpiY after DpiY.
				this.dpiY = value;
				this.infoDpiY = value;
			}
		}

		/// <summary>
		/// Returns real horizontal DPI.
		/// </summary>
		public double InfoDpiX
		{
			get { return this.infoDpiX; }
			// This changes only the reported value. The scale held in dpiX is left as it is.
			set { this.infoDpiX = value; }
		}

		/// <summary>
		/// Returns real vertical DPI.
		/// </summary>
		public double InfoDpiY
		{
			get { return this.infoDpiY; }
			set { this.infoDpiY = value; }
		}

		/// <summary>
		/// Gets or sets renderer canvas (graphics surface).
		/// </summary>
		public PdfRenderingSurface RenderingSurface
		{
			get { return this.renderingSurface; }
			set { this.renderingSurface = value; }
		}

		/// <summary>
		/// Gets or sets value indicating whether vector drawing primitives should be aligned to rendering units grid.
		/// </summary>
		public bool SnapRectanglesToGrid
		{
			get { return this.snapRectanglesToGrid; }
			set { this.snapRectanglesToGrid = value; }
		}

		/// <summary>
		/// Gets or sets value indicating whether image rendering result should be cached.
		/// </summary>
		public bool EnableRenderingCache
		{
			get { return this.enableRenderingCache; }
			set { this.enableRenderingCache = value; }
		}

		/// <summary>
		/// Gets or sets font substitution.
		/// </summary>
		public PdfFontSubstitution FontSubstitution
		{
			get { return this.fontSubstitution; }
			set { this.fontSubstitution = value; }
		}

		/// <summary>
		/// Gets or sets whether text should be rendered.
		/// </summary>
		public bool RenderText
		{
			get { return this.renderText; }
			set { this.renderText = value; }
		}

		/// <summary>
		/// Gets or sets whether images should be rendered.
		/// </summary>
		public bool RenderImages
		{
			get { return this.renderImages; }
			set { this.renderImages = value; }
		}

		/// <summary>
		/// Gets or sets whether vector graphics should be rendered.
		/// </summary>
		public bool RenderGraphics
		{
			get { return this.renderGraphics; }
			set { this.renderGraphics = value; }
		}

		/// <summary>
		/// Gets or sets whether annotation appearance streams should be rendered.
		/// </summary>
		public bool RenderAnnotations
		{
			get { return this.renderAnnotations; }
			set { this.renderAnnotations = value; }
		}

		/// <summary>
		/// Gets or sets whether form fields appearance streams should be rendered.
		/// </summary>
		public bool RenderFormFields
		{
			get { return this.renderFormFields; }
			set { this.renderFormFields = value; }
		}

		/// <summary>
		/// Gets or sets content error handling mode.
		/// </summary>
		public PdfRenderingErrorHandling ErrorHandling
		{
			get { return this.errorHandling; }
			set { this.errorHandling = value; }
		}

		/// <summary>
		/// Gets or sets layer render target.
		/// </summary>
		public PdfLayerRenderTarget LayerRenderTarget
		{
			get { return this.layerRenderTarget; }
			set { this.layerRenderTarget = value; }
		}

		/// <summary>
		/// Gets or sets number of threads to use in multithread rendering.
		/// </summary>
		public int RenderThreadCount
		{
			get { return this.renderThreadCount; }
			set
			{
				// Only 0, 1, 2 and 4 are accepted. Any other count, such as 3 or 8, throws
				// ArgumentOutOfRangeException and leaves the previous value in place.
				switch (value)
				{
					case 0:
					case 1:
					case 2:
					case 4:
						this.renderThreadCount = value;
						break;
					default:
						throw new ArgumentOutOfRangeException();
				}
			}
		}

		/// <summary>
		/// Gets rendering time image options.
		/// </summary>
		public PdfRendererImageOptions ImageOptions
		{
			get { return this.imageOptions; }
		}

		/// <summary>
		/// Gets or sets visible canvas area.
		/// </summary>
		public PdfVisualRectangle RenderArea
		{
			get { return this.renderArea; }
			set { this.renderArea = value; }
		}

		/// <summary>
		/// Gets or sets output image size.
		/// </summary>
		public PdfSize OutputImageSize
		{
			get { return this.outputImageSize; }
			set { this.outputImageSize = value; }
		}

		/// <summary>
		/// Gets or sets viewer context.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsViewerContext
		{
			get { return this.isViewerContext; }
			set { this.isViewerContext = value; }
		}

		/// <summary>
		/// Gets internal renderer context.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfRendererContext InternalContext
		{
			get { return this.internalContext; }
			set { this.internalContext = value; }
		}
	}
}
#endregion

#region MivaFen.Rendering.PdfRendererContext.cs
namespace MivaFen.Rendering
{
	/// <summary>
	/// Represents PDF renderer context.
	/// </summary>
	public class PdfRendererContext
	{
		/// <summary>
		/// Context fields start as null. Callers create the buffer and the paths and assign them
		/// here.
		/// </summary>
		private byte[] renderListWorkbuffer;

		private MivaFen.Rendering.Core.ExtensibleGraphicPath parsingGraphicPath;

		private MivaFen.Rendering.Core.ExtensibleGraphicPath renderingGraphicPath;

		private object data;

		/// <summary>
		/// Gets or sets render list workbuffer.
		/// </summary>
		public byte[] RenderListWorkbuffer
		{
			get { return this.renderListWorkbuffer; }
			set { this.renderListWorkbuffer = value; }
		}

		/// <summary>
		/// Gets or sets graphics path for complex rendering.
		/// </summary>
		public MivaFen.Rendering.Core.ExtensibleGraphicPath ParsingGraphicPath
		{
			get { return this.parsingGraphicPath; }
			set { this.parsingGraphicPath = value; }
		}

		/// <summary>
		/// Gets or sets graphics path for complex rendering.
		/// </summary>
		public MivaFen.Rendering.Core.ExtensibleGraphicPath RenderingGraphicPath
		{
			get { return this.renderingGraphicPath; }
			set { this.renderingGraphicPath = value; }
		}

		/// <summary>
		/// Gets or sets custom data.
		/// </summary>
		public object Data
		{
			get { return this.data; }
			set { this.data = value; }
		}
	}
}
#endregion
