using System;
using System.ComponentModel;
using MivaFen.Rendering.RenderingSurfaces;
using System.Collections.Generic;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace MivaFen.Rendering
{
	/// <summary>
	/// Renders a pdf page in a tiled manner.
	/// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class PdfTileRenderer
    {
        #region Fields

        private int callbackThreadID;
        private int threadCount;
        private PdfMatrix renderingMatrix;
        private int tileID;
        private Dictionary<object, object> cacheEntry;

        /// <summary>   
        /// A flag to specify whether or not rendering cache is enabled.
        /// </summary>
        protected bool enableRenderingCache = false;

        /// <summary>
        /// Volatile so that a CancelRendering call from another thread is seen by the node loop.
        /// Nothing in this class clears the flag, so once set, every later walk stops at its first
        /// node.
        /// </summary>
        private volatile bool cancelRendering = false;

        /// <summary>
        /// Contains graphic renderer which will render the content on the rendering surface.
        /// </summary>
        protected MivaFen.Rendering.Core.IGraphicRenderer graphicRenderer;
        /// <summary>
        /// Provides rendering nodes.
        /// </summary>
        protected PdfRenderNode.PdfRenderNodeProvider renderNodeProvider;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a renderer object which renders a pdf page tile by tile
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfTileRenderer(int threadID, int threadCount)
        {
            // Holds pattern tiles between EndPatternTile and RenderPattern calls. It lives as long
            // as this renderer and is emptied only by Reset.
            this.cacheEntry = new Dictionary<object, object>();
            this.renderingMatrix = new PdfMatrix();
            this.renderNodeProvider = new PdfRenderNode.PdfRenderNodeProvider();
            this.callbackThreadID = threadID;
            this.threadCount = threadCount;
        }

        /// <summary>
        /// Creates a renderer object which renders a pdf page tile by tile
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfTileRenderer(int threadID, int threadCount, bool enableRenderingCache)
            : this(threadID, threadCount)
        {
            this.enableRenderingCache = enableRenderingCache;
        }

        /// <summary>
        /// Creates a renderer object which renders a pdf page tile by tile
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfTileRenderer(int threadID, int threadCount, Dictionary<object, object> renderingCache)
        {
            // Uses the caller's dictionary directly, so renderers built with the same dictionary
            // share one pattern cache.
            this.cacheEntry = renderingCache;
            this.renderingMatrix = new PdfMatrix();
            this.renderNodeProvider = new PdfRenderNode.PdfRenderNodeProvider();
            this.callbackThreadID = threadID;
            this.threadCount = threadCount;
        }

        #endregion

        #region Public Read / Write properties

        /// <summary>
        /// Gets or sets a graphic renderer, which will render pdf content.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public MivaFen.Rendering.Core.IGraphicRenderer GraphicRenderer
        {
            get
            {
                return this.graphicRenderer;
            }
            set
            {
                this.graphicRenderer = value;
            }
        }

        /// <summary>
        /// Gets or sets a PdfRenderNodeProvider object, which contains rendering commands.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfRenderNode.PdfRenderNodeProvider RenderNodeProvider
        {
            get
            {
                return this.renderNodeProvider;
            }
            set
            {
                this.renderNodeProvider = value;
            }
        }

        #endregion 

        #region API

        /// <summary>
        /// Resets rendering cache.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Reset()
        {
            this.cacheEntry.Clear();
        }


        /// <summary>
        /// Renders a pdf page in its entirety.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void RenderSurface(PdfRenderingSurface rs, BoundingBox pageImageBounds, BoundingBox initialClipRectangle, PdfStandardRectangle pageBox, PdfRendererSettings settings, PdfRenderList renderList, int rotation, double userUnit)
        {
            // Order matters: the renderer must be initialised on the surface before the walk, and
            // released only after the walk ends.
            BuildActivity(rs, pageImageBounds, initialClipRectangle, pageBox, settings, rotation, userUnit);
            DisconnectPlugin(renderList.Root, settings);
            DisconnectCommand();
        }

        /// <summary>
        /// Renders a pdf page, tile by tile.
        /// </summary>
        /// <param name="tileID">The ID of tile.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void RenderTile(int tileID, int[] tileSurface, BoundingBox pageImageBounds, PdfStandardRectangle pageBox, int pageRotation, int x, int y, int width, int height, double scaleX, double scaleY, PdfRenderList renderList, PdfRendererSettings rendererSettings)
        {
            // Remembers which tile this call draws. The value is overwritten on every RenderTile
            // call.
            this.tileID = tileID;

            PdfRenderingSurface renderingSurface = null;

            BoundingBox tileImageBounds = new BoundingBox(x, y, x + width, y + height);

            ////// use its own default rendering engine

            if (graphicRenderer == null)
                graphicRenderer = new MivaFen.Render.Xamarin.Mac.AddinLoader(1, rendererSettings);
            else if ((graphicRenderer as MivaFen.Render.Xamarin.Mac.AddinLoader) == null)
                pageRotation = 0;

            ////// ask a plugin to create a rendering surface
            renderingSurface = graphicRenderer.CreatePreferredSurface(tileSurface, x, y, width, height);

            // The callback thread ID is handed to the renderer before Init and before any drawing
            // command.
            graphicRenderer.SetThreadID(callbackThreadID);

            // Fills the tile with the background colour so areas with no content still get a
            // defined colour.
            renderingSurface.Clear(rendererSettings.BackgroundColor);

            /// On the graphical drawing plane, Windows is where x increases from left to right and y increases from top to bottom, 
            /// contrary to the ISO 32000 specification. The default user space on a normal Windows screen has the origins (0,0) at 
            /// the top left corner of the screen instead of the bottom left corner. 

            /// With the above said, let us find the CTM.
            PdfMatrix pageRenderingMatrix = this.graphicRenderer.GetRenderingMatrix(pageBox.LLX, pageBox.LLY, pageBox.URX, pageBox.URY, pageRotation);

            // The scale factors are device pixels per PDF point. For example, a scale of 2 draws
            // one point as two pixels.
            graphicRenderer.Init(renderingSurface, pageRenderingMatrix, pageImageBounds, null, pageBox, renderList.GeneratePlugin, scaleX, scaleY, true);

            // Builds settings whose DPI is scale × 72, so the walk's ratio DpiX / 72 equals scaleX
            // again. For example, scaleX 1.5 gives 108 DPI and a ratio of 1.5.
            DisconnectPlugin(renderList.Root, new PdfRendererSettings(scaleX * 72, scaleY * 72));

            // Released after every tile. The renderer object stays assigned, so the next tile
            // reuses it instead of creating a new one.
            this.graphicRenderer.Release();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void CancelRendering()
        {
            this.cancelRendering = true;
        }

        #endregion

        #region Non-Public Helpers

        /// <summary>
        /// Prepares a whole-page render: clears the surface, moves the bounds to the origin,
        /// creates the default renderer if none is set, then initialises it.
        /// </summary>
        internal virtual void BuildActivity(PdfRenderingSurface surface, BoundingBox pageImageBounds, BoundingBox initialClipRectangle, PdfStandardRectangle pageBox, PdfRendererSettings settings, int rotation, double userUnit)
        {
            surface.Clear(settings.BackgroundColor);
            // Blending against white during conversion is switched on only when LoadImage is
            // false.
            surface.EnableMemory = !settings.LoadImage;

            // Moves the bounds to the origin while keeping the size. X2 and Y2 must be computed
            // before X1 and Y1 are zeroed. For example, (100, 50, 600, 850) becomes (0, 0, 500,
            // 800).
            pageImageBounds.X2 = pageImageBounds.X2 - pageImageBounds.X1;
            pageImageBounds.Y2 = pageImageBounds.Y2 - pageImageBounds.Y1;
            pageImageBounds.X1 = 0;
            pageImageBounds.Y1 = 0;

            surface.Bounds = pageImageBounds;

            // use its own default rendering engine
            if (graphicRenderer == null)
                graphicRenderer = new MivaFen.Render.Xamarin.Mac.AddinLoader(this.threadCount, settings);

            /// On the graphical drawing plane, Windows is where x increases from left to right and y increases from top to bottom, 
            /// contrary to the ISO 32000 specification. The default user space on a normal Windows screen has the origins (0,0) at 
            /// the top left corner of the screen instead of the bottom left corner. 
            /// With the above said, let us find the CTM.

            graphicRenderer.SetThreadID(this.callbackThreadID);

            PdfMatrix renderingMatrix = graphicRenderer.GetRenderingMatrix(pageBox.LLX, pageBox.LLY, pageBox.URX, pageBox.URY, rotation);
            // The scale is userUnit × DPI / 72. For example, userUnit 1 at 144 DPI gives 2;
            // userUnit 2 at 72 DPI also gives 2.
            graphicRenderer.Init(surface, renderingMatrix, pageImageBounds, initialClipRectangle, pageBox, rotation, userUnit * settings.DpiX / 72, userUnit * settings.DpiY / 72, settings.SnapRectanglesToGrid);
        }

        /// <summary>
        /// Counterpart of BuildActivity. It must run once the walk is over.
        /// </summary>
        internal virtual void DisconnectCommand()
        {
            graphicRenderer.Release();
        }

        /// <summary>
        /// Walks the render nodes in order and sends each one to the graphic renderer. It honours
        /// the text, graphics and image switches in the settings.
        /// </summary>
        internal virtual void DisconnectPlugin(PdfRenderNode renderNode, PdfRendererSettings settings)
        {
            // 72 points make one inch, so these ratios are device pixels per point. For example,
            // 96 DPI gives about 1.333.
            double xRatio = settings.DpiX / 72;
            double yRatio = settings.DpiY / 72;

            int n = 0;

            // The walk ends at a null node or at a ParseComplete node, whichever comes first.
            while (renderNode != null && renderNode.Command != PdfRenderCommand.ParseComplete)
            {
                // Cancellation is checked once per node. A command already in progress runs to
                // completion.
                if (cancelRendering)
                    break;

                switch (renderNode.Command)
                {
                    case PdfRenderCommand.SaveGraphicsState:
                        graphicRenderer.SaveGraphicsState(renderNode);
                        break;
                    case PdfRenderCommand.RestoreGraphicsState:
                        graphicRenderer.RestoreGraphicsState(renderNode);
                        break;
                    case PdfRenderCommand.SetBlendMode:
                        graphicRenderer.SetBlendMode(renderNode);
                        break;

                    case PdfRenderCommand.StrokePath:
                        // Bit 0 of Flags marks a text path; such paths follow RenderText, and all
                        // other paths follow RenderGraphics. A skipped node moves on through Next
                        // rather than the provider, and it does not count towards progress.
                        if ((renderNode.Flags & 0x01) == 0x01)
                        {
                            if (!settings.RenderText)
                            {
                                renderNode = renderNode.Next;
                                continue;
                            }
                        }
                        else
                        {
                            if (!settings.RenderGraphics)
                            {
                                renderNode = renderNode.Next;
                                continue;
                            }
                        }

                        graphicRenderer.StrokePath(renderNode);
                        break;
                    case PdfRenderCommand.FillPath:
                        if ((renderNode.Flags & 0x01) == 0x01)
                        {
                            if (!settings.RenderText)
                            {
                                renderNode = renderNode.Next;
                                continue;
                            }
                        }
                        else
                        {
                            if (!settings.RenderGraphics)
                            {
                                renderNode = renderNode.Next;
                                continue;
                            }
                        }

                        graphicRenderer.FillPath(renderNode);
                        break;
                    case PdfRenderCommand.ClipPath:
                        graphicRenderer.ClipPath(renderNode);
                        break;
                    case PdfRenderCommand.ClipStrokePath:
                        graphicRenderer.ClipStrokePath(renderNode);
                        break;
                    case PdfRenderCommand.FillShading:
                        if (!settings.RenderGraphics)
                        {
                            renderNode = renderNode.Next;
                            continue;
                        }
                        graphicRenderer.FillShading(renderNode);
                        break;
                    case PdfRenderCommand.FillImage:
                        if (!settings.RenderImages)
                        {
                            renderNode = renderNode.Next;
                            continue;
                        }
                        graphicRenderer.RenderImage(renderNode);
                        break;
                    case PdfRenderCommand.FillImageMask:
                        if (!settings.RenderImages)
                        {
                            renderNode = renderNode.Next;
                            continue;
                        }
                        graphicRenderer.RenderImageMask(renderNode);
                        break;
                    case PdfRenderCommand.BeginPatternTile:
                        graphicRenderer.BeginPatternTile(renderNode);
                        break;
                    case PdfRenderCommand.EndPatternTile:
                        graphicRenderer.EndPatternTile(renderNode, cacheEntry);
                        break;
                    case PdfRenderCommand.RenderPattern:
                        graphicRenderer.RenderPattern(renderNode, cacheEntry);
                        break;
                        
                    case PdfRenderCommand.BeginSoftMask:
                        graphicRenderer.BeginSoftMask(renderNode, xRatio, yRatio);
                        break;
                    case PdfRenderCommand.EndSoftMask:
                        graphicRenderer.EndSoftMask(renderNode);
                        break;
                    case PdfRenderCommand.SetSoftMask:
                        graphicRenderer.SetSoftMask(renderNode);
                        break;
                    case PdfRenderCommand.BeginTransparencyGroup:
                        graphicRenderer.BeginTransparencyGroup(renderNode, xRatio, yRatio);
                        break;
                    case PdfRenderCommand.EndTransparencyGroup:
                        graphicRenderer.EndTransparencyGroup(renderNode);
                        break;

                }

                // The provider chooses the following node for every command that was processed,
                // including commands with no case below.
                renderNode = renderNodeProvider.GetNextNode(renderNode);

                n++;
                // The progress callback fires after every 500 processed nodes. Skipped nodes do
                // not count.
                if (n % 500 == 0)
                {
                    if (this.TileRenderingProgress != null)
                        this.TileRenderingProgress();
                }
            }
        }

        #endregion 


        #region Event

        /// <summary>
        /// Provides a callback that is invoked periodically while rendering progresses.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public TileRenderingProgress TileRenderingProgress;

        #endregion
    }
}
