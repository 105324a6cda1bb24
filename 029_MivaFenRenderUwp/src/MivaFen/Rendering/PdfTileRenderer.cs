using System;
using System.Collections.Generic;
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Rendering
{
    /// <summary>
    /// Represents PDF page content renderer intended to be used on multiple threads.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class PdfTileRenderer
    {
        /// <summary>
        /// Each instance has its own thread index and the total thread count, which is passed on to
        /// the default renderer that Initialize creates.
        /// </summary>
        private int threadID;
        private int tileID;
        private int totalThreadCount;
        private Dictionary<object, object> renderingCache;
        /// <summary>
        /// Volatile because CancelRendering may be called from another thread while
        /// RenderNodes reads this flag before every node. Nothing in this class clears it,
        /// so once set, every later walk by this instance stops before its first node.
        /// </summary>
        private volatile bool cancelRendering;

        /// <summary>
        /// A callback that can be used to report the rendering progress.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public TileRenderingProgress TileRenderingProgress;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfTileRenderer(int threadID, int threadCount)
        {
			// RenderNodes moves from node to node through this provider, so it has to
			// exist before any rendering call.
			renderNodeProvider = new PdfRenderNode.PdfRenderNodeProvider();
                
            this.threadID = threadID;
            this.totalThreadCount = threadCount;

            renderingCache = new Dictionary<object, object>();

            transformation = new PdfMatrix();

            this.enableRenderingCache = false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfTileRenderer(int threadID, int threadCount, bool enableRenderingCache)
            : this(threadID, threadCount)
        {
            this.enableRenderingCache = enableRenderingCache;
        }
       
        /// <summary>
        /// Creates new instance of <see cref="PdfTileRenderer"/>.
        /// </summary>
        /// <param name="threadID">The thread ID.</param>
        /// <param name="threadCount">The total thread count.</param>
        /// <param name="renderingCache">The shared rendering cache.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfTileRenderer(int threadID, int threadCount, Dictionary<object, object> renderingCache)
        {
            // This dictionary may be shared by several renderers. Pattern tiles are stored and
            // reused through it, and Reset clears it for every renderer that shares it.
            this.renderingCache = renderingCache;
            renderNodeProvider = new PdfRenderNode.PdfRenderNodeProvider();
            transformation = new PdfMatrix();
            
            this.threadID = threadID;
            this.totalThreadCount = threadCount;
        }

        protected bool enableRenderingCache;

        protected Core.IGraphicRenderer graphicRenderer;

        /// <summary>
        /// Gets or sets the graphic renderer.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Core.IGraphicRenderer GraphicRenderer
        {
            get { return graphicRenderer; }
            set { graphicRenderer = value; }
        }

		protected PdfRenderNode.PdfRenderNodeProvider renderNodeProvider;

		/// <summary>
		/// Gets or sets the Render Node provider.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfRenderNode.PdfRenderNodeProvider RenderNodeProvider
		{
			get { return renderNodeProvider; }
			set { renderNodeProvider = value; }
		}

        /// <summary>
        /// Resets this instance.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public void Reset()
        {
            // Clears the shared dictionary too, so this affects every renderer built with the same
            // cache instance.
            renderingCache.Clear();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void RenderSurface(PdfRenderingSurface rs, BoundingBox pageImageBounds, BoundingBox initialClipRectangle, 
            PdfStandardRectangle pageBox, PdfRendererSettings settings, PdfRenderList renderList, int rotation, double userUnit)
		{

            // The order matters. Initialize clears the surface and initialises the graphic
            // renderer, the walk then draws into it, and Release releases the renderer last.
            Initialize(rs, pageImageBounds, initialClipRectangle, pageBox, settings, rotation, userUnit);

            RenderNodes(renderList.Root, settings);

            Release();
        }


        /// <summary>
        /// Renders the page tile.
        /// </summary>
        /// <param name="tileID">The ID number of the tile.</param>
        /// <param name="tileSurface">Tile surface</param>
        /// <param name="pageImageBounds">The bounding box that describes the boundaries of the page tile in user space.</param>
        /// <param name="pageBox">The page or annotation boundaries.</param>
        /// <param name="pageRotation">The page rotation value in degrees.</param>
        /// <param name="x">The x axis coordinate of the left edge of the tile in the final image.</param>
        /// <param name="y">The y axis coordinate of the bottom edge of the tile in the final image.</param>
        /// <param name="width">The width of the tile in pixel or in other units of measurement.</param>
        /// <param name="height">The height of the tile in pixel or in other units of measurement.</param>
        /// <param name="scaleX">The horizontal scaling factor. A scaleX of 1.5d is equal to zoom level of 150%.</param>
        /// <param name="scaleY">The vertical scaling factor. A scaleY of 1.5d is equal to zoom level of 150%.</param>
        /// <param name="renderList">The render list.</param>
        /// <param name="rendererSettings">The renderer settings.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void RenderTile(int tileID, int[] tileSurface, BoundingBox pageImageBounds, PdfStandardRectangle pageBox, int pageRotation, int x, int y, 
            int width, int height, double scaleX, double scaleY, PdfRenderList renderList, PdfRendererSettings rendererSettings)
        {
            this.tileID = tileID;

            BoundingBox tileBounds = new BoundingBox(x, y, x + width, y + height);

            PdfRenderingSurface surface = null;

            // The default renderer is created only once, with a thread count of 1, and is kept for
            // later tiles on this instance. A renderer of any other type always gets rotation 0.
            if (graphicRenderer == null)
            {
                //if GraphicRenderer is not supplied use the default
                graphicRenderer = new Render.Uwp.DefaultGraphicRenderer(1, rendererSettings);
            }
            else if (!(graphicRenderer is Render.Uwp.DefaultGraphicRenderer))
            {
                //tile rotation is not supported
                pageRotation = 0;
            }

            surface = graphicRenderer.CreatePreferredSurface(tileSurface, x, y, width, height);
            graphicRenderer.SetThreadID(this.threadID);
            // The tile is filled with the background colour before anything is drawn, so areas
            // with no content keep that colour.
            surface.Clear(rendererSettings.BackgroundColor);
            
            PdfMatrix rm = graphicRenderer.GetRenderingMatrix(pageBox.LLX, pageBox.LLY, pageBox.URX, pageBox.URY, pageRotation);
            graphicRenderer.Init(surface, rm, pageImageBounds, null, pageBox, renderList.Rotation, scaleX, scaleY, true);

            // The walk gets DPI values of 72 × scale, so the soft-mask and group scale it derives
            // equals the tile scale. For example, scale 1.5 gives 108 DPI, which gives back 1.5.
            RenderNodes(renderList.Root, new PdfRendererSettings(72d * scaleX, 72d * scaleY));
            graphicRenderer.Release();            
        }

        /// <summary>
        /// Cancels the rendering.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void CancelRendering()
        {
            // This only raises the flag. The walk stops at the next node, and the caller still
            // releases the renderer afterwards.
            cancelRendering = true;
        }

        internal virtual void Initialize(PdfRenderingSurface renderingSurface, BoundingBox pageImageBounds, BoundingBox initialClipRectangle,
            PdfStandardRectangle pageBox, PdfRendererSettings settings, int rotation, double userUnit)
        {
            // IsNativeFormat is the inverse of IsBackgroundColorSet. On an ARGB surface it decides
            // whether UpdateGroup flattens pixels onto white.
            renderingSurface.Clear(settings.BackgroundColor);
            renderingSurface.IsNativeFormat = !settings.IsBackgroundColorSet;

            // Moves the bounds to the origin while keeping their size. For example, (100, 200,
            // 700, 1000) becomes (0, 0, 600, 800).
            pageImageBounds.X2 -= pageImageBounds.X1;
            pageImageBounds.Y2 -= pageImageBounds.Y1;
            pageImageBounds.X1 = 0;
            pageImageBounds.Y1 = 0;
            renderingSurface.Bounds = pageImageBounds;

            if (this.graphicRenderer == null)
            {
                // The default renderer is created with the total thread count, and SetThreadID
                // then selects this renderer's thread index.
                this.graphicRenderer = new Render.Uwp.DefaultGraphicRenderer(this.totalThreadCount, settings);                
            }

            this.graphicRenderer.SetThreadID(threadID);

            PdfMatrix rm = this.graphicRenderer.GetRenderingMatrix(pageBox.LLX, pageBox.LLY, pageBox.URX, pageBox.URY, rotation);

            // Scale = UserUnit × DPI / 72. For example, UserUnit 1 at 144 DPI gives 2, and
            // UserUnit 2 at 72 DPI also gives 2.
            this.graphicRenderer.Init(renderingSurface, rm, pageImageBounds, initialClipRectangle, pageBox, rotation, userUnit * settings.DpiX / 72d, userUnit * settings.DpiY / 72d, 
                settings.SnapRectanglesToGrid);

        }

        internal virtual void Release()
        {
            graphicRenderer.Release();
        }

		internal virtual void RenderNodes(Core.PdfRenderNode root, PdfRendererSettings settings)
        {
            // 72 DPI maps to a scale of 1. This scale is used only for soft masks and transparency
            // groups.
            double scaleX = settings.DpiX / 72.0;
            double scaleY = settings.DpiY / 72.0;
         
            PdfRenderNode current = root;

            int i = 0;
            // The walk ends at a null node or at the ParseComplete node, and that final node is
            // not executed.
            while (current != null && current.Command != PdfRenderCommand.ParseComplete)
            {
                if (cancelRendering)
                {
                    break;
                }

                switch (current.Command)
                {
                    case PdfRenderCommand.SaveGraphicsState:
                        graphicRenderer.SaveGraphicsState(current);
                        break;
                    case PdfRenderCommand.RestoreGraphicsState:
                        graphicRenderer.RestoreGraphicsState(current);
                        break;
                    case PdfRenderCommand.SetBlendMode:
                        graphicRenderer.SetBlendMode(current);
                        break;
                    case PdfRenderCommand.StrokePath:
                        // Bit 0 of Flags marks text. Text paths follow RenderText and other paths
                        // follow RenderGraphics. Skipped nodes advance through Next instead of the
                        // provider and are not counted for progress.
                        if ((current.Flags & 1u) == 1u && !settings.RenderText)
                        {
                            current = current.Next;
                            continue;
                        }
                        if ((current.Flags & 1u) != 1u && !settings.RenderGraphics)
                        { 
                            current = current.Next;
                            continue;
                        }
                        graphicRenderer.StrokePath(current);
                        break;
                    case PdfRenderCommand.FillPath:
                        if ((current.Flags & 1u) == 1u && !settings.RenderText)
                        {
                            current = current.Next;
                            continue;
                        }
                        if ((current.Flags & 1u) != 1u && !settings.RenderGraphics)
                        {
                            current = current.Next;
                            continue;
                        }
                        graphicRenderer.FillPath(current);
                        break;
                    case PdfRenderCommand.ClipPath:
                        graphicRenderer.ClipPath(current);
                        break;
                    case PdfRenderCommand.ClipStrokePath:
                        graphicRenderer.ClipStrokePath(current);
                        break;		
                    // Shadings are treated as graphics.
                    case PdfRenderCommand.FillShading:
                        if (!settings.RenderGraphics)
                        {
                            current = current.Next;
                            continue;
                        }
                        graphicRenderer.FillShading(current);
                        break;
                    case PdfRenderCommand.FillImage:
                        // Images and image masks are both controlled by RenderImages.
                        if (!settings.RenderImages)
                        {
                            current = current.Next;
                            continue;
                        }
                        graphicRenderer.RenderImage(current);
                        break;
                    case PdfRenderCommand.FillImageMask:
                        if (!settings.RenderImages)
                        {
                            current = current.Next;
                            continue;
                        }
                        graphicRenderer.RenderImageMask(current);
                        break;
				    // State, clip, pattern, soft-mask and group commands are never filtered, so
				    // save/restore and begin/end pairs stay balanced whatever the settings are.
				    case PdfRenderCommand.BeginPatternTile:
                        graphicRenderer.BeginPatternTile(current);
                        break;
                    case PdfRenderCommand.EndPatternTile:
                        graphicRenderer.EndPatternTile(current, renderingCache);
                        break;
                    case PdfRenderCommand.RenderPattern:
                        graphicRenderer.RenderPattern(current, renderingCache);
                        break;				
				    case PdfRenderCommand.BeginSoftMask:
                        graphicRenderer.BeginSoftMask(current, scaleX, scaleY);
                        break;
    			    case PdfRenderCommand.EndSoftMask:
                        graphicRenderer.EndSoftMask(current);
                        break;
    			    case PdfRenderCommand.SetSoftMask:
                        graphicRenderer.SetSoftMask(current);
                        break;
                    case PdfRenderCommand.BeginTransparencyGroup:
                        graphicRenderer.BeginTransparencyGroup(current, scaleX, scaleY);
			            break;
    			    case PdfRenderCommand.EndTransparencyGroup: 
                        graphicRenderer.EndTransparencyGroup(current);
                        break;
                }
				
                // Executed nodes advance through the provider, unlike skipped ones, which follow
                // Next directly.
                current = renderNodeProvider.GetNextNode(current);
                i++;

                //report progress
                if (i % 500 == 0)
                {
                    if (this.TileRenderingProgress != null)
                    {
                        this.TileRenderingProgress();
                    }
                }

            }
        }

        private PdfMatrix transformation;
    }

}
