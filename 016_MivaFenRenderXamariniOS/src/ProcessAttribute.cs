using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class ProcessAttribute
    {
        /// <summary>
        /// Passed to ChangeOutline on the target surface in the constructor and on every new mask
        /// surface created in Clip, and forwarded to the instances built for pattern fills.
        /// </summary>
        readonly int yOffset;

        /// <summary>
        /// Passed to surface.AttachReference each time a renderer is fetched for drawing, and
        /// forwarded to the instances built for pattern fills.
        /// </summary>
        readonly int xOffset;

        object clipPathClipObject;
        /// <summary>
        /// The matrix used by every path and image operation. It is rebuilt only in ConcatCTM, as
        /// parentMatrix multiplied by the matrix given there.
        /// </summary>
        readonly PdfMatrix currentTransformationMatrix;
        /// <summary>
        /// Set by SetFormMatrix. Both pattern fills start their pattern matrix from it rather than
        /// from the drawing matrix.
        /// </summary>
        PdfMatrix renderedMatrix;
        /// <summary>
        /// Replaced by SetCTM and returned by TransformationMatrix. It is the base that ConcatCTM
        /// multiplies on.
        /// </summary>
        PdfMatrix parentMatrix;
        /// <summary>
        /// The bottom entry is pushed by the constructor and GsOpen never pops it, because it stops
        /// once one entry is left. Peek therefore always has a state to return.
        /// </summary>
        readonly Stack<Memory> states;
        /// <summary>
        /// Indexed by the integer value of the top state's blend mode. The value must lie in 0..15,
        /// and entries 0, 13, 14 and 15 are instances of the same type.
        /// </summary>
        readonly PageInfo[] blendModeFilters;
        /// <summary>
        /// A single settings object shared by every call to renderingPipeline. Each drawing method
        /// overwrites its colour, mask and flag fields before use, so no value carries over from an
        /// earlier call.
        /// </summary>
        readonly TemplateCollection transparencyCopyRenderer;
        /// <summary>
        /// Rebound to the top state's mask and clip box just before each masked draw, then attached
        /// to transparencyCopyRenderer.parentCategory.
        /// </summary>
        readonly PluginFactory clippingMaskRenderingSurface;
        readonly TreeNodeQueue gradientColorBlendCollectionRenderer;
        readonly MenuLoader strokeMap;
        readonly ActionFactory strokeContext;
        readonly BitmapOptions gradientColorBlendCollection;
        readonly BuilderLayout colorLookupTable;
        readonly FileTable pathRenderContext;
        readonly DockingPaneSet renderingPipeline;
        /// <summary>
        /// Clip first asks QuoteComponent for a mask surface of the needed size and creates one
        /// from the target surface only when that returns null. GsOpen passes the group surfaces it
        /// discards to DisposeImage.
        /// </summary>
        readonly OutlineOptions storageManager;

        readonly PdfRenderingSurface surface;

        /// <summary>
        /// The scratch objects are created in dependency order: strokeMap takes
        /// gradientColorBlendCollectionRenderer, colorLookupTable takes strokeContext, and
        /// pathRenderContext takes strokeMap. Each one is therefore built before the object that
        /// receives it.
        /// </summary>
        internal ProcessAttribute(PdfRenderingSurface surface, int left, int top, int[] pipelineData)
        {
            this.surface = surface;
            this.xOffset = left;
            this.yOffset = top;
            this.currentTransformationMatrix = new PdfMatrix();
            this.renderedMatrix = new PdfMatrix();
            this.parentMatrix = new PdfMatrix();
            this.transparencyCopyRenderer = new TemplateCollection();
            this.gradientColorBlendCollectionRenderer = new TreeNodeQueue();
            this.strokeMap = new MenuLoader(this.gradientColorBlendCollectionRenderer);
            this.strokeContext = new ActionFactory();
            this.gradientColorBlendCollection = new BitmapOptions();
            this.colorLookupTable = new BuilderLayout(1.0, this.strokeContext);
            this.pathRenderContext = new FileTable(this.strokeMap);
            this.renderingPipeline = new DockingPaneSet(pipelineData);
            this.clippingMaskRenderingSurface = new PluginFactory();
            this.storageManager = new OutlineOptions();

            this.states = new Stack<Memory>();

            // The same call is made with yOffset on each new mask surface that Clip creates.
            surface.ChangeOutline(top);

            // The first state starts with both boxes set to the full surface bounds.
            // wrapperPosition is the clip box that every drawing method reads from the top state.
            var bounds = new NetworkQueue();
            bounds.lineList = new BoundingBox(surface.Bounds);
            bounds.wrapperPosition = new BoundingBox(surface.Bounds);

            var state = new Memory();
            state.managerHeader = bounds;
            this.states.Push(state);

            // The table has sixteen slots, one filter per blend-mode value. Drawing methods store
            // the chosen entry as renderer.rootId.
            this.blendModeFilters = new PageInfo[16];
            this.blendModeFilters[0] = new OutlineLoader();
            this.blendModeFilters[1] = new ViewSet();
            this.blendModeFilters[2] = new CommandLayout();
            this.blendModeFilters[3] = new Editor();
            this.blendModeFilters[4] = new VectorResolver();
            this.blendModeFilters[5] = new BookmarkEditor();
            this.blendModeFilters[6] = new GroupSerializer();
            this.blendModeFilters[7] = new ConfigLayout();
            this.blendModeFilters[8] = new MemoryCollection();
            this.blendModeFilters[9] = new AssemblyQueue();
            this.blendModeFilters[10] = new RegistryConverter();
            this.blendModeFilters[11] = new FunctionDictionary();
            this.blendModeFilters[12] = new ReferenceScope();
            this.blendModeFilters[13] = new OutlineLoader();
            this.blendModeFilters[14] = new OutlineLoader();
            this.blendModeFilters[15] = new OutlineLoader();
        }

        internal object ClipPathClipObject
        {
            set { this.clipPathClipObject = value; }
            get { return this.clipPathClipObject; }
        }

        /// <summary>
        /// Returns the matrix last passed to SetCTM, not the product that drawing uses.
        /// </summary>
        internal PdfMatrix TransformationMatrix
        {
            get { return this.parentMatrix; }
        }

        internal PdfRenderingSurface Surface
        {
            get { return this.surface; }
        }

        /// <summary>
        /// The top state's clip mask, as set by Clip, OpenGs or SetMaskRenderingSurface.
        /// </summary>
        internal IMaskRenderingSurface GetMaskSurface()
        {
            return this.states.Peek().managerHeader.managerHeader;
        }

        /// <summary>
        /// The product is recomputed from parentMatrix on every call, so repeated calls do not
        /// accumulate. Each call replaces the effect of the one before.
        /// </summary>
        internal void ConcatCTM(PdfMatrix ctm)
        {
            this.currentTransformationMatrix.UpdateFrom(this.parentMatrix);
            this.currentTransformationMatrix.Multiply(ctm);
        }

        /// <summary>
        /// Drawing is unaffected until ConcatCTM is called next, because only that method updates
        /// currentTransformationMatrix.
        /// </summary>
        internal void SetCTM(PdfMatrix ctm)
        {
            this.parentMatrix = new PdfMatrix(ctm);
        }

        /// <summary>
        /// Used only by the two pattern fills, as the base of the tile placement matrix.
        /// </summary>
        internal void SetFormMatrix(PdfMatrix formMatrix)
        {
            this.renderedMatrix = new PdfMatrix(formMatrix);
        }

        /// <summary>
        /// Reports the top state's clip box as an origin plus a size.
        /// </summary>
        internal void GetClipBoundingBox(ref int x, ref int y, ref int width, ref int height)
        {
            Memory state = this.states.Peek();
            x = state.managerHeader.wrapperPosition.X1;
            y = state.managerHeader.wrapperPosition.Y1;
            width = state.managerHeader.wrapperPosition.Width;
            height = state.managerHeader.wrapperPosition.Height;
        }

        internal void ClearRect(byte r, byte g, byte b, byte a)
        {
            this.surface.Clear(r, g, b, a);
        }

        /// <summary>
        /// The new state starts from a copy of the top one and is tagged with id, so that GsOpen
        /// can later unwind the stack back to this point.
        /// </summary>
        internal void GsSave(string id)
        {
            Memory state = new Memory(this.states.Peek());
            state.wrapperPosition = id;
            this.states.Push(state);
        }

        /// <summary>
        /// Stored on the top state, so the mode is dropped again when GsOpen pops that state. Its
        /// integer value selects the blendModeFilters entry at draw time.
        /// </summary>
        internal void SetBlendMode(PdfBlendMode blendMode)
        {
            this.states.Peek().nodeAvailable = blendMode;
        }

        internal PdfBlendMode GetBlendMode()
        {
            return this.states.Peek().nodeAvailable;
        }

        /// <summary>
        /// With an id, states are popped until one tagged with that id has been popped or only the
        /// bottom state remains. For [base, A, B, C] and id "A" this pops C, B and A. An unknown id
        /// pops down to base. A null id pops exactly one state.
        /// </summary>
        internal void GsOpen(string id)
        {
            if (this.states.Count > 1)
            {
                //find same group
                Memory st;
                if (id != null)
                {
                    st = this.states.Pop();
                    while (st.wrapperPosition != id && this.states.Count > 1)
                    {
                        st = this.states.Pop();
                    }
                }
                else
                {
                    st = this.states.Pop();
                }

                // Only the last popped state is inspected. Its group surface is cleared and handed
                // to storageManager unless the new top state refers to the same surface object.
                if (st.managerHeader.nodeAvailable != null)
                {
                    if (!ReferenceEquals(st.managerHeader.nodeAvailable, this.states.Peek().managerHeader.nodeAvailable))
                    {
                        (st.managerHeader.nodeAvailable as PdfRenderingSurface).Clear(0);
                        this.storageManager.DisposeImage(st.managerHeader.nodeAvailable);
                    }
                }
            }
        }

        /// <summary>
        /// The parameter strokeContext holds the stroke settings, while this.strokeContext is the
        /// scratch field that is reset below.
        /// </summary>
        internal void Stroke(GraphicPath path, StrokeContext strokeContext, bool nonZeroWinding, byte[] color)
        {
            // These three resets and OpenIcon start every path operation, so nothing built by the
            // previous call reaches this one.
            gradientColorBlendCollectionRenderer.ReplaceAddin();
            this.strokeContext.ReplaceAddin();
            this.gradientColorBlendCollection.ReplaceAddin();

            this.pathRenderContext.OpenIcon();

            // The drawing matrix's Expansion is clamped to at least 1 before being given to
            // colorLookupTable. A matrix that halves sizes therefore still uses 1 rather than 0.5.
            double xScale = this.currentTransformationMatrix.Expansion;
            if (xScale < 1)
                xScale = 1;
            this.colorLookupTable.UnregisterActivator(xScale);
            // The path goes in without the matrix here. The matrix reaches the stroke step through
            // EnableStream below.
            this.colorLookupTable.SelectStub(path, false, this.gradientColorBlendCollection);

            Memory state = this.states.Peek();

            // The path context is limited to the top state's clip box, given as its two corners.
            this.pathRenderContext.ReduceReference(state.managerHeader.wrapperPosition.X1, state.managerHeader.wrapperPosition.Y1,
                state.managerHeader.wrapperPosition.X2, state.managerHeader.wrapperPosition.Y2);

            this.pathRenderContext.EnableStream(this.colorLookupTable, strokeContext, this.currentTransformationMatrix, 1, false, nonZeroWinding);

            // color arrives as R, G, B, A bytes and is packed as ARGB. {255, 0, 0, 128} becomes
            // 0x80FF0000. An alpha of 128 or more gives a negative int with the same bit pattern.
            int argb = (color[3] << 24) + (color[0] << 16) + (color[1] << 8) + color[2];

            ConnectionDesigner renderer = surface.AttachReference(xOffset);
            this.transparencyCopyRenderer.currentVariable = renderer.DisableOutline(argb);
            // The blend filter is chosen from the top state's mode, so a mode set by SetBlendMode
            // applies until GsOpen pops that state.
            renderer.rootId = this.blendModeFilters[(int)state.nodeAvailable];

            // When the state has a mask, the shared mask surface is bound to it and to the clip
            // box. Otherwise parentCategory is cleared so a mask bound by an earlier call is not
            // reused.
            if (state.managerHeader.managerHeader != null)
            {
                clippingMaskRenderingSurface.BuildBuilder(state.managerHeader.managerHeader, state.managerHeader.wrapperPosition.X1, state.managerHeader.wrapperPosition.Y1,
                    state.managerHeader.wrapperPosition.Width, state.managerHeader.wrapperPosition.Height);
                this.transparencyCopyRenderer.parentCategory = this.clippingMaskRenderingSurface;
            }
            else
                this.transparencyCopyRenderer.parentCategory = null;


            this.renderingPipeline.QuoteComponent(this.pathRenderContext, this.transparencyCopyRenderer, renderer, false);
        }

        /// <summary>
        /// Unlike Stroke, the drawing matrix is applied while the path is built (ConnectEditor),
        /// and fillMode picks the winding rule.
        /// </summary>
        internal void Fill(GraphicPath path, PdfFillMode fillMode, bool antialias, byte[] color)
        {
            gradientColorBlendCollectionRenderer.ReplaceAddin();
            this.strokeContext.ReplaceAddin();
            this.gradientColorBlendCollection.ReplaceAddin();

            this.pathRenderContext.OpenIcon();

            this.colorLookupTable.UnregisterActivator(1);
            this.colorLookupTable.ConnectEditor(path, this.currentTransformationMatrix, true, this.gradientColorBlendCollection);


            Memory state = this.states.Peek();

            this.pathRenderContext.ReduceReference(state.managerHeader.wrapperPosition.X1, state.managerHeader.wrapperPosition.Y1,
                state.managerHeader.wrapperPosition.X2, state.managerHeader.wrapperPosition.Y2);
            this.pathRenderContext.DeleteTreeNode(this.colorLookupTable, 0);
            this.pathRenderContext.AddDevice(fillMode);

            int argb = (color[3] << 24) + (color[0] << 16) + (color[1] << 8) + color[2];

            ConnectionDesigner renderer = surface.AttachReference(xOffset);
            this.transparencyCopyRenderer.currentVariable = renderer.DisableOutline(argb);
            // The antialias flag goes through the shared settings object and is set back to false
            // after the draw. Stroke never sets this field, so it would otherwise inherit a Fill's
            // value.
            this.transparencyCopyRenderer.categoryDisposed = antialias;
            renderer.rootId = this.blendModeFilters[(int)state.nodeAvailable];

            if (state.managerHeader.managerHeader != null)
            {
                clippingMaskRenderingSurface.BuildBuilder(state.managerHeader.managerHeader, state.managerHeader.wrapperPosition.X1, state.managerHeader.wrapperPosition.Y1,
                    state.managerHeader.wrapperPosition.Width, state.managerHeader.wrapperPosition.Height);
                this.transparencyCopyRenderer.parentCategory = this.clippingMaskRenderingSurface;
            }
            else
                this.transparencyCopyRenderer.parentCategory = null;

            this.renderingPipeline.QuoteComponent(this.pathRenderContext, this.transparencyCopyRenderer, renderer, false);
            this.transparencyCopyRenderer.categoryDisposed = false;
        }

        /// <summary>
        /// When strokeContext is given, the clip is the stroked outline of the path. Otherwise it
        /// is the filled path under fillMode. The result is stored on the top state as a new mask
        /// and bounds.
        /// </summary>
        internal void Clip(GraphicPath path, StrokeContext strokeContext, PdfFillMode fillMode, bool checkClip)
        {
            gradientColorBlendCollectionRenderer.ReplaceAddin();
            this.strokeContext.ReplaceAddin();
            this.gradientColorBlendCollection.ReplaceAddin();

            this.pathRenderContext.OpenIcon();

            this.colorLookupTable.UnregisterActivator(1);

            // For stroked clips the path is built with a new PdfMatrix, and the drawing matrix is
            // applied later in the stroke step. Filled clips apply the drawing matrix while
            // building the path.
            if (strokeContext != null)
                this.colorLookupTable.ConnectEditor(path, new PdfMatrix(), false, this.gradientColorBlendCollection);
            else
                this.colorLookupTable.ConnectEditor(path, this.currentTransformationMatrix, true, this.gradientColorBlendCollection);

            Memory state = this.states.Peek();
            // When the state's rootId flag and checkClip are both true, the path is limited only
            // by a ±999999 box instead of the current clip box. The bounds below are then not
            // clamped either, and the current mask is not applied.
            if (state.managerHeader.rootId && checkClip)
            {
                this.pathRenderContext.ReduceReference(-999999, -999999, 999999, 999999);
            }
            else
                this.pathRenderContext.ReduceReference(state.managerHeader.wrapperPosition.X1, state.managerHeader.wrapperPosition.Y1,
                    state.managerHeader.wrapperPosition.X2, state.managerHeader.wrapperPosition.Y2);

            if (strokeContext != null)
            {
                // The stroke scale comes from M11. When M11 is near zero it falls back to M12, so
                // a 90° rotation with M11 = 0 and M12 = 2 still gives a scale of 2.
                double scale = Math.Abs(this.currentTransformationMatrix.M11);
                if (scale < 0.0001)
                    scale = Math.Abs(this.currentTransformationMatrix.M12);
                this.pathRenderContext.EnableStream(this.colorLookupTable, strokeContext, this.currentTransformationMatrix, scale, false, false);
            }
            else
            {
                this.pathRenderContext.DeleteTreeNode(this.colorLookupTable, 0);
                this.pathRenderContext.AddDevice(fillMode);
            }

            IMaskRenderingSurface maskSurface = null;
            BoundingBox maskSurfaceRawBounds;

            // When CloneConnection is set, bounds are taken from rootWrapper. One is added to the
            // third and fourth values, which become X2 and Y2 as in OpenGs's use of the same
            // constructor. Otherwise the default BoundingBox is used.
            if (this.pathRenderContext.rootWrapper.CloneConnection)
                maskSurfaceRawBounds = new BoundingBox(this.pathRenderContext.rootWrapper.rootManager, this.pathRenderContext.rootWrapper.rootId, this.pathRenderContext.rootWrapper.captionID + 1, this.pathRenderContext.rootWrapper.categoryDisposed + 1);
            else
                maskSurfaceRawBounds = new BoundingBox();

            // In the normal clipping mode only the lower-right corner is clamped to the current
            // clip box.
            if (!state.managerHeader.rootId || !checkClip)
            {
                if (maskSurfaceRawBounds.X2 > state.managerHeader.wrapperPosition.X2)
                    maskSurfaceRawBounds.X2 = state.managerHeader.wrapperPosition.X2;
                if (maskSurfaceRawBounds.Y2 > state.managerHeader.wrapperPosition.Y2)
                    maskSurfaceRawBounds.Y2 = state.managerHeader.wrapperPosition.Y2;
            }

            // A mask surface is made only for a box with positive width and height. For an empty
            // box maskSurface stays null and the state records a null mask.
            if (maskSurfaceRawBounds.X2 > maskSurfaceRawBounds.X1 &&
                maskSurfaceRawBounds.Y2 > maskSurfaceRawBounds.Y1)
            {
                // A surface from storageManager is preferred. When one is returned, its size
                // fields and MaskBounds are set to the new box.
                maskSurface = this.storageManager.QuoteComponent(maskSurfaceRawBounds.Width, maskSurfaceRawBounds.Height);
                if (maskSurface == null)
                {
                    // The fallback surface is created from the target surface at the box's
                    // position and size.
                    maskSurface = surface.HideMenuItem(maskSurfaceRawBounds.X1, maskSurfaceRawBounds.Y1, maskSurfaceRawBounds.Width, maskSurfaceRawBounds.Height);

                    (maskSurface as PdfRenderingSurface).ChangeOutline(this.yOffset);
                }
                else
                {
                    (maskSurface as PdfRenderingSurface).captionID = maskSurfaceRawBounds.Width;
                    (maskSurface as PdfRenderingSurface).categoryDisposed = maskSurfaceRawBounds.Height;
                    maskSurface.MaskBounds.X1 = maskSurfaceRawBounds.X1;
                    maskSurface.MaskBounds.Y1 = maskSurfaceRawBounds.Y1;
                    maskSurface.MaskBounds.X2 = maskSurfaceRawBounds.X2;
                    maskSurface.MaskBounds.Y2 = maskSurfaceRawBounds.Y2;
                }

                // The clip path is drawn into the mask surface's own renderer, not onto the page.
                ConnectionDesigner parentRenderer = (maskSurface.GetMaskRenderer() as ConnectionDesigner);
                // The current mask is applied to the new one only in the normal mode. In the
                // unclipped mode, or when the state has no mask, parentCategory is cleared.
                if (state.managerHeader.managerHeader != null)
                {
                    if (!state.managerHeader.rootId || !checkClip)
                    {
                        clippingMaskRenderingSurface.BuildBuilder(state.managerHeader.managerHeader, state.managerHeader.wrapperPosition.X1, state.managerHeader.wrapperPosition.Y1,
                            state.managerHeader.wrapperPosition.Width, state.managerHeader.wrapperPosition.Height);
                        this.transparencyCopyRenderer.parentCategory = this.clippingMaskRenderingSurface;
                    }
                    else
                        this.transparencyCopyRenderer.parentCategory = null;
                }
                else
                    this.transparencyCopyRenderer.parentCategory = null;

                this.renderingPipeline.QuoteComponent(this.pathRenderContext, this.transparencyCopyRenderer, parentRenderer, false);
            }


            // This runs even when no mask surface was made, so the state always takes on the new
            // bounds, the mask (possibly null) and the checkClip flag.
            state.managerHeader.FormatImage(maskSurface, maskSurfaceRawBounds, checkClip);
        }

        /// <summary>
        /// The requested rectangle is converted to corners and cut down to the current clip. A clip
        /// of (0,0,100,100) with x = 50, y = 50, width = 100, height = 100 gives (50,50,100,100).
        /// </summary>
        internal void OpenGs(int x, int y, int width, int height)
        {
            Memory state = this.states.Peek();
            BoundingBox maskSurfaceRawBounds = new BoundingBox(x, y, x + width, y + height);

            maskSurfaceRawBounds = BoundingBox.Intersect(maskSurfaceRawBounds, state.managerHeader.wrapperPosition);

            IMaskRenderingSurface maskSurface = null;
            // When the state has a group surface, the mask is the extracted part of that surface
            // within the box. Otherwise the state is given a null mask.
            if (state.managerHeader.nodeAvailable != null)
                maskSurface = state.managerHeader.nodeAvailable.Extract(maskSurfaceRawBounds);

            state.managerHeader.FormatImage(maskSurface, maskSurfaceRawBounds, false);
        }

        /// <summary>
        /// Replaces the top state's mask without changing its clip box.
        /// </summary>
        internal void SetMaskRenderingSurface(IMaskRenderingSurface maskSurface)
        {
            this.states.Peek().managerHeader.BuildBuilder(maskSurface);
        }

        /// <summary>
        /// Both shaders get the inverse of the drawing matrix combined with a 1/width, 1/height
        /// scale of their own image. That inverse relates page positions back to the image's pixel
        /// grid.
        /// </summary>
        internal void SetupShader(ReferenceType imageShader, ReferenceType maskShader, bool interpolate)
        {
            PdfMatrix m = new PdfMatrix(this.currentTransformationMatrix);
            m.Multiply(PdfMatrix.ScaledMatrix(1.0 / imageShader.DisableXmlFile.Width, 1.0 / imageShader.DisableXmlFile.Height));
            m.Invert();

            imageShader.FindStore = new TreeNodeSite(m);

            if (maskShader != null)
            {
                PdfMatrix maskMatrix = new PdfMatrix(this.currentTransformationMatrix);
                maskMatrix.Multiply(PdfMatrix.ScaledMatrix(1.0 / maskShader.DisableXmlFile.Width, 1.0 / maskShader.DisableXmlFile.Height));
                maskMatrix.Invert();

                maskShader.FindStore = new TreeNodeSite(maskMatrix);
                // AttachReference is called only on the mask shader. The image shader receives the
                // mask through its constructor in InsertImage.
                maskShader.AttachReference();
            }

            gradientColorBlendCollectionRenderer.ReplaceAddin();
            this.strokeContext.ReplaceAddin();
            this.gradientColorBlendCollection.ReplaceAddin();

            this.pathRenderContext.OpenIcon();

            this.colorLookupTable.UnregisterActivator(1);
            // The image is drawn as the unit square from (0,0) to (1,1) under the drawing matrix,
            // which covers the image's area on the page.
            GraphicPath unitSquare = new NetworkDesigner(new double[] { 0, 0, 1, 1 });
            this.colorLookupTable.ConnectEditor(unitSquare, this.currentTransformationMatrix, false, this.gradientColorBlendCollection);

            Memory state = this.states.Peek();

            this.pathRenderContext.ReduceReference(state.managerHeader.wrapperPosition.X1, state.managerHeader.wrapperPosition.Y1,
                state.managerHeader.wrapperPosition.X2, state.managerHeader.wrapperPosition.Y2);
            this.pathRenderContext.DeleteTreeNode(this.colorLookupTable, 0);

            ConnectionDesigner renderer = surface.AttachReference(xOffset);
            // The colour is 0 because pixel colours come from the shader passed to
            // renderingPipeline.DisposeImage.
            this.transparencyCopyRenderer.currentVariable = renderer.DisableOutline(0);
            renderer.rootId = this.blendModeFilters[(int)state.nodeAvailable];

            if (state.managerHeader.managerHeader != null)
            {
                clippingMaskRenderingSurface.BuildBuilder(state.managerHeader.managerHeader, state.managerHeader.wrapperPosition.X1, state.managerHeader.wrapperPosition.Y1,
                    state.managerHeader.wrapperPosition.Width, state.managerHeader.wrapperPosition.Height);
                this.transparencyCopyRenderer.parentCategory = this.clippingMaskRenderingSurface;
            }
            else
                this.transparencyCopyRenderer.parentCategory = null;

            // For a 1×1 target with the GroupStack shader from SetupImage, strip 0 is read as
            // 3-byte triples and every pixel is set to their average. {10,20,30, 30,40,50} becomes
            // 20,30,40 twice. The strip must hold at least one full triple, or the divisor is zero
            // and the division throws.
            if (this.surface.Width == 1 && this.surface.Height == 1 && imageShader is GroupStack)
            {
                byte[] pixels = (imageShader.DisableXmlFile.ImageStream as PdfImageStream).Strips[0];
                int red = 0;
                int green = 0;
                int blue = 0;
                for (int i = 0; i < pixels.Length; i += 3)
                {
                    red += pixels[i];
                    green += pixels[i + 1];
                    blue += pixels[i + 2];
                }

                red /= pixels.Length / 3;
                green /= pixels.Length / 3;
                blue /= pixels.Length / 3;

                for (int i = 0; i < pixels.Length; i += 3)
                {
                    pixels[i] = (byte)red;
                    pixels[i + 1] = (byte)green;
                    pixels[i + 2] = (byte)blue;
                }
            }

            // The interpolate flag goes through the shared settings object and is reset after the
            // draw so later calls do not inherit it.
            this.transparencyCopyRenderer.categoryDisposed = interpolate;
            this.renderingPipeline.DisposeImage(this.pathRenderContext, this.transparencyCopyRenderer, renderer, imageShader);
            this.transparencyCopyRenderer.categoryDisposed = false;
        }

        /// <summary>
        /// Measures the drawing matrix's images of the unit edges (0,0)-(1,0) and (1,0)-(1,1),
        /// rounded to the nearest integer. A pure 200×100 scale gives 200 by 100. A rotation
        /// changes neither length.
        /// </summary>
        private void GetDestinationSize(out int destWidth, out int destHeight)
        {
            double x0, y0;
            this.currentTransformationMatrix.TransformPoint(0, 0, out x0, out y0);
            double x1, y1;
            this.currentTransformationMatrix.TransformPoint(1, 0, out x1, out y1);
            double x2, y2;
            this.currentTransformationMatrix.TransformPoint(1, 1, out x2, out y2);

            destWidth = (int)(Math.Sqrt((x1 - x0) * (x1 - x0) + (y1 - y0) * (y1 - y0)) + 0.5);
            destHeight = (int)(Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1)) + 0.5);
        }

        /// <summary>
        /// For an opaque image, the downscaling mode is used when neither page dimension exceeds
        /// the image, and the upscaling mode otherwise. A 400×300 image drawn at 200×150
        /// downscales, while at 500×150 it upscales. Opacity becomes a byte, so 0.5 gives 128.
        /// </summary>
        internal void SetupImage(PdfVisualImage image, double opacity, bool interpolate, PdfRendererImageOptions options)
        {
            int destWidth, destHeight;

            this.GetDestinationSize(out destWidth, out destHeight);

            ReferenceType imageShader = null;
            PdfRendererImageScalingMode scalingMode = PdfRendererImageScalingMode.Bicubic;
            if (destWidth <= image.Width && destHeight <= image.Height)
                scalingMode = options.OpaqueImageDownscalingMode;
            else
                scalingMode = options.OpaqueImageUpscalingMode;

            switch (scalingMode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    imageShader = new PaneSite(image, null, (byte)(opacity * 255 + 0.5));
                    break;

                case PdfRendererImageScalingMode.Bilinear:
                    imageShader = new GroupStack(image, null, (byte)(opacity * 255 + 0.5));
                    break;

                case PdfRendererImageScalingMode.Bicubic:
                    // Only the bicubic case builds a ViewProvider kernel, and it hands that kernel
                    // to the shader.
                    ViewProvider kernel = new ViewProvider();
                    kernel.ChangeOutline(new PartitionManager(), true);
                    imageShader = new StreamLoader(image, null, kernel, (byte)(opacity * 255 + 0.5));
                    break;
            }

            this.SetupShader(imageShader, null, interpolate);
        }

        /// <summary>
        /// Uses the transparent-image modes. A mask shader is built first when image.Mask has 1 or
        /// 8 bits per component. Any other depth leaves maskShader null, and the image is drawn
        /// without a mask.
        /// </summary>
        internal void InsertImage(PdfVisualImage image, double opacity, bool interpolate, PdfRendererImageOptions options)
        {
            int destWidth, destHeight;


            this.GetDestinationSize(out destWidth, out destHeight);

            ReferenceType imageShader = null;

            ReferenceType maskShader = null;
            if (image.Mask != null)
            {
                int maskBitsPerComponent = image.Mask.BitsPerComponent;

                switch (maskBitsPerComponent)
                {
                    case 1:
                        byte[] alpha1DecodePixels = { 0, 0, 0, 255, 255, 255, 255, 255 };
                        // && binds tighter than ||. The kernel-based mask shader is used when the
                        // mask is at least as large as its size on the page in both dimensions, or
                        // whenever the mask asks for interpolation.
                        if (destWidth <= image.Mask.Width && destHeight <= image.Mask.Height || image.Mask.Interpolate)
                        {
                            ViewProvider kernel = new ViewProvider();
                            kernel.ChangeOutline(new PartitionManager(), true);
                            // Opacity is passed to the mask shader and again to the image shader,
                            // so both carry the same byte.
                            maskShader = new ImageStack(image.Mask, null, kernel, alpha1DecodePixels, (byte)(opacity * 255 + 0.5));
                        }
                        else
                            maskShader = new SolutionFactory(image.Mask, null, alpha1DecodePixels, (byte)(opacity * 255 + 0.5));
                        break;

                    case 8:
                        if (destWidth <= image.Mask.Width && destHeight <= image.Mask.Height || image.Mask.Interpolate)
                        {
                            ViewProvider kernel = new ViewProvider();
                            kernel.ChangeOutline(new PartitionManager(), true);
                            maskShader = new StoreToken(image.Mask, null, kernel, (byte)(opacity * 255 + 0.5));
                        }
                        else
                        {
                            maskShader = new SelectionLayout(image.Mask, null, (byte)(opacity * 255 + 0.5));
                        }
                        break;
                }
            }

            PdfRendererImageScalingMode scalingMode = PdfRendererImageScalingMode.Bicubic;
            if (destWidth <= image.Width && destHeight <= image.Height)
            {
                scalingMode = options.TransparentImageDownscalingMode;
            }
            else
            {
                scalingMode = options.TransparentImageUpscalingMode;
            }

            switch (scalingMode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    // The nearest-neighbour image shader is not given maskShader, but the mask
                    // shader is still passed to SetupShader below.
                    imageShader = new TeltanexTable(image, null, (byte)(opacity * 255 + 0.5));
                    break;

                case PdfRendererImageScalingMode.Bilinear:
                    imageShader = new AspectStream(image, null, (byte)(opacity * 255 + 0.5), maskShader);
                    break;


                case PdfRendererImageScalingMode.Bicubic:
                    ViewProvider imageKernel = new ViewProvider();
                    imageKernel.ChangeOutline(new PartitionManager(), true);
                    imageShader = new MenuSite(image, null, imageKernel, (byte)(opacity * 255 + 0.5), maskShader);
                    break;
            }

            this.SetupShader(imageShader, maskShader, interpolate);
        }

        /// <summary>
        /// Same selection as SetupImage, but using the indexed-image options and shader classes.
        /// </summary>
        internal void OpenImage(PdfVisualImage image, double opacity, bool interpolate, PdfRendererImageOptions options)
        {
            int destWidth, destHeight;

            this.GetDestinationSize(out destWidth, out destHeight);

            ReferenceType imageShader = null;

            PdfRendererImageScalingMode scalingMode = PdfRendererImageScalingMode.Bicubic;
            if (destWidth <= image.Width && destHeight <= image.Height)
                scalingMode = options.IndexedImageDownscalingMode;
            else
                scalingMode = options.IndexedImageUpscalingMode;

            switch (scalingMode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    imageShader = new SelectionLayout(image, null, (byte)(opacity * 255 + 0.5));
                    break;

                case PdfRendererImageScalingMode.Bilinear:
                    imageShader = new TemplateToken(image, null, (byte)(opacity * 255 + 0.5));
                    break;


                case PdfRendererImageScalingMode.Bicubic:
                    ViewProvider kernel = new ViewProvider();
                    kernel.ChangeOutline(new PartitionManager(), true);
                    imageShader = new StoreToken(image, null, kernel, (byte)(opacity * 255 + 0.5));
                    break;
            }
            this.SetupShader(imageShader, null, interpolate);
        }

        /// <summary>
        /// Uses the indexed-image scaling options, and argbFill is passed to whichever shader is
        /// chosen.
        /// </summary>
        internal void SetupStencilImage(PdfVisualImage image, byte[] argbFill, double opacity, bool interpolate, PdfRendererImageOptions options)
        {
            int destWidth, destHeight;

            GetDestinationSize(out destWidth, out destHeight);

            ReferenceType imageShader = null;

            PdfRendererImageScalingMode scalingMode = PdfRendererImageScalingMode.Bicubic;
            if (destWidth <= image.Width && destHeight <= image.Height)
                scalingMode = options.IndexedImageDownscalingMode;
            else
                scalingMode = options.IndexedImageUpscalingMode;

            switch (scalingMode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    imageShader = new SolutionFactory(image, null, argbFill, (byte)(opacity * 255 + 0.5));
                    break;

                case PdfRendererImageScalingMode.Bilinear:
                    imageShader = new FormDesigner(image, null, argbFill, (byte)(opacity * 255 + 0.5));
                    break;

                case PdfRendererImageScalingMode.Bicubic:
                    ViewProvider kernel = new ViewProvider();
                    kernel.ChangeOutline(new PartitionManager(), true);
                    imageShader = new ImageStack(image, null, kernel, argbFill, (byte)(opacity * 255 + 0.5));
                    break;
            }

            this.SetupShader(imageShader, null, interpolate);
        }

        /// <summary>
        /// Uses the black-and-white scaling options. The nearest-neighbour and bilinear cases build
        /// the same shader classes as SetupStencilImage, while the bicubic case builds
        /// AspectManager instead of ImageStack.
        /// </summary>
        internal void SetupTintImage(PdfVisualImage image, byte[] argbFill, double opacity, bool interpolate, PdfRendererImageOptions options)
        {
            int destWidth, destHeight;

            GetDestinationSize(out destWidth, out destHeight);

            ReferenceType imageShader = null;

            PdfRendererImageScalingMode scalingMode = PdfRendererImageScalingMode.Bicubic;
            if (destWidth <= image.Width && destHeight <= image.Height)
                scalingMode = options.BlackWhiteImageDownscalingMode;
            else
                scalingMode = options.BlackWhiteImageUpscalingMode;

            switch (scalingMode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    imageShader = new SolutionFactory(image, null, argbFill, (byte)(opacity * 255 + 0.5));
                    break;

                case PdfRendererImageScalingMode.Bilinear:
                    imageShader = new FormDesigner(image, null, argbFill, (byte)(opacity * 255 + 0.5));
                    break;

                case PdfRendererImageScalingMode.Bicubic:
                    ViewProvider kernel = new ViewProvider();
                    kernel.ChangeOutline(new PartitionManager(), true);
                    imageShader = new AspectManager(image, null, kernel, argbFill, (byte)(opacity * 255 + 0.5));
                    break;
            }

            this.SetupShader(imageShader, null, interpolate);           
        }

        /// <summary>
        /// Copies the whole shade surface, starting at its Bounds origin, to (x, y) without a mask.
        /// Width and height are taken from captionID and categoryDisposed, the fields Clip sets as
        /// size on reused mask surfaces.
        /// </summary>
        internal void FillShade(PdfRenderingSurface shadeSurface, int x, int y)
        {
            FillShade(shadeSurface, shadeSurface.Bounds.X1, shadeSurface.Bounds.Y1, shadeSurface.captionID, shadeSurface.categoryDisposed, x, y, null, 0);
        }

        /// <summary>
        /// Copies the source rectangle (sx, sy, sw, sh) of shadeSurface to (dx, dy) on this
        /// instance's surface through maskSurface, using the blend filter of the top state.
        /// </summary>
        internal void FillShade(PdfRenderingSurface shadeSurface, int sx, int sy, int sw, int sh, int dx, int dy, IMaskRenderingSurface maskSurface, int maskOffset)
        {
            ConnectionDesigner renderer = surface.AttachReference(xOffset);
            Memory state = this.states.Peek();
            renderer.rootId = this.blendModeFilters[(int)state.nodeAvailable];


            renderer.IncreasePlugin(shadeSurface, sx, sy, sw, sh, dx, dy, maskSurface, maskOffset);
        }

        /// <summary>
        /// Tiles pattern.Tile across the current clip box into a scratch surface the size of that
        /// box, then composites the result at the box's origin through a copy of the state's mask.
        /// An empty clip box returns before anything is created.
        /// </summary>
        internal void FillImageMask(MivaFen.Rendering.Core.GraphicPattern pattern, double opacityFactor)
        {
            Memory state = this.states.Peek();

            if (state.managerHeader.wrapperPosition.Width == 0 || state.managerHeader.wrapperPosition.Height == 0)
                return;

            BoundingBox clipBounds = state.managerHeader.wrapperPosition;

            PdfRenderingSurface shadeSurface = pattern.Tile;

            PdfMatrix patternMatrix = new PdfMatrix(this.renderedMatrix);
            patternMatrix.Multiply(pattern.Matrix);

            bool subLineNeeded;

            // The step-grid path is taken when the pattern bbox starts at 0,0 and spans exactly
            // one XStep by YStep, and the matrix is a plain scale or a 90° rotation. Tiles are
            // then placed on an integer device-pixel grid.
            if (pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0 && pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep && (patternMatrix.IsScaled() || patternMatrix.Is90Rotated()))
                subLineNeeded = true;
            else
                subLineNeeded = false;


            // b is the bbox in device space, and tileWidth and tileHeight are its size. The
            // truncated sizes are kept at least 1 because they are used as divisors below.
            double[] b = patternMatrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);
            double tileWidth = b[2] - b[0];
            double tileHeight = b[3] - b[1];
            int tileWidthN = (int)tileWidth;
            int tileHeightN = (int)tileHeight;

            if (tileWidthN == 0)
                tileWidthN = 1;

            if (tileHeightN == 0)
                tileHeightN = 1;

            PdfMatrix invctm = new PdfMatrix(patternMatrix);
            invctm.Invert();

            // The clip box is mapped into pattern space so the range of step indices that can
            // overlap it can be found. With XStep 10, a bbox of 0..10 and p from 25 to 47, minI =
            // floor(15/10) = 1 and maxI = ceil(47/10) = 5.
            double[] p = invctm.TransformRectangle(clipBounds.X1, clipBounds.Y1, clipBounds.X2, clipBounds.Y2);

            int minI = (int)Math.Floor((p[0] - pattern.Bbox[2]) / pattern.XStep);
            int maxI = (int)Math.Ceiling((p[2] - pattern.Bbox[0]) / pattern.XStep);
            int minJ = (int)Math.Floor((p[1] - pattern.Bbox[3]) / pattern.YStep);
            int maxJ = (int)Math.Ceiling((p[3] - pattern.Bbox[1]) / pattern.YStep);

            if (subLineNeeded)
            {
                int tileX0 = (int)(patternMatrix.TX + 0.5);
                int tileY0 = (int)(patternMatrix.TY + 0.5);
                // Integer division truncates toward zero, so a clip edge left of the grid origin
                // needs one more step. X1 = -5, origin 0 and tile width 10 give 0, then -1. These
                // grid bounds can only widen the range found above.
                int tileMinI = (clipBounds.X1 - tileX0) / tileWidthN;
                if (clipBounds.X1 < tileX0)
                    tileMinI--;

                if (tileMinI < minI)
                    minI = tileMinI;

                int tileMaxI = (clipBounds.X2 - tileX0) / tileWidthN;

                if (clipBounds.X2 <= tileX0)
                    tileMaxI--;

                if (tileMaxI > maxI)
                    maxI = tileMaxI;

                int tileMinJ = (clipBounds.Y1 - tileY0) / tileHeightN;

                if (clipBounds.Y1 < tileY0)
                    tileMinJ--;

                if (tileMinJ < minJ)
                    minJ = tileMinJ;

                int tileMaxJ = (clipBounds.Y2 - tileY0) / tileHeightN;

                if (clipBounds.Y2 <= tileY0)
                    tileMaxJ--;

                if (tileMaxJ > maxJ)
                    maxJ = tileMaxJ;
            }

            // The offset of the transformed bbox corner from the matrix origin. It is added to
            // each transformed step origin in the general loop.
            double rvirtx0 = b[0] - patternMatrix.TX;
            double rvirty0 = b[1] - patternMatrix.TY;


            PdfRenderingSurface maskSurface = surface.CreateCompatibleSurface(0, 0, clipBounds.Width, clipBounds.Height);
            // A second instance draws onto the scratch surface. Its single state covers the whole
            // scratch surface, so tiles are limited only by that surface and not by the page's
            // mask.
            ProcessAttribute clone = new ProcessAttribute(maskSurface, this.xOffset, this.yOffset, this.renderingPipeline.wrapperPosition);

            // A non-zero ArgbFill recolours the tile's opaque pixels before any copying. Zero
            // leaves the tile's own colours.
            if (pattern.ArgbFill != 0)
                shadeSurface.SetColorForOpaquePixels(pattern.ArgbFill);

            int x;

            // When the first column starts right of the clip origin, the range gains one more
            // column on the left. The same is done for rows below.
            x = (int)(patternMatrix.TX + minI * tileWidth + 0.5) - clipBounds.X1;

            if (x > 0)
                minI--;


            int y;
            int clipx;
            int clipy;
            int clipWidth;
            int clipHeight;
            int fillx;
            int filly1;

            y = (int)(patternMatrix.TY + minJ * tileHeight + 0.5) - clipBounds.Y1;

            if (y > 0)
                minJ--;

            IMaskRenderingSurface lastMaskSurface = state.managerHeader.managerHeader;
            if (subLineNeeded)
            {
                for (int i = minI; i <= maxI; i++)
                {
                    x = (int)(patternMatrix.TX + i * tileWidth + 0.5) - clipBounds.X1;

                    // Tiles entirely left of or right of the clip box are skipped.
                    if (x + pattern.Tile.Bounds.Width < 0)
                        continue;

                    if (x >= clipBounds.Width)
                        continue;

                    // A tile straddling the left edge is copied from its inner part. Tile width 20
                    // at x = -5 gives clipx 5, fillx 0 and width 15. A clip width of 100 with
                    // fillx 90 trims a width of 20 to 10.
                    if (x < 0)
                    {
                        clipx = -x;
                        fillx = 0;
                        clipWidth = pattern.Tile.Bounds.Width + x;
                    }
                    else
                    {
                        clipx = 0;
                        fillx = x;
                        clipWidth = pattern.Tile.Bounds.Width;
                    }

                    if (fillx + clipWidth > clipBounds.Width)
                        clipWidth = clipBounds.Width - fillx;

                    for (int j = minJ; j <= maxJ; j++)
                    {
                        y = (int)(patternMatrix.TY + j * tileHeight + 0.5) - clipBounds.Y1;

                        if (y + pattern.Tile.Bounds.Height < 0)
                            continue;

                        if (y >= clipBounds.Height)
                            continue;


                        // Rows are clipped the same way as columns. y = -4 with tile height 20
                        // gives clipy 4, filly1 0 and height 16.
                        if (y < 0)
                        {
                            clipy = -y;
                            filly1 = 0;
                            clipHeight = pattern.Tile.Bounds.Height - clipy;
                        }
                        else
                        {
                            clipy = 0;
                            filly1 = y;
                            clipHeight = pattern.Tile.Bounds.Height;
                        }

                        if (filly1 + clipHeight > clipBounds.Height)
                            clipHeight = clipBounds.Height - filly1;

                        clone.FillShade(shadeSurface, clipx, clipy, clipWidth, clipHeight, fillx, filly1, null, 0);
                    }
                }
            }
            else
            {
                // Here each tile's position is the step origin (i·XStep, j·YStep) mapped through
                // the pattern matrix plus the bbox offset. Tile size comes from captionID and
                // categoryDisposed instead of Bounds.
                for (int i = minI; i <= maxI; i++)
                {
                    for (int j = minJ; j <= maxJ; j++)
                    {
                        double virtx = i * pattern.XStep;
                        double virty1 = j * pattern.YStep;

                        patternMatrix.TransformPoint(ref virtx, ref virty1);

                        x = (int)(virtx + rvirtx0 + 0.5) - clipBounds.X1;

                        if (x + pattern.Tile.captionID < 0)
                            continue;

                        if (x >= clipBounds.Width)
                            continue;

                        y = (int)(virty1 + rvirty0 + 0.5) - clipBounds.Y1;

                        if (y + pattern.Tile.categoryDisposed < 0)
                            continue;

                        if (y >= clipBounds.Height)
                            continue;

                        if (x < 0)
                        {
                            clipx = -x;
                            fillx = 0;
                            clipWidth = pattern.Tile.captionID + x;
                        }
                        else
                        {
                            clipx = 0;
                            fillx = x;
                            clipWidth = pattern.Tile.captionID;
                        }

                        if (fillx + clipWidth > clipBounds.Width)
                            clipWidth = clipBounds.Width - fillx;

                        if (y < 0)
                        {
                            clipy = -y;
                            filly1 = 0;
                            clipHeight = pattern.Tile.categoryDisposed - clipy;
                        }
                        else
                        {
                            clipy = 0;
                            filly1 = y;
                            clipHeight = pattern.Tile.categoryDisposed;
                        }

                        if (filly1 + clipHeight > clipBounds.Height)
                            clipHeight = clipBounds.Height - filly1;

                        clone.FillShade(shadeSurface, clipx, clipy, clipWidth, clipHeight, fillx, filly1, null, 0);
                    }
                }
            }

            // The opacity is applied to a copy of the state's mask before the scratch surface is
            // composited through it.
            if (lastMaskSurface != null)
            {
                lastMaskSurface = lastMaskSurface.Merge(lastMaskSurface, new BoundingBox());
                lastMaskSurface.Adjust((byte)(255 * opacityFactor + 0.5));
            }
            // The scratch surface is composited at the clip origin. opacityFactor reaches the
            // output only through the mask copy, so without a mask the tiles go through at full
            // strength.
            this.FillShade(maskSurface, 0, 0, maskSurface.captionID, maskSurface.categoryDisposed, clipBounds.X1, clipBounds.Y1, lastMaskSurface, 0);
        }

        /// <summary>
        /// Same tiling as FillImageMask, except that the step range is found from a pattern-space
        /// box spanning device (0,0) to the clip box's lower-right corner, not from the clip box
        /// alone.
        /// </summary>
        internal void FillShade(MivaFen.Rendering.Core.GraphicPattern pattern, double opacityFactor)
        {
            Memory state = this.states.Peek();

            if (state.managerHeader.wrapperPosition.Width == 0 || state.managerHeader.wrapperPosition.Height == 0)
                return;

            BoundingBox clipBounds = state.managerHeader.wrapperPosition;

            PdfRenderingSurface shadeSurface = pattern.Tile;
            PdfMatrix patternMatrix = new PdfMatrix(this.renderedMatrix);
            patternMatrix.Multiply(pattern.Matrix);

            bool subLineNeeded;

            if (pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0 && pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep && (patternMatrix.IsScaled() || patternMatrix.Is90Rotated()))
                subLineNeeded = true;
            else
                subLineNeeded = false;


            double[] b = patternMatrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);
            double tileWidth = b[2] - b[0];
            double tileHeight = b[3] - b[1];
            int tileWidthN = (int)tileWidth;
            int tileHeightN = (int)tileHeight;

            if (tileWidthN == 0)
                tileWidthN = 1;

            if (tileHeightN == 0)
                tileHeightN = 1;

            PdfMatrix invctm = new PdfMatrix(patternMatrix);
            invctm.Invert();

            // Starting at (0,0) rather than the clip's top-left corner can only widen the range of
            // step indices, since tiles outside the box are skipped in the loops.
            double[] p = invctm.TransformRectangle(0, 0, clipBounds.X2, clipBounds.Y2);

            int minI = (int)Math.Floor((p[0] - pattern.Bbox[2]) / pattern.XStep);
            int maxI = (int)Math.Ceiling((p[2] - pattern.Bbox[0]) / pattern.XStep);
            int minJ = (int)Math.Floor((p[1] - pattern.Bbox[3]) / pattern.YStep);
            int maxJ = (int)Math.Ceiling((p[3] - pattern.Bbox[1]) / pattern.YStep);

            if (subLineNeeded)
            {
                int tileX0 = (int)(patternMatrix.TX + 0.5);
                int tileY0 = (int)(patternMatrix.TY + 0.5);
                int tileMinI = (clipBounds.X1 - tileX0) / tileWidthN;
                if (clipBounds.X1 < tileX0)
                    tileMinI--;

                if (tileMinI < minI)
                    minI = tileMinI;

                int tileMaxI = (clipBounds.X2 - tileX0) / tileWidthN;

                if (clipBounds.X2 <= tileX0)
                    tileMaxI--;

                if (tileMaxI > maxI)
                    maxI = tileMaxI;

                int tileMinJ = (clipBounds.Y1 - tileY0) / tileHeightN;

                if (clipBounds.Y1 < tileY0)
                    tileMinJ--;

                if (tileMinJ < minJ)
                    minJ = tileMinJ;

                int tileMaxJ = (clipBounds.Y2 - tileY0) / tileHeightN;

                if (clipBounds.Y2 <= tileY0)
                    tileMaxJ--;

                if (tileMaxJ > maxJ)
                    maxJ = tileMaxJ;
            }

            double rvirtx0 = b[0] - patternMatrix.TX;
            double rvirty0 = b[1] - patternMatrix.TY;


            PdfRenderingSurface maskSurface = surface.CreateCompatibleSurface(0, 0, clipBounds.Width, clipBounds.Height);
            ProcessAttribute clone = new ProcessAttribute(maskSurface, this.xOffset, this.yOffset, this.renderingPipeline.wrapperPosition);

            if (pattern.ArgbFill != 0)
                shadeSurface.SetColorForOpaquePixels(pattern.ArgbFill);

            int x;
            int y;

            // Here tile positions are made relative to the clip box origin in this step path.
            x = (int)(patternMatrix.TX + minI * tileWidth + 0.5) - clipBounds.X1;

            if (x > 0)
                minI--;

            // When the first row starts below the clip origin, one more row is added above it.
            y = (int)(patternMatrix.TY + minJ * tileHeight + 0.5) - clipBounds.Y1;

            if (y > 0)
                minJ--;

            IMaskRenderingSurface lastMaskSurface = state.managerHeader.managerHeader;

            if (subLineNeeded)
            {
                for (int i = minI; i <= maxI; i++)
                {
                    x = (int)(patternMatrix.TX + i * tileWidth + 0.5) - clipBounds.X1;

                    if (x + pattern.Tile.Bounds.Width < 0)
                        continue;

                    if (x >= clipBounds.Width)
                        continue;

                    int clipx;
                    int fillx;
                    // strided is the width of the part of the tile that is copied, after trimming
                    // at both clip edges.
                    int strided;

                    if (x < 0)
                    {
                        clipx = -x;
                        fillx = 0;
                        strided = pattern.Tile.Bounds.Width + x;
                    }
                    else
                    {
                        clipx = 0;
                        fillx = x;
                        strided = pattern.Tile.Bounds.Width;
                    }

                    if (fillx + strided > clipBounds.Width)
                        strided = clipBounds.Width - fillx;

                    for (int j = minJ; j <= maxJ; j++)
                    {
                        y = (int)(patternMatrix.TY + j * tileHeight + 0.5) - clipBounds.Y1;

                        if (y + pattern.Tile.Bounds.Height < 0)
                            continue;

                        if (y >= clipBounds.Height)
                            continue;

                        int clipy;
                        int filly;
                        int clipHeight;

                        if (y < 0)
                        {
                            clipy = -y;
                            filly = 0;
                            clipHeight = pattern.Tile.Bounds.Height - clipy;
                        }
                        else
                        {
                            clipy = 0;
                            filly = y;
                            clipHeight = pattern.Tile.Bounds.Height;
                        }

                        if (filly + clipHeight > clipBounds.Height)
                            clipHeight = clipBounds.Height - filly;

                        // Each visible tile is copied into the scratch surface through the second
                        // instance, without a mask.
                        clone.FillShade(shadeSurface, clipx, clipy, strided, clipHeight, fillx, filly, null, 0);
                    }
                }
            }
            else
            {
                for (int i = minI; i <= maxI; i++)
                {
                    for (int j = minJ; j <= maxJ; j++)
                    {
                        double virtx = i * pattern.XStep;
                        double virty = j * pattern.YStep;

                        patternMatrix.TransformPoint(ref virtx, ref virty);

                        // Positions use the same bbox offset as FillImageMask. A tile is skipped
                        // when it lies wholly outside the clip box on either axis.
                        x = (int)(virtx + rvirtx0 + 0.5) - clipBounds.X1;

                        if (x + pattern.Tile.captionID < 0)
                            continue;

                        if (x >= clipBounds.Width)
                            continue;

                        int y1 = (int)(virty + rvirty0 + 0.5) - clipBounds.Y1;

                        if (y1 + pattern.Tile.categoryDisposed < 0)
                            continue;

                        if (y1 >= clipBounds.Height)
                            continue;

                        int clipx;
                        int fillx;
                        int strided;

                        if (x < 0)
                        {
                            clipx = -x;
                            fillx = 0;
                            strided = pattern.Tile.captionID + x;
                        }
                        else
                        {
                            clipx = 0;
                            fillx = x;
                            strided = pattern.Tile.captionID;
                        }

                        if (fillx + strided > clipBounds.Width)
                            strided = clipBounds.Width - fillx;

                        int clipy;
                        int fillyFinal;
                        int clipHeight;

                        if (y1 < 0)
                        {
                            clipy = -y1;
                            fillyFinal = 0;
                            clipHeight = pattern.Tile.categoryDisposed - clipy;
                        }
                        else
                        {
                            clipy = 0;
                            fillyFinal = y1;
                            clipHeight = pattern.Tile.categoryDisposed;
                        }

                        if (fillyFinal + clipHeight > clipBounds.Height)
                            clipHeight = clipBounds.Height - fillyFinal;

                        clone.FillShade(shadeSurface, clipx, clipy, strided, clipHeight, fillx, fillyFinal, null, 0);
                    }
                }
            }

            // The state's mask is copied before its opacity is adjusted, as in FillImageMask, and
            // the copy is what the composite uses.
            if (lastMaskSurface != null)
            {
                lastMaskSurface = lastMaskSurface.Merge(lastMaskSurface, new BoundingBox());
                lastMaskSurface.Adjust((byte)(255 * opacityFactor + 0.5));
            }

            // Composites the filled scratch surface onto the page at the clip origin, through the
            // adjusted mask copy or through no mask.
            this.FillShade(maskSurface, 0, 0, maskSurface.captionID, maskSurface.categoryDisposed, clipBounds.X1, clipBounds.Y1, lastMaskSurface, 0);
        }
    }
}
