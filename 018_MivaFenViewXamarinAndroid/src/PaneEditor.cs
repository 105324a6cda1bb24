/*
 * Renders one tile into its ComponentEditor's pixel array on a worker thread, then posts itself
 * back through a SynchronizationContext. DatabaseFactory creates it, sets GraphicRenderer,
 * attaches timeOutImageHandler and queues StartRendering with a render list. Cancel may arrive
 * from another thread at any time, so cancelled is volatile. The zoom passed to the constructor is
 * divided by 100 into one scale ratio used for both axes.
 */
using MivaFen.Rendering;
using System.Collections.Generic;
using System.Threading;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Android
{
	class PaneEditor
    {
        Dictionary<object, object> variables;
        Dictionary<object, object> temporaryVariables;

        PdfTileRenderer _tileRenderer;

        double ratio;
        internal volatile bool cancelled;

        SynchronizationContext _context;

        ComponentEditor _itemRenderer;
        internal SendOrPostCallback timeOutImageHandler;

        IGraphicRenderer _graphicRenderer;

        PdfRenderList _renderList;

        PdfRendererSettings _rendererSettings;

        internal PaneEditor(ComponentEditor itemRenderer, double level, SynchronizationContext context, Dictionary<object, object> temporaryVariables)
        {
            // For example, level 150 gives a ratio of 1.5.
            this.ratio = level / 100;
            this._itemRenderer = itemRenderer;
            this._context = context;
            this.temporaryVariables = temporaryVariables;
            this.variables = new Dictionary<object, object>();

            this._rendererSettings = new PdfRendererSettings();
        }

        internal ComponentEditor ItemRenderer
        {
            get
            {
                return this._itemRenderer;
            }

            set
            {
                this._itemRenderer = value;
            }
        }

        internal IGraphicRenderer GraphicRenderer
        {
            get
            {
                return this._graphicRenderer;
            }

            set
            {
                this._graphicRenderer = value;
            }
        }

        internal PdfRenderList RenderList
        {
            get
            {
                return this._renderList;
            }

            set
            {
                this._renderList = value;
            }
        }

        internal PdfRendererSettings RendererSettings
        {
            get
            {
                return _rendererSettings;
            }

            set
            {
                _rendererSettings = value;
            }
        }

        /// <summary>
        /// The flag is set first, so a cancel that arrives before StartRendering creates the tile
        /// renderer is still seen by the completion handler. The renderer itself is stopped only if
        /// it already exists.
        /// </summary>
        internal void Cancel()
        {
            cancelled = true;
            if (this._tileRenderer != null)
            {
                this._tileRenderer.CancelRendering();
            }
        }

        internal void StartRendering(object state)
        {
            PdfRenderList renderList = (PdfRenderList)state;

            ActivatorManager rectangle = _itemRenderer.tile;

            // A new tile renderer is created per call, and Cancel reaches it through this field.
            _tileRenderer = new PdfTileRenderer(0, 1);
            
            _tileRenderer.GraphicRenderer = this._graphicRenderer;
        
            try
            {
                _rendererSettings.BackgroundColor = -1; // white background.

                // Bounds are converted from x, y, width, height into corner form. The output size
                // is the tile's pixel extent, matching the Pixels length that DatabaseFactory
                // allocated.
                _tileRenderer.RenderTile(_itemRenderer.tile.ImageInternalID, _itemRenderer.Pixels, new BoundingBox(rectangle.bounds[0], rectangle.bounds[1], rectangle.bounds[0] + rectangle.bounds[2], rectangle.bounds[1] + rectangle.bounds[3]), rectangle.visibleCropbox, rectangle.netCount, rectangle.dx, rectangle.dy, rectangle.width - rectangle.dx, rectangle.height - rectangle.dy, ratio, ratio, renderList, _rendererSettings);
            }
            catch 
            {
            
            }

            // Posts even after a failure or cancel, so DatabaseFactory always gets the callback
            // that untracks this renderer and caches or disposes the tile.
            _context.Post(timeOutImageHandler, this);
        }

        /// <summary>
        /// Ignores the state argument and renders with the list stored in RenderList.
        /// </summary>
        internal void Render(object state)
        {
            StartRendering(_renderList);
        }
    }
}
