using System;
using System.Collections.Generic;
using System.ComponentModel;

using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Rendering
{
    /// <summary>
    /// Class is used to specify rendering settings.
    /// </summary>
    public class PdfRendererSettings
    {

		private Dictionary<Int64, object> _globalCache;

		private PdfCosDictionary _context_filldata;

		private bool _context_loadimage;

        private Int32 _background;

        /// <summary>
        /// Gets or sets horizontal resolution of result.
        /// </summary>
        private Double _dpiX;

        /// <summary>
        /// Gets or sets vertical resolution of result.
        /// </summary>
        private Double _dpiY;

        private Double _infoDpiX;

        private Double _infoDpiY;

        /// <summary>
        /// Gets or sets rendering surface.
        /// </summary>
        private PdfRenderingSurface _renderingSurface;

        /// <summary>
        /// Gets or sets whether rectangles are snapped to grid.
        /// </summary>
        private Boolean _roundRectangles;

        /// <summary>
        /// Gets or sets whether rendering cache is enabled.
        /// </summary>
        private Boolean _enableCaching;

        /// <summary>
        /// Gets or sets font substitution rules.
        /// </summary>
        private PdfFontSubstitution _fontSubstitution;



        

        /// <summary>
        /// Gets or sets whether text is rendered.
        /// </summary>
        private Boolean _renderText;

        /// <summary>
        /// Gets or sets whether images are rendered.
        /// </summary>
        private Boolean _renderImages;

        /// <summary>
        /// Gets or sets whether graphics are rendered.
        /// </summary>
        private Boolean _renderGraphics;

        /// <summary>
        /// Gets or sets whether annotations are rendered.
        /// </summary>
        private Boolean _renderAnnotations;

        /// <summary>
        /// Gets or sets whether form fields are rendered.
        /// </summary>
        private Boolean _renderFormFields;

        /// <summary>
        /// Gets or sets error handling.
        /// </summary>
        private PdfRenderingErrorHandling _errorHandling;

        private PdfLayerRenderTarget _layerRenderTarget;

        private Int32 _threadCount;

        /// <summary>
        /// Gets or sets options used for image scaling.
        /// </summary>
        private PdfRendererImageOptions _imageOptions;

        /// <summary>
        /// Gets or sets region of document pages to display in the viewer.
        /// </summary>
        private PdfVisualRectangle _renderRect;

        /// <summary>
        /// Gets or sets size of result image.
        /// </summary>
        private PdfSize _outputImageSize;

        private Boolean _internal_isviewercontext;

        private PdfRendererContext _internal_context;

        /// <summary>
        /// Initalizes new instance of the PdfRendererSettings class.
        /// </summary>
        public PdfRendererSettings()
			: this(96d, 96d)
        {
        }

        /// <summary>
        /// Initalizes new instance of the 
        /// PdfRendererSettings class.
        /// </summary>
        /// <param name="dpiX">Sets dpiX.</param>
        /// <param name="dpiY">Sets dpiY.</param>
        public PdfRendererSettings(Double dpiX, Double dpiY)
            : this(dpiX, dpiY, null)
        {
        }

        /// <summary>
        /// Initalizes new instance of the 
        /// PdfRendererSettings class.
        /// </summary>
        /// <param name="dpiX">Sets dpiX.</param>
        /// <param name="dpiY">Sets dpiY.</param>
        /// <param name="renderingSurface">Sets rendering surface.</param>
        public PdfRendererSettings(Double dpiX, Double dpiY, PdfRenderingSurface renderingSurface)
        {
			_dpiX = dpiX;
			_dpiY = dpiY;
			_infoDpiX = dpiX;
			_infoDpiY = dpiY;
            _renderingSurface = renderingSurface;
			// Background is a packed RGB integer; 0xFFFFFF is white. Setting BackgroundColor
			// afterwards also raises the IsBackgroundColorSet flag, which the constructor leaves
			// false.
			_background = 0xFFFFFF;
			_context_loadimage = false;
			_roundRectangles = false;
			_enableCaching = false;

			_renderText = true;
			_renderImages = true;
			_renderGraphics = true;
			_renderAnnotations = true;
			_renderFormFields = true;
			// By default errors in page content do not stop rendering.
			_errorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;

			// The cache is created once here and has no setter, so it lives as long as this
			// settings object and is shared by everything holding it.
			_globalCache = new Dictionary<Int64, Object>();

			// Zero is the default and one of the values RenderThreadCount accepts; 1, 2 and 4 are
			// the others.
			_threadCount = 0;

			_internal_isviewercontext = false;
            _layerRenderTarget = PdfLayerRenderTarget.AllContent;
            // Image options are created here and exposed without a setter, so callers change the
            // scaling modes on this instance rather than replacing it.
            _imageOptions = new PdfRendererImageOptions();
            _internal_context = new PdfRendererContext();
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public Dictionary<Int64, object> GlobalCache
        {
			get
			{
				return _globalCache;
			}
        }

		internal PdfCosDictionary OptionalContentProperties
        {
			get
			{
				return _context_filldata;
			}

			set
			{
				_context_filldata = value;
			}
        }

		internal Boolean IsBackgroundColorSet
        {
			get
			{
				return _context_loadimage;
			}
        }

		public Int32 BackgroundColor
        {
            get
            {
                return _background;
            }

            set
            {
				// Writing the background, even with the same value, sets IsBackgroundColorSet;
				// nothing shown ever clears it again.
				_context_loadimage = true;

                _background = value;
            }
        }

        /// <summary>
        /// Gets or sets horizontal resolution of result.
        /// </summary>
        public Double DpiX
        {
            get
            {
                return _dpiX;
            }

            // Setting DpiX also overwrites InfoDpiX, so to keep a different info resolution set
            // InfoDpiX after DpiX.
            set
            {
                _dpiX = value;
				_infoDpiX = value;
            }
        }

        /// <summary>
        /// Gets or sets vertical resolution of result.
        /// </summary>
        public Double DpiY
        {
            get
            {
                return _dpiY;
            }

            // Setting DpiY also overwrites InfoDpiY; set InfoDpiY afterwards to keep a different
            // value.
            set
            {
                _dpiY = value;
				_infoDpiY = value;
            }
        }

        /// <summary>
        /// Starts equal to DpiX and can be changed on its own without affecting the resolution used
        /// for DpiX.
        /// </summary>
        public Double InfoDpiX
        {
            get
            {
                return _infoDpiX;
            }

            set
            {
                _infoDpiX = value;
            }
        }

        public Double InfoDpiY
        {
            get
            {
                return _infoDpiY;
            }

            set
            {
                _infoDpiY = value;
            }
        }

        /// <summary>
        /// Gets or sets rendering surface.
        /// </summary>
        public PdfRenderingSurface RenderingSurface
        {
            get
            {
                return _renderingSurface;
            }

            set
            {
                _renderingSurface = value;
            }
        }

        /// <summary>
        /// Gets or sets whether rectangles are snapped to grid.
        /// </summary>
        public Boolean SnapRectanglesToGrid
        {
            get
            {
                return _roundRectangles;
            }

            set
            {
                _roundRectangles = value;
            }
        }

        /// <summary>
        /// Gets or sets whether rendering cache is enabled.
        /// </summary>
        public Boolean EnableRenderingCache
        {
            get
            {
                return _enableCaching;
            }

            set
            {
                _enableCaching = value;
            }
        }

        /// <summary>
        /// Gets or sets font substitution rules.
        /// </summary>
        public PdfFontSubstitution FontSubstitution
        {
            // Never assigned by the constructors, so it is null until set.
            get 
            { 
                return _fontSubstitution; 
            }

            set 
            {
                _fontSubstitution = value; 
            }
        }

        

        /// <summary>
        /// Gets or sets whether text is rendered.
        /// </summary>
        public Boolean RenderText
        {
            get
            {
                return _renderText;
            }

            set
            {
                _renderText = value;
            }
        }

        /// <summary>
        /// Gets or sets whether images are rendered.
        /// </summary>
        public Boolean RenderImages
        {
            get
            {
                return _renderImages;
            }

            set
            {
                _renderImages = value;
            }
        }

        /// <summary>
        /// Gets or sets whether graphics are rendered.
        /// </summary>
        public Boolean RenderGraphics
        {
            get
            {
                return _renderGraphics;
            }

            set
            {
                _renderGraphics = value;
            }
        }

        /// <summary>
        /// Gets or sets whether annotations are rendered.
        /// </summary>
        public Boolean RenderAnnotations
        {
            get
            {
                return _renderAnnotations;
            }

            set
            {
                _renderAnnotations = value;
            }
        }

        /// <summary>
        /// Gets or sets whether form fields are rendered.
        /// </summary>
        public Boolean RenderFormFields
        {
            get
            {
                return _renderFormFields;
            }

            set
            {
                _renderFormFields = value;
            }
        }

        /// <summary>
		/// Gets or sets error handling.
        /// </summary>
		public PdfRenderingErrorHandling ErrorHandling
        {
            get
            {
				return _errorHandling;
            }

            set
            {
				_errorHandling = value;
            }
        }

		/// <summary>
		/// Gets or sets state of optional content (layers) that will be rendered.
		/// </summary>
        public PdfLayerRenderTarget LayerRenderTarget
        {
			get
			{
				return _layerRenderTarget;
			}

			set
			{
				_layerRenderTarget = value;
			}
        }
        
		/// <summary>
		/// Gets or sets thread count. Supported values 0, 1, 2, 4. Default 0.
		/// </summary>
		public Int32 RenderThreadCount
        {
			get
			{
				return _threadCount;
			}

			set
			{
				// Only 0, 1, 2 and 4 pass; for example 3 or -1 throws and leaves the current count
				// unchanged.
				if ((value != 0 && value != 1) &&
					(value != 2 && value != 4))
				{
					// The single string argument goes to the paramName parameter of
					// ArgumentOutOfRangeException, not to the message.
					throw new ArgumentOutOfRangeException("Unsupported count of established threads.");
				}

				_threadCount = value;
			}
        }

        /// <summary>
        /// Gets options used for image scaling.
        /// </summary>
        public PdfRendererImageOptions ImageOptions
        {
            get
            {
                return _imageOptions;
            }
        }

        /// <summary>
        /// Gets or sets region of document pages to display in the viewer.
        /// </summary>
        public PdfVisualRectangle RenderArea
        {
            // Not set by the constructors, so it keeps the default value of PdfVisualRectangle
            // until assigned.
            get
            {
                return _renderRect;
            }

            set
            {
                _renderRect = value;
            }
        }

        /// <summary>
        /// Gets or sets size of result image.
        /// </summary>
        public PdfSize OutputImageSize
        {
            get
            {
                return _outputImageSize;
            }

            set
            {
                _outputImageSize = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Boolean IsViewerContext
        {
            get
            {
                return _internal_isviewercontext;
            }

            set
            {
                _internal_isviewercontext = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfRendererContext InternalContext
        {
            get
            {
                return _internal_context;
            }

            set
            {
                _internal_context = value;
            }
        }
    }
}
