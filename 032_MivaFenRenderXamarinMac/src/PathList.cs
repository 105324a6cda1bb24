/*
 * Renders PDF page content onto a PdfRenderingSurface through one reusable rasterization pipeline.
 * A path converter feeds a rasterizer, and a scanline renderer turns the rasterizer's cells into
 * pixels through a renderer chosen by blend mode. Strokes, fills, clip masks, images and tiled
 * patterns each reset that pipeline, load a path, clip it to the bounds of the scope on top of a
 * stack, and render, going through the scope's mask when it has one. Drawing reads the surface
 * matrix, which BuildConnection derives from the matrix that ReduceMenu sets, so ReduceMenu must
 * be called before BuildConnection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

using MivaFen.Rendering.RenderingSurfaces;


namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Every drawing method resets the shared buffers and rasterizer before using them, so two
    /// drawing calls on one instance must not overlap.
    /// </summary>
    internal class PathList
    {
        /// <summary>
        /// Passed to m_Surface.ListSelection to obtain a renderer, and copied into the nested
        /// PathList used for pattern tiling.
        /// </summary>
        private int m_DeviceWidth;
        /// <summary>
        /// Passed to ListDatabase on the main surface and on each newly created mask surface.
        /// </summary>
        private int m_DeviceHeight;
        /// <summary>
        /// Only stored and returned through BatchBuildTemplate; nothing else in this class reads
        /// it.
        /// </summary>
        private object m_ObjId;
        /// <summary>
        /// The matrix that path, mask and image drawing actually apply; BuildConnection rebuilds it
        /// from m_Matrix and the matrix passed in.
        /// </summary>
        private PdfMatrix m_SurfaceMatrix;
        /// <summary>
        /// Base matrix set by ReduceMenu; it reaches drawing only through the next BuildConnection.
        /// </summary>
        private PdfMatrix m_Matrix;
        /// <summary>
        /// Set by ReplaceMenuItem and read only by the two pattern-tiling methods, where it is
        /// combined with the pattern's own matrix.
        /// </summary>
        private PdfMatrix m_EraseMatrix;
        /// <summary>
        /// Scopes stack. The bottom entry, pushed in the constructor with the whole surface as its
        /// clip, is never popped because ListSelection stops at a count of one.
        /// </summary>
        private System.Collections.Generic.Stack<BuilderScope> m_SurfaceStack;
        /// <summary>
        /// Indexed by the current scope's blend mode cast to int, so every blend mode value used
        /// must be below 16.
        /// </summary>
        private StubLoader[] m_Renderers;
        /// <summary>
        /// Carries the fill color, the optional mask clip and the smoothing flag into each scanline
        /// render call; callers that set activeUrl reset it to false afterwards.
        /// </summary>
        private TreeNodeManager m_FillSource;
        /// <summary>
        /// Reused for every draw; it is rebound to the current scope's mask and clip rectangle
        /// before each render that needs it.
        /// </summary>
        private FormLoader m_MaskClip;
        /// <summary>
        /// Cleared at the start of every draw; the constructor hands it to m_CellSorter, which the
        /// rasterizer is built on.
        /// </summary>
        private AspectService m_CellBuffer;
        private ResourceDesigner m_CellSorter;
        /// <summary>
        /// Cleared at the start of every draw; the constructor hands it to m_PathConverter.
        /// </summary>
        private ToolboxList m_VertexBuffer;
        private AssemblyEditor m_Outline;
        private ConnectionHelper m_PathConverter;
        /// <summary>
        /// Collects the converted path, clips it to the scope bounds and supplies cells to
        /// m_ScanlineRenderer.
        /// </summary>
        private ClientConverter m_Rasterizer;
        /// <summary>
        /// Built around the backdrop array; that same array is passed to the PathList created for
        /// pattern tiling.
        /// </summary>
        private RegistryManager m_ScanlineRenderer;
        /// <summary>
        /// Receives masks released by ListSelection; CopyToolbar asks it for a mask of a given size
        /// before it creates a new one.
        /// </summary>
        private DockingPaneType m_SurfaceMaskList;
        private PdfRenderingSurface m_Surface;

        /// <summary>
        /// The constructor wires the pipeline (cell buffer to sorter to rasterizer, vertex buffer
        /// to path converter) and pushes the base scope. It is also used for the temporary surfaces
        /// that patterns are tiled onto.
        /// </summary>
        internal PathList(PdfRenderingSurface surface, int deviceWidth, int deviceHeight, int[] backdrop)
        {
            m_Surface = surface;
            this.m_DeviceWidth = deviceWidth;
            this.m_DeviceHeight = deviceHeight;
            m_SurfaceMatrix = new PdfMatrix();
            m_Matrix = new PdfMatrix();
            m_EraseMatrix = new PdfMatrix();
            m_FillSource = new TreeNodeManager();
            m_CellBuffer = new AspectService();
            m_CellSorter = new ResourceDesigner(m_CellBuffer);
            m_VertexBuffer = new ToolboxList();
            m_Outline = new AssemblyEditor();
            m_PathConverter = new ConnectionHelper(1d, m_VertexBuffer);
            m_Rasterizer = new ClientConverter(m_CellSorter);
            m_ScanlineRenderer = new RegistryManager(backdrop);
            m_MaskClip = new FormLoader();
            m_SurfaceMaskList = new DockingPaneType();


            m_SurfaceStack = new System.Collections.Generic.Stack<BuilderScope>();
            // Called with the device height before the base scope is built from the surface
            // bounds.
            surface.ListDatabase(deviceHeight);
            var surfaceState = new NetworkEventArgs();
            // Both rectangles start as the surface bounds. addressInstance is the one every
            // drawing method reads as the clip rectangle.
            surfaceState.urlHandle = new BoundingBox(surface.Bounds);
            surfaceState.addressInstance = new BoundingBox(surface.Bounds);
            var surfaceContainer = new BuilderScope();
            surfaceContainer.queryHeader = surfaceState;

            m_SurfaceStack.Push(surfaceContainer);


            // Slots 0, 13, 14 and 15 each get their own AspectFactory instance; the other slots
            // get one distinct type each.
            m_Renderers = new StubLoader[16];

            m_Renderers[0] = new AspectFactory();
            m_Renderers[1] = new MenuProvider();
            m_Renderers[2] = new AssemblyTable();
            m_Renderers[3] = new ComponentList();
            m_Renderers[4] = new TeltanexProvider();
            m_Renderers[5] = new FileAttribute();
            m_Renderers[6] = new EditorResolver();
            m_Renderers[7] = new PaneCollection();
            m_Renderers[8] = new ToolbarQueue();
            m_Renderers[9] = new FormStream();
            m_Renderers[10] = new ReferenceFactory();
            m_Renderers[11] = new ActionOptions();
            m_Renderers[12] = new DiskAttribute();
            m_Renderers[13] = new AspectFactory();
            m_Renderers[14] = new AspectFactory();
            m_Renderers[15] = new AspectFactory();

        }

        /// <summary>
        /// Opaque identifier slot: stored as given and returned unchanged.
        /// </summary>
        internal object BatchBuildTemplate
        {
            get { return this.m_ObjId; }
            set { this.m_ObjId = value; }
        }

        /// <summary>
        /// Returns the base matrix itself rather than a copy, so changes made through it affect the
        /// next BuildConnection.
        /// </summary>
        internal PdfMatrix NavigateConnection
        {
            get { return m_Matrix; }
        }

        internal PdfRenderingSurface CloseResource
        {
            get { return m_Surface; }
        }

        /// <summary>
        /// Returns the mask of the current scope; it is null when no clip mask has been set at this
        /// level.
        /// </summary>
        internal IMaskRenderingSurface ProcessMenu()
        {

            return m_SurfaceStack.Peek().queryHeader.queryHeader;
        }
        /// <summary>
        /// Starts from a copy of the base matrix, then multiplies in the argument. If the base is a
        /// 2x scale and matrix translates by 10, both combine into m_SurfaceMatrix; the base itself
        /// is left unchanged.
        /// </summary>
        internal void BuildConnection(PdfMatrix matrix)
        {
            m_SurfaceMatrix.UpdateFrom(m_Matrix);
            m_SurfaceMatrix.Multiply(matrix);
        }

        /// <summary>
        /// Replaces the base matrix with a new PdfMatrix built from the argument; until
        /// BuildConnection runs again, drawing still uses the previous surface matrix.
        /// </summary>
        internal void ReduceMenu(PdfMatrix matrix)
        {
            m_Matrix = new PdfMatrix(matrix);
        }



        /// <summary>
        /// Sets the matrix that DeleteXmlFile and TestAssistant start from; path and image drawing
        /// do not read it.
        /// </summary>
        internal void ReplaceMenuItem(PdfMatrix matrix)
        {
            m_EraseMatrix = new PdfMatrix(matrix);
        }
        /// <summary>
        /// Reports the current scope's clip rectangle as origin and size through the ref
        /// parameters.
        /// </summary>
        internal void LoadImage(ref int x, ref int y, ref int width, ref int height)
        {
            BuilderScope pColor = m_SurfaceStack.Peek();
            x = pColor.queryHeader.addressInstance.X1;
            y = pColor.queryHeader.addressInstance.Y1;
            width = pColor.queryHeader.addressInstance.Width;
            height = pColor.queryHeader.addressInstance.Height;
        }
        /// <summary>
        /// Clears the whole main surface to one RGBA color, regardless of the current clip.
        /// </summary>
        internal void CheckDatabase(byte red, byte green, byte blue, byte alpha)
        {
            m_Surface.Clear(red, green, blue, alpha);
        }
        /// <summary>
        /// Pushes a new scope built from the current top and tags it with objId, so ListSelection
        /// can later pop back to it by id.
        /// </summary>
        internal void OpenStream(string objId)
        {
            var surface = new BuilderScope(m_SurfaceStack.Peek());
            surface.addressInstance = objId;
            m_SurfaceStack.Push(surface);
        }

        /// <summary>
        /// Sets the blend mode on the current scope only; every later draw at this level picks its
        /// renderer by this value.
        /// </summary>
        internal void CheckAssistant(PdfBlendMode blendMode)
        {
            m_SurfaceStack.Peek().currentCategory = blendMode;
        }

        internal PdfBlendMode QuoteImage()
        {
            return m_SurfaceStack.Peek().currentCategory;
        }
        /// <summary>
        /// Pops scopes without ever removing the base one. With an id, it pops until the popped
        /// scope carries that id or only the base remains, so an unknown id unwinds down to the
        /// base. With null, it pops exactly one scope.
        /// </summary>
        internal void ListSelection(string objId)
        {
            if (m_SurfaceStack.Count > 1)
            {
                BuilderScope pColor;

                if (objId != null)
                {
                    pColor = m_SurfaceStack.Pop();

                    while ((pColor.addressInstance != objId) && (m_SurfaceStack.Count > 1))
                    {
                        pColor = m_SurfaceStack.Pop();
                    }
                }
                else
                {
                    pColor = m_SurfaceStack.Pop();
                }




                // A released scope surface is cleared and given back to the mask list only if the
                // scope now on top does not use the same object. When only the base remains, it is
                // released unconditionally.
                if ((pColor.queryHeader.currentCategory != null))
                {
                    if (m_SurfaceStack.Count == 1 || pColor.queryHeader.currentCategory != m_SurfaceStack.Peek().queryHeader.currentCategory)
                    {
                        (pColor.queryHeader.currentCategory as PdfRenderingSurface).Clear(0);
                        m_SurfaceMaskList.ExtractWindow(pColor.queryHeader.currentCategory);
                    }
                }
            }
        }

        /// <summary>
        /// Strokes a path. The path is loaded untransformed and the stroke is expanded by the
        /// rasterizer under the surface matrix; the value that step returns is used as the render
        /// gamma.
        /// </summary>
        internal void ToggleXmlFile(GraphicPath path, StrokeContext stroke, bool antialias, byte[] colors)
        {
            // Each draw clears all buffers and the rasterizer first, so nothing from the previous
            // call is rendered again.
            m_CellBuffer.JoinPlugin();
            m_VertexBuffer.JoinPlugin();
            m_Outline.JoinPlugin();
            m_Rasterizer.CloseResource();


            double expansion;

            // The matrix expansion is raised to at least 1 before it reaches the path converter; a
            // 0.25 scale is treated as 1, while a 3x scale passes through as 3.
            expansion = this.m_SurfaceMatrix.Expansion;
            if (expansion < 1)
            {
                expansion = 1;
            }


            m_PathConverter.AllocateResource(expansion);
            m_PathConverter.BuildConnection(path, false, m_Outline);



            BuilderScope surfaceInfo = m_SurfaceStack.Peek();

            // Clips rasterization to the current scope's rectangle, given as left, top, right and
            // bottom edges.
            m_Rasterizer.ProcessMenu(surfaceInfo.queryHeader.addressInstance.X1, surfaceInfo.queryHeader.addressInstance.Y1, surfaceInfo.queryHeader.addressInstance.X2, surfaceInfo.queryHeader.addressInstance.Y2);

            double gamma = m_Rasterizer.EnablePartition(m_PathConverter, stroke, this.m_SurfaceMatrix, 1d, false, antialias);

            // Packs the RGBA bytes as ARGB: {255, 0, 0, 128} becomes 0x80FF0000. An alpha of 128
            // or more makes the int negative but leaves the same bits.
            int color = ((colors[3] << 24) + (colors[0] << 16) + (colors[1] << 8) + colors[2]);
            // A renderer for the main surface, built for the device width; its fill color comes
            // from BuildActivity.
            StubScope renderer = m_Surface.ListSelection(this.m_DeviceWidth);
            m_FillSource.timerSet = renderer.BuildActivity(color);



            // Chooses the compositing renderer from the current scope's blend mode.
            renderer.parentManager = m_Renderers[(int)surfaceInfo.currentCategory];
            // With a clip mask on the scope, output is limited by that mask over the scope's
            // rectangle; otherwise the fill source has no mask.
            if (surfaceInfo.queryHeader.queryHeader != null)
            {
                m_MaskClip.ConnectActivity(surfaceInfo.queryHeader.queryHeader, surfaceInfo.queryHeader.addressInstance.X1, surfaceInfo.queryHeader.addressInstance.Y1, surfaceInfo.queryHeader.addressInstance.Width, surfaceInfo.queryHeader.addressInstance.Height);
                m_FillSource.namesCount = m_MaskClip;
            }
            else
            {
                m_FillSource.namesCount = null;
            }
            m_ScanlineRenderer.DetachQueue(m_Rasterizer, m_FillSource, renderer, false, gamma);
        }

        /// <summary>
        /// Fills a path. Unlike a stroke, the path is transformed by the surface matrix while it is
        /// converted, and the fill rule is handed to the rasterizer.
        /// </summary>
        internal void RegisterCondition(GraphicPath path, PdfFillMode fillMode, bool antialias, byte[] colors)
        {
            m_CellBuffer.JoinPlugin();
            m_VertexBuffer.JoinPlugin();
            m_Outline.JoinPlugin();
            m_Rasterizer.CloseResource();

            m_PathConverter.AllocateResource(1d);
            m_PathConverter.ProcessMenu(path, this.m_SurfaceMatrix, true, m_Outline);

            BuilderScope surfaceInfo = m_SurfaceStack.Peek();

            m_Rasterizer.ProcessMenu(surfaceInfo.queryHeader.addressInstance.X1, surfaceInfo.queryHeader.addressInstance.Y1, surfaceInfo.queryHeader.addressInstance.X2, surfaceInfo.queryHeader.addressInstance.Y2);
            // Adds the converted path to the rasterizer with 0 as the second argument, then sets
            // the fill rule that decides which covered areas are inside.
            m_Rasterizer.QuoteImage(m_PathConverter, 0);
            m_Rasterizer.NavigateConnection = fillMode;

            int color = ((colors[3] << 24) + (colors[0] << 16) + (colors[1] << 8) + colors[2]);
            StubScope renderer = m_Surface.ListSelection(this.m_DeviceWidth);
            m_FillSource.timerSet = renderer.BuildActivity(color);
            // The antialias flag is carried on the shared fill source only for this render and is
            // reset afterwards, so later draws do not inherit it.
            m_FillSource.activeUrl = antialias;

            renderer.parentManager = m_Renderers[(int)surfaceInfo.currentCategory];
            if (surfaceInfo.queryHeader.queryHeader != null)
            {
                m_MaskClip.ConnectActivity(surfaceInfo.queryHeader.queryHeader, surfaceInfo.queryHeader.addressInstance.X1, surfaceInfo.queryHeader.addressInstance.Y1, surfaceInfo.queryHeader.addressInstance.Width, surfaceInfo.queryHeader.addressInstance.Height);
                m_FillSource.namesCount = m_MaskClip;
            }
            else
            {
                m_FillSource.namesCount = null;
            }
            m_ScanlineRenderer.DetachQueue(m_Rasterizer, m_FillSource, renderer, false, 1d);
            m_FillSource.activeUrl = false;
        }

        /// <summary>
        /// Builds a clip mask from a path, either from a stroke outline or from a filled area. Only
        /// the area the rasterizer actually covers gets a mask surface. The mask and its bounds are
        /// then handed to the current scope.
        /// </summary>
        internal void CopyToolbar(GraphicPath path, StrokeContext stroke, PdfFillMode fillMode, bool isolated)
        {
            m_CellBuffer.JoinPlugin();
            m_VertexBuffer.JoinPlugin();
            m_Outline.JoinPlugin();
            m_Rasterizer.CloseResource();


            double expansion = 1;

            m_PathConverter.AllocateResource(1d);
            // A stroke keeps the path untransformed (identity matrix) and applies the surface
            // matrix during stroking; a fill transforms the path here.
            if (stroke != null)
            {
                m_PathConverter.ProcessMenu(path, new PdfMatrix(), false, m_Outline);
            }
            else
            {
                m_PathConverter.ProcessMenu(path, m_SurfaceMatrix, true, m_Outline);
            }


            BuilderScope surfaceInfo = m_SurfaceStack.Peek();

            // When the scope flag and isolated are both true, clipping uses a ±999999 box instead
            // of the scope rectangle, so the mask is not trimmed to the current clip.
            if (surfaceInfo.queryHeader.parentManager & isolated)
            {
                m_Rasterizer.ProcessMenu(-999999d, -999999d, 999999d, 999999d);
            }
            else
            {
                m_Rasterizer.ProcessMenu(surfaceInfo.queryHeader.addressInstance.X1, surfaceInfo.queryHeader.addressInstance.Y1, surfaceInfo.queryHeader.addressInstance.X2, surfaceInfo.queryHeader.addressInstance.Y2);
            }
            BoundingBox bbox;
            if (stroke != null)
            {
                // Stroke scale comes from M11, falling back to M12 when M11 is below 0.0001, for
                // example under a 90-degree rotation where M11 is 0.
                double scale = m_SurfaceMatrix.M11;

                if (scale < 0.0001)
                {
                    scale = m_SurfaceMatrix.M12;
                }

                expansion = m_Rasterizer.EnablePartition(m_PathConverter, stroke, m_SurfaceMatrix, scale, false, false);
            }
            else
            {
                m_Rasterizer.QuoteImage(m_PathConverter, 0);
                m_Rasterizer.NavigateConnection = fillMode;
            }

            IMaskRenderingSurface newMask = null;
            // When the rasterizer reports coverage, the mask box is built from its four reported
            // values, with 1 added to the last two so they act as the right and bottom edges.
            // Otherwise the box is empty.
            if (m_Rasterizer.nodeToken.PrintActivity)
            {
                bbox = new BoundingBox(
                                    m_Rasterizer.nodeToken.lockHeader,
                                    m_Rasterizer.nodeToken.parentManager,
                                    m_Rasterizer.nodeToken.logHandle + 1,
                                    m_Rasterizer.nodeToken.activeUrl + 1);
            }
            else
            {
                bbox = new BoundingBox();
            }

            // Outside the isolated case, only the right and bottom edges are pulled in to the
            // scope rectangle.
            if (!(surfaceInfo.queryHeader.parentManager & isolated))
            {
                if (bbox.X2 > surfaceInfo.queryHeader.addressInstance.X2)
                {
                    bbox.X2 = surfaceInfo.queryHeader.addressInstance.X2;
                }

                if (bbox.Y2 > surfaceInfo.queryHeader.addressInstance.Y2)
                {
                    bbox.Y2 = surfaceInfo.queryHeader.addressInstance.Y2;
                }
            }

            // An empty box skips rendering, and PrintServer then receives a null mask.
            if (bbox.X2 > bbox.X1 && bbox.Y2 > bbox.Y1)
            {
                // Reuses a released mask of this width and height when the list has one, and only
                // moves its bounds; otherwise it creates a new mask surface at the box position.
                newMask = m_SurfaceMaskList.DetachQueue(bbox.Width, bbox.Height);

                if (newMask == null)
                {
                    newMask = m_Surface.ReplaceMenuItem(bbox.X1, bbox.Y1, bbox.Width, bbox.Height);
                    (newMask as PdfRenderingSurface).ListDatabase(this.m_DeviceHeight);
                }
                else
                {
                    newMask.MaskBounds.X1 = bbox.X1;
                    newMask.MaskBounds.Y1 = bbox.Y1;
                    newMask.MaskBounds.X2 = bbox.X2;
                    newMask.MaskBounds.Y2 = bbox.Y2;


                }

                // Mask content is rendered through the mask's own renderer, not through the
                // blend-mode renderer of the main surface.
                StubScope renderer = newMask.GetMaskRenderer() as StubScope;


                // The existing clip mask is applied unless the scope flag and isolated are both
                // set, the same condition that removed the clip bounds above.
                if (surfaceInfo.queryHeader.queryHeader != null && (!surfaceInfo.queryHeader.parentManager || !isolated))
                {
                    m_MaskClip.ConnectActivity(surfaceInfo.queryHeader.queryHeader, surfaceInfo.queryHeader.addressInstance.X1, surfaceInfo.queryHeader.addressInstance.Y1, surfaceInfo.queryHeader.addressInstance.Width, surfaceInfo.queryHeader.addressInstance.Height);
                    m_FillSource.namesCount = m_MaskClip;
                }
                else
                {
                    m_FillSource.namesCount = null;
                }


                // For strokes, the value returned by EnablePartition is the gamma here; for fills
                // it stays 1.
                m_ScanlineRenderer.DetachQueue(m_Rasterizer, m_FillSource, renderer, false, expansion);
            }

            surfaceInfo.queryHeader.PrintServer(newMask, bbox, isolated);
        }
        /// <summary>
        /// Intersects the requested rectangle with the current clip. When the scope has a surface,
        /// the overlapping part is extracted from it as the backdrop, and the result is handed to
        /// the scope with isolated set to false.
        /// </summary>
        internal void OpenView(int x, int y, int width, int height)
        {
            BuilderScope surfaceInfo = m_SurfaceStack.Peek();

            BoundingBox bbox = new BoundingBox(x, y, x + width, y + height);
            bbox = BoundingBox.Intersect(bbox, surfaceInfo.queryHeader.addressInstance);
            IMaskRenderingSurface backdrop = null;
            if (surfaceInfo.queryHeader.currentCategory != null)
            {
                backdrop = surfaceInfo.queryHeader.currentCategory.Extract(bbox);
            }

            surfaceInfo.queryHeader.PrintServer(backdrop, bbox, false);
        }
        /// <summary>
        /// Passes an externally built mask to the current scope's state.
        /// </summary>
        internal void UnregisterXmlFile(IMaskRenderingSurface newMask)
        {
            m_SurfaceStack.Peek().queryHeader.ConnectActivity(newMask);
        }

        /// <summary>
        /// Draws an image, and optionally a mask, as the unit square under the surface matrix. It
        /// rasterizes the transformed square 0..1 and lets the samplers map each device pixel back
        /// to a source pixel.
        /// </summary>
        internal void RebuildIcon(WindowInvoker image, WindowInvoker mask, bool isSmoothingEnabled)
        {


            // The surface matrix combined with a 1/width, 1/height scale maps image pixels onto
            // device space; its inverse, given to the sampler, goes the other way.
            PdfMatrix imageTransform = new PdfMatrix(m_SurfaceMatrix);
            imageTransform.Multiply(PdfMatrix.ScaledMatrix(1d / image.OpenView.Width, 1d / image.OpenView.Height));
            imageTransform.Invert();

            image.CopyToolbar = new Project(imageTransform);



            // The mask sampler gets its own inverse transform from its own size, so a mask whose
            // resolution differs from the image still lines up with it.
            if (mask != null)
            {
                PdfMatrix maskTransform = new PdfMatrix(m_SurfaceMatrix);
                maskTransform.Multiply(PdfMatrix.ScaledMatrix(1d / mask.OpenView.Width, 1d / mask.OpenView.Height));
                maskTransform.Invert();
                mask.CopyToolbar = new Project(maskTransform);
                mask.RegisterCondition();
            }


            m_CellBuffer.JoinPlugin();
            m_VertexBuffer.JoinPlugin();
            m_Outline.JoinPlugin();
            m_Rasterizer.CloseResource();

            m_PathConverter.AllocateResource(1d);



            // The shape being filled is the unit square; transformed by the surface matrix, it
            // becomes the image's footprint on the page.
            GraphicPath boundingBox = new FormQueue(new double[] { 0d, 0d, 1d, 1d });

            m_PathConverter.ProcessMenu(boundingBox, m_SurfaceMatrix, false, m_Outline);
            BuilderScope surfaceInfo = m_SurfaceStack.Peek();


            m_Rasterizer.ProcessMenu(surfaceInfo.queryHeader.addressInstance.X1, surfaceInfo.queryHeader.addressInstance.Y1, surfaceInfo.queryHeader.addressInstance.X2, surfaceInfo.queryHeader.addressInstance.Y2);
            m_Rasterizer.QuoteImage(m_PathConverter, 0);


            StubScope renderer = m_Surface.ListSelection(this.m_DeviceWidth);
            // A color of 0 is used because the pixels come from the image sampler, not from a flat
            // fill color.
            m_FillSource.timerSet = renderer.BuildActivity(0);
            renderer.parentManager = m_Renderers[(int)surfaceInfo.currentCategory];

            if (surfaceInfo.queryHeader.queryHeader != null)
            {
                m_MaskClip.ConnectActivity(surfaceInfo.queryHeader.queryHeader, surfaceInfo.queryHeader.addressInstance.X1, surfaceInfo.queryHeader.addressInstance.Y1, surfaceInfo.queryHeader.addressInstance.Width, surfaceInfo.queryHeader.addressInstance.Height);
                m_FillSource.namesCount = m_MaskClip;
            }
            else
            {
                m_FillSource.namesCount = null;
            }

            // For a 1x1 target drawn with this sampler type, every 3-byte pixel in the first strip
            // is replaced by the truncated per-channel average. The image's own strip is
            // overwritten, so the averaged values remain after the call.
            if (m_Surface.Width == 1 && m_Surface.Height == 1 && image is DriveInfo)
            {
                byte[] samples = (image.OpenView.ImageStream as PdfImageStream).Strips[0];
                int sample = 0;
                int sample1 = 0;
                int sample2 = 0;
                for (int i = 0; i < samples.Length; i += 3)
                {
                    sample += samples[i];
                    sample1 += samples[i + 1];
                    sample2 += samples[i + 2];

                }


                // Example: samples {10,20,30, 30,40,50} give sums 40, 60, 80 over 2 pixels, so
                // every pixel becomes 20, 30, 40.
                sample /= samples.Length / 3;
                sample1 /= samples.Length / 3;
                sample2 /= samples.Length / 3;
                for (int i = 0; i < samples.Length; i += 3)
                {
                    samples[i] = (byte)sample;
                    samples[i + 1] = (byte)sample1;
                    samples[i + 2] = (byte)sample2;

                }
            }



            // Smoothing is set only for this render and then reset to false on the shared fill
            // source.
            m_FillSource.activeUrl = isSmoothingEnabled;
            m_ScanlineRenderer.ExtractWindow(m_Rasterizer, m_FillSource, renderer, image);
            m_FillSource.activeUrl = false;

        }

        /// <summary>
        /// Measures the rendered size of the unit square. Width is the length of the transformed
        /// edge from (0,0) to (1,0), height that of (1,0) to (1,1), each rounded half up. A 200 by
        /// 100 scale gives 200 and 100, and so does the same scale rotated 90 degrees.
        /// </summary>
        private void GetRenderSize(out int width, out int height)
        {
            double x0 = 0, y0 = 0;
            m_SurfaceMatrix.TransformPoint(0d, 0d, ref x0, ref y0);
            double x1 = 0, y1 = 0;
            m_SurfaceMatrix.TransformPoint(1d, 0d, ref x1, ref y1);
            double x2 = 0, y2 = 0;
            m_SurfaceMatrix.TransformPoint(1d, 1d, ref x2, ref y2);


            width = (int)(Math.Sqrt((x1 - x0) * (x1 - x0) + (y1 - y0) * (y1 - y0)) + 0.5);
            height = (int)(Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1)) + 0.5);
        }

        /// <summary>
        /// Draws an opaque image. The downscaling mode applies when the rendered size is no larger
        /// than the image in both directions; otherwise the upscaling mode applies. The mode
        /// decides which sampler RebuildIcon receives.
        /// </summary>
        internal void QuoteNode(PdfVisualImage image, double alpha, bool isSmoothingEnabled, PdfRendererImageOptions imageOptions)
        {
            int renderWidth;
            int renderHeight;

            this.GetRenderSize(out renderWidth, out renderHeight);


            WindowInvoker pixelSampler = null;

            PdfRendererImageScalingMode renderingMode = PdfRendererImageScalingMode.Bicubic;





            // Both dimensions must fit for downscaling: rendering a 100x100 image at 50x150 counts
            // as upscaling.
            if (renderWidth <= image.Width && renderHeight <= image.Height)
            {
                renderingMode = imageOptions.OpaqueImageDownscalingMode;


            }
            else
            {
                renderingMode = imageOptions.OpaqueImageUpscalingMode;


            }


            switch (renderingMode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    // Alpha becomes a byte rounded half up: 0.5 gives 128 and 1.0 gives 255.
                    pixelSampler = new ConfigLayout(image, null, (byte)(alpha * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    pixelSampler = new DriveInfo(image, null, (byte)(alpha * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    // Each bicubic sampler gets a freshly prepared ring buffer; none is shared
                    // between calls.
                    WindowEditor bicubicRingBuffer = new WindowEditor();
                    bicubicRingBuffer.TestStub(new ActivitySet(), true);
                    pixelSampler = new ImageType(image, null, bicubicRingBuffer, (byte)(alpha * 255 + 0.5));
                    break;

            }

            this.RebuildIcon(pixelSampler, null, isSmoothingEnabled);

        }

        /// <summary>
        /// Draws an image that may carry a mask. A mask sampler (blender) is built first, from the
        /// mask's bit depth; the image sampler is then chosen by the transparent-image modes and
        /// both go to RebuildIcon.
        /// </summary>
        internal void ViewMemory(PdfVisualImage image, double alpha, bool isSmoothingEnabled, PdfRendererImageOptions imageOptions)
        {
            int renderWidth;
            int renderHeight;

            this.GetRenderSize(out renderWidth, out renderHeight);


            WindowInvoker pixelSampler = null;
            WindowInvoker blender = null;
            byte[] colorOptions;
            PdfRendererImageScalingMode renderingMode = PdfRendererImageScalingMode.Bicubic;



            // Bit depths other than 1 and 8 leave the blender null, so the image is drawn without
            // its mask.
            if (image.Mask != null)
            {
                int bitsPerComponent = image.Mask.BitsPerComponent;

                switch (bitsPerComponent)
                {
                    case 1:
                        // A fixed eight-byte color table is passed to both 1-bit mask samplers.
                        colorOptions = new byte[] { 0, 0, 0, 255, 255, 255, 255, 255 };

                        // Parsed as (fits in both directions) OR Interpolate, so an interpolated
                        // mask always gets the bicubic sampler even when it is upscaled.
                        if (renderWidth <= image.Mask.Width && renderHeight <= image.Mask.Height || image.Mask.Interpolate)
                        {

                            WindowEditor bicubicRingBuffer = new WindowEditor();
                            bicubicRingBuffer.TestStub(new ActivitySet(), true);

                            blender = new AssemblySet(image.Mask, null, bicubicRingBuffer, colorOptions, (byte)(alpha * 255 + 0.5));
                        }
                        else
                        {
                            blender = new DiskCollection(image.Mask, null, colorOptions, (byte)(alpha * 255 + 0.5));
                        }
                        break;
                    case 8:

                        if (renderWidth <= image.Mask.Width && renderHeight <= image.Mask.Height || image.Mask.Interpolate)
                        {
                            WindowEditor bicubicRingBuffer = new WindowEditor();
                            bicubicRingBuffer.TestStub(new ActivitySet(), true);
                            blender = new TextFileSettings(image.Mask, null, bicubicRingBuffer, (byte)(alpha * 255 + 0.5));
                        }
                        else
                        {
                            blender = new PaneManager(image.Mask, null, (byte)(alpha * 255 + 0.5));
                        }
                        break;
                }

            }
            // Scaling mode for the image itself, decided against the image size, not the mask
            // size.
            if (renderWidth <= image.Width && renderHeight <= image.Height)
            {
                renderingMode = imageOptions.TransparentImageDownscalingMode;


            }
            else
            {
                renderingMode = imageOptions.TransparentImageUpscalingMode;


            }


            switch (renderingMode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    // The nearest-neighbour sampler is built without the blender; the mask still
                    // goes to RebuildIcon as its second argument.
                    pixelSampler = new OutlineQueue(image, null, (byte)(alpha * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    pixelSampler = new DeviceContext(image, null, (byte)(alpha * 255 + 0.5), blender);
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    WindowEditor bicubicRingBuffer = new WindowEditor();
                    bicubicRingBuffer.TestStub(new ActivitySet(), true);
                    pixelSampler = new BitmapFactory(image, null, bicubicRingBuffer, (byte)(alpha * 255 + 0.5), blender);
                    break;

            }

            this.RebuildIcon(pixelSampler, blender, isSmoothingEnabled);

        }

        /// <summary>
        /// Draws an image using the indexed-image scaling modes and no color table; the samplers
        /// are the same types used for 8-bit masks in ViewMemory.
        /// </summary>
        internal void DisposeXmlFile(PdfVisualImage image, double alpha, bool isSmoothingEnabled, PdfRendererImageOptions imageOptions)
        {
            int renderWidth;
            int renderHeight;
            this.GetRenderSize(out renderWidth, out renderHeight);

            WindowInvoker pixelSampler = null;
            PdfRendererImageScalingMode renderingMode = PdfRendererImageScalingMode.Bicubic;





            if (renderWidth <= image.Width && renderHeight <= image.Height)
            {
                renderingMode = imageOptions.IndexedImageDownscalingMode;
            }
            else
            {
                renderingMode = imageOptions.IndexedImageUpscalingMode;
            }


            switch (renderingMode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    pixelSampler = new PaneManager(image, null, (byte)(alpha * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    pixelSampler = new NetworkDesigner(image, null, (byte)(alpha * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    WindowEditor bicubicRingBuffer = new WindowEditor();
                    bicubicRingBuffer.TestStub(new ActivitySet(), true);
                    pixelSampler = new TextFileSettings(image, null, bicubicRingBuffer, (byte)(alpha * 255 + 0.5));
                    break;

            }


            this.RebuildIcon(pixelSampler, null, isSmoothingEnabled);
        }
        /// <summary>
        /// Draws an image with a supplied color table, chosen by the indexed-image scaling modes;
        /// the samplers are the same types used for 1-bit masks.
        /// </summary>
        internal void UpdateDisk(PdfVisualImage image, byte[] colorComponents, double alpha, bool isSmoothingEnabled, PdfRendererImageOptions imageOptions)
        {
            int renderWidth;
            int renderHeight;
            this.GetRenderSize(out renderWidth, out renderHeight);

            WindowInvoker pixelSampler = null;
            PdfRendererImageScalingMode renderingMode = PdfRendererImageScalingMode.Bicubic;





            if (renderWidth <= image.Width && renderHeight <= image.Height)
            {
                renderingMode = imageOptions.IndexedImageDownscalingMode;
            }
            else
            {
                renderingMode = imageOptions.IndexedImageUpscalingMode;
            }


            switch (renderingMode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    pixelSampler = new DiskCollection(image, null, colorComponents, (byte)(alpha * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    pixelSampler = new DriveTree(image, null, colorComponents, (byte)(alpha * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    WindowEditor bicubicRingBuffer = new WindowEditor();
                    bicubicRingBuffer.TestStub(new ActivitySet(), true);
                    pixelSampler = new AssemblySet(image, null, bicubicRingBuffer, colorComponents, (byte)(alpha * 255 + 0.5));
                    break;

            }


            this.RebuildIcon(pixelSampler, null, isSmoothingEnabled);
        }
        /// <summary>
        /// Same as UpdateDisk, except that the black-and-white scaling modes decide the sampler and
        /// bicubic uses a different sampler type.
        /// </summary>
        internal void SortWindow(PdfVisualImage image, byte[] colorComponents, double alpha, bool isSmoothingEnabled, PdfRendererImageOptions imageOptions)
        {
            int renderWidth;
            int renderHeight;
            this.GetRenderSize(out renderWidth, out renderHeight);

            WindowInvoker pixelSampler = null;
            PdfRendererImageScalingMode renderingMode = PdfRendererImageScalingMode.Bicubic;




            if (renderWidth <= image.Width && renderHeight <= image.Height)
            {
                renderingMode = imageOptions.BlackWhiteImageDownscalingMode;


            }
            else
            {
                renderingMode = imageOptions.BlackWhiteImageUpscalingMode;


            }


            switch (renderingMode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    pixelSampler = new DiskCollection(image, null, colorComponents, (byte)(alpha * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    pixelSampler = new DriveTree(image, null, colorComponents, (byte)(alpha * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    WindowEditor bicubicRingBuffer = new WindowEditor();
                    bicubicRingBuffer.TestStub(new ActivitySet(), true);
                    pixelSampler = new TextFileFactory(image, null, bicubicRingBuffer, colorComponents, (byte)(alpha * 255 + 0.5));
                    break;

            }

            this.RebuildIcon(pixelSampler, null, isSmoothingEnabled);
        }

        /// <summary>
        /// Copies the whole source surface, starting at its own bounds origin, to the destination
        /// point, with no backdrop.
        /// </summary>
        internal void ClearDisk(PdfRenderingSurface surface, int dst_x, int dst_y)
        {
            ClearDisk(surface, surface.Bounds.X1, surface.Bounds.Y1, surface.Width, surface.Height, dst_x, dst_y, null, 0);
        }


        /// <summary>
        /// Copies a source rectangle onto the main surface at (dst_x, dst_y) through the current
        /// blend-mode renderer. The backdrop and its x offset are passed through to the renderer
        /// unchanged.
        /// </summary>
        internal void ClearDisk(PdfRenderingSurface surface, int src_x, int src_y, int src_width, int src_height, int dst_x, int dst_y, IMaskRenderingSurface backdrop, int backdropOutputX)
        {
            StubScope renderer = m_Surface.ListSelection(this.m_DeviceWidth);
            BuilderScope surfaceInfo = this.m_SurfaceStack.Peek();
            renderer.parentManager = this.m_Renderers[(int)surfaceInfo.currentCategory];
            renderer.ProcessLine(surface, src_x, src_y, src_width, src_height, dst_x, dst_y, backdrop, backdropOutputX);
        }

        /// <summary>
        /// Fills the current clip rectangle with a tiled pattern. Tiles are copied onto a temporary
        /// surface the size of the clip, and that surface is then composited onto the main surface
        /// at the clip origin through the scope's mask.
        /// </summary>
        internal void DeleteXmlFile(GraphicPattern pattern, double alpha)
        {
            BuilderScope surfaceInfo = m_SurfaceStack.Peek();
            // An empty clip draws nothing, which also avoids creating a zero-sized temporary
            // surface.
            if (surfaceInfo.queryHeader.addressInstance.Width == 0 || surfaceInfo.queryHeader.addressInstance.Height == 0)
            {
                return;
            }


            BoundingBox outputRectangle = surfaceInfo.queryHeader.addressInstance;

            PdfRenderingSurface tile = pattern.Tile;


            // Tile space is the erase matrix combined with the pattern matrix; the surface matrix
            // is not used.
            PdfMatrix qtil = new PdfMatrix(this.m_EraseMatrix);
            qtil.Multiply(pattern.Matrix);
            double[] rectPatt = pattern.Bbox;
            double[] state;

            bool fastFill;

            // The fast path needs the pattern box to start at 0,0 and span exactly one step, so
            // tiles abut. Under a scaled matrix that alone enables it; otherwise a 90-degree
            // rotation is also required.
            if (rectPatt[0] == 0 && rectPatt[1] == 0 && rectPatt[2] == pattern.XStep && rectPatt[3] == pattern.YStep && !qtil.IsScaled())
            {
                fastFill = qtil.Is90Rotated();
            }
            else if (rectPatt[0] == 0 && rectPatt[1] == 0 && rectPatt[2] == pattern.XStep && rectPatt[3] == pattern.YStep && qtil.IsScaled())
            {
                fastFill = true;
            }
            else
            {
                fastFill = false;
            }

            state = qtil.TransformRectangle(rectPatt[0], rectPatt[1], rectPatt[2], rectPatt[3]);

            // Size of one tile in device space, taken from the transformed pattern box.
            double qtilWidth = state[2] - state[0];
            double qtilHeigt = state[3] - state[1];

            int qtilW = (int)qtilWidth;
            int qitlH = (int)qtilHeigt;

            // The integer tile sizes are raised to at least 1 because the fast path divides by
            // them.
            if (qtilW == 0) qtilW = 1;
            if (qitlH == 0) qitlH = 1;


            PdfMatrix invertedCTM = new PdfMatrix(qtil);
            invertedCTM.Invert();

            // The clip rectangle is mapped back into pattern space to find which tile indices can
            // reach it.
            double[] boundaries = invertedCTM.TransformRectangle(outputRectangle.X1,
                                        outputRectangle.Y1,
                                        outputRectangle.X2,
                                        outputRectangle.Y2);

            // Tile index ranges extend one tile box past each edge. With boundaries 0..100, a box
            // 0..10 and XStep 10, minX = floor(-10/10) = -1 and maxX = ceil(100/10) = 10.
            int minX = ((int)Math.Floor((boundaries[0] - pattern.Bbox[2]) / pattern.XStep));
            int maxX = ((int)Math.Ceiling((boundaries[2] - pattern.Bbox[0]) / pattern.XStep));
            int minY = ((int)Math.Floor((boundaries[1] - pattern.Bbox[3]) / pattern.YStep));
            int maxY = ((int)Math.Ceiling((boundaries[3] - pattern.Bbox[1]) / pattern.YStep));



            if (fastFill)
            {

                int originX = (int)(qtil.TX + 0.5);
                int originY = (int)(qtil.TY + 0.5);

                // Integer division truncates toward zero, so one is subtracted for points left of
                // the origin to get the floor. With X1=0, originX=15 and a width of 10, -15/10
                // gives -1, corrected to -2. These values only widen the range, never narrow it.
                int mNewMinX = (int)((outputRectangle.X1 - originX) / qtilW);
                if (outputRectangle.X1 < originX) mNewMinX--;
                if (mNewMinX < minX) minX = mNewMinX;
                int mNewMaxX = ((outputRectangle.X2 - originX) / qtilW);
                if (outputRectangle.X2 <= originX) mNewMaxX--;
                if (mNewMaxX > maxX) maxX = mNewMaxX;
                int mNewMinY = ((outputRectangle.Y1 - originY) / qitlH);
                if (outputRectangle.Y1 < originY) mNewMinY--;
                if (mNewMinY < minY) minY = mNewMinY;
                int mNewMaxY = ((outputRectangle.Y2 - originY) / qitlH);
                if (outputRectangle.Y2 <= originY) mNewMaxY--;
                if (mNewMaxY > maxY) maxY = mNewMaxY;
            }



            // Offset of the transformed tile box's corner from the matrix translation; the general
            // path adds it to each tile position.
            double boundX = state[0] - qtil.TX;
            double boundY = state[1] - qtil.TY;



            // Tiles are drawn onto this temporary surface through a separate PathList, so its base
            // scope, identity matrices and blend-mode slot 0 apply to them instead of this
            // instance's state.
            PdfRenderingSurface qquoter = m_Surface.CreateCompatibleSurface(0, 0, outputRectangle.Width, outputRectangle.Height);

            //Create new Quoter
            PathList pathList = new PathList(qquoter,
                this.m_DeviceWidth,
                this.m_DeviceHeight,
                this.m_ScanlineRenderer.addressInstance);



            // A nonzero ArgbFill recolors the opaque pixels of the pattern's tile surface itself
            // before tiling.
            if (pattern.ArgbFill != 0)
            {
                tile.SetColorForOpaquePixels(pattern.ArgbFill);
            }



            double posX;
            double posY;
            // If the first column would start right of the clip's left edge, one more column is
            // added on the left; the same is done for rows below.
            int destStartX = (int)(qtil.TX + minX * qtilWidth + 0.5) - outputRectangle.X1;
            if (destStartX > 0)
            {
                minX--;
            }
            int destStartY = (int)(qtil.TY + minY * qtilHeigt + 0.5) - outputRectangle.Y1;
            if (destStartY > 0)
            {
                minY--;
            }


            // The current scope's mask is kept for the final composite; the tile copies themselves
            // ignore it.
            IMaskRenderingSurface mask = surfaceInfo.queryHeader.queryHeader;





            int deltaX;
            int deltaY;
            int sourceW;
            int sourceH;
            int destStartX2;
            int destStartY2;


            if (fastFill)
            {
                for (int i = minX; i <= maxX; ++i)
                {
                    // Column position is the rounded translation plus i tile widths, relative to
                    // the clip origin. Columns entirely left of 0 or at or past the clip width are
                    // skipped.
                    destStartX = (int)(qtil.TX + i * qtilWidth + 0.5) - outputRectangle.X1;
                    if (destStartX + pattern.Tile.Bounds.Width < 0)
                    {
                        continue;
                    }
                    if (destStartX >= outputRectangle.Width)
                    {
                        continue;
                    }
                    // A tile hanging over the left edge starts reading at deltaX and is narrowed
                    // to match; one hanging over the right edge is cut to the remaining width.
                    if (destStartX < 0)
                    {
                        deltaX = -destStartX;
                        destStartX2 = 0;
                        sourceW = pattern.Tile.Bounds.Width + destStartX;
                    }
                    else
                    {
                        deltaX = 0;
                        destStartX2 = destStartX;
                        sourceW = pattern.Tile.Bounds.Width;
                    }
                    if (destStartX2 + sourceW > outputRectangle.Width)
                    {
                        sourceW = (outputRectangle.Width - destStartX2);
                    }



                    // Rows repeat the column clipping with tile heights; every visible piece is
                    // then copied into the temporary surface.
                    for (int j = minY; j <= maxY; ++j)
                    {
                        destStartY = (int)(qtil.TY + j * qtilHeigt + 0.5) - outputRectangle.Y1;

                        if (destStartY + tile.Bounds.Height < 0 ||

                            destStartY >= outputRectangle.Height)
                        {
                            continue;
                        }
                        if (destStartY < 0)
                        {
                            deltaY = -destStartY;
                            destStartY2 = 0;
                            sourceH = pattern.Tile.Bounds.Height - deltaY;
                        }
                        else
                        {
                            deltaY = 0;
                            destStartY2 = destStartY;
                            sourceH = pattern.Tile.Bounds.Height;
                        }
                        if (destStartY2 + sourceH > outputRectangle.Height)
                        {
                            sourceH = (outputRectangle.Height - destStartY2);
                        }



                        pathList.ClearDisk(tile, deltaX, deltaY, sourceW, sourceH, destStartX2,
                            destStartY2, null, 0);





                    }
                }
            }
            else
            {

                // General path: each tile origin is the pattern-space step i*XStep, j*YStep mapped
                // through the tile matrix, plus the box offset, rounded, relative to the clip
                // origin. Each tile is then clipped on all four sides.
                for (int i = minX; i <= maxX; ++i)
                {
                    for (int j = minY; j <= maxY; ++j)
                    {
                        posX = i * pattern.XStep;
                        posY = j * pattern.YStep;
                        qtil.TransformPoint(ref posX, ref posY);


                        destStartX = (int)(posX + boundX + 0.5) - outputRectangle.X1;

                        if ((destStartX + pattern.Tile.Width < 0) || (destStartX >= outputRectangle.Width))
                        {
                            continue;
                        }
                        destStartY = (int)(posY + boundY + 0.5) - outputRectangle.Y1;

                        if ((destStartY + pattern.Tile.Height < 0) || (destStartY >= outputRectangle.Height))
                        {
                            continue;
                        }

                        if (destStartX < 0)
                        {
                            deltaX = -destStartX;
                            destStartX2 = 0;
                            sourceW =
                              pattern.Tile.Width + destStartX;
                        }
                        else
                        {
                            deltaX = 0;
                            destStartX2 = destStartX;
                            sourceW = pattern.Tile.Width;
                        }
                        if (destStartX2 + sourceW > outputRectangle.Width)
                        {
                            sourceW = (outputRectangle.Width - destStartX2);
                        }

                        if (destStartY < 0)
                        {
                            deltaY = -destStartY;
                            destStartY2 = 0;
                            sourceH =
                              pattern.Tile.Height + destStartY;
                        }
                        else
                        {
                            deltaY = 0;
                            destStartY2 = destStartY;
                            sourceH = pattern.Tile.Height;
                        }
                        if (destStartY2 + sourceH > outputRectangle.Height)
                        {
                            sourceH = (outputRectangle.Height - destStartY2);
                        }


                        pathList.ClearDisk(tile, deltaX, deltaY, sourceW,
                            sourceH, destStartX2, destStartY2, null, 0);




                    }
                }
            }

            // Alpha reaches the result only through the mask: the scope's mask receives it as a
            // rounded byte before the composite.
            if (mask != null)
            {
                mask.Adjust((byte)(255 * alpha + 0.5));
            }
            // Composites the full temporary surface onto the main surface at the clip origin,
            // using the current blend mode and the scope's mask as backdrop.
            this.ClearDisk(qquoter, 0, 0, qquoter.Width, qquoter.Height, outputRectangle.X1, outputRectangle.Y1, mask, 0);




        }
        /// <summary>
        /// Same tiling as DeleteXmlFile, with two differences. Pattern-space bounds come from (0,0)
        /// to the clip's right and bottom edges, and fast-path tile positions are not shifted by
        /// the clip origin. The general path still subtracts X1 and Y1, and the result is
        /// composited at the clip origin as before.
        /// </summary>
        internal void TestAssistant(GraphicPattern pattern, double alpha)
        {
            BuilderScope surfaceInfo = m_SurfaceStack.Peek();
            if (surfaceInfo.queryHeader.addressInstance.Width == 0 || surfaceInfo.queryHeader.addressInstance.Height == 0)
            {
                return;
            }


            BoundingBox outputRectangle = surfaceInfo.queryHeader.addressInstance;

            PdfRenderingSurface tile = pattern.Tile;


            PdfMatrix qtil = new PdfMatrix(this.m_EraseMatrix);
            qtil.Multiply(pattern.Matrix);
            double[] rectPatt = pattern.Bbox;
            double[] state;

            bool fastFill;

            if (rectPatt[0] == 0 && rectPatt[1] == 0 && rectPatt[2] == pattern.XStep && rectPatt[3] == pattern.YStep && !qtil.IsScaled())
            {
                fastFill = qtil.Is90Rotated();
            }
            else if (rectPatt[0] == 0 && rectPatt[1] == 0 && rectPatt[2] == pattern.XStep && rectPatt[3] == pattern.YStep && qtil.IsScaled())
            {
                fastFill = true;
            }
            else
            {
                fastFill = false;
            }

            state = qtil.TransformRectangle(rectPatt[0], rectPatt[1], rectPatt[2], rectPatt[3]);

            double qtilWidth = state[2] - state[0];
            double qtilHeigt = state[3] - state[1];

            int qtilW = (int)qtilWidth;
            int qitlH = (int)qtilHeigt;

            if (qtilW == 0) qtilW = 1;
            if (qitlH == 0) qitlH = 1;


            PdfMatrix invertedCTM = new PdfMatrix(qtil);
            invertedCTM.Invert();

            // Bounds start at 0,0 instead of the clip's left and top edges, so the index range
            // covers everything from the surface origin.
            double[] boundaries = invertedCTM.TransformRectangle(0,
                                        0,
                                        outputRectangle.X2,
                                        outputRectangle.Y2);

            int minX = ((int)Math.Floor((boundaries[0] - pattern.Bbox[2]) / pattern.XStep));
            int maxX = ((int)Math.Ceiling((boundaries[2] - pattern.Bbox[0]) / pattern.XStep));
            int minY = ((int)Math.Floor((boundaries[1] - pattern.Bbox[3]) / pattern.YStep));
            int maxY = ((int)Math.Ceiling((boundaries[3] - pattern.Bbox[1]) / pattern.YStep));



            if (fastFill)
            {

                int originX = (int)(qtil.TX + 0.5);
                int originY = (int)(qtil.TY + 0.5);

                int mNewMinX = (int)((outputRectangle.X1 - originX) / qtilW);
                if (outputRectangle.X1 < originX) mNewMinX--;
                if (mNewMinX < minX) minX = mNewMinX;
                int mNewMaxX = ((outputRectangle.X2 - originX) / qtilW);
                if (outputRectangle.X2 <= originX) mNewMaxX--;
                if (mNewMaxX > maxX) maxX = mNewMaxX;
                int mNewMinY = ((outputRectangle.Y1 - originY) / qitlH);
                if (outputRectangle.Y1 < originY) mNewMinY--;
                if (mNewMinY < minY) minY = mNewMinY;
                int mNewMaxY = ((outputRectangle.Y2 - originY) / qitlH);
                if (outputRectangle.Y2 <= originY) mNewMaxY--;
                if (mNewMaxY > maxY) maxY = mNewMaxY;
            }



            double boundX = state[0] - qtil.TX;
            double boundY = state[1] - qtil.TY;



            PdfRenderingSurface qquoter = m_Surface.CreateCompatibleSurface(0, 0, outputRectangle.Width, outputRectangle.Height);

            //Create new Quoter
            PathList pathList = new PathList(qquoter,
                this.m_DeviceWidth,
                this.m_DeviceHeight,
                this.m_ScanlineRenderer.addressInstance);



            if (pattern.ArgbFill != 0)
            {
                tile.SetColorForOpaquePixels(pattern.ArgbFill);
            }



            double posX;
            double posY;
            // The fast-path position subtracts 0 instead of the clip's X1, so columns are placed
            // relative to the surface origin.
            int destStartX = (int)(qtil.TX + minX * qtilWidth - ((double)0) + 0.5);
            if (destStartX > 0)
            {
                minX--;
            }
            int destStartY = (int)(qtil.TY + minY * qtilHeigt - ((double)0) + 0.5);
            if (destStartY > 0)
            {
                minY--;
            }


            IMaskRenderingSurface mask = surfaceInfo.queryHeader.queryHeader;





            int deltaX;
            int deltaY;
            int sourceW;
            int sourceH;
            int destStartX2;
            int destStartY2;


            if (fastFill)
            {
                for (int i = minX; i <= maxX; ++i)
                {
                    destStartX = (int)(qtil.TX + i * qtilWidth - ((double)0) + 0.5);
                    if (destStartX + pattern.Tile.Bounds.Width < 0)
                    {
                        continue;
                    }
                    if (destStartX >= outputRectangle.Width)
                    {
                        continue;
                    }
                    if (destStartX < 0)
                    {
                        deltaX = -destStartX;
                        destStartX2 = 0;
                        sourceW = pattern.Tile.Bounds.Width + destStartX;
                    }
                    else
                    {
                        deltaX = 0;
                        destStartX2 = destStartX;
                        sourceW = pattern.Tile.Bounds.Width;
                    }
                    if (destStartX2 + sourceW > outputRectangle.Width)
                    {
                        sourceW = (outputRectangle.Width - destStartX2);
                    }



                    for (int j = minY; j <= maxY; ++j)
                    {
                        destStartY = (int)(qtil.TY + j * qtilHeigt - ((double)0) + 0.5);

                        if (destStartY + tile.Bounds.Height < 0)
                        {

                            continue;
                        }
                        if (destStartY >= outputRectangle.Height)
                        {
                            continue;
                        }
                        if (destStartY < 0)
                        {
                            deltaY = -destStartY;
                            destStartY2 = 0;
                            sourceH = pattern.Tile.Bounds.Height - deltaY;
                        }
                        else
                        {
                            deltaY = 0;
                            destStartY2 = destStartY;
                            sourceH = pattern.Tile.Bounds.Height;
                        }
                        if (destStartY2 + sourceH > outputRectangle.Height)
                        {
                            sourceH = (outputRectangle.Height - destStartY2);
                        }



                        pathList.ClearDisk(tile, deltaX, deltaY, sourceW, sourceH, destStartX2,
                            destStartY2, null, 0);





                    }
                }
            }
            else
            {

                for (int i = minX; i <= maxX; ++i)
                {
                    for (int j = minY; j <= maxY; ++j)
                    {
                        posX = i * pattern.XStep;
                        posY = j * pattern.YStep;
                        qtil.TransformPoint(ref posX, ref posY);


                        // Unlike the fast path above, the general path positions tiles relative to
                        // the clip's X1 and Y1.
                        destStartX = (int)(posX + boundX + 0.5) - outputRectangle.X1;

                        if ((destStartX + pattern.Tile.Width < 0) || (destStartX >= outputRectangle.Width))
                        {
                            continue;
                        }
                        destStartY = (int)(posY + boundY + 0.5) - outputRectangle.Y1;

                        if ((destStartY + pattern.Tile.Height < 0) || (destStartY >= outputRectangle.Height))
                        {
                            continue;
                        }

                        if (destStartX < 0)
                        {
                            deltaX = -destStartX;
                            destStartX2 = 0;
                            sourceW =
                              pattern.Tile.Width + destStartX;
                        }
                        else
                        {
                            deltaX = 0;
                            destStartX2 = destStartX;
                            sourceW = pattern.Tile.Width;
                        }
                        if (destStartX2 + sourceW > outputRectangle.Width)
                        {
                            sourceW = (outputRectangle.Width - destStartX2);
                        }

                        if (destStartY < 0)
                        {
                            deltaY = -destStartY;
                            destStartY2 = 0;
                            sourceH =
                              pattern.Tile.Height + destStartY;
                        }
                        else
                        {
                            deltaY = 0;
                            destStartY2 = destStartY;
                            sourceH = pattern.Tile.Height;
                        }
                        if (destStartY2 + sourceH > outputRectangle.Height)
                        {
                            sourceH = (outputRectangle.Height - destStartY2);
                        }


                        pathList.ClearDisk(tile, deltaX, deltaY, sourceW,
                            sourceH, destStartX2, destStartY2, null, 0);




                    }
                }
            }

            if (mask != null)
            {
                mask.Adjust((byte)(255 * alpha + 0.5));
            }
            this.ClearDisk(qquoter, 0, 0, qquoter.Width, qquoter.Height, outputRectangle.X1, outputRectangle.Y1, mask, 0);




        }
    }
}
