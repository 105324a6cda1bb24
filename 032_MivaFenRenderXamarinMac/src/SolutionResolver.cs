/*
 * Draws paths, images, surfaces and tiled patterns onto a PdfRenderingSurface by feeding them
 * through a reusable rasterizing pipeline, governed by a stack of graphics states. Every path
 * operation first resets the shared cell, edge and path buffers. It then converts the path through
 * pathConverter into rasterizer and limits the rasterizer to the top state's box. Finally it picks
 * a blend renderer from the top state's blend mode and hands everything to scanlineRenderer. The
 * drawing methods read transformMatrix, which only HidePartition updates, so JoinEditor alone does
 * not change what is drawn. UpdatePage and PrintBitmap push and pop states, and clipping calls
 * write a new mask and box into the top state that last until it is popped.
 */
using CoreGraphics;
using System;
using System.Collections.Generic;
using MivaFen;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// One instance owns a single pipeline whose buffers, rasterizer and render context are shared
    /// by all of its drawing calls; each call resets and refills them, so calls on one instance
    /// must run one after another. The pattern methods create a second instance over an offscreen
    /// surface rather than reusing this one.
    /// </summary>
    internal class SolutionResolver
    {
        /// <summary>
        /// Passed to surface.SplitDevice for every renderer and forwarded unchanged to the nested
        /// resolvers built for patterns.
        /// </summary>
        private int canvasWidth = 0;
        /// <summary>
        /// Handed to OrderAddin on the main surface and on every freshly created mask surface, and
        /// forwarded to nested pattern resolvers.
        /// </summary>
        private int canvasHeight = 0;
        /// <summary>
        /// Only stored and returned through CheckComponent; no drawing method in this class reads
        /// it.
        /// </summary>
        private object dashPattern = null;
        /// <summary>
        /// The matrix every stroke, fill, clip and image call uses. It is rebuilt by HidePartition
        /// from ctm and a change matrix, and is the identity until the first such call.
        /// </summary>
        private PdfMatrix transformMatrix = new PdfMatrix();
        /// <summary>
        /// Replaced as a whole by JoinEditor and read back through AttachPath; it only affects
        /// drawing once HidePartition folds it into transformMatrix.
        /// </summary>
        private PdfMatrix ctm = new PdfMatrix();
        /// <summary>
        /// Set by FreeDrive and used as the base of the tile placement matrix in QuoteAssembly and
        /// QuoteClient.
        /// </summary>
        private PdfMatrix glyphMatrix = new PdfMatrix();
        /// <summary>
        /// Never empty: the constructor pushes a root state and PrintBitmap refuses to pop when
        /// only one state is left. That is why every Peek in this class can run without a check.
        /// </summary>
        private Stack<AssemblyContext> stateStack = new Stack<AssemblyContext>();
        /// <summary>
        /// Indexed by the integer value of the top state's blend mode, so a blend mode whose value
        /// falls outside 0 to 15 makes the array access throw.
        /// </summary>
        private AspectSerializer[] blendRenderers = null;
        /// <summary>
        /// Reused by every draw: previousSyncObject holds the colour prepared by the renderer,
        /// previousLock holds maskContext or null, and reasonToken holds the clip-after-rendering
        /// flag for image and fill calls.
        /// </summary>
        private LineTree renderContext = new LineTree();
        /// <summary>
        /// Re-pointed with OpenDrive at the top state's mask and box before each draw that has a
        /// mask, then attached to renderContext.
        /// </summary>
        private DomainEventArgs maskContext = new DomainEventArgs();
        /// <summary>
        /// Cleared with NavigateMethod at the start of each path operation, together with
        /// edgeBuffer and pathBuffer; cellSite and through it rasterizer work on this buffer.
        /// </summary>
        private TemplateCollection cellBuffer = new TemplateCollection();
        private DeviceSite cellSite;
        /// <summary>
        /// Cleared per path operation; pathConverter is built over it in the constructor.
        /// </summary>
        private DirectoryService edgeBuffer = new DirectoryService();
        /// <summary>
        /// Receives the converted path from pathConverter and is cleared before each new path.
        /// </summary>
        private ProjectTree pathBuffer = new ProjectTree();
        /// <summary>
        /// Its AddSolution value is set on every call: the clamped stroke width for strokes, 1 for
        /// fills, clips and images.
        /// </summary>
        private DeviceCollection pathConverter;
        private StreamSettings rasterizer;
        /// <summary>
        /// Built from the anti-aliasing mode array; its generatorCollection is handed to nested
        /// resolvers so pattern tiles are rendered with the same mode.
        /// </summary>
        private SymbolService scanlineRenderer;
        /// <summary>
        /// Mask surfaces released by PrintBitmap are handed back here with ChangePackage.
        /// DetachToolbox asks for one of a given width and height with QuoteMethod and creates a
        /// new surface when it gets null.
        /// </summary>
        private DockingPane maskPool = new DockingPane();
        private PdfRenderingSurface surface = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="SolutionResolver"/> class.
        /// </summary>
        /// <param name="graphicsContext">The rendering surface.</param>
        /// <param name="canvasWidth">The canvas width.</param>
        /// <param name="canvasHeight">The canvas height.</param>
        /// <param name="antiAliasingMode">The graphic renderer anti aliasing mode.</param>
        internal SolutionResolver(PdfRenderingSurface graphicsContext, int canvasWidth, int canvasHeight, int[] antiAliasingMode)
        {
            // The surface is kept for every later draw, and its Bounds set the root state's box
            // below.
            surface = graphicsContext;
           
            this.canvasWidth = canvasWidth;
            this.canvasHeight = canvasHeight;
            // Construction order matters: cellSite wraps cellBuffer and rasterizer wraps cellSite,
            // so each must exist before the next is built.
            cellSite = new DeviceSite(cellBuffer);
            pathConverter = new DeviceCollection(1, edgeBuffer);
            rasterizer = new StreamSettings(cellSite);
            scanlineRenderer = new SymbolService(antiAliasingMode);

            // The main surface gets the same OrderAddin setup with canvasHeight that DetachToolbox
            // gives to each new mask surface.
            graphicsContext.OrderAddin(canvasHeight);

            // The root stack item starts with both boxes equal to the surface bounds;
            // generatorCollection is the box every drawing method reads as the current limit, and
            // no mask is set.
            ComponentDesigner graphicsStackItem = new ComponentDesigner();
            graphicsStackItem.urlLength = new BoundingBox(graphicsContext.Bounds);
            graphicsStackItem.generatorCollection = new BoundingBox(graphicsContext.Bounds);

            // The root state holds the root item in previousColor and keeps the default blend
            // mode, so drawing with no prior HideDevice call uses slot 0 of blendRenderers.
            AssemblyContext graphicsState = new AssemblyContext();
            graphicsState.previousColor = graphicsStackItem;
            // Pushing the root here is what makes Peek valid from the first call on.
            stateStack.Push(graphicsState);

            // Sixteen slots, one per blend mode value; the slot picked per draw becomes
            // renderer.childCategory.
            blendRenderers = new AspectSerializer[16];
            blendRenderers[0] = new ToolboxInfo();
            blendRenderers[1] = new BookmarkEditor();
            blendRenderers[2] = new MenuProvider();
            blendRenderers[3] = new DriveEditor();
            blendRenderers[4] = new ViewHelper();
            blendRenderers[5] = new DeviceDesigner();
            blendRenderers[6] = new StoreDictionary();
            blendRenderers[7] = new TeltanexScope();
            blendRenderers[8] = new ToolboxResolver();
            blendRenderers[9] = new TextFileEditor();
            blendRenderers[10] = new EditorInfo();
            blendRenderers[11] = new ComponentProvider();
            // Slots 12 to 15 hold the same renderer type as slot 0.
            blendRenderers[12] = new ToolboxInfo();
            blendRenderers[13] = new ToolboxInfo();
            blendRenderers[14] = new ToolboxInfo();
            blendRenderers[15] = new ToolboxInfo();
        }


        /// <summary>
        /// Gets or sets the dash pattern.
        /// </summary>
        /// <value>The dash pattern.</value>
        internal object CheckComponent
        {
            get { return dashPattern; }
            set { dashPattern = value; }
        }

        /// <summary>
        /// Gets the current CTM.
        /// </summary>
        /// <value>The CTM.</value>
        internal PdfMatrix AttachPath
        {
            get { return ctm; }
        }

        /// <summary>
        /// Gets the caller's associated renderer.
        /// </summary>
        /// <value>The rendering surface.</value>
        internal PdfRenderingSurface IncreaseToolbox
        {
            get { return surface; }
        }

        /// <summary>
        /// Gets the current mask.
        /// </summary>
        /// <returns></returns>
        internal IMaskRenderingSurface PublishAspect()
        {
            // The mask lives on the top state's stack item, so it changes with UpdatePage,
            // PrintBitmap and the clipping methods; it may be null, which the drawing methods
            // treat as drawing without a mask.
            return stateStack.Peek().previousColor.previousColor;
        }

        /// <summary>
        /// Sets the CTM.
        /// </summary>
        /// <param name="transformation">The CTM change.</param>
        internal void HidePartition(PdfMatrix transformation)
        {
            // Reloading from ctm first means repeated calls do not pile up: each call yields ctm
            // combined with only the latest transformation.
            transformMatrix.UpdateFrom(ctm);
            transformMatrix.Multiply(transformation);
        }

        /// <summary>
        /// Sets the CTM.
        /// </summary>
        /// <param name="matrix">The CTM.</param>
        internal void JoinEditor(PdfMatrix matrix)
        {
            // Only ctm is replaced; transformMatrix keeps its old value until HidePartition is
            // called again.
            ctm = new PdfMatrix(matrix);
        }

        /// <summary>
        /// Sets the glyph CTM.
        /// </summary>
        /// <param name="matrix">The glyph CTM.</param>
        internal void FreeDrive(PdfMatrix matrix)
        {
            // Pattern methods read glyphMatrix when they run, so set it before calling
            // QuoteAssembly or QuoteClient.
            glyphMatrix = new PdfMatrix(matrix);
        }

        /// <summary>
        /// Gets the bounding box.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        internal void TestEditor(ref int x, ref int y, ref int width, ref int height)
        {
            // All four values come from the top state's item box, so they narrow after clipping
            // calls and widen again after PrintBitmap.
            AssemblyContext graphicsContextStack = stateStack.Peek();
            x = graphicsContextStack.previousColor.generatorCollection.X1;
            y = graphicsContextStack.previousColor.generatorCollection.Y1;
            width = graphicsContextStack.previousColor.generatorCollection.Width;
            height = graphicsContextStack.previousColor.generatorCollection.Height;
        }

        /// <summary>
        /// Clears the rendering canvas using a color.
        /// </summary>
        /// <param name="red"></param>
        /// <param name="green"></param>
        /// <param name="blue"></param>
        /// <param name="alpha"></param>
        internal void DisableMemory(byte red, byte green, byte blue, byte alpha)
        {
            // Clears the whole surface directly, ignoring the state box, mask and blend mode.
            surface.Clear(red, green, blue, alpha);
        }

        /// <summary>
        /// Saves the current graphics state.
        /// </summary>
        /// <param name="tag">The state tag.</param>
        internal void UpdatePage(string tag)
        {
            // The new state is built from the current top, so it starts with the top's settings;
            // the tag is kept so PrintBitmap can later pop back to this exact state.
            AssemblyContext graphicsState = new AssemblyContext(stateStack.Peek());

            graphicsState.generatorCollection = tag;
            stateStack.Push(graphicsState);
        }

        /// <summary>
        /// Defines the blend mode.
        /// </summary>
        /// <param name="blendMode">The blend mode.</param>
        internal void HideDevice(PdfBlendMode blendMode)
        {
            // Stored on the top state, so a later PrintBitmap brings back the blend mode of the
            // state below.
            stateStack.Peek().lastLog = blendMode;
        }

        /// <summary>
        /// Gets the blend mode.
        /// </summary>
        /// <returns></returns>
        internal PdfBlendMode ExitNetwork()
        {
            return stateStack.Peek().lastLog;
        }

        /// <summary>
        /// Restores the graphics state.
        /// </summary>
        internal void PrintBitmap(string tag)
        {
            // The root state is never popped, so with only one state this call does nothing.
            if (stateStack.Count > 1)
            {
                AssemblyContext graphicsState;

                // With a tag, states are popped until one carrying that tag has been removed or
                // only the root remains. For example, with states root, A tagged "a", B untagged
                // and C tagged "c" and tag "a", C, B and A are all popped. String inequality here
                // compares contents, not references.
                if (tag != null)
                {
                    graphicsState = stateStack.Pop();

                    while (graphicsState.generatorCollection != tag && stateStack.Count > 1)
                        graphicsState = stateStack.Pop();
                }
                else
                {
                    // Without a tag exactly one state is popped.
                    graphicsState = stateStack.Pop();
                }
                // Only the last popped state's mask is examined. It is released when it is not the
                // very object the new top state still uses: it is cleared and put back in maskPool
                // so DetachToolbox can reuse it.
                if (graphicsState.previousColor.lastLog != null)
                {
                    // A mask the new top still refers to is left alone, because that state keeps
                    // drawing through it.
                    if (!ReferenceEquals(graphicsState.previousColor.lastLog, stateStack.Peek().previousColor.lastLog))
                    {
                        (graphicsState.previousColor.lastLog as PdfRenderingSurface).Clear(0);
                        maskPool.ChangePackage(graphicsState.previousColor.lastLog);
                    }
                }
            }
        }
        /// <summary>
        /// Strokes the current path.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="strokeContext">The context.</param>
        /// <param name="nonZeroWinding">if set to <c>true</c> use nonzero winding.</param>
        /// <param name="color">The color.</param>
        internal void ResolveResource(GraphicPath path, StrokeContext strokeContext, bool nonZeroWinding, byte[] color)
        {

            // Resetting the three buffers and the rasterizer first ensures nothing from the
            // previous path or clip leaks into this stroke.
            cellBuffer.NavigateMethod();
            edgeBuffer.NavigateMethod();
            pathBuffer.NavigateMethod();
            rasterizer.IncreaseToolbox();

            // Stroke width comes from transformMatrix.Expansion and is raised to at least 1; for
            // example an Expansion of 0.3 gives 1, while 2.5 stays 2.5.
            double strokeWidth = transformMatrix.Expansion;

            if (strokeWidth < 1)
            {
                strokeWidth = 1;
            }

            pathConverter.AddSolution(strokeWidth);
            // Unlike fill, no matrix is given here and the flag is false; the transform is applied
            // later when rasterizer.CleanTreeNode receives transformMatrix.
            pathConverter.JoinEditor(path, false, pathBuffer);

            AssemblyContext graphicsContextStack = stateStack.Peek();
            // The rasterizer is limited to the top state's box, so nothing outside the current
            // clip box is produced.
            rasterizer.PublishAspect(graphicsContextStack.previousColor.generatorCollection.X1, graphicsContextStack.previousColor.generatorCollection.Y1, graphicsContextStack.previousColor.generatorCollection.X2, graphicsContextStack.previousColor.generatorCollection.Y2);
            // Stroke geometry is expanded from strokeContext with transformMatrix and a scale of
            // 1, using the winding flag passed in.
            rasterizer.CleanTreeNode(pathConverter, strokeContext, transformMatrix, 1, false, nonZeroWinding);

            // Packs an RGBA byte array into one ARGB int, so color needs at least four entries.
            // For example {255, 0, 0, 128} gives 0x80FF0000. With alpha of 128 or more the shifted
            // value passes the sign bit, so the int is negative, but the bit pattern is the same
            // because the four fields do not overlap.
            int argb = (color[3] << 24) + (color[0] << 16) + (color[1] << 8) + color[2];

            // A new renderer is obtained from the surface for each call and then given this call's
            // colour and blend renderer.
            BuilderInvoker renderer = surface.SplitDevice(canvasWidth);
            renderContext.previousSyncObject = renderer.ClearDeployment(argb);
            // The blend renderer is chosen from the top state's blend mode at draw time.
            renderer.childCategory = blendRenderers[(int)graphicsContextStack.lastLog];

            // When the top state has a mask, maskContext is bound to it together with the state's
            // box and used for this draw; otherwise previousLock is cleared so a mask from an
            // earlier call is not reused.
            if (graphicsContextStack.previousColor.previousColor != null)
            {
                maskContext.OpenDrive(graphicsContextStack.previousColor.previousColor, graphicsContextStack.previousColor.generatorCollection.X1, graphicsContextStack.previousColor.generatorCollection.Y1, graphicsContextStack.previousColor.generatorCollection.Width, graphicsContextStack.previousColor.generatorCollection.Height);
                renderContext.previousLock = maskContext;
            }
            else
            {
                renderContext.previousLock = null;
            }
            scanlineRenderer.QuoteMethod(rasterizer, renderContext, renderer, false);
        }

        /// <summary>
        /// Fills the current path.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="fillMode">The fill mode.</param>
        /// <param name="clipAfterRendering">if set to <c>true</c> [clip after rendering].</param>
        /// <param name="color">The color.</param>
        internal void SplitDevice(GraphicPath path, PdfFillMode fillMode, bool clipAfterRendering, byte[] color)
        {

            cellBuffer.NavigateMethod();
            edgeBuffer.NavigateMethod();
            pathBuffer.NavigateMethod();
            rasterizer.IncreaseToolbox();
            // Fill uses a fixed width of 1 and transforms the path by transformMatrix during
            // conversion, flag true, unlike stroke which defers the transform.
            pathConverter.AddSolution(1);
            pathConverter.HidePartition(path, transformMatrix, true, pathBuffer);

            AssemblyContext graphicsContextStack = stateStack.Peek();
            rasterizer.PublishAspect(graphicsContextStack.previousColor.generatorCollection.X1, graphicsContextStack.previousColor.generatorCollection.Y1, graphicsContextStack.previousColor.generatorCollection.X2, graphicsContextStack.previousColor.generatorCollection.Y2);
            // The converted path is fed in and the fill rule is set from fillMode before
            // rendering.
            rasterizer.ExitNetwork(pathConverter, 0);
            rasterizer.AttachPath(fillMode);

            int argb = (color[3] << 24) + (color[0] << 16) + (color[1] << 8) + color[2];

            BuilderInvoker renderer = surface.SplitDevice(canvasWidth);
            renderContext.previousSyncObject = renderer.ClearDeployment(argb);
            // The clip-after-rendering flag applies to this draw only and is set back to false
            // after rendering, so later strokes and fills do not inherit it.
            renderContext.reasonToken = clipAfterRendering;
            renderer.childCategory = blendRenderers[(int)graphicsContextStack.lastLog];

            if (graphicsContextStack.previousColor.previousColor != null)
            {
                maskContext.OpenDrive(graphicsContextStack.previousColor.previousColor, graphicsContextStack.previousColor.generatorCollection.X1, graphicsContextStack.previousColor.generatorCollection.Y1, graphicsContextStack.previousColor.generatorCollection.Width, graphicsContextStack.previousColor.generatorCollection.Height);
                renderContext.previousLock = maskContext;
            }
            else
            {
                renderContext.previousLock = null;
            }

            scanlineRenderer.QuoteMethod(rasterizer, renderContext, renderer, false);
            renderContext.reasonToken = false;
        }

        /// <summary>
        /// Clips to the current path.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="strokeContext">The stroke context. If the path is not stroked then this parameter is null.</param>
        /// <param name="fillMode">The fill mode used when the path is not stroked.</param>
        /// <param name="ignoreBounds">if set to <c>true</c> the clip is not limited to the current bounds when the state allows it.</param>
        internal void DetachToolbox(GraphicPath path, StrokeContext strokeContext, PdfFillMode fillMode, bool ignoreBounds)
        {

            cellBuffer.NavigateMethod();
            edgeBuffer.NavigateMethod();
            pathBuffer.NavigateMethod();
            rasterizer.IncreaseToolbox();
            // Buffers are reset exactly as for stroke and fill, because clipping rasterizes its
            // path through the same pipeline.
            pathConverter.AddSolution(1);

            // A stroked clip path is converted with an identity matrix and applied with
            // transformMatrix in CleanTreeNode below; a filled clip path is transformed now, as in
            // SplitDevice.
            if (strokeContext != null)
                pathConverter.HidePartition(path, new PdfMatrix(), false, pathBuffer);
            else
                pathConverter.HidePartition(path, transformMatrix, true, pathBuffer);

            AssemblyContext graphicsContextStack = stateStack.Peek();

            // When the item's childCategory flag and ignoreBounds are both true, the rasterizer
            // gets a box of ±999999 instead of the state box, so the clip is not limited by it.
            if (graphicsContextStack.previousColor.childCategory && ignoreBounds)
                rasterizer.PublishAspect(-999999, -999999, 999999, 999999);
            else
                rasterizer.PublishAspect(graphicsContextStack.previousColor.generatorCollection.X1, graphicsContextStack.previousColor.generatorCollection.Y1, graphicsContextStack.previousColor.generatorCollection.X2, graphicsContextStack.previousColor.generatorCollection.Y2);

            if (strokeContext != null)
            {
                // The line scale is the absolute M11 entry, or the absolute M12 entry when M11 is
                // nearly zero. For example, M11 = 0 and M12 = −2 give a scale of 2.
                double lineScale = Math.Abs(transformMatrix.M11);
                if (lineScale < 0.0001)
                    lineScale = Math.Abs(transformMatrix.M12);
                rasterizer.CleanTreeNode(pathConverter, strokeContext, transformMatrix, lineScale, false, false);
            }
            else
            {
                rasterizer.ExitNetwork(pathConverter, 0);
                rasterizer.AttachPath(fillMode);
            }

            // When rasterizer.colorLength reports SelectDialog true, its four values build the
            // clip box, with 1 added to the last two so they become exclusive ends. For example
            // rootFilter 10 and categoryMap 19 give X1 10, X2 20 and width 10. Otherwise the box
            // is a default, empty one.
            BoundingBox clipExtents = rasterizer.colorLength.SelectDialog ? new BoundingBox(rasterizer.colorLength.rootFilter, rasterizer.colorLength.childCategory, rasterizer.colorLength.categoryMap + 1, rasterizer.colorLength.reasonToken + 1) : new BoundingBox();


            // Except in the unbounded case, the right and bottom ends are pulled in to the state
            // box; the left and top ends are not adjusted here.
            if (!(graphicsContextStack.previousColor.childCategory && ignoreBounds))
            {
                if (clipExtents.X2 > graphicsContextStack.previousColor.generatorCollection.X2)
                    clipExtents.X2 = graphicsContextStack.previousColor.generatorCollection.X2;
                if (clipExtents.Y2 > graphicsContextStack.previousColor.generatorCollection.Y2)
                    clipExtents.Y2 = graphicsContextStack.previousColor.generatorCollection.Y2;
            }

            // Stays null when the clip box is empty, and a null mask is then stored in the state
            // below.
            IMaskRenderingSurface newMask = null;

            if (clipExtents.X2 > clipExtents.X1 && clipExtents.Y2 > clipExtents.Y1)
            {
                // A pooled mask of the needed width and height is tried first; null means none is
                // available.
                newMask = maskPool.QuoteMethod(clipExtents.Width, clipExtents.Height);

                if (newMask == null)
                {
                    // A fresh mask surface is created at the clip box position and size and given
                    // the same OrderAddin setup as the main surface.
                    newMask = surface.DisableMemory(clipExtents.X1, clipExtents.Y1, clipExtents.Width, clipExtents.Height);

                    (newMask as PdfRenderingSurface).OrderAddin(canvasHeight);
                }
                else
                {
                    (newMask as PdfRenderingSurface).categoryMap = clipExtents.Width;
                    (newMask as PdfRenderingSurface).reasonToken = clipExtents.Height;
                    // A reused mask is resized through categoryMap and reasonToken and moved to
                    // the new clip box, since it may come from a different clip.
                    newMask.MaskBounds.X1 = clipExtents.X1;
                    newMask.MaskBounds.Y1 = clipExtents.Y1;
                    newMask.MaskBounds.X2 = clipExtents.X2;
                    newMask.MaskBounds.Y2 = clipExtents.Y2;
                }

                // The clip shape is rendered into the mask surface through its own renderer, not
                // onto the page.
                BuilderInvoker maskRenderer = newMask.GetMaskRenderer() as BuilderInvoker;

                // The previous mask is applied while drawing the new one, so the new mask is
                // formed through the old one; the unbounded case and a state with no mask skip it.
                if (graphicsContextStack.previousColor.previousColor != null)
                {
                    if (!graphicsContextStack.previousColor.childCategory || !ignoreBounds)
                    {
                        maskContext.OpenDrive(graphicsContextStack.previousColor.previousColor, graphicsContextStack.previousColor.generatorCollection.X1, graphicsContextStack.previousColor.generatorCollection.Y1, graphicsContextStack.previousColor.generatorCollection.Width, graphicsContextStack.previousColor.generatorCollection.Height);

                        renderContext.previousLock = maskContext;
                    }
                    else
                        renderContext.previousLock = null;
                }
                else
                    renderContext.previousLock = null;

                scanlineRenderer.QuoteMethod(rasterizer, renderContext, maskRenderer, false);
            }

            // The new mask, which may be null, and the clip box are stored on the top state's
            // item; they stay in effect until this state is popped.
            graphicsContextStack.previousColor.ChangeServer(newMask, clipExtents, ignoreBounds);
        }

        /// <summary>
        /// Clips to a rectangle.
        /// </summary>
        /// <param name="x">The left coordinate.</param>
        /// <param name="y">The top coordinate.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        internal void DeleteTemplate(int x, int y, int width, int height)
        {
            AssemblyContext graphicsContextStack = stateStack.Peek();

            // The rectangle is turned into a box from x, y to x + width, y + height and combined
            // with the current state box through BoundingBox.Intersect.
            BoundingBox bounds = new BoundingBox(x, y, x + width, y + height);
            bounds = BoundingBox.Intersect(bounds, graphicsContextStack.previousColor.generatorCollection);

            IMaskRenderingSurface newMask = null;

            // A new mask is cut from the item's lastLog with Extract only when one is present;
            // otherwise the state gets a null mask with the new box.
            if (graphicsContextStack.previousColor.lastLog != null)
            {
                newMask = graphicsContextStack.previousColor.lastLog.Extract(bounds);
            }

            // Rectangle clips always pass false, so they never take the unbounded path.
            graphicsContextStack.previousColor.ChangeServer(newMask, bounds, false);
        }

        /// <summary>
        /// Sets the glyph mask.
        /// </summary>
        /// <param name="mask">The glyph mask.</param>
        internal void DisposeMemory(IMaskRenderingSurface mask)
        {
            // Stores the given mask on the top state's item through OpenDrive, leaving the state
            // stack and box unchanged.
            stateStack.Peek().previousColor.OpenDrive(mask);
        }

        #region "Images"

        /// <summary>
        /// Renders the <paramref name="bitmap" /> to the rendering surface using the current blendmode.
        /// </summary>
        /// <param name="bitmap">The bitmap.</param>
        /// <param name="alphaBitmap">The alpha bitmap, or null.</param>
        /// <param name="clipAfterRendering">if set to <c>true</c> [clip after rendering].</param>
        internal void OrderConfig(TemplateOptions bitmap, TemplateOptions alphaBitmap, bool clipAfterRendering)
        {
            // The image matrix is transformMatrix scaled by the reciprocal pixel size and then
            // inverted. For a 200 by 100 image the scale factors are 0.005 and 0.01. The result is
            // given to the bitmap as its SplitDevice.
            PdfMatrix matrix = new PdfMatrix(transformMatrix);
            matrix.Multiply(PdfMatrix.ScaledMatrix(1d / bitmap.DetachToolbox.Width, 1d / bitmap.DetachToolbox.Height));
            matrix.Invert();
            bitmap.SplitDevice = new AspectType(matrix);

            // The alpha bitmap gets its own matrix from its own pixel size, since it may differ in
            // size from the main image, and its ResolveResource is then called.
            if (alphaBitmap != null)
            {
                PdfMatrix alphaBitmapMatrix = new PdfMatrix(transformMatrix);
                alphaBitmapMatrix.Multiply(PdfMatrix.ScaledMatrix(1d / alphaBitmap.DetachToolbox.Width, 1d / alphaBitmap.DetachToolbox.Height));
                alphaBitmapMatrix.Invert();
                alphaBitmap.SplitDevice = new AspectType(alphaBitmapMatrix);
                alphaBitmap.ResolveResource();
            }

            cellBuffer.NavigateMethod();
            edgeBuffer.NavigateMethod();
            pathBuffer.NavigateMethod();
            rasterizer.IncreaseToolbox();
            pathConverter.AddSolution(1);
            // The image footprint is the unit square {0, 0, 1, 1} taken through transformMatrix,
            // so only pixels under the placed image are rasterized.
            GraphicPath path = new IconManager(new double[] { 0, 0, 1, 1 });
            pathConverter.HidePartition(path, transformMatrix, false, pathBuffer);

            AssemblyContext graphicsContextStack = stateStack.Peek();
            rasterizer.PublishAspect(graphicsContextStack.previousColor.generatorCollection.X1, graphicsContextStack.previousColor.generatorCollection.Y1, graphicsContextStack.previousColor.generatorCollection.X2, graphicsContextStack.previousColor.generatorCollection.Y2);
            // No AttachPath call follows, so the fill rule left in the rasterizer is used.
            rasterizer.ExitNetwork(pathConverter, 0);

            BuilderInvoker renderer = surface.SplitDevice(canvasWidth);
            // Colour 0 is passed because pixel values come from the bitmap, not from a solid
            // colour.
            renderContext.previousSyncObject = renderer.ClearDeployment(0);

            // Images use the same blend mode selection as paths.
            renderer.childCategory = blendRenderers[(int)graphicsContextStack.lastLog];

            if (graphicsContextStack.previousColor.previousColor != null)
            {
                maskContext.OpenDrive(graphicsContextStack.previousColor.previousColor, graphicsContextStack.previousColor.generatorCollection.X1, graphicsContextStack.previousColor.generatorCollection.Y1, graphicsContextStack.previousColor.generatorCollection.Width, graphicsContextStack.previousColor.generatorCollection.Height);
                renderContext.previousLock = maskContext;
            }
            else
            {
                renderContext.previousLock = null;
            }

            //Fix for single pixel images
            if (surface.Width == 1)
            {
                // For a 1 by 1 surface and an ActivatorLoader bitmap, the first strip is read as
                // 3-byte groups. Each channel is averaged and written back to every group,
                // changing the strip's bytes in place. For example {10, 20, 30, 30, 40, 50}
                // becomes {20, 30, 40, 20, 30, 40}.
                if (surface.Height == 1 && bitmap is ActivatorLoader)
                {
                    byte[] imageData = (bitmap.DetachToolbox.ImageStream as PdfImageStream).Strips[0];

                    int r = 0, g = 0, b = 0;

                    for (int i = 0; i < imageData.Length; i += 3)
                    {
                        r += imageData[i];
                        g += imageData[i + 1];
                        b += imageData[i + 2];
                    }

                    // Integer division keeps the average whole, so a channel sum of 7 over 2
                    // pixels gives 3.
                    r /= imageData.Length / 3;
                    g /= imageData.Length / 3;
                    b /= imageData.Length / 3;

                    for (int i = 0; i < imageData.Length; i += 3)
                    {
                        imageData[i] = (byte)r;
                        imageData[i + 1] = (byte)g;
                        imageData[i + 2] = (byte)b;
                    }
                }
            }

            renderContext.reasonToken = clipAfterRendering;
            // Images are rendered with ChangePackage and the bitmap as sampler, instead of
            // QuoteMethod used for solid paths.
            scanlineRenderer.ChangePackage(rasterizer, renderContext, renderer, bitmap);

            renderContext.reasonToken = false;
        }

        /// <summary>
        /// Measures how large the unit square becomes on the device. It maps (0,0), (1,0) and (1,1)
        /// through transformMatrix and rounds the two edge lengths. For a matrix scaling by 200 and
        /// 100 the points become (0,0), (200,0) and (200,100), giving 200 by 100. The image methods
        /// use this to choose between down- and upscaling.
        /// </summary>
        private void CleanTreeNode(out int deviceWidth, out int deviceHeight)
        {
            double x0, y0;

            transformMatrix.TransformPoint(0, 0, out x0, out y0);

            double x, y;

            transformMatrix.TransformPoint(1, 0, out x, out y);

            double x1, y1;

            transformMatrix.TransformPoint(1, 1, out x1, out y1);

            deviceWidth = (int)(Math.Sqrt((x - x0) * (x - x0) + (y - y0) * (y - y0)) + 0.5);
            deviceHeight = (int)(Math.Sqrt((x1 - x) * (x1 - x) + (y1 - y) * (y1 - y)) + 0.5);
        }

        /// <summary>
        /// Picks a sampler for an opaque image and hands it to OrderConfig. The down- or upscaling
        /// option is chosen by comparing the device size with the image size.
        /// </summary>
        internal void SplitMethod(PdfVisualImage image, double alpha, bool clipAfterRendering, PdfRendererImageOptions options)
        {
            int deviceWidth, deviceHeight;
            CleanTreeNode(out deviceWidth, out deviceHeight);

            TemplateOptions renderer = null;

            PdfRendererImageScalingMode scalingMode = PdfRendererImageScalingMode.Bicubic;

            // Downscaling is chosen only when the device size is at most the image size in both
            // directions. For example a 400 by 300 image drawn at 200 by 150 uses the downscaling
            // mode, while 200 by 400 uses the upscaling mode.
            if (deviceWidth <= image.Width && deviceHeight <= image.Height)
                scalingMode = options.OpaqueImageDownscalingMode;
            else
                scalingMode = options.OpaqueImageUpscalingMode;

            switch (scalingMode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    // The alpha byte is alpha × 255 + 0.5 truncated, so 0.5 gives 128 and 1.0
                    // gives 255.
                    renderer = new PageType(image, null, (byte)(alpha * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    renderer = new ActivatorLoader(image, null, (byte)(alpha * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bicubic:


                    // The bicubic case builds an AspectQueue set up with a TemplateDictionary and
                    // passes it to its sampler, which the other two cases do not need.
                    AspectQueue quads = new AspectQueue();
                    quads.OrderAddin(new TemplateDictionary(), true);

                    renderer = new BuilderProvider(image, null, quads, (byte)(alpha * 255 + 0.5));
                    break;
            }

            OrderConfig(renderer, null, clipAfterRendering);
        }

        /// <summary>
        /// Handles an image that may carry a mask. An alpha sampler is built from the mask first,
        /// then a sampler for the image, and both go to OrderConfig.
        /// </summary>
        internal void FreeDeployment(PdfVisualImage image, double alpha, bool clipAfterRendering, PdfRendererImageOptions options)
        {
            int deviceWidth, deviceHeight;
            CleanTreeNode(out deviceWidth, out deviceHeight);

            TemplateOptions bitmap = null;
            TemplateOptions alphaBitmap = null;

            // Only masks of 1 or 8 bits per component get an alpha sampler; any other depth, or no
            // mask, leaves alphaBitmap null.
            if (image.Mask != null)
            {
                int pixelBits = image.Mask.BitsPerComponent;

                switch (pixelBits)
                {
                    case 1:
                        // The 1-bit case passes this fixed colour table to the mask sampler as its
                        // palette.
                        byte[] maskColors = new byte[] { 0, 0, 0, 255, 255, 255, 255, 255 };
                        // Because && binds tighter than ||, the queued sampler is used when the
                        // device size is at most the mask size in both directions, or whenever the
                        // mask asks for Interpolate.
                        if (deviceWidth <= image.Mask.Width && deviceHeight <= image.Mask.Height
                            || image.Mask.Interpolate)
                        {
                            AspectQueue quads = new AspectQueue();
                            quads.OrderAddin(new TemplateDictionary(), true);
                            alphaBitmap = new BitmapProvider(image.Mask, null, quads, maskColors, (byte)(alpha * 255 + 0.5));
                        }
                        else
                        {
                            alphaBitmap = new ViewSerializer(image.Mask, null, maskColors, (byte)(alpha * 255 + 0.5));
                        }
                        break;
                    case 8:
                        {
                            // Same choice as the 1-bit case, with samplers that take no palette.
                            if (deviceWidth <= image.Mask.Width && deviceHeight <= image.Mask.Height
                                || image.Mask.Interpolate)
                            {
                                AspectQueue quads = new AspectQueue();
                                quads.OrderAddin(new TemplateDictionary(), true);
                                alphaBitmap = new PackageHelper(image.Mask, null, quads, (byte)(alpha * 255 + 0.5));
                            }
                            else
                            {
                                alphaBitmap = new PageResolver(image.Mask, null, (byte)(alpha * 255 + 0.5));
                            }
                        }
                        break;
                }
            }
            // The image sampler uses the transparent-image options, with the same size comparison
            // as for opaque images.
            PdfRendererImageScalingMode scalingMode = PdfRendererImageScalingMode.Bicubic;

            if (deviceWidth <= image.Width && deviceHeight <= image.Height)
                scalingMode = options.TransparentImageDownscalingMode;
            else
                scalingMode = options.TransparentImageUpscalingMode;

            switch (scalingMode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    // The nearest-neighbour sampler is built without alphaBitmap; the bilinear and
                    // bicubic ones receive it. OrderConfig still gets alphaBitmap in every case.
                    bitmap = new PackageFactory(image, null, (byte)(alpha * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    bitmap = new ControlSettings(image, null, (byte)(alpha * 255 + 0.5), alphaBitmap);
                    break;
                case PdfRendererImageScalingMode.Bicubic:

                    AspectQueue quads = new AspectQueue();
                    quads.OrderAddin(new TemplateDictionary(), true);

                    bitmap = new TreeNodeType(image, null, quads, (byte)(alpha * 255 + 0.5), alphaBitmap);
                    break;
            }

            OrderConfig(bitmap, alphaBitmap, clipAfterRendering);
        }

        /// <summary>
        /// Same flow as SplitMethod, but it reads the indexed-image options and builds its own set
        /// of samplers.
        /// </summary>
        internal void DetachToolbar(PdfVisualImage image, double alpha, bool clipAfterRendering, PdfRendererImageOptions options)
        {
            int deviceWidth, deviceHeight;
            CleanTreeNode(out deviceWidth, out deviceHeight);

            TemplateOptions bitmap = null;

            PdfRendererImageScalingMode scalingMode = PdfRendererImageScalingMode.Bicubic;

            if (deviceWidth <= image.Width && deviceHeight <= image.Height)
                scalingMode = options.IndexedImageDownscalingMode;
            else
                scalingMode = options.IndexedImageUpscalingMode;

            switch (scalingMode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    bitmap = new PageResolver(image, null, (byte)(alpha * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    bitmap = new XmlFileContext(image, null, (byte)(alpha * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bicubic:

                    AspectQueue quads = new AspectQueue();
                    quads.OrderAddin(new TemplateDictionary(), true);

                    bitmap = new PackageHelper(image, null, quads, (byte)(alpha * 255 + 0.5));
                    break;
            }

            OrderConfig(bitmap, null, clipAfterRendering);
        }

        /// <summary>
        /// Draws an image through a palette, choosing the sampler from the indexed-image options
        /// and passing the palette to each one.
        /// </summary>
        internal void QuoteWindow(PdfVisualImage image, byte[] palette, double alpha, bool clipAfterRendering, PdfRendererImageOptions options)
        {
            int deviceWidth, deviceHeight;
            CleanTreeNode(out deviceWidth, out deviceHeight);

            TemplateOptions bitmap = null;

            PdfRendererImageScalingMode scalingMode = PdfRendererImageScalingMode.Bicubic;
            if (deviceWidth <= image.Width && deviceHeight <= image.Height)
                scalingMode = options.IndexedImageDownscalingMode;
            else
                scalingMode = options.IndexedImageUpscalingMode;
            switch (scalingMode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    bitmap = new ViewSerializer(image, null, palette, (byte)(alpha * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    bitmap = new FunctionCollection(image, null, palette, (byte)(alpha * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bicubic:

                    AspectQueue quads = new AspectQueue();
                    quads.OrderAddin(new TemplateDictionary(), true);

                    bitmap = new BitmapProvider(image, null, quads, palette, (byte)(alpha * 255 + 0.5));
                    break;
            }

            OrderConfig(bitmap, null, clipAfterRendering);
        }

        /// <summary>
        /// Draws an image through a palette like QuoteWindow, but reads the black-and-white options
        /// and uses a different bicubic sampler.
        /// </summary>
        internal void PublishPage(PdfVisualImage image, byte[] palette, double alpha, bool clipAfterRendering, PdfRendererImageOptions options)
        {
            int deviceWidth, deviceHeight;
            CleanTreeNode(out deviceWidth, out deviceHeight);
            TemplateOptions bitmap = null;

            PdfRendererImageScalingMode scalingMode = PdfRendererImageScalingMode.Bicubic;
           
            if (deviceWidth <= image.Width && deviceHeight <= image.Height)
                scalingMode = options.BlackWhiteImageDownscalingMode;
            else
                scalingMode = options.BlackWhiteImageUpscalingMode;
            switch (scalingMode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    bitmap = new ViewSerializer(image, null, palette, (byte)(alpha * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    bitmap = new FunctionCollection(image, null, palette, (byte)(alpha * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bicubic:

                    AspectQueue quads = new AspectQueue();
                    quads.OrderAddin(new TemplateDictionary(), true);
                  
                    
                    bitmap = new FunctionLayout(image, null, quads, palette, (byte)(alpha * 255 + 0.5));
                    break;
            }
            OrderConfig(bitmap, null, clipAfterRendering);
        }

        #endregion

        /// <summary>
        /// Draws another surface to the current rendering surface. The mask of the rendering surface is ignored.
        /// </summary>
        /// <param name="source">The surface to draw.</param>
        /// <param name="destinationX">The destination x coordinate.</param>
        /// <param name="destinationY">The destination y coordinate.</param>
        internal void AttachServer(PdfRenderingSurface source, int destinationX, int destinationY)
        {
            // Copies the whole source: its Bounds X1 and Y1 are the source origin, categoryMap and
            // reasonToken are passed as width and height, with no mask and option 0.
            AttachServer(source, source.Bounds.X1, source.Bounds.Y1, source.categoryMap, source.reasonToken, destinationX, destinationY, null, 0);
        }

        /// <summary>
        /// Copies a region of another surface through a renderer that uses the top state's blend
        /// mode. The state box and state mask are not applied; only the mask argument is passed on.
        /// </summary>
        internal void AttachServer(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destinationX, int destinationY, IMaskRenderingSurface mask, int option)
        {
            BuilderInvoker graphicRenderer = surface.SplitDevice(canvasWidth);
            AssemblyContext graphicsContextStack = stateStack.Peek();
            graphicRenderer.childCategory = blendRenderers[(int)graphicsContextStack.lastLog];
            graphicRenderer.GenerateQueue(source, sourceX, sourceY, width, height, destinationX, destinationY, mask, option);
        }

        #region "Pattern"

        /// <summary>
        /// Fills the top state's box with copies of a pattern tile. The tiles are drawn into an
        /// offscreen surface of the box's size, which is then copied back at the box's X1 and Y1
        /// through the current mask.
        /// </summary>
        internal void QuoteAssembly(GraphicPattern pattern, double alpha)
        {
            AssemblyContext graphicsContextStack = stateStack.Peek();

            // An empty state box makes the call a no-op, before any surface is created.
            if (graphicsContextStack.previousColor.generatorCollection.Width == 0 || graphicsContextStack.previousColor.generatorCollection.Height == 0)
                return;

            BoundingBox bounds = graphicsContextStack.previousColor.generatorCollection;
            PdfRenderingSurface tile = pattern.Tile;

            // Tile placement uses glyphMatrix combined with the pattern's own matrix.
            PdfMatrix matrix = new PdfMatrix(glyphMatrix);
            matrix.Multiply(pattern.Matrix);

            bool addDashedLineExtent;

            // The grid path is taken when the pattern's Bbox is exactly [0, 0, XStep, YStep] and
            // the matrix reports IsScaled or Is90Rotated. Tiles are then placed at whole-pixel
            // steps from the rounded TX and TY; otherwise every tile origin is transformed on its
            // own.
            if (pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0 && pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep)
                addDashedLineExtent = matrix.IsScaled() || matrix.Is90Rotated() ? true : false;
            else
                addDashedLineExtent = false;

            // The tile's device size comes from the transformed Bbox.
            double[] bounds2 = matrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);

            double width = bounds2[2] - bounds2[0];
            double height = bounds2[3] - bounds2[1];

            int integerWidth = (int)width;
            int integerHeight = (int)height;

            // Integer sizes are raised to at least 1 so the grid divisions below never divide by
            // zero.
            if (integerWidth == 0)
                integerWidth = 1;
            if (integerHeight == 0)
                integerHeight = 1;

            PdfMatrix inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();

            // The state box is mapped back into pattern space to find which tile indices can touch
            // it. The range is widened by the Bbox so partly covering tiles count. For example
            // with XStep 10, Bbox [0, 0, 10, 10], r[0] = 25 and r[2] = 48, the indices run from
            // floor(15 / 10) = 1 to ceil(48 / 10) = 5.
            double[] r = inverseMatrix.TransformRectangle(bounds.X1, bounds.Y1, bounds.X2, bounds.Y2);
            int ix1 = (int)Math.Floor((r[0] - pattern.Bbox[2]) / pattern.XStep);
            int ix2 = (int)Math.Ceiling((r[2] - pattern.Bbox[0]) / pattern.XStep);
            int iy1 = (int)Math.Floor((r[1] - pattern.Bbox[3]) / pattern.YStep);
            int iy2 = (int)Math.Ceiling((r[3] - pattern.Bbox[1]) / pattern.YStep);

            // The grid path may widen the range further using whole-pixel tile sizes. C# integer
            // division truncates toward zero, so one is subtracted when the edge lies before the
            // origin. For example X1 = −5, origin 0 and width 10 give −5 / 10 = 0, corrected to
            // −1.
            if (addDashedLineExtent)
            {
                int integerTX = (int)(matrix.TX + 0.5);
                int integerTY = (int)(matrix.TY + 0.5);

                int newIx1 = (bounds.X1 - integerTX) / integerWidth;
                if (bounds.X1 < integerTX)
                    newIx1--;
                if (newIx1 < ix1)
                    ix1 = newIx1;

                int newIx2 = (bounds.X2 - integerTX) / integerWidth;
                if (bounds.X2 <= integerTX)
                    newIx2--;
                if (newIx2 > ix2)
                    ix2 = newIx2;

                int newIy1 = (bounds.Y1 - integerTY) / integerHeight;
                if (bounds.Y1 < integerTY)
                    newIy1--;
                if (newIy1 < iy1)
                    iy1 = newIy1;

                int newIy2 = (bounds.Y2 - integerTY) / integerHeight;
                if (bounds.Y2 <= integerTY)
                    newIy2--;
                if (newIy2 > iy2)
                    iy2 = newIy2;
            }

            // The gap between the transformed Bbox corner and the matrix origin is added to every
            // tile position in the general path.
            double offsetTX = bounds2[0] - matrix.TX;
            double offsetTY = bounds2[1] - matrix.TY;

            // The offscreen surface has the state box's size with origin 0, 0, so tile positions
            // below are relative to the box.
            PdfRenderingSurface xobjectSurface = surface.CreateCompatibleSurface(0, 0, bounds.Width, bounds.Height);

            // The nested resolver has its own state stack whose root box covers the offscreen
            // surface. It shares canvas size and anti-aliasing mode with this one.
            SolutionResolver xobjectRenderer = new SolutionResolver(xobjectSurface, canvasWidth, canvasHeight, scanlineRenderer.generatorCollection);

            // A non-zero ArgbFill recolours the tile's opaque pixels before any copy is made.
            if (pattern.ArgbFill != 0)
            {
                tile.SetColorForOpaquePixels(pattern.ArgbFill);
            }

            // If the first tile would start right of the box's left edge, one more column is
            // added. For example TX = 3, ix1 = 0, width 10 and X1 = 0 give deltaX = 3, so ix1
            // becomes −1. Rows are handled the same way.
            int deltaX = (int)(matrix.TX + ix1 * width + 0.5) - bounds.X1;
            if (deltaX > 0)
                ix1--;

            int deltaY = (int)(matrix.TY + iy1 * height + 0.5) - bounds.Y1;
            if (deltaY > 0)
                iy1--;

            // The mask is read once here and used only for the final copy back; tiles are copied
            // into the offscreen surface without a mask.
            IMaskRenderingSurface currentMask = graphicsContextStack.previousColor.previousColor;

            if (addDashedLineExtent)
            {
                for (int ix = ix1; ix <= ix2; ix++)
                {
                    // Columns are clipped to the box: a tile wholly to the left or right is
                    // skipped. A left overhang is cut with sourceX and a right overhang by
                    // shortening nativeWidth. For example deltaX = −4 with a 10-pixel tile gives
                    // sourceX 4, destinationX 0 and width 6.
                    deltaX = (int)(matrix.TX + ix * width + 0.5) - bounds.X1;

                    if (deltaX + pattern.Tile.Bounds.Width < 0)
                        continue;
                    if (deltaX >= bounds.Width)
                        continue;

                    int sourceX;
                    int destinationX;
                    int nativeWidth;

                    if (deltaX < 0)
                    {
                        sourceX = -deltaX;
                        destinationX = 0;
                        nativeWidth = pattern.Tile.Bounds.Width + deltaX;
                    }
                    else
                    {
                        sourceX = 0;
                        destinationX = deltaX;
                        nativeWidth = pattern.Tile.Bounds.Width;
                    }
                    if (destinationX + nativeWidth > bounds.Width)
                        nativeWidth = bounds.Width - destinationX;

                    for (int iy = iy1; iy <= iy2; iy++)
                    {
                        // Rows are clipped the same way as columns, using the tile's Bounds
                        // height.
                        deltaY = (int)(matrix.TY + iy * height + 0.5) - bounds.Y1;

                        if (deltaY + pattern.Tile.Bounds.Height < 0)
                            continue;
                        if (deltaY >= bounds.Height)
                            continue;

                        int sourceY;
                        int destinationY;
                        int nativeHeight;

                        if (deltaY < 0)
                        {
                            sourceY = -deltaY;
                            destinationY = 0;
                            nativeHeight = pattern.Tile.Bounds.Height - sourceY;
                        }
                        else
                        {
                            sourceY = 0;
                            destinationY = deltaY;
                            nativeHeight = pattern.Tile.Bounds.Height;
                        }

                        if (destinationY + nativeHeight > bounds.Height)
                            nativeHeight = bounds.Height - destinationY;

                        // Each visible tile piece is copied into the offscreen surface through the
                        // nested resolver, with no mask.
                        xobjectRenderer.AttachServer(tile, sourceX, sourceY, nativeWidth, nativeHeight, destinationX, destinationY, null, 0);
                    }
                }
            }
            else
            {
                for (int ix = ix1; ix <= ix2; ix++)
                {
                    for (int iy = iy1; iy <= iy2; iy++)
                    {
                        // In the general path each tile origin is ix × XStep and iy × YStep taken
                        // through the matrix and shifted by the Bbox offset. The tile size comes
                        // from categoryMap and reasonToken instead of Bounds.
                        double ctmX = ix * pattern.XStep;
                        double ctmY = iy * pattern.YStep;
                        matrix.TransformPoint(ref ctmX, ref ctmY);

                        deltaX = (int)(ctmX + offsetTX + 0.5) - bounds.X1;

                        if (deltaX + pattern.Tile.categoryMap < 0)
                            continue;
                        if (deltaX >= bounds.Width)
                            continue;

                        deltaY = (int)(ctmY + offsetTY + 0.5) - bounds.Y1;

                        if (deltaY + pattern.Tile.reasonToken < 0)
                            continue;
                        if (deltaY >= bounds.Height)
                            continue;

                        int sourceX;
                        int destinationX;
                        int nativeWidth;

                        if (deltaX < 0)
                        {
                            sourceX = -deltaX;
                            destinationX = 0;
                            nativeWidth = pattern.Tile.categoryMap + deltaX;
                        }
                        else
                        {
                            sourceX = 0;
                            destinationX = deltaX;
                            nativeWidth = pattern.Tile.categoryMap;
                        }
                        if (destinationX + nativeWidth > bounds.Width)
                            nativeWidth = bounds.Width - destinationX;

                        int sourceY;
                        int destinationY;
                        int nativeHeight;

                        if (deltaY < 0)
                        {
                            sourceY = -deltaY;
                            destinationY = 0;
                            nativeHeight = pattern.Tile.reasonToken - sourceY;
                        }
                        else
                        {
                            sourceY = 0;
                            destinationY = deltaY;
                            nativeHeight = pattern.Tile.reasonToken;
                        }
                        if (destinationY + nativeHeight > bounds.Height)
                            nativeHeight = bounds.Height - destinationY;

                        xobjectRenderer.AttachServer(tile, sourceX, sourceY, nativeWidth, nativeHeight, destinationX, destinationY, null, 0);
                    }
                }
            }

            // Adjust is called on the current mask with the alpha byte, 255 × alpha + 0.5
            // truncated, before the offscreen result is copied through it.
            if (currentMask != null)
                currentMask.Adjust((byte)(255 * alpha + 0.5));

            // The finished offscreen surface is copied back at the box's X1 and Y1 through the
            // current mask, which may be null.
            AttachServer(xobjectSurface, 0, 0, xobjectSurface.categoryMap, xobjectSurface.reasonToken, bounds.X1, bounds.Y1, currentMask, 0);
        }

        /// <summary>
        /// Follows the same steps as QuoteAssembly, with different reference points for the tile
        /// range and for grid-path positions.
        /// </summary>
        internal void QuoteClient(GraphicPattern pattern, double alpha)
        {
            AssemblyContext graphicsContextStack = stateStack.Peek();

            if (graphicsContextStack.previousColor.generatorCollection.Width == 0 || graphicsContextStack.previousColor.generatorCollection.Height == 0)
                return;

            BoundingBox bounds = graphicsContextStack.previousColor.generatorCollection;
            PdfRenderingSurface tile = pattern.Tile;

            PdfMatrix matrix = new PdfMatrix(glyphMatrix);
            matrix.Multiply(pattern.Matrix);

            bool addDashedLineExtent;

            if (pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0 && pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep)
                addDashedLineExtent = matrix.IsScaled() || matrix.Is90Rotated() ? true : false;
            else
                addDashedLineExtent = false;

            double[] bounds2 = matrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);

            double width = bounds2[2] - bounds2[0];
            double height = bounds2[3] - bounds2[1];

            int integerWidth = (int)width;
            int integerHeight = (int)height;

            if (integerWidth == 0)
                integerWidth = 1;
            if (integerHeight == 0)
                integerHeight = 1;

            PdfMatrix inverseMatrix = new PdfMatrix(matrix);
            inverseMatrix.Invert();

            // Here the tile range is computed from a box from 0, 0 to the state box's X2 and Y2,
            // not from the state box's own X1 and Y1.
            double[] r = inverseMatrix.TransformRectangle(0, 0, bounds.X2, bounds.Y2);
            int ix1 = (int)Math.Floor((r[0] - pattern.Bbox[2]) / pattern.XStep);
            int ix2 = (int)Math.Ceiling((r[2] - pattern.Bbox[0]) / pattern.XStep);
            int iy1 = (int)Math.Floor((r[1] - pattern.Bbox[3]) / pattern.YStep);
            int iy2 = (int)Math.Ceiling((r[3] - pattern.Bbox[1]) / pattern.YStep);

            if (addDashedLineExtent)
            {
                int integerTX = (int)(matrix.TX + 0.5);
                int integerTY = (int)(matrix.TY + 0.5);

                int newIx1 = (bounds.X1 - integerTX) / integerWidth;
                if (bounds.X1 < integerTX)
                    newIx1--;
                if (newIx1 < ix1)
                    ix1 = newIx1;

                int newIx2 = (bounds.X2 - integerTX) / integerWidth;
                if (bounds.X2 <= integerTX)
                    newIx2--;
                if (newIx2 > ix2)
                    ix2 = newIx2;

                int newIy1 = (bounds.Y1 - integerTY) / integerHeight;
                if (bounds.Y1 < integerTY)
                    newIy1--;
                if (newIy1 < iy1)
                    iy1 = newIy1;

                int newIy2 = (bounds.Y2 - integerTY) / integerHeight;
                if (bounds.Y2 <= integerTY)
                    newIy2--;
                if (newIy2 > iy2)
                    iy2 = newIy2;
            }

            double offsetTX = bounds2[0] - matrix.TX;
            double offsetTY = bounds2[1] - matrix.TY;

            PdfRenderingSurface xobjectSurface = surface.CreateCompatibleSurface(0, 0, bounds.Width, bounds.Height);

            SolutionResolver xobjectRenderer = new SolutionResolver(xobjectSurface, canvasWidth, canvasHeight, scanlineRenderer.generatorCollection);

            if (pattern.ArgbFill != 0)
            {
                tile.SetColorForOpaquePixels(pattern.ArgbFill);
            }

            // In this method the grid-path positions are not shifted by the box's X1 and Y1; the
            // general path below still subtracts them.
            int deltaX = (int)(matrix.TX + ix1 * width - 0 + 0.5);
            if (deltaX > 0)
                ix1--;

            int deltaY = (int)(matrix.TY + iy1 * height - 0 + 0.5);
            if (deltaY > 0)
                iy1--;

            IMaskRenderingSurface currentMask = graphicsContextStack.previousColor.previousColor;

            if (addDashedLineExtent)
            {
                for (int ix = ix1; ix <= ix2; ix++)
                {
                    deltaX = (int)(matrix.TX + ix * width - 0 + 0.5);

                    if (deltaX + pattern.Tile.Bounds.Width < 0)
                        continue;
                    if (deltaX >= bounds.Width)
                        continue;

                    int sourceX;
                    int destinationX;
                    int nativeWidth;

                    if (deltaX < 0)
                    {
                        sourceX = -deltaX;
                        destinationX = 0;
                        nativeWidth = pattern.Tile.Bounds.Width + deltaX;
                    }
                    else
                    {
                        sourceX = 0;
                        destinationX = deltaX;
                        nativeWidth = pattern.Tile.Bounds.Width;
                    }
                    if (destinationX + nativeWidth > bounds.Width)
                        nativeWidth = bounds.Width - destinationX;

                    for (int iy = iy1; iy <= iy2; iy++)
                    {

                        // Grid-path rows are computed without subtracting Y1, matching the columns
                        // above, and then clipped against the box's height.
                        deltaY = (int)(matrix.TY + iy * height - 0 + 0.5);

                        if (deltaY + pattern.Tile.Bounds.Height < 0)
                            continue;
                        if (deltaY >= bounds.Height)
                            continue;

                        int sourceY;
                        int destinationY;
                        int nativeHeight;

                        if (deltaY < 0)
                        {
                            sourceY = -deltaY;
                            destinationY = 0;
                            nativeHeight = pattern.Tile.Bounds.Height - sourceY;
                        }
                        else
                        {
                            sourceY = 0;
                            destinationY = deltaY;
                            nativeHeight = pattern.Tile.Bounds.Height;
                        }
                        if (destinationY + nativeHeight > bounds.Height)
                            nativeHeight = bounds.Height - destinationY;

                        xobjectRenderer.AttachServer(tile, sourceX, sourceY, nativeWidth, nativeHeight, destinationX, destinationY, null, 0);
                    }
                }
            }
            else
            {
                for (int ix = ix1; ix <= ix2; ix++)
                {
                    for (int iy = iy1; iy <= iy2; iy++)
                    {

                        double ctmX = ix * pattern.XStep;
                        double ctmY = iy * pattern.YStep;
                        matrix.TransformPoint(ref ctmX, ref ctmY);

                        // The general path places tiles exactly as in QuoteAssembly, relative to
                        // the box's X1 and Y1.
                        deltaX = (int)(ctmX + offsetTX + 0.5) - bounds.X1;

                        if (deltaX + pattern.Tile.categoryMap < 0)
                            continue;
                        if (deltaX >= bounds.Width)
                            continue;

                        deltaY = (int)(ctmY + offsetTY + 0.5) - bounds.Y1;

                        if (deltaY + pattern.Tile.reasonToken < 0)
                            continue;
                        if (deltaY >= bounds.Height)
                            continue;

                        int sourceX;
                        int destinationX;
                        int nativeWidth;

                        if (deltaX < 0)
                        {
                            sourceX = -deltaX;
                            destinationX = 0;
                            nativeWidth = pattern.Tile.categoryMap + deltaX;
                        }
                        else
                        {
                            sourceX = 0;
                            destinationX = deltaX;
                            nativeWidth = pattern.Tile.categoryMap;
                        }
                        if (destinationX + nativeWidth > bounds.Width)
                            nativeWidth = bounds.Width - destinationX;

                        int sourceY;
                        int destinationY;
                        int nativeHeight;

                        if (deltaY < 0)
                        {
                            sourceY = -deltaY;
                            destinationY = 0;
                            nativeHeight = pattern.Tile.reasonToken - sourceY;
                        }
                        else
                        {
                            sourceY = 0;
                            destinationY = deltaY;
                            nativeHeight = pattern.Tile.reasonToken;
                        }
                        if (destinationY + nativeHeight > bounds.Height)
                            nativeHeight = bounds.Height - destinationY;

                        xobjectRenderer.AttachServer(tile, sourceX, sourceY, nativeWidth, nativeHeight, destinationX, destinationY, null, 0);
                    }
                }
            }

            if (currentMask != null)
                currentMask.Adjust((byte)(255 * alpha + 0.5));

            // As in QuoteAssembly, the offscreen result is copied back at the box position through
            // the mask whose alpha was just adjusted.
            AttachServer(xobjectSurface, 0, 0, xobjectSurface.categoryMap, xobjectSurface.reasonToken, bounds.X1, bounds.Y1, currentMask, 0);
        }

        #endregion
    }

}
