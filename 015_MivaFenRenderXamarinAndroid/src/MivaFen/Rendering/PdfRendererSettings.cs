/*
 * Collects the options for one rendering pass: output resolution, an optional target surface,
 * content switches, error and layer handling, threading, image scaling, area and output size, plus
 * internal scratch objects. All three constructors end in the full one, which fixes the defaults:
 * 96 by 96 DPI, no surface, a white background that does not count as overridden, every content
 * kind drawn, no grid snapping or rendering cache, page content errors ignored, all layers, and
 * thread count 0. It creates its own global dictionary, image options and internal context, so two
 * settings objects share these only if a caller assigns the same context to both.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Rendering
{
    public class PdfRendererSettings
    {
        /// <summary>
        /// Keyed by long. The dictionary is created once per settings object and is reachable only
        /// through GlobalCache, which has no setter.
        /// </summary>
        private Dictionary<long, object> globalProperties;

        private PdfCosDictionary formResources;

        private bool overrideBackgroundColor;

        private int backgroundColor;

        private double dpiX;

        private double dpiY;

        /// <summary>
        /// The Info DPI pair start as copies of the rendering DPI and are overwritten again
        /// whenever DpiX or DpiY is set.
        /// </summary>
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

        public PdfRendererSettings() : this(96, 96)
        {
        }

        public PdfRendererSettings(double dpiX, double dpiY)
            : this(dpiX, dpiY, null)
        {
        }

        public PdfRendererSettings(double dpiX, double dpiY, PdfRenderingSurface renderingSurface)
        {
            this.dpiX = dpiX;
            this.dpiY = dpiY;
            this.infoDpiX = dpiX;
            this.infoDpiY = dpiY;
            this.renderingSurface = renderingSurface;
            // The colour is 0xFFFFFF while the override flag stays false, so reading
            // BackgroundColor returns white even when no caller has chosen a colour;
            // DisableOptions is what tells the two cases apart.
            this.backgroundColor = 0xFFFFFF;
            this.overrideBackgroundColor = false;

            this.snapRectanglesToGrid = false;
            this.enableRenderingCache = false;
            this.renderText = true;
            this.renderImages = true;
            this.renderGraphics = true;
            this.renderAnnotations = true;
            this.renderFormFields = true;
            this.errorHandling = PdfRenderingErrorHandling.IgnorePageContentErrors;
            this.globalProperties = new Dictionary<long, object>();
            this.renderThreadCount = 0;
            this.isViewerContext = false;
            this.layerRenderTarget = PdfLayerRenderTarget.AllContent;
            this.imageOptions = new PdfRendererImageOptions();
            this.internalContext = new PdfRendererContext();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Dictionary<long, object> GlobalCache
        {
            get { return this.globalProperties; }
        }

        /// <summary>
        /// Reads and writes the formResources field, a PdfCosDictionary that the constructor leaves
        /// null.
        /// </summary>
        internal PdfCosDictionary AllocateDevice
        {
            get
            {
                return this.formResources;
            }
            set
            {
                this.formResources = value;
            }
        }

        /// <summary>
        /// Returns true once BackgroundColor has been set, even to the value it already held;
        /// nothing in this class sets it back to false.
        /// </summary>
        internal bool DisableOptions
        {
            get
            {
                return this.overrideBackgroundColor;
            }
        }

        public int BackgroundColor
        {
            get
            {
                return this.backgroundColor;
            }
            set
            {
                // Both fields change together: a set marks the colour as chosen by the caller,
                // which is the flag DisableOptions exposes.
                this.backgroundColor = value;
                this.overrideBackgroundColor = true;
            }
        }

        public double DpiX
        {
            get
            {
                return this.dpiX;
            }
            set
            {
                // This also resets InfoDpiX, so a different info resolution must be set after
                // DpiX. For example, DpiX = 300 then InfoDpiX = 72 leaves 300 and 72, but the
                // reverse order leaves both at 300.
                this.dpiX = value;
                this.infoDpiX = value;
            }
        }

        public double DpiY
        {
            get
            {
                return this.dpiY;
            }
            set
            {
                this.dpiY = value;
                this.infoDpiY = value;
            }
        }

        /// <summary>
        /// The value is only stored here; changing it leaves DpiX and the rendering resolution
        /// untouched.
        /// </summary>
        public double InfoDpiX
        {
            get
            {
                return this.infoDpiX;
            }
            set
            {
                this.infoDpiX = value;
            }
        }

        public double InfoDpiY
        {
            get
            {
                return this.infoDpiY;
            }
            set
            {
                this.infoDpiY = value;
            }
        }

        public PdfRenderingSurface RenderingSurface
        {
            get
            {
                return this.renderingSurface;
            }
            set
            {
                this.renderingSurface = value;
            }
        }

        public bool SnapRectanglesToGrid
        {
            get
            {
                return this.snapRectanglesToGrid;
            }
            set
            {
                this.snapRectanglesToGrid = value;
            }
        }

        public bool EnableRenderingCache
        {
            get
            {
                return this.enableRenderingCache;
            }
            set
            {
                this.enableRenderingCache = value;
            }
        }

        public PdfFontSubstitution FontSubstitution
        {
            get { return this.fontSubstitution; }
            set { this.fontSubstitution = value; }
        }

        public bool RenderText
        {
            get
            {
                return this.renderText;
            }
            set
            {
                this.renderText = value;
            }
        }

        public bool RenderImages
        {
            get
            {
                return this.renderImages;
            }
            set
            {
                this.renderImages = value;
            }
        }

        public bool RenderGraphics
        {
            get
            {
                return this.renderGraphics;
            }
            set
            {
                this.renderGraphics = value;
            }
        }

        public bool RenderAnnotations
        {
            get
            {
                return this.renderAnnotations;
            }
            set
            {
                this.renderAnnotations = value;
            }
        }

        public bool RenderFormFields
        {
            get
            {
                return this.renderFormFields;
            }
            set
            {
                this.renderFormFields = value;
            }
        }

        public PdfRenderingErrorHandling ErrorHandling
        {
            get { return this.errorHandling; }
            set { this.errorHandling = value; }
        }

        public PdfLayerRenderTarget LayerRenderTarget
        {
            get { return this.layerRenderTarget; }
            set { this.layerRenderTarget = value; }
        }

        public int RenderThreadCount
        {
            get
            {
                return this.renderThreadCount;
            }
            set
            {
                // Only 0, 1, 2 and 4 pass. A value such as 3, 8 or a negative number throws
                // ArgumentOutOfRangeException and leaves the previous count in place.
                if (value != 0 && value != 1 && value != 2 && value != 4)
                {
                    throw new ArgumentOutOfRangeException("value");
                }
                this.renderThreadCount = value;
            }
        }

        /// <summary>
        /// Read-only: the getter always returns the options object made in the constructor, so
        /// callers change its properties in place.
        /// </summary>
        public PdfRendererImageOptions ImageOptions
        {
            get { return this.imageOptions; }
        }

        /// <summary>
        /// The constructor never assigns renderArea, outputImageSize or fontSubstitution, so until
        /// they are set they hold their type's default value.
        /// </summary>
        public PdfVisualRectangle RenderArea
        {
            get { return this.renderArea; }
            set { this.renderArea = value; }
        }

        public PdfSize OutputImageSize
        {
            get { return this.outputImageSize; }
            set { this.outputImageSize = value; }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool IsViewerContext
        {
            get
            {
                return this.isViewerContext;
            }
            set
            {
                this.isViewerContext = value;
            }
        }

        /// <summary>
        /// The context can be replaced, and the setter accepts null, in which case the getter then
        /// returns null.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public PdfRendererContext InternalContext
        {
            get { return this.internalContext; }
            set { this.internalContext = value; }
        }
    }
}
