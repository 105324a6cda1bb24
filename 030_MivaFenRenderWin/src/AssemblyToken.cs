/*
 * Rasterizes path strokes, path fills, clip paths, images and tiling patterns onto one
 * PdfRenderingSurface. It keeps a stack of SolutionQueue graphics states whose top entry supplies
 * the clip box, the clip mask and the blend mode for each draw. Every draw call first resets a
 * shared set of scratch objects (clipWorkspace, clipNotification, clipSprite, clipQueue,
 * clipDesigner). It then builds the geometry into clipQueue, picks a renderer from the target
 * surface, attaches the blend-mode renderer and the current mask through fillContext, and hands
 * everything to clipClient. SetCanvasMatrix must run before SetRenderingMatrix, because the
 * rendering matrix is rebuilt from the canvas matrix. Tiling patterns draw their tiles through a
 * second AssemblyToken that targets a temporary surface, then composite that surface back through
 * DrawSurface.
 */
using System;
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// All draw methods share the fields below and overwrite them on every call, so two draw calls
    /// on one instance that ran at the same time would write into the same objects.
    /// </summary>
    internal class AssemblyToken
    {
        /// <summary>
        /// Passed to LoadConnection on every draw, and passed unchanged to the nested tokens that
        /// tiling patterns create.
        /// </summary>
        private int renderingClipWidth;
        /// <summary>
        /// Passed to BuildContext for the target surface and for each clip mask surface that
        /// RenderClip newly allocates.
        /// </summary>
        private int renderingClipHeight;
        /// <summary>
        /// Only stored and returned through UserConfiguration; no method in this class reads it.
        /// </summary>
        private object renderingFormat;
        /// <summary>
        /// The matrix that strokes, fills, clips and images are drawn with; SetRenderingMatrix
        /// rebuilds it from initialMatrix.
        /// </summary>
        private PdfMatrix renderingMatrix;
        /// <summary>
        /// Base matrix set by SetCanvasMatrix; each SetRenderingMatrix call starts again from it.
        /// </summary>
        private PdfMatrix initialMatrix;
        /// <summary>
        /// Used only by the two tiling pattern methods, as the matrix that the pattern matrix is
        /// combined with.
        /// </summary>
        private PdfMatrix canvasMatrixOffset;
        /// <summary>
        /// Graphics state stack; the constructor pushes one base state and PopState never pops
        /// below it, so every Peek in this class finds an entry.
        /// </summary>
        private Stack<SolutionQueue> stateStack;
        /// <summary>
        /// Renderers indexed by the integer value of the top state's blend mode (state.nextFilter),
        /// so blend values 0 to 15 map to these slots.
        /// </summary>
        private QueueSerializer[] pdfRenderers;
        /// <summary>
        /// Per-draw settings handed to clipClient; draw methods set uriDisposed, previousCaption
        /// and dataSet before each call and set dataSet back to false afterwards.
        /// </summary>
        private ConfigLayout fillContext;
        /// <summary>
        /// Reused object that SplitContext points at the current state's mask and box before it is
        /// set as fillContext.previousCaption.
        /// </summary>
        private PaneToken clipMask;
        /// <summary>
        /// Scratch pipeline wired in the constructor: clipBuffer wraps clipWorkspace, clipQueue
        /// wraps clipBuffer and clipDesigner is built over clipNotification; every draw resets them
        /// before use.
        /// </summary>
        private ContextContext clipWorkspace;
        private QueueInvoker clipBuffer;
        private MemoryInvoker clipNotification;
        private DiskEventArgs clipSprite;
        private DialogStream clipDesigner;
        private MethodToken clipQueue;
        /// <summary>
        /// Built from the constructor's transparencyData; its activeManager is passed on to the
        /// nested tokens that tiling patterns create.
        /// </summary>
        private VectorOptions clipClient;
        /// <summary>
        /// RenderClip first asks this object for a mask surface of the needed size, and PopState
        /// hands released mask surfaces back to it through BuildMenu.
        /// </summary>
        private ImageType renderingBufferManager;
        /// <summary>
        /// Target surface that every renderer is loaded from and that Clear and DrawSurface write
        /// to.
        /// </summary>
        private PdfRenderingSurface pdfRenderingSurface;

        /// <summary>
        /// Builds the scratch pipeline, prepares the surface and pushes a base state whose two
        /// boxes both cover surface.Bounds.
        /// </summary>
        internal AssemblyToken(PdfRenderingSurface surface, int clipWidth, int clipHeight, int[] transparencyData)
        {
            pdfRenderingSurface = surface;
            renderingClipWidth = clipWidth;
            renderingClipHeight = clipHeight;

            renderingMatrix = new PdfMatrix();
            initialMatrix = new PdfMatrix();
            canvasMatrixOffset = new PdfMatrix();

            fillContext = new ConfigLayout();

            clipWorkspace = new ContextContext();
            clipBuffer = new QueueInvoker(clipWorkspace);
            clipNotification = new MemoryInvoker();
            clipSprite = new DiskEventArgs();
            // The 1.0 is only a starting value; each draw call passes its own value to
            // RebuildNetwork before building geometry.
            clipDesigner = new DialogStream(1.0, clipNotification);
            clipQueue = new MethodToken(clipBuffer);
            clipClient = new VectorOptions(transparencyData);
            clipMask = new PaneToken();
            renderingBufferManager = new ImageType();

            stateStack = new Stack<SolutionQueue>();

            // Prepares the surface with the clip height before any renderer is loaded from it.
            surface.BuildContext(clipHeight);

            var layout = new MemoryLayout();

            // managerToken and activeManager start as separate BoundingBox objects built from the
            // same bounds, so later narrowing of activeManager leaves managerToken unchanged.
            layout.managerToken = new BoundingBox(surface.Bounds);
            layout.activeManager = new BoundingBox(surface.Bounds);

            var state = new SolutionQueue();
            state.dataPosition = layout;

            // This base entry is the one PopState always leaves on the stack.
            stateStack.Push(state);

            // Slots 0, 13, 14 and 15 each get their own DatabaseQueue instance; the other twelve
            // slots each get a different type.
            pdfRenderers = new QueueSerializer[16];
            pdfRenderers[0] = new DatabaseQueue();
            pdfRenderers[1] = new RegistryService();
            pdfRenderers[2] = new ComponentInvoker();
            pdfRenderers[3] = new ReferenceInfo();
            pdfRenderers[4] = new ConnectionSite();
            pdfRenderers[5] = new ToolbarToken();
            pdfRenderers[6] = new ContextInvoker();
            pdfRenderers[7] = new ActionTree();
            pdfRenderers[8] = new MenuItemContext();
            pdfRenderers[9] = new TeltanexAttribute();
            pdfRenderers[10] = new ResourceEditor();
            pdfRenderers[11] = new AspectProvider();
            pdfRenderers[12] = new EditorList();
            pdfRenderers[13] = new DatabaseQueue();
            pdfRenderers[14] = new DatabaseQueue();
            pdfRenderers[15] = new DatabaseQueue();
        }

        /// <summary>
        /// Stores and returns any object as given, including null.
        /// </summary>
        internal object UserConfiguration
        {
            get { return renderingFormat; }
            set { renderingFormat = value; }
        }

        /// <summary>
        /// Returns the live matrix object; SetCanvasMatrix replaces the field with a new object, so
        /// a reference obtained earlier keeps pointing at the old matrix.
        /// </summary>
        internal PdfMatrix InitialMatrix
        {
            get { return initialMatrix; }
        }

        internal PdfRenderingSurface PdfRenderingSurface
        {
            get { return pdfRenderingSurface; }
        }

        /// <summary>
        /// Returns the top state's mask, which may be null; the draw methods test for null before
        /// using it.
        /// </summary>
        internal IMaskRenderingSurface GetCurrentClipMask()
        {
            return stateStack.Peek().dataPosition.dataPosition;
        }

        /// <summary>
        /// Starts from initialMatrix and multiplies the given matrix in, so a canvas matrix set
        /// after this call has no effect until SetRenderingMatrix runs again.
        /// </summary>
        internal void SetRenderingMatrix(PdfMatrix matrix)
        {
            renderingMatrix.UpdateFrom(initialMatrix);
            renderingMatrix.Multiply(matrix);
        }

        /// <summary>
        /// Stores a copy made with the PdfMatrix copy constructor, so renderingMatrix keeps its old
        /// value until the next SetRenderingMatrix call.
        /// </summary>
        internal void SetCanvasMatrix(PdfMatrix matrix)
        {
            initialMatrix = new PdfMatrix(matrix);
        }

        /// <summary>
        /// Stores a copy; only the tiling pattern methods read this offset.
        /// </summary>
        internal void SetCanvasMatrixOffset(PdfMatrix matrix)
        {
            canvasMatrixOffset = new PdfMatrix(matrix);
        }

        /// <summary>
        /// Reports the top state's activeManager box, which RenderClip and ClipToRectangle narrow,
        /// as x, y, width and height.
        /// </summary>
        internal void GetDrawingArea(ref int x, ref int y, ref int width, ref int height)
        {
            SolutionQueue state = stateStack.Peek();
            x = state.dataPosition.activeManager.X1;
            y = state.dataPosition.activeManager.Y1;
            width = state.dataPosition.activeManager.Width;
            height = state.dataPosition.activeManager.Height;
        }

        /// <summary>
        /// Forwards the four bytes to the surface's Clear in the same order, ignoring clip and
        /// blend mode.
        /// </summary>
        internal void ClearSurface(byte component0, byte component1, byte component2, byte component3)
        {
            pdfRenderingSurface.Clear(component0, component1, component2, component3);
        }

        /// <summary>
        /// Pushes a SolutionQueue built from the current top and labels it with tag, which PopState
        /// can later search for; tag may be null.
        /// </summary>
        internal void SaveState(string tag)
        {
            var oldState = stateStack.Peek();
            var newState = new SolutionQueue(oldState);

            newState.activeManager = tag;

            stateStack.Push(newState);
        }

        /// <summary>
        /// The blend mode lives on the top state, so it reverts to the saved value when PopState
        /// removes this state.
        /// </summary>
        internal void SetBlendMode(PdfBlendMode blendMode)
        {
            stateStack.Peek().nextFilter = blendMode;
        }

        internal PdfBlendMode GetBlendMode()
        {
            return stateStack.Peek().nextFilter;
        }

        /// <summary>
        /// With one state on the stack nothing happens, so the base state always survives. With a
        /// tag, states are popped until one whose label equals tag has been removed or only the
        /// base remains. For example, with [base, A, B, C], PopState("A") removes C, B and A. With
        /// a null tag exactly one state is removed.
        /// </summary>
        internal void PopState(string tag)
        {
            if (stateStack.Count > 1)
            {
                SolutionQueue renderingState;

                if (tag != null)
                {
                    renderingState = stateStack.Pop();
                    while (renderingState.activeManager != tag && stateStack.Count > 1)
                    {
                        renderingState = stateStack.Pop();
                    }
                }
                else
                {
                    renderingState = stateStack.Pop();
                }

                // Only the last popped state's mask is checked. It is cleared and handed back to
                // renderingBufferManager when only the base remains or when the new top holds a
                // different object, so a mask the new top still refers to is not cleared.
                if (renderingState.dataPosition.nextFilter != null)
                {
                    if (stateStack.Count == 1 || renderingState.dataPosition.nextFilter != stateStack.Peek().dataPosition.nextFilter)
                    {
                        var buffer = renderingState.dataPosition.nextFilter as PdfRenderingSurface;
                        buffer.Clear(0);
                        renderingBufferManager.BuildMenu(renderingState.dataPosition.nextFilter);
                    }
                }
            }
        }

        /// <summary>
        /// Strokes path with strokeContext in one colour packed from argbColor, using the top
        /// state's clip box, mask and blend mode.
        /// </summary>
        internal void StrokePath(GraphicPath path, StrokeContext strokeContext, bool isStroking, byte[] argbColor)
        {
            // The scratch objects keep data from the previous draw, so each draw method resets
            // them before building new geometry.
            clipWorkspace.OrderProject();
            clipNotification.OrderProject();
            clipSprite.OrderProject();
            clipQueue.HideActivator();

            // Values below 1 are raised to 1, so a matrix with Expansion 0.25 still passes 1 to
            // RebuildNetwork.
            var expansion = renderingMatrix.Expansion;
            if (expansion < 1)
                expansion = 1;

            clipDesigner.RebuildNetwork(expansion);
            // The path goes in without renderingMatrix; the matrix is applied later in
            // PublishPath. FillPath instead applies it here through PrintMenu.
            clipDesigner.RegisterLine(path, false, clipSprite);

            var state = stateStack.Peek();
            // Passes the corners of the top state's activeManager box to clipQueue before the
            // geometry is published.
            clipQueue.SortAssistant(state.dataPosition.activeManager.X1, state.dataPosition.activeManager.Y1, state.dataPosition.activeManager.X2, state.dataPosition.activeManager.Y2);

            clipQueue.PublishPath(clipDesigner, strokeContext, renderingMatrix, 1, false, isStroking);

            // Index 3 goes to the top byte and indices 0, 1 and 2 follow, so {0x10, 0x20, 0x30,
            // 0xFF} packs to 0xFF102030, which is negative as an int.
            int color = (((int)argbColor[3]) << 24) | (((int)argbColor[0]) << 16) | (((int)argbColor[1]) << 8) | ((int)argbColor[2]);

            // Asks the target surface for a renderer with the clip width, stores the result of
            // ClearAssembly for the packed colour in fillContext, then attaches the blend-mode
            // renderer.
            var renderer = pdfRenderingSurface.LoadConnection(renderingClipWidth);
            fillContext.uriDisposed = renderer.ClearAssembly(color);
            renderer.currentLock = pdfRenderers[(int)state.nextFilter];

            // fillContext is shared, so previousCaption is set to null when there is no mask;
            // otherwise a mask from an earlier draw would still be attached.
            if (state.dataPosition.dataPosition != null)
            {
                clipMask.SplitContext(state.dataPosition.dataPosition, state.dataPosition.activeManager.X1, state.dataPosition.activeManager.Y1, state.dataPosition.activeManager.Width, state.dataPosition.activeManager.Height);
                fillContext.previousCaption = clipMask;
            }
            else
            {
                fillContext.previousCaption = null;
            }

            // The final false is passed the same way by every ConnectStream call in this class.
            clipClient.ConnectStream(clipQueue, fillContext, renderer, false);
        }

        /// <summary>
        /// Fills path with fillMode in one colour, using the same state, mask and blend handling as
        /// StrokePath.
        /// </summary>
        internal void FillPath(GraphicPath path, PdfFillMode fillMode, bool antialias, byte[] argbColor)
        {
            clipWorkspace.OrderProject();
            clipNotification.OrderProject();
            clipSprite.OrderProject();
            clipQueue.HideActivator();

            // Fills always pass 1, unlike strokes, which pass the matrix expansion.
            clipDesigner.RebuildNetwork(1);
            // The path is transformed by renderingMatrix while it is built.
            clipDesigner.PrintMenu(path, renderingMatrix, true, clipSprite);

            var state = stateStack.Peek();
            clipQueue.SortAssistant(state.dataPosition.activeManager.X1, state.dataPosition.activeManager.Y1, state.dataPosition.activeManager.X2, state.dataPosition.activeManager.Y2);

            clipQueue.ViewDevice(clipDesigner, 0);
            // Applies fillMode after ViewDevice has read the built geometry.
            clipQueue.ExtractAction(fillMode);

            int color = (((int)argbColor[3]) << 24) | (((int)argbColor[0]) << 16) | (((int)argbColor[1]) << 8) | ((int)argbColor[2]);

            var renderer = pdfRenderingSurface.LoadConnection(renderingClipWidth);
            fillContext.uriDisposed = renderer.ClearAssembly(color);
            // Set only for this call and set back to false at the end, so StrokePath, which never
            // sets dataSet, does not inherit the antialias flag.
            fillContext.dataSet = antialias;
            renderer.currentLock = pdfRenderers[(int)state.nextFilter];

            if (state.dataPosition.dataPosition != null)
            {
                clipMask.SplitContext(state.dataPosition.dataPosition, state.dataPosition.activeManager.X1, state.dataPosition.activeManager.Y1, state.dataPosition.activeManager.Width, state.dataPosition.activeManager.Height);
                fillContext.previousCaption = clipMask;
            }
            else
            {
                fillContext.previousCaption = null;
            }

            clipClient.ConnectStream(clipQueue, fillContext, renderer, false);
            fillContext.dataSet = false;
        }

        /// <summary>
        /// Turns a path into the top state's new clip. The path is stroked when strokeContext is
        /// given and filled with fillMode otherwise. The covered pixel box becomes a new mask
        /// surface, and BuildPage records mask, box and intersect on the state.
        /// </summary>
        internal void RenderClip(GraphicPath path, StrokeContext strokeContext, PdfFillMode fillMode, bool intersect)
        {
            clipWorkspace.OrderProject();
            clipNotification.OrderProject();
            clipSprite.OrderProject();
            clipQueue.HideActivator();

            clipDesigner.RebuildNetwork(1);
            // For a stroke the path is built with a freshly constructed PdfMatrix, and
            // renderingMatrix is applied later in PublishPath; for a fill it is applied here.
            if (strokeContext != null)
            {
                clipDesigner.PrintMenu(path, new PdfMatrix(), false, clipSprite);
            }
            else
            {
                clipDesigner.PrintMenu(path, renderingMatrix, true, clipSprite);
            }

            var state = stateStack.Peek();
            // When the state's currentLock flag and intersect are both set, the path is placed in
            // a box of ±999999 instead of the active box, and later steps skip the clamp and the
            // existing mask.
            if (state.dataPosition.currentLock && intersect)
            {
                clipQueue.SortAssistant(-999999.0, -999999.0, 999999.0, 999999.0);
            }
            else
            {
                clipQueue.SortAssistant(state.dataPosition.activeManager.X1, state.dataPosition.activeManager.Y1, state.dataPosition.activeManager.X2, state.dataPosition.activeManager.Y2);
            }

            if (strokeContext != null)
            {
                // Stroke scale comes from M11; when M11 is below 0.0001 (for example 0 under a 90
                // degree rotation, or any negative value) M12 is used instead.
                double scale = renderingMatrix.M11;
                if (scale < 0.0001)
                    scale = renderingMatrix.M12;

                clipQueue.PublishPath(clipDesigner, strokeContext, renderingMatrix, scale, false, false);
            }
            else
            {
                clipQueue.ViewDevice(clipDesigner, 0);
                clipQueue.ExtractAction(fillMode);
            }

            IMaskRenderingSurface newClipMask = null;
            // When ProcessDisk is set, the maximum corners get +1, so pixels 10 to 19 in x give X1
            // 10 and X2 20, a width of 10. Otherwise an empty box is used.
            BoundingBox newClipBox = clipQueue.keywordsEnabled.ProcessDisk
                ? new BoundingBox(clipQueue.keywordsEnabled.parentVersion, clipQueue.keywordsEnabled.currentLock, clipQueue.keywordsEnabled.filterHandle + 1, clipQueue.keywordsEnabled.dataSet + 1)
                : new BoundingBox();

            // Only the maximum corner is clamped to the active box; the minimum corner is left as
            // computed.
            if (!(state.dataPosition.currentLock && intersect))
            {
                if (newClipBox.X2 > state.dataPosition.activeManager.X2)
                    newClipBox.X2 = state.dataPosition.activeManager.X2;
                if (newClipBox.Y2 > state.dataPosition.activeManager.Y2)
                    newClipBox.Y2 = state.dataPosition.activeManager.Y2;
            }

            // An empty or inverted box skips all mask drawing, and BuildPage then receives a null
            // mask.
            if (newClipBox.X2 > newClipBox.X1 && newClipBox.Y2 > newClipBox.Y1)
            {
                // Asks renderingBufferManager for a surface of this size first; on null a new one
                // is taken from the target surface at the box position and prepared with the clip
                // height.
                newClipMask = renderingBufferManager.ConnectStream(newClipBox.Width, newClipBox.Height);
                if (newClipMask == null)
                {
                    newClipMask = pdfRenderingSurface.IncreaseGroup(newClipBox.X1, newClipBox.Y1, newClipBox.Width, newClipBox.Height);
                    (newClipMask as PdfRenderingSurface).BuildContext(renderingClipHeight);
                }
                else
                {
                    (newClipMask as PdfRenderingSurface).filterHandle = newClipBox.Width;
                    (newClipMask as PdfRenderingSurface).dataSet = newClipBox.Height;
                    newClipMask.MaskBounds.X1 = newClipBox.X1;
                    newClipMask.MaskBounds.Y1 = newClipBox.Y1;
                    newClipMask.MaskBounds.X2 = newClipBox.X2;
                    newClipMask.MaskBounds.Y2 = newClipBox.Y2;
                }

                // The clip path is drawn into the mask's own renderer, not into the target
                // surface.
                var maskRenderer = newClipMask.GetMaskRenderer() as ResourceFactory;

                // The existing mask is applied as a source, so the new mask is combined with the
                // old one, except in the unbounded currentLock-and-intersect case.
                if (state.dataPosition.dataPosition != null && (!state.dataPosition.currentLock || !intersect))
                {
                    clipMask.SplitContext(state.dataPosition.dataPosition, state.dataPosition.activeManager.X1, state.dataPosition.activeManager.Y1, state.dataPosition.activeManager.Width, state.dataPosition.activeManager.Height);
                    fillContext.previousCaption = clipMask;
                }
                else
                {
                    fillContext.previousCaption = null;
                }

                clipClient.ConnectStream(clipQueue, fillContext, maskRenderer, false);
            }

            // Runs even when no mask was built, so the state always takes the new box and the
            // intersect flag.
            state.dataPosition.BuildPage(newClipMask, newClipBox, intersect);
        }

        /// <summary>
        /// Narrows the clip to a pixel rectangle; x 10, y 20, width 30 and height 40 give box (10,
        /// 20, 40, 60), which is then intersected with the active box.
        /// </summary>
        internal void ClipToRectangle(int x, int y, int width, int height)
        {
            SolutionQueue state = stateStack.Peek();
            BoundingBox rect = new BoundingBox(x, y, x + width, y + height);

            rect = BoundingBox.Intersect(rect, state.dataPosition.activeManager);

            IMaskRenderingSurface overlay = null;
            // When the state holds a mask surface, the part inside the rectangle is taken with
            // Extract; otherwise the overlay stays null.
            if (state.dataPosition.nextFilter != null)
                overlay = state.dataPosition.nextFilter.Extract(rect);

            state.dataPosition.BuildPage(overlay, rect, false);
        }

        /// <summary>
        /// Passes mask to the top state's SplitContext, which combines it with that state's clip.
        /// </summary>
        internal void ConcatRenderingClip(IMaskRenderingSurface mask)
        {
            var state = stateStack.Peek();
            state.dataPosition.SplitContext(mask);
        }

        /// <summary>
        /// Draws a pixmap into the unit square placed by renderingMatrix; the other image methods
        /// build the pixmap and call this method.
        /// </summary>
        internal void RenderImage(AddinFactory imagePixmap, AddinFactory maskPixmap, bool generateMask)
        {
            PdfMatrix matrix = new PdfMatrix(renderingMatrix);
            // Combines renderingMatrix with a scale of 1/width and 1/height of the image, then
            // inverts it; for a 200 by 100 image the scale factors are 0.005 and 0.01.
            matrix.Multiply(PdfMatrix.ScaledMatrix(1.0 / imagePixmap.CheckDevice.Width, 1.0 / imagePixmap.CheckDevice.Height));
            matrix.Invert();

            imagePixmap.SaveDomain = new DeviceInvoker(matrix);

            if (maskPixmap != null)
            {
                var maskMatrix = new PdfMatrix(renderingMatrix);
                maskMatrix.Multiply(PdfMatrix.ScaledMatrix(1.0 / maskPixmap.CheckDevice.Width, 1.0 / maskPixmap.CheckDevice.Height));
                maskMatrix.Invert();

                maskPixmap.SaveDomain = new DeviceInvoker(maskMatrix);

                // The mask pixmap gets its own inverse matrix from its own size and is loaded
                // here, before the image pixmap draws with it.
                maskPixmap.LoadConnection();
            }

            clipWorkspace.OrderProject();
            clipNotification.OrderProject();
            clipSprite.OrderProject();
            clipQueue.HideActivator();

            clipDesigner.RebuildNetwork(1);
            // The unit square is built into clipDesigner through renderingMatrix, giving the
            // device area the image covers.
            var rect = new FileConverter(new double[] { 0, 0, 1, 1 });

            clipDesigner.PrintMenu(rect, renderingMatrix, false, clipSprite);

            var state = stateStack.Peek();
            clipQueue.SortAssistant(state.dataPosition.activeManager.X1, state.dataPosition.activeManager.Y1, state.dataPosition.activeManager.X2, state.dataPosition.activeManager.Y2);

            clipQueue.ViewDevice(clipDesigner, 0);

            var renderer = pdfRenderingSurface.LoadConnection(renderingClipWidth);
            // Images pass colour 0 to ClearAssembly, since their colours come from the pixmap.
            fillContext.uriDisposed = renderer.ClearAssembly(0);
            renderer.currentLock = pdfRenderers[(int)state.nextFilter];

            if (state.dataPosition.dataPosition != null)
            {
                clipMask.SplitContext(state.dataPosition.dataPosition, state.dataPosition.activeManager.X1, state.dataPosition.activeManager.Y1, state.dataPosition.activeManager.Width, state.dataPosition.activeManager.Height);
                fillContext.previousCaption = clipMask;
            }
            else
            {
                fillContext.previousCaption = null;
            }

            // For a 1 by 1 target with a SelectionEditor pixmap, every pixel in the first strip is
            // replaced by the strip's average colour. The strip array is changed in place. For
            // example, a row [10,20,30, 30,40,50] becomes [20,30,40, 20,30,40]; the integer
            // division truncates.
            if (pdfRenderingSurface.Width == 1)
            {
                if (pdfRenderingSurface.Height == 1 && imagePixmap is SelectionEditor)
                {
                    byte[] rgbRow = (imagePixmap.CheckDevice.ImageStream as PdfImageStream).Strips[0];
                    int r = 0, g = 0, b = 0;
                    for (int i = 0; i < rgbRow.Length; i += 3)
                    {
                        r += rgbRow[i];
                        g += rgbRow[i + 1];
                        b += rgbRow[i + 2];
                    }
                    r = r / (rgbRow.Length / 3);
                    g = g / (rgbRow.Length / 3);
                    b = b / (rgbRow.Length / 3);
                    for (int i = 0; i < rgbRow.Length; i += 3)
                    {
                        rgbRow[i] = (byte) r;
                        rgbRow[i+1] = (byte)g;
                        rgbRow[i + 2] = (byte)b;
                    }
                }
            }

            // dataSet carries generateMask only for this call and is set back to false afterwards
            // so later draws do not inherit it.
            fillContext.dataSet = generateMask;
            clipClient.BuildMenu(clipQueue, fillContext, renderer, imagePixmap);
            fillContext.dataSet = false;
        }

        /// <summary>
        /// Measures how many device pixels the unit square spans. It transforms (0,0), (1,0) and
        /// (1,1), takes the two edge lengths and rounds them. A matrix scaling x by 2 and y by 3
        /// gives corners (0,0), (2,0) and (2,3), so width 2 and height 3. Rotation does not change
        /// the lengths.
        /// </summary>
        private void GetImagePixels(out int width, out int height)
        {
            double x0, y0;
            renderingMatrix.TransformPoint(0, 0, out x0, out y0);
            double x1, y1;
            renderingMatrix.TransformPoint(1, 0, out x1, out y1);
            double x2, y2;
            renderingMatrix.TransformPoint(1, 1, out x2, out y2);
            width = (int)(Math.Sqrt((x1 - x0) * (x1 - x0) + (y1 - y0) * (y1 - y0)) + 0.5);
            height = (int)(Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1)) + 0.5);
        }

        /// <summary>
        /// Draws an opaque image. It picks a scaling mode by comparing the device size with the
        /// source size, builds the matching pixmap with the opacity as a byte, and passes it on
        /// without a mask.
        /// </summary>
        internal void RenderImage(PdfVisualImage source, double alphaOpacity, bool stencilMask, PdfRendererImageOptions options)
        {
            int imageWidth, imageHeight;

            GetImagePixels(out imageWidth, out imageHeight);

            AddinFactory imagePixmap = null;

            PdfRendererImageScalingMode mode = PdfRendererImageScalingMode.Bicubic;

            // Downscaling applies only when neither side grows: a 300 by 200 source drawn at 150
            // by 100 uses the downscaling mode, but drawn at 150 by 300 it uses the upscaling
            // mode.
            if (imageWidth <= source.Width && imageHeight <= source.Height)
            {
                mode = options.OpaqueImageDownscalingMode;
            }
            else
            {
                mode = options.OpaqueImageUpscalingMode;
            }

            switch (mode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    // The opacity is rounded to a byte: 1.0 gives 255 and 0.5 gives 128 (127.5 +
                    // 0.5 = 128).
                    imagePixmap = new ProjectResolver(source, null, (byte)(alphaOpacity * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    imagePixmap = new SelectionEditor(source, null, (byte)(alphaOpacity * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    // The bicubic branch builds a new ProjectCollection prepared with a new
                    // WindowStack for each call.
                    var wc = new ProjectCollection();
                    wc.BuildContext(new WindowStack(), true);
                    imagePixmap = new AddinLoader(source, null, wc, (byte)(alphaOpacity * 255 + 0.5));
                    break;
            }

            RenderImage(imagePixmap, null, stencilMask);
        }

        /// <summary>
        /// Draws an image that has a soft or stencil mask. A mask pixmap is built first from
        /// source.Mask, and then an image pixmap from the transparent-image scaling modes. Both go
        /// to the core RenderImage.
        /// </summary>
        internal void RenderImageMask(PdfVisualImage source, double alphaOpacity, bool stencilMask, PdfRendererImageOptions options)
        {
            int imageWidth, imageHeight;

            GetImagePixels(out imageWidth, out imageHeight);

            AddinFactory imagePixmap = null;
            AddinFactory maskPixmap = null;

            if (source.Mask != null)
            {
                byte[] decode;
                // Only 1 and 8 bits per component are handled; any other value leaves maskPixmap
                // null.
                switch (source.Mask.BitsPerComponent)
                {
                    case 1:

                        decode = new byte[] { 0, 0, 0, 255, 255, 255, 255, 255 };

                        // The ProjectCollection-based mask pixmap is used when the mask is not
                        // enlarged on either side or when the mask asks for interpolation;
                        // otherwise the simpler type is used.
                        if ((imageWidth <= source.Mask.Width && imageHeight <= source.Mask.Height) || source.Mask.Interpolate)
                        {
                            var wc2 = new ProjectCollection();
                            wc2.BuildContext(new WindowStack(), true);
                            maskPixmap = new ControlLoader(source.Mask, null, wc2, decode, (byte)(alphaOpacity * 255 + 0.5));
                        }
                        else
                        {
                            maskPixmap = new DirectoryStack(source.Mask, null, decode, (byte)(alphaOpacity * 255 + 0.5));
                        }
                        break;
                    case 8:
                        if ((imageWidth <= source.Mask.Width && imageHeight <= source.Mask.Height) || source.Mask.Interpolate)
                        {
                            var wc3 = new ProjectCollection();
                            wc3.BuildContext(new WindowStack(), true);
                            maskPixmap = new ControlSet(source.Mask, null, wc3, (byte)(alphaOpacity * 255 + 0.5));
                        }
                        else
                        {
                            maskPixmap = new ToolbarService(source.Mask, null, (byte)(alphaOpacity * 255 + 0.5));
                        }
                        break;
                }
            }

            PdfRendererImageScalingMode mode = PdfRendererImageScalingMode.Bicubic;

            if (imageWidth <= source.Width && imageHeight <= source.Height)
            {
                mode = options.TransparentImageDownscalingMode;
            }
            else
            {
                mode = options.TransparentImageUpscalingMode;
            }

            // The bilinear and bicubic image pixmaps receive maskPixmap in their constructors; the
            // nearest-neighbour ImageTree does not, and the mask reaches the drawing only as the
            // separate argument of the core RenderImage.
            switch (mode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    imagePixmap = new ImageTree(source, null, (byte)(alphaOpacity * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    imagePixmap = new ToolbarLayout(source, null, (byte)(alphaOpacity * 255 + 0.5), maskPixmap);
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    var wc = new ProjectCollection();
                    wc.BuildContext(new WindowStack(), true);
                    imagePixmap = new TextFileStack(source, null, wc, (byte)(alphaOpacity * 255 + 0.5), maskPixmap);
                    break;
            }

            RenderImage(imagePixmap, maskPixmap, stencilMask);
        }

        /// <summary>
        /// Draws an indexed image with no decode array, choosing the pixmap type from the
        /// indexed-image scaling modes.
        /// </summary>
        internal void RenderIndexedImage(PdfVisualImage source, double alphaOpacity, bool stencilMask, PdfRendererImageOptions options)
        {
            int imageWidth, imageHeight;

            GetImagePixels(out imageWidth, out imageHeight);

            AddinFactory imagePixmap = null;

            PdfRendererImageScalingMode mode = PdfRendererImageScalingMode.Bicubic;

            if (imageWidth <= source.Width && imageHeight <= source.Height)
            {
                mode = options.IndexedImageDownscalingMode;
            }
            else
            {
                mode = options.IndexedImageUpscalingMode;
            }

            switch (mode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    imagePixmap = new ToolbarService(source, null, (byte)(alphaOpacity * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    imagePixmap = new MethodManager(source, null, (byte)(alphaOpacity * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    var wc = new ProjectCollection();
                    wc.BuildContext(new WindowStack(), true);
                    imagePixmap = new ControlSet(source, null, wc, (byte)(alphaOpacity * 255 + 0.5));
                    break;
            }

            RenderImage(imagePixmap, null, stencilMask);
        }

        /// <summary>
        /// Same mode choice as the overload above, but each branch builds a pixmap type that takes
        /// the given decode array.
        /// </summary>
        internal void RenderIndexedImage(PdfVisualImage source, byte[] decode, double alphaOpacity, bool stencilMask, PdfRendererImageOptions options)
        {
            int imageWidth, imageHeight;

            GetImagePixels(out imageWidth, out imageHeight);

            AddinFactory imagePixmap = null;

            PdfRendererImageScalingMode mode = PdfRendererImageScalingMode.Bicubic;

            if (imageWidth <= source.Width && imageHeight <= source.Height)
            {
                mode = options.IndexedImageDownscalingMode;
            }
            else
            {
                mode = options.IndexedImageUpscalingMode;
            }

            switch (mode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    imagePixmap = new DirectoryStack(source, null, decode, (byte)(alphaOpacity * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    imagePixmap = new ImageDesigner(source, null, decode, (byte)(alphaOpacity * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    var wc = new ProjectCollection();
                    wc.BuildContext(new WindowStack(), true);
                    imagePixmap = new ControlLoader(source, null, wc, decode, (byte)(alphaOpacity * 255 + 0.5));
                    break;
            }

            RenderImage(imagePixmap, null, stencilMask);
        }

        /// <summary>
        /// Matches the decode overload of RenderIndexedImage except for the black-and-white scaling
        /// modes and the ToolbarInvoker type in the bicubic branch.
        /// </summary>
        internal void RenderBlackWhiteImage(PdfVisualImage source, byte[] decode, double alphaOpacity, bool stencilMask, PdfRendererImageOptions options)
        {
            int imageWidth, imageHeight;

            GetImagePixels(out imageWidth, out imageHeight);

            AddinFactory imagePixmap = null;

            PdfRendererImageScalingMode mode = PdfRendererImageScalingMode.Bicubic;

            if (imageWidth <= source.Width && imageHeight <= source.Height)
            {
                mode = options.BlackWhiteImageDownscalingMode;
            }
            else
            {
                mode = options.BlackWhiteImageUpscalingMode;
            }

            switch (mode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    imagePixmap = new DirectoryStack(source, null, decode, (byte)(alphaOpacity * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    imagePixmap = new ImageDesigner(source, null, decode, (byte)(alphaOpacity * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    var wc = new ProjectCollection();
                    wc.BuildContext(new WindowStack(), true);
                    imagePixmap = new ToolbarInvoker(source, null, wc, decode, (byte)(alphaOpacity * 255 + 0.5));
                    break;
            }

            RenderImage(imagePixmap, null, stencilMask);
        }

        /// <summary>
        /// Copies the whole of surface, from its Bounds origin with filterHandle and dataSet as
        /// width and height, to dstX, dstY with no mask and flags 0.
        /// </summary>
        internal void DrawSurface(PdfRenderingSurface surface, int dstX, int dstY)
        {
            DrawSurface(surface, surface.Bounds.X1, surface.Bounds.Y1, surface.filterHandle, surface.dataSet, dstX, dstY, null, 0);
        }

        /// <summary>
        /// Copies a region of surface through the renderer of the current blend mode; the clip box
        /// is not applied here, only the mask that is passed in.
        /// </summary>
        internal void DrawSurface(PdfRenderingSurface surface, int srcX, int srcY, int width, int height, int dstX, int dstY, IMaskRenderingSurface mask, int flags)
        {
            var renderer = pdfRenderingSurface.LoadConnection(renderingClipWidth);
            var state = stateStack.Peek();
            renderer.currentLock = pdfRenderers[(int)state.nextFilter];
            renderer.ShowReference(surface, srcX, srcY, width, height, dstX, dstY, mask, flags);
        }

        /// <summary>
        /// Fills the active box with copies of pattern.Tile. The tiles are drawn into a temporary
        /// surface the size of that box, and the surface is then composited at the box origin
        /// through the current mask scaled by opacity. An empty active box returns at once.
        /// </summary>
        internal void RenderTilingPattern(GraphicPattern pattern, double opacity)
        {
            var state = stateStack.Peek();

            if (state.dataPosition.activeManager.Width == 0 || state.dataPosition.activeManager.Height == 0)
                return;

            var clipmask = state.dataPosition.activeManager;

            var tile = pattern.Tile;

            // Pattern space maps to device space through canvasMatrixOffset combined with
            // pattern.Matrix, not through renderingMatrix.
            var sum = new PdfMatrix(canvasMatrixOffset);
            sum.Multiply(pattern.Matrix);

            var isRectangularGridFit = false;

            // Tiles are placed on an integer grid when the bounding box starts at 0,0 and equals
            // one step. The combined matrix must also report IsScaled, or, when it does not,
            // Is90Rotated.
            if (pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0 && pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep)
            {
                if (!sum.IsScaled())
                {
                    isRectangularGridFit = sum.Is90Rotated();
                }
                else
                {
                    isRectangularGridFit = true;
                }
            }

            var bbox = sum.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);
            var paintWidth = bbox[2] - bbox[0];
            var paintHeight = bbox[3] - bbox[1];
            var patternWidth = (int)paintWidth;
            var patternHeight = (int)paintHeight;

            // Sizes are raised to at least 1 because the grid step below divides by them.
            if (patternWidth == 0)
                patternWidth = 1;
            if (patternHeight == 0)
                patternHeight = 1;

            var isim = new PdfMatrix(sum);
            isim.Invert();

            // The active box is mapped back into pattern space to find which tile indices can
            // touch it.
            var fpos = isim.TransformRectangle(clipmask.X1, clipmask.Y1, clipmask.X2, clipmask.Y2);

            // The far edge of the tile's box is subtracted so partly visible tiles are included.
            // With fpos[0] 25, Bbox[2] 10 and XStep 10, the start is floor(1.5) = 1; with fpos[2]
            // 95 and Bbox[0] 0, the end is ceil(9.5) = 10.
            int startXIndex = (int)Math.Floor((fpos[0] - pattern.Bbox[2]) / pattern.XStep);
            int endXIndex = (int)Math.Ceiling((fpos[2] - pattern.Bbox[0]) / pattern.XStep);
            int startYIndex = (int)Math.Floor((fpos[1] - pattern.Bbox[3]) / pattern.YStep);
            int endYIndex = (int)Math.Ceiling((fpos[3] - pattern.Bbox[1]) / pattern.YStep);

            // In grid mode the index range is only widened, never narrowed, by counting whole
            // tiles from the rounded translation origin in device pixels.
            if (isRectangularGridFit)
            {
                int originX = (int)(sum.TX + 0.5);
                int originY = (int)(sum.TY + 0.5);

                // C# integer division truncates toward zero, so a box edge left of the origin
                // needs one step down: X1 -5, origin 0 and width 10 give 0 and then -1.
                int firstColumn = (clipmask.X1 - originX) / patternWidth;
                if (clipmask.X1 < originX)
                    firstColumn--;
                if (firstColumn < startXIndex)
                    startXIndex = firstColumn;

                int lastColumn = (clipmask.X2 - originX) / patternWidth;
                if (clipmask.X2 <= originX)
                    lastColumn--;
                if (lastColumn > endXIndex)
                    endXIndex = lastColumn;

                int firstRow = (clipmask.Y1 - originY) / patternHeight;
                if (clipmask.Y1 < originY)
                    firstRow--;
                if (firstRow < startYIndex)
                    startYIndex = firstRow;

                int lastRow = (clipmask.Y2 - originY) / patternHeight;
                if (clipmask.Y2 <= originY)
                    lastRow--;
                if (lastRow > endYIndex)
                    endYIndex = lastRow;
            }

            // Offset from the matrix translation to the transformed box's minimum corner, added to
            // each tile position in the non-grid loop.
            var tx = bbox[0] - sum.TX;
            var ty = bbox[1] - sum.TY;

            // The nested token draws into a surface sized to the active box, so its coordinates
            // start at 0,0 at the box corner.
            var dstSurface = pdfRenderingSurface.CreateCompatibleSurface(0, 0, clipmask.Width, clipmask.Height);

            var newToken = new AssemblyToken(dstSurface, renderingClipWidth, renderingClipHeight, clipClient.activeManager);

            // A nonzero ArgbFill recolours the opaque pixels of the shared tile itself before any
            // copy is drawn.
            if (pattern.ArgbFill != 0)
            {
                tile.SetColorForOpaquePixels(pattern.ArgbFill);
            }

            // When the first tile lands right of the box edge, one more index is added in front so
            // that no gap is left.
            int x = (int)(sum.TX + startXIndex * paintWidth + 0.5) - clipmask.X1;
            if (x > 0)
                startXIndex--;
            int y = (int)(sum.TY + startYIndex * paintHeight + 0.5) - clipmask.Y1;
            if (y > 0)
                startYIndex--;

            // The current mask is taken here; it is adjusted by opacity and applied only in the
            // final composite.
            var mask = state.dataPosition.dataPosition;

            int sx, sy;
            if (isRectangularGridFit)
            {
                for (int xi = startXIndex; xi <= endXIndex; xi++)
                {
                    x = (int)(sum.TX + xi * paintWidth + 0.5) - clipmask.X1;
                    // Tiles that end left of the box or start at or past its right edge are
                    // skipped.
                    if (x + pattern.Tile.Bounds.Width < 0)
                        continue;
                    if (x >= clipmask.Width)
                        continue;

                    int dstx;
                    // A tile that starts left of the box is shifted into its source: x -3 with a
                    // 10 pixel tile copies from sx 3 with width 7 at dstx 0.
                    if (x >= 0)
                    {
                        sx = 0;
                        dstx = x;
                        patternWidth = pattern.Tile.Bounds.Width;
                    }
                    else
                    {
                        sx = -x;
                        dstx = 0;
                        patternWidth = pattern.Tile.Bounds.Width + x;
                    }
                    // The right side is trimmed the same way: dstx 45 in a box 50 wide copies 5
                    // pixels.
                    if (dstx + patternWidth > clipmask.Width)
                    {
                        patternWidth = clipmask.Width - dstx;
                    }

                    for (int yi = startYIndex; yi <= endYIndex; yi++)
                    {
                        y = (int)(sum.TY + yi * paintHeight + 0.5) - clipmask.Y1;
                        if (y + pattern.Tile.Bounds.Height < 0)
                            continue;
                        if (y >= clipmask.Height)
                            continue;

                        int dsty;

                        if (y >= 0)
                        {
                            sy = 0;
                            dsty = y;
                            patternHeight = pattern.Tile.Bounds.Height;
                        }
                        else
                        {
                            sy = -y;
                            dsty = 0;
                            // Subtracting sy here equals adding the negative y, as the width
                            // branch does with x.
                            patternHeight = pattern.Tile.Bounds.Height - sy;
                        }
                        if (dsty + patternHeight > clipmask.Height)
                        {
                            patternHeight = clipmask.Height - dsty;
                        }

                        newToken.DrawSurface(tile, sx, sy, patternWidth, patternHeight, dstx, dsty, null, 0);
                    }
                }
            }
            else
            {
                // Off the grid each tile corner is mapped through the matrix separately, and the
                // sizes come from the tile's filterHandle and dataSet instead of Bounds.
                for (int xi = startXIndex; xi <= endXIndex; xi++)
                {
                    for (int yi = startYIndex; yi <= endYIndex; yi++)
                    {

                        // Each tile's pattern-space origin is index times step; after
                        // TransformPoint, tx and ty move it to the corner of the transformed tile
                        // box.
                        var tmpx = (double)(xi * pattern.XStep);
                        var tmpy = (double)(yi * pattern.YStep);

                        sum.TransformPoint(ref tmpx, ref tmpy);

                        x = (int)(tmpx + tx + 0.5) - clipmask.X1;
                        if (x + pattern.Tile.filterHandle < 0)
                            continue;
                        if (x >= clipmask.Width)
                            continue;

                        y = (int)(tmpy + ty + 0.5) - clipmask.Y1;
                        if (y + pattern.Tile.dataSet < 0)
                            continue;
                        if (y >= clipmask.Height)
                            continue;

                        int dstx;
                        if (x >= 0)
                        {
                            sx = 0;
                            dstx = x;
                            patternWidth = pattern.Tile.filterHandle;
                        }
                        else
                        {
                            sx = -x;
                            dstx = 0;
                            patternWidth = pattern.Tile.filterHandle + x;
                        }
                        if (dstx + patternWidth > clipmask.Width)
                        {
                            patternWidth = clipmask.Width - dstx;
                        }


                        int dsty;
                        if (y >= 0)
                        {
                            sy = 0;
                            dsty = y;
                            patternHeight = pattern.Tile.dataSet;
                        }
                        else
                        {
                            sy = -y;
                            dsty = 0;
                            patternHeight = pattern.Tile.dataSet - sy;
                        }
                        if (dsty + patternHeight > clipmask.Height)
                        {
                            patternHeight = clipmask.Height - dsty;
                        }


                        newToken.DrawSurface(tile, sx, sy, patternWidth, patternHeight, dstx, dsty, null, 0);
                    }
                }
            }

            // Adjust is applied to the state's mask object itself, so the opacity change stays on
            // that mask after this call.
            if (mask != null)
            {
                mask.Adjust((byte)(255 * opacity + 0.5));
            }

            // Composites the whole temporary surface at the active box's origin through the blend
            // renderer and the adjusted mask.
            DrawSurface(dstSurface, 0, 0, dstSurface.filterHandle, dstSurface.dataSet, clipmask.X1, clipmask.Y1, mask, 0);
        }

        /// <summary>
        /// Same tiling as RenderTilingPattern, but index ranges and grid-mode tile positions are
        /// measured from the surface origin instead of the active box corner.
        /// </summary>
        internal void RenderPageTilingPattern(GraphicPattern pattern, double opacity)
        {
            var state = stateStack.Peek();

            if (state.dataPosition.activeManager.Width == 0 || state.dataPosition.activeManager.Height == 0)
                return;

            var clipmask = state.dataPosition.activeManager;

            var tile = pattern.Tile;

            var sum = new PdfMatrix(canvasMatrixOffset);
            sum.Multiply(pattern.Matrix);

            var isRectangularGridFit = false;

            if (pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0 && pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep)
            {
                if (!sum.IsScaled())
                {
                    isRectangularGridFit = sum.Is90Rotated();
                }
                else
                {
                    isRectangularGridFit = true;
                }
            }

            var bbox = sum.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);
            var paintWidth = bbox[2] - bbox[0];
            var paintHeight = bbox[3] - bbox[1];
            var patternWidth = (int)paintWidth;
            var patternHeight = (int)paintHeight;

            if (patternWidth == 0)
                patternWidth = 1;
            if (patternHeight == 0)
                patternHeight = 1;

            var isim = new PdfMatrix(sum);
            isim.Invert();

            // The rectangle mapped back into pattern space runs from 0,0 to the active box's
            // maximum corner, not from its minimum corner.
            var fpos = isim.TransformRectangle(0, 0, clipmask.X2, clipmask.Y2);

            int startXIndex = (int)Math.Floor((fpos[0] - pattern.Bbox[2]) / pattern.XStep);
            int endXIndex = (int)Math.Ceiling((fpos[2] - pattern.Bbox[0]) / pattern.XStep);
            int startYIndex = (int)Math.Floor((fpos[1] - pattern.Bbox[3]) / pattern.YStep);
            int endYIndex = (int)Math.Ceiling((fpos[3] - pattern.Bbox[1]) / pattern.YStep);

            if (isRectangularGridFit)
            {
                int originX = (int)(sum.TX + 0.5);
                int originY = (int)(sum.TY + 0.5);

                int firstColumn = (clipmask.X1 - originX) / patternWidth;
                if (clipmask.X1 < originX)
                    firstColumn--;
                if (firstColumn < startXIndex)
                    startXIndex = firstColumn;

                int lastColumn = (clipmask.X2 - originX) / patternWidth;
                if (clipmask.X2 <= originX)
                    lastColumn--;
                if (lastColumn > endXIndex)
                    endXIndex = lastColumn;

                int firstRow = (clipmask.Y1 - originY) / patternHeight;
                if (clipmask.Y1 < originY)
                    firstRow--;
                if (firstRow < startYIndex)
                    startYIndex = firstRow;

                int lastRow = (clipmask.Y2 - originY) / patternHeight;
                if (clipmask.Y2 <= originY)
                    lastRow--;
                if (lastRow > endYIndex)
                    endYIndex = lastRow;
            }

            var tx = bbox[0] - sum.TX;
            var ty = bbox[1] - sum.TY;

            var dstSurface = pdfRenderingSurface.CreateCompatibleSurface(0, 0, clipmask.Width, clipmask.Height);

            var newToken = new AssemblyToken(dstSurface, renderingClipWidth, renderingClipHeight, clipClient.activeManager);

            if (pattern.ArgbFill != 0)
            {
                tile.SetColorForOpaquePixels(pattern.ArgbFill);
            }

            // The subtracted 0 stands where RenderTilingPattern subtracts the box corner, so these
            // positions are relative to the surface origin.
            int x = (int)(sum.TX + startXIndex * paintWidth - 0 + 0.5);
            if (x > 0)
                startXIndex--;
            int y = (int)(sum.TY + startYIndex * paintHeight - 0 + 0.5);
            if (y > 0)
                startYIndex--;

            var mask = state.dataPosition.dataPosition;

            int sx, sy;
            if (isRectangularGridFit)
            {
                for (int xi = startXIndex; xi <= endXIndex; xi++)
                {
                    // Grid-mode positions are not shifted by clipmask.X1 and Y1 here, while the
                    // non-grid loop below still subtracts them.
                    x = (int)(sum.TX + xi * paintWidth - 0 + 0.5);
                    if (x + pattern.Tile.Bounds.Width < 0)
                        continue;
                    if (x >= clipmask.Width)
                        continue;

                    int dstx;
                    if (x >= 0)
                    {
                        sx = 0;
                        dstx = x;
                        patternWidth = pattern.Tile.Bounds.Width;
                    }
                    else
                    {
                        sx = -x;
                        dstx = 0;
                        patternWidth = pattern.Tile.Bounds.Width + x;
                    }
                    if (dstx + patternWidth > clipmask.Width)
                    {
                        patternWidth = clipmask.Width - dstx;
                    }

                    for (int yi = startYIndex; yi <= endYIndex; yi++)
                    {
                        y = (int)(sum.TY + yi * paintHeight - 0 + 0.5);
                        if (y + pattern.Tile.Bounds.Height < 0)
                            continue;
                        if (y >= clipmask.Height)
                            continue;

                        int dsty;

                        if (y >= 0)
                        {
                            sy = 0;
                            dsty = y;
                            patternHeight = pattern.Tile.Bounds.Height;
                        }
                        else
                        {
                            sy = -y;
                            dsty = 0;
                            patternHeight = pattern.Tile.Bounds.Height - sy;
                        }
                        if (dsty + patternHeight > clipmask.Height)
                        {
                            patternHeight = clipmask.Height - dsty;
                        }

                        newToken.DrawSurface(tile, sx, sy, patternWidth, patternHeight, dstx, dsty, null, 0);
                    }
                }
            }
            else
            {
                for (int xi = startXIndex; xi <= endXIndex; xi++)
                {
                    for (int yi = startYIndex; yi <= endYIndex; yi++)
                    {
                        var tmpx = (double)(xi * pattern.XStep);
                        var tmpy = (double)(yi * pattern.YStep);

                        sum.TransformPoint(ref tmpx, ref tmpy);

                        // As in RenderTilingPattern, non-grid tile positions are made relative to
                        // the active box corner.
                        x = (int)(tmpx + tx + 0.5) - clipmask.X1;
                        if (x + pattern.Tile.filterHandle < 0)
                            continue;
                        if (x >= clipmask.Width)
                            continue;

                        y = (int)(tmpy + ty + 0.5) - clipmask.Y1;
                        if (y + pattern.Tile.dataSet < 0)
                            continue;
                        if (y >= clipmask.Height)
                            continue;

                        int dstx;
                        if (x >= 0)
                        {
                            sx = 0;
                            dstx = x;
                            patternWidth = pattern.Tile.filterHandle;
                        }
                        else
                        {
                            sx = -x;
                            dstx = 0;
                            patternWidth = pattern.Tile.filterHandle + x;
                        }
                        if (dstx + patternWidth > clipmask.Width)
                        {
                            patternWidth = clipmask.Width - dstx;
                        }


                        int dsty;
                        if (y >= 0)
                        {
                            sy = 0;
                            dsty = y;
                            patternHeight = pattern.Tile.dataSet;
                        }
                        else
                        {
                            sy = -y;
                            dsty = 0;
                            patternHeight = pattern.Tile.dataSet - sy;
                        }
                        if (dsty + patternHeight > clipmask.Height)
                        {
                            patternHeight = clipmask.Height - dsty;
                        }

                        newToken.DrawSurface(tile, sx, sy, patternWidth, patternHeight, dstx, dsty, null, 0);
                    }
                }
            }

            // Same in-place opacity adjustment of the state's mask as in RenderTilingPattern,
            // applied before the single composite.
            if (mask != null)
            {
                mask.Adjust((byte)(255 * opacity + 0.5));
            }

            // The temporary surface is placed at the active box origin, as in RenderTilingPattern.
            DrawSurface(dstSurface, 0, 0, dstSurface.filterHandle, dstSurface.dataSet, clipmask.X1, clipmask.Y1, mask, 0);
        }
    }
}
