using System;
using System.Collections.Generic;
using System.ComponentModel;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Render.Win;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Rendering
{
	/// <summary>
	/// Defines the PDF rendering settings.
	/// </summary>
    public class PdfRendererSettings
    {
        /// <summary>
        /// The dpi values set the output scale, e.g. a 612-point-wide page at 96 dpi renders 612 /
        /// 72 * 96 = 816 pixels wide.
        /// </summary>
        private double dpiX;
        private double dpiY;
        /// <summary>
        /// Colour is packed as 0xRRGGBB in an int; the default 0xFFFFFF is white.
        /// </summary>
        private int backgroundColor;
        /// <summary>
        /// Records whether a caller assigned a colour, so an explicitly chosen white can be told
        /// apart from the default.
        /// </summary>
        private bool backgroundColorSet;
        private bool renderText;
        private bool renderImages;
        private bool renderGraphics;
        private bool renderAnnotations;
        private bool renderFormFields;
        private PdfRenderingErrorHandling errorHandling;
        private PdfLayerRenderTarget layerRenderTarget;
        private int renderThreadCount;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfRendererSettings"/> class.
        /// </summary>
        public PdfRendererSettings()
            : this(96, 96)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfRendererSettings"/> class.
        /// </summary>
        /// <param name="dpiX">X dpi used to render PDF.</param>
        /// <param name="dpiY">Y dpi used to render PDF.</param>
        public PdfRendererSettings(double dpiX, double dpiY)
            : this(dpiX, dpiY, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfRendererSettings"/> class.
        /// </summary>
        /// <param name="dpiX">X dpi used to render PDF.</param>
        /// <param name="dpiY">Y dpi used to render PDF.</param>
        /// <param name="renderingSurface">Rendering surface.</param>
        public PdfRendererSettings(double dpiX, double dpiY, PdfRenderingSurface renderingSurface)
        {
            // The DpiX and DpiY setters also copy into InfoDpiX and InfoDpiY, so the info dpi
            // follows the render dpi unless set afterwards.
            this.DpiX = dpiX;
            this.DpiY = dpiY;
            this.InfoDpiX = dpiX;
            this.InfoDpiY = dpiY;
            this.RenderingSurface = renderingSurface;
            // The backing field is written directly so that the default colour does not mark the
            // background as set.
            this.backgroundColor  = 0xFFFFFF;
            this.backgroundColorSet = false;
            this.SnapRectanglesToGrid = false;
            this.EnableRenderingCache = false;
            this.renderText = true;
            this.RenderImages = true;
            this.RenderGraphics = true;
            this.RenderAnnotations = true;
            this.RenderFormFields = true;
            // By default, errors in page content are ignored so the rest of the page still
            // renders.
            this.errorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;
			// The cache is created here, so it is never null, but it starts empty.
			this.GlobalCache = new Dictionary<long, object>();
			// The backing field is written directly, skipping the setter's check; 0 is also an
			// allowed setter value.
			renderThreadCount = 0;
			this.IsViewerContext = false;
            this.layerRenderTarget = PdfLayerRenderTarget.AllContent;
            // Each settings object gets its own image options and context, so instances never
            // share them.
            this.ImageOptions = new PdfRendererImageOptions();
            this.InternalContext = new PdfRendererContext();
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public Dictionary<long, object> GlobalCache { get; private set; }
		

		/// <summary>
		/// Internal only; the constructor never assigns it, so it is null until set.
		/// </summary>
		internal PdfCosDictionary Resources { get; set; }
		/// <summary>
		/// True only after BackgroundColor is assigned through its setter, even if the value is
		/// still white.
		/// </summary>
		internal bool AttachStream { get { return this.backgroundColorSet; } }

        /// <summary>
        /// Gets or sets the background color of the rendering surface.
        /// </summary>
        public int BackgroundColor
        {
            get { return this.backgroundColor; }
            // Any assignment, even of the current value, makes AttachStream true; nothing resets
            // it.
            set { this.backgroundColor = value; this.backgroundColorSet = true; }
        }

        /// <summary>
        /// Gets or sets the rendering X dpi.
        /// </summary>
        public double DpiX { get { return this.dpiX; } set { this.dpiX = value; this.InfoDpiX = value; } }

        /// <summary>
        /// Gets or sets the rendering Y dpi.
        /// </summary>
        public double DpiY { get { return this.dpiY; } set { this.dpiY = value; this.InfoDpiY = value; } }

        /// <summary>
        /// Gets or sets the information area X dpi.
        /// </summary>
        public double InfoDpiX { get; set; }

        /// <summary>
        /// Gets or sets the information area Y dpi.
        /// </summary>
        public double InfoDpiY { get; set; }

        /// <summary>
        /// Gets rendering surface.
        /// </summary>
        public PdfRenderingSurface RenderingSurface { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether rendered rectangles will be snaped to grid (removes artifacts).
        /// </summary>
        public bool SnapRectanglesToGrid { get; set; }

		/// <summary>
		/// Gets or sets a valuec indicating whether rendering cache will be enabled (required for some operations).
		/// </summary>
		public bool EnableRenderingCache { get; set; }

        /// <summary>
        /// Gets or sets font substitution.
        /// </summary>
        public PdfFontSubstitution FontSubstitution { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether text will be rendered.
        /// </summary>
        public bool RenderText { get { return this.renderText; } set { this.renderText = value; } }

        /// <summary>
        /// Gets or sets a value indicating whether images will be rendered.
        /// </summary>
        public bool RenderImages { get { return this.renderImages; } set { this.renderImages = value; } }

        /// <summary>
        /// Gets or sets a value indicating whether graphics will be rendered.
        /// </summary>
        public bool RenderGraphics { get { return this.renderGraphics; } set { this.renderGraphics = value; } }

        /// <summary>
        /// Gets or sets a value indicating whether annotations will be rendered.
        /// </summary>
        public bool RenderAnnotations { get { return this.renderAnnotations; } set { this.renderAnnotations = value; } }

        /// <summary>
        /// Gets or sets a value indicating whether form fields will be rendered.
        /// </summary>
        public bool RenderFormFields { get { return this.renderFormFields; } set { this.renderFormFields = value; } }

        /// <summary>
        /// Gets or sets error handling ways.
        /// </summary>
        public PdfRenderingErrorHandling ErrorHandling { get { return this.errorHandling; } set { this.errorHandling = value; } }

        /// <summary>
        /// Gets or sets the layers to render.
        /// </summary>
        public PdfLayerRenderTarget LayerRenderTarget { get { return this.layerRenderTarget; } set { this.layerRenderTarget = value; } }

		/// <summary>
		/// Gets or sets render thread count.
		/// </summary>
		
		public int RenderThreadCount
		{
			get
			{
				return renderThreadCount;
			}
			set
			{
				// Only 0, 1, 2 and 4 are accepted; 3, negative numbers and anything above 4 throw,
				// and the stored value stays unchanged.
				if (value != 0 && value != 1 && value != 2 && value != 4)
                {
					// The message is read from the embedded string table at this fixed offset.
					throw new ArgumentOutOfRangeException(StringTable.GetString(27298));
                }
                this.renderThreadCount = value;
			}
		}

        /// <summary>
        /// Gets image rendering options.
        /// </summary>
        public PdfRendererImageOptions ImageOptions { get; private set; }

		/// <summary>
		/// Gets or sets rendering area.
		/// </summary>
		
		public PdfVisualRectangle RenderArea { get; set; }

		/// <summary>
		/// Gets or sets output image size.
		/// </summary>
		
		public PdfSize OutputImageSize { get; set; }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsViewerContext { get; set; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfRendererContext InternalContext { get; set; }
    }
}
