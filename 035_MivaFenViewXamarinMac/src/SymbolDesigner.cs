using System.Collections.Generic;
using MivaFen.Rendering;
using MivaFen;
using MivaFen.Graphics;
using System.Threading;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Mac
{
    /// <summary>
    /// Represents the provider that renders the render tile in background thread.
    /// </summary>
    internal class RenderTileProvider
    {
        #region Constructors

        /// <summary>
        /// Initializes an instance of <see cref="RenderTileProvider"/> class.
        /// </summary>
        /// <param name="tile">Render tile to render.</param>
        /// <param name="resolution">Rendering resolution in DPI.</param>
        /// <param name="synchronizationContext">SynchronizationContext instance posted after rendering completed.</param>
        /// <param name="sharedProperties">Shared properties.</param>
        internal RenderTileProvider(RenderTile tile, double resolution, 
                                            SynchronizationContext synchronizationContext, 
                                            System.Collections.Generic.Dictionary<object, object> sharedProperties)
        {
            // Example: a resolution of 300 gives a scale of 3.0.
            this.scale = resolution / 100d;

            this.tile = tile;

            this.synchronizationContext = synchronizationContext;

            this.sharedProperties = sharedProperties;

            this.properties = new System.Collections.Generic.Dictionary<object, object>();

            this.settings = new PdfRendererSettings();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Stops process.
        /// </summary>
        internal void Stop()
        {
            // The flag is set before cancelling. tileRenderer is null until Render starts, so a
            // stop before that only sets the flag, which the completion handler reads.
            stopped = true;

            if (tileRenderer != null)
            {
                tileRenderer.CancelRendering();
            }
        }

        /// <summary>
        /// Renders page region to render tile.
        /// </summary>
        /// <param name="state">Page render list.</param>
        internal void Render(object state)
        {
            PdfRenderList renderList = (PdfRenderList)state;

            RenderTileIndex tileIndex = this.tile.tileIndex;

            // A new tile renderer is made on each call, on the worker thread.
            this.tileRenderer = new PdfTileRenderer(0, 1);

            this.tileRenderer.GraphicRenderer = this.graphicRenderer;

            try
            {
                this.settings.BackgroundColor = -1;

                // The page box holds x, y, width and height and is turned into corner coordinates
                // for the bounding box.
                this.tileRenderer.RenderTile(this.tile.tileIndex.Key, this.tile.Pixels,
                                        new BoundingBox(tileIndex.pageBox[0], tileIndex.pageBox[1], 
                                                        tileIndex.pageBox[0] + tileIndex.pageBox[2], tileIndex.pageBox[1] + tileIndex.pageBox[3]),
                                        tileIndex.pageRegion, tileIndex.rotation, tileIndex.left, tileIndex.top,
                                        tileIndex.right - tileIndex.left, tileIndex.bottom - tileIndex.top,
                                        this.scale, this.scale,
                                        renderList, this.settings);
            }
            catch
            {
            }

            // Completion is always posted, even after a stop or an exception, so the caller hears
            // back exactly once per call.
            this.synchronizationContext.Post(this.Completed, this);
        }

        /// <summary>
        /// Renders the tile from the stored render list.
        /// </summary>
        /// <param name="state">State object.</param>
        internal void RenderStored(object state)
        {
            // Renders from the RenderList set earlier instead of the state argument.
            Render(this.renderList);
        }

        #endregion


        #region Properties

        /// <summary>
        /// Gets and sets the render tile to render.
        /// </summary>
        internal RenderTile Tile
        {
            get
            {
                return tile;
            }
            set
            {
                tile = value;
            }
        }

        /// <summary>
        /// Gets or sets the renderer to use for render tile rendering.
        /// </summary>
        internal IGraphicRenderer GraphicRenderer
        {
            get
            {
                return graphicRenderer;
            }
            set
            {
                graphicRenderer = value;
            }
        }

        /// <summary>
        /// Gets or sets the paged render list.
        /// </summary>
        internal PdfRenderList RenderList
        {
            get 
            { 
                return renderList; 
            }
            set
            {
                renderList = value;
            }
        }

        /// <summary>
        /// Gets or sets the renderer settings.
        /// </summary>
        internal PdfRendererSettings Settings
        {
            get 
            { 
                return settings;
            }
            set
            {
                settings = value;
            }
        }

        #endregion

        #region Privates

        /// <summary>
        /// Represents the own properties.
        /// </summary>
        private Dictionary<object, object> properties;

        /// <summary>
        /// Represents the shared properties.
        /// </summary>
        private Dictionary<object, object> sharedProperties;

        /// <summary>
        /// Represents the tile renderer.
        /// </summary>
        private PdfTileRenderer tileRenderer;

        /// <summary>
        /// Represents the render tile zoom factor.
        /// </summary>
        private double scale;

        /// <summary>
        /// Represents value indicate if process stopped.
        /// </summary>
        internal volatile bool stopped;
        
        /// <summary>
        /// Represents the SynchronizationContext instance which posts rendering complete.
        /// </summary>
        private SynchronizationContext synchronizationContext;
        
        /// <summary>
        /// Represents the render tile to render.
        /// </summary>
        private RenderTile tile;

        /// <summary>
        /// Represents the callback invoked when rendering completed.
        /// </summary>
        internal SendOrPostCallback Completed;

        /// <summary>
        /// Represents the renderer to use for render tile rendering.
        /// </summary>
        private IGraphicRenderer graphicRenderer;

        /// <summary>
        /// Represents the paged render list.
        /// </summary>
        private PdfRenderList renderList;

        /// <summary>
        /// Represents the renderer settings.
        /// </summary>
        private PdfRendererSettings settings;

        #endregion
	}


	/// <summary>
	/// Represents the range of a command.
	/// </summary>
	internal class LineInfo
	{
		/// <summary>
		/// Initializes an instance of <see cref="LineInfo" /> class.
		/// </summary>
		/// <param name="start">Start of the command.</param>
		/// <param name="length">Length of the command.</param>
		internal LineInfo(int start, int length)
		{
			this.start = start;
			this.length = length;
		}

		/// <summary>
		/// Start of the command.
		/// </summary>
		internal int start;

		/// <summary>
		/// Length of the command.
		/// </summary>
		internal int length;

	}
}
