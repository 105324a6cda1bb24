/*
 * Draws onto one PDF rendering surface while keeping a stack of graphics states, each with a clip
 * box, an optional clip mask or layer, and a blend mode. The constructor seeds the stack with one
 * state clipped to the whole surface. Deploy pushes copies of the top state, SortWindow pops them
 * but never the bottom one, and every drawing method reads only the top. Strokes, fills, clip
 * layers, images and tiling patterns all pass through the same shared helper objects: the path
 * goes through wrapperToken, is bounded by the top clip box in uriInstance, and is then given to
 * timerToken with a renderer whose blend resolver is picked by the top state's blend mode. The
 * transform in reasonHeader is read as it stands by every path and image method, so EditToolbar
 * and EnableXmlFile must run before drawing.
 */
using System.Collections.Generic;
using MivaFen.Graphics;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Each instance draws into one surface; CheckEditor and ViewDialog build a second instance
    /// over a scratch surface and use it to lay tiles out.
    /// </summary>
    internal class PageTable
    {
        /// <summary>
        /// Comes from the constructor's sourceX; every renderer is fetched with
        /// activeNode.SortWindow(versionID), and it is handed on to the nested instances made for
        /// patterns.
        /// </summary>
        private int versionID;
        /// <summary>
        /// Comes from sourceY; it is passed to SelectLine on the main surface and on every new
        /// layer surface, and to the nested pattern instances.
        /// </summary>
        private int lastData;

        /// <summary>
        /// Opaque value that is stored and returned by ShowPlugin; no drawing method in this class
        /// reads it.
        /// </summary>
        private object colorInitialized;

        /// <summary>
        /// Full drawing transform: EnableXmlFile sets it to currentData combined with a given
        /// matrix. Path, clip-layer and image methods read it directly.
        /// </summary>
        private PdfMatrix reasonHeader;
        /// <summary>
        /// Base transform, replaced by EditToolbar and exposed through CleanServer; it reaches
        /// drawing only through EnableXmlFile.
        /// </summary>
        private PdfMatrix currentData;
        /// <summary>
        /// Base transform for tiling patterns, set by DisconnectBookmark; CheckEditor and
        /// ViewDialog combine it with the pattern's own matrix and never read reasonHeader.
        /// </summary>
        private PdfMatrix pathInstance;

        /// <summary>
        /// Graphics-state stack. After the constructor it is never empty, because SortWindow stops
        /// popping at one entry, so every Peek in this class finds a top state.
        /// </summary>
        private Stack<ProcessEventArgs> firstOptions;

        /* Resolvers */
        private ReferenceResolver[] userDataAvailable;

        /* Temporary objects */
        private VectorSite childContainer;
        /// <summary>
        /// These scratch helpers are created once and shared by every drawing call. Each call
        /// overwrites only the parts it uses, which is why fields such as
        /// childContainer.childContainer and childContainer.userDataAvailable are reset explicitly
        /// after or during each draw.
        /// </summary>
        private TemplateType variable;
        private TextFileScope addressInitialized;
        private RegistryInvoker categoryCollection;
        private PluginTree nextVersion;
        private ViewSet childUri;
        /// <summary>
        /// Built on nextVersion with an initial value of 1.0. Each draw calls SortImage with that
        /// call's error value and then feeds the path in.
        /// </summary>
        private MemoryProvider wrapperToken;
        /// <summary>
        /// On each draw it is bounded to a box through GenerateServer. It then takes the prepared
        /// path either as a stroke through CloneIcon or as a fill through SplitAssistant plus
        /// CleanServer.
        /// </summary>
        private ContextList uriInstance;
        /// <summary>
        /// Holds the stencil table from the constructor and does the final drawing step:
        /// UnregisterClient for paths and EnableClient for images.
        /// </summary>
        private MethodSet timerToken;
        /// <summary>
        /// Receives layer surfaces that SortWindow discards. SearchDrive asks it first for a
        /// surface of a given size, and a null answer makes SearchDrive create a new one.
        /// </summary>
        private ClientEventArgs handlerCollection;

        /// <summary>
        /// Target surface; every renderer used for final output is fetched from it.
        /// </summary>
        private MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface activeNode;

        internal PageTable(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface renderingSurface, int sourceX, int sourceY, int[] stencilAlphaTable)
        {
            activeNode = renderingSurface;

            this.versionID = sourceX;
            this.lastData = sourceY;

            this.reasonHeader = new PdfMatrix();
            currentData = new PdfMatrix();
            this.pathInstance = new PdfMatrix();

            childContainer = new VectorSite();
            addressInitialized = new TextFileScope();
            // The helpers are chained: categoryCollection wraps addressInitialized, uriInstance
            // wraps categoryCollection, and wrapperToken wraps nextVersion. Because each is passed
            // into the next, they must be created in this order.
            categoryCollection = new RegistryInvoker(addressInitialized);
            nextVersion = new PluginTree();
            childUri = new ViewSet();
            wrapperToken = new MemoryProvider(1.0, nextVersion);
            uriInstance = new ContextList(categoryCollection);
            // The stencil table is kept by timerToken. The nested pattern instances later receive
            // timerToken.versionID in its place.
            timerToken = new MethodSet(stencilAlphaTable);
            variable = new TemplateType();
            handlerCollection = new ClientEventArgs();

            firstOptions = new Stack<ProcessEventArgs>();

            // SearchDrive passes this same sourceY value to SelectLine on every layer surface it
            // creates, so layers match the main surface in this setting.
            renderingSurface.SelectLine(sourceY);

            // The bottom state's two boxes both start as the full surface bounds, and each is
            // built as its own BoundingBox instance.
            var clipState = new ReferenceService();
            clipState.reasonHeader = new MivaFen.Rendering.Core.BoundingBox(renderingSurface.Bounds);
            clipState.versionID = new MivaFen.Rendering.Core.BoundingBox(renderingSurface.Bounds);

            // Only clipState is set on this state. It stays at the bottom of the stack for the
            // life of the object, because SortWindow never pops the last entry.
            var newState = new ProcessEventArgs();
            newState.lastData = clipState;
            firstOptions.Push(newState);

            int length = 16;

            // There is one slot per blend mode, indexed by the PdfBlendMode value cast to int, so
            // every mode value used must be below 16. Each slot gets its own instance, and
            // Saturation, Color and Luminosity receive ActivityTable, the same type as Normal.
            userDataAvailable = new ReferenceResolver[length];

            //Normal
            userDataAvailable[(int)(PdfBlendMode.Normal)] = new ActivityTable();
            //Multiply
            userDataAvailable[(int)(PdfBlendMode.Multiply)] = new ProcessStack();
            //Screen
            userDataAvailable[(int)(PdfBlendMode.Screen)] = new BookmarkOptions();
            //Overlay
            userDataAvailable[(int)(PdfBlendMode.Overlay)] = new SelectionSet();
            //Darken
            userDataAvailable[(int)(PdfBlendMode.Darken)] = new FunctionDesigner();
            //Lighen
            userDataAvailable[(int)(PdfBlendMode.Lighten)] = new ServerTree();
            //ColorDodge
            userDataAvailable[(int)(PdfBlendMode.ColorDodge)] = new VectorContext();
            //ColorBurn
            userDataAvailable[(int)(PdfBlendMode.ColorBurn)] = new TeltanexToken();
            //HardLight
            userDataAvailable[(int)(PdfBlendMode.HardLight)] = new ContextAttribute();
            //SoftLight
            userDataAvailable[(int)(PdfBlendMode.SoftLight)] = new IconContext();
            //Difference
            userDataAvailable[(int)(PdfBlendMode.Difference)] = new TreeNodeDesigner();
            //Exclusion
            userDataAvailable[(int)(PdfBlendMode.Exclusion)] = new FileScope();
            //Hue
            userDataAvailable[(int)(PdfBlendMode.Hue)] = new IconInvoker();
            //Saturation
            userDataAvailable[(int)(PdfBlendMode.Saturation)] = new ActivityTable();
            //Color
            userDataAvailable[(int)(PdfBlendMode.Color)] = new ActivityTable();
            //Luminosity
            userDataAvailable[(int)(PdfBlendMode.Luminosity)] = new ActivityTable();
        }

        /// <summary>
        /// Holds any object for callers; nothing in this class reads it back.
        /// </summary>
        internal object ShowPlugin
        {
            get { return colorInitialized; }
            set { colorInitialized = value; }
        }

        /// <summary>
        /// Exposes the base transform last set by EditToolbar, not the combined transform used for
        /// drawing.
        /// </summary>
        internal PdfMatrix CleanServer
        {
            get { return currentData; }
        }

        internal MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface BuildAction
        {
            get { return activeNode; }
        }

        /// <summary>
        /// Returns the clip mask of the top state, or null when the current clip has none; the
        /// drawing methods test the same value to decide whether to apply a mask.
        /// </summary>
        internal MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface GenerateServer()
        {
            return firstOptions.Peek().lastData.lastData;
        }

        /* Changing current stack state methods */

        internal void EnableXmlFile(PdfMatrix patternMatrix)
        {
            // UpdateFrom runs first so that reasonHeader restarts from the base transform on every
            // call instead of piling up earlier matrices; the given matrix is then combined in.
            reasonHeader.UpdateFrom(currentData);
            reasonHeader.Multiply(patternMatrix);
        }

        internal void EditToolbar(PdfMatrix patternMatrix)
        {
            // Only the base transform changes here; reasonHeader keeps its old value until
            // EnableXmlFile runs again.
            currentData = new PdfMatrix(patternMatrix);
        }

        internal void DisconnectBookmark(PdfMatrix patternMatrix)
        {
            // Affects only later CheckEditor and ViewDialog calls; path and image drawing never
            // read pathInstance.
            pathInstance = new PdfMatrix(patternMatrix);
        }

        internal void PublishReference(ref int x, ref int y, ref int width, ref int height)
        {
            // Reports the top state's clip box through the ref parameters; the values passed in
            // are ignored.
            ProcessEventArgs newState = firstOptions.Peek();
            x = newState.lastData.versionID.X1;
            y = newState.lastData.versionID.Y1;
            width = newState.lastData.versionID.Width;
            height = newState.lastData.versionID.Height;
        }

        internal void CloneProcess(byte colorA, byte colorR, byte colorG, byte colorB)
        {
            // Goes straight to the target surface; the clip stack and blend mode play no part.
            activeNode.Clear(colorA, colorR, colorG, colorB);
        }

        internal void Deploy(string maskId)
        {
            // The new state starts from the top state and is tagged with maskId, so a later
            // SortWindow(maskId) unwinds the stack back through it. Duplicate ids are allowed, and
            // SortWindow stops at the first match counting from the top.
            ProcessEventArgs newState = new ProcessEventArgs(firstOptions.Peek());
            newState.versionID = maskId;
            firstOptions.Push(newState);
        }

        internal void ClearPlugin(PdfBlendMode blendMode)
        {
            // Changes only the top state, so popping it brings back the mode of the state below.
            firstOptions.Peek().colorInitialized = blendMode;
        }

        internal MivaFen.Graphics.PdfBlendMode SplitAssistant()
        {
            return firstOptions.Peek().colorInitialized;
        }

        /* Stack operations methods */
        internal void SortWindow(string id)
        {
            // The bottom state is never popped; when the stack holds only one entry, the call does
            // nothing.
            if (firstOptions.Count > 1)
            {
                ProcessEventArgs state;
                // With an id, states are popped until one tagged with that id has been removed. If
                // none matches, popping stops when only the bottom state remains, and the last
                // state popped is the one checked below. Example: for a stack of bottom, A, B, C,
                // the id of A pops C, then B, then A.
                if (id != null)
                {
                    state = firstOptions.Pop();
                    while (state.versionID != id && firstOptions.Count > 1)
                    {
                        state = firstOptions.Pop();
                    }
                }
                else
                {
                    // Without an id, exactly one state is popped.
                    state = firstOptions.Pop();
                }
                // A popped layer surface is cleared and handed to handlerCollection only when the
                // new top does not refer to the same surface; if it does, the surface stays in
                // use.
                if (state.lastData.colorInitialized != null)
                {
                    if (state.lastData.colorInitialized != firstOptions.Peek().lastData.colorInitialized)
                    {
                        var surface = state.lastData.colorInitialized as MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface;
                        surface.Clear(0);
                        handlerCollection.EnableClient(state.lastData.colorInitialized);
                    }
                }
            }
        }

        /* Path rendering methods */
        internal void InsertCommand(MivaFen.Rendering.Core.GraphicPath path, MivaFen.Rendering.Core.StrokeContext context, bool iccBased, byte[] iccColor)
        {
            // Stroke drawing. Every drawing method prepares the shared helpers in this same order
            // before a new path is fed in.
            addressInitialized.ToggleView();
            nextVersion.ToggleView();
            childUri.ToggleView();
            uriInstance.BuildAction();

            //calculate error
            double pathError = this.reasonHeader.Expansion;
            // The error value follows the transform's Expansion but never drops below 1.0. An
            // Expansion of 0.25 still uses 1.0, while 3.0 uses 3.0.
            if (pathError < 1.0)
            {
                pathError = 1.0;
            }

            wrapperToken.SortImage(pathError);
            // The path goes in here without a matrix; reasonHeader is passed to the stroke step
            // below instead.
            wrapperToken.EnableXmlFile(path, false, childUri);
            ProcessEventArgs newState = firstOptions.Peek();

            // The rasterizer is bounded by the top clip box, given as X1, Y1, X2, Y2.
            uriInstance.GenerateServer(newState.lastData.versionID.X1, newState.lastData.versionID.Y1, newState.lastData.versionID.X2, newState.lastData.versionID.Y2);

            // The returned width is later passed to timerToken. The scale argument is fixed at 1
            // here, while SearchDrive derives it from the matrix.
            var strokeWidth = uriInstance.CloneIcon(wrapperToken, context, reasonHeader, 1, false, iccBased);
            // Packs the four color bytes into one int, with index 3 in the top byte followed by 0,
            // 1 and 2. For example, {0x10, 0x20, 0x30, 0xFF} gives 0xFF102030.
            var val = ((iccColor[3] << 24) | (iccColor[0] << 16) | (iccColor[1] << 8) | (iccColor[2]));

            var functionFirstCallDummy = userDataAvailable[0];
            // The renderer is fetched from the target on each call, and its blend resolver is set
            // per call from the top state's mode.
            var renderer = activeNode.SortWindow(versionID);
            // RemoveProject receives the packed color, and its result travels in childContainer to
            // timerToken.
            childContainer.categoryCollection = renderer.RemoveProject(val);

            renderer.pathInstance = userDataAvailable[(int)(newState.colorInitialized)];
            // When a clip mask is present, the shared TemplateType is loaded with the mask and the
            // clip rectangle. Otherwise the field is set to null, because childContainer is shared
            // and would still hold the mask from an earlier draw.
            if (newState.lastData.lastData != null)
            {
                var dc2 = variable;
                dc2.ExtractResource(newState.lastData.lastData, newState.lastData.versionID.X1, newState.lastData.versionID.Y1, newState.lastData.versionID.Width, newState.lastData.versionID.Height);

                childContainer.childContainer = dc2;
            }
            else
            {
                childContainer.childContainer = null;
            }
            // The stroke width from CloneIcon goes to timerToken here; ShowContext passes 1
            // instead.
            timerToken.UnregisterClient(uriInstance, childContainer, renderer, false, strokeWidth);
        }

        internal void ShowContext(MivaFen.Rendering.Core.GraphicPath path, MivaFen.Graphics.PdfFillMode fillMode, bool iccBased, byte[] iccColor)
        {
            // Fill drawing, with the same helper preparation as InsertCommand.
            addressInitialized.ToggleView();
            nextVersion.ToggleView();
            childUri.ToggleView();
            uriInstance.BuildAction();

            //calculate error
            double pathError = 1.0;

            // The error value is fixed at 1.0 instead of following the transform's Expansion, and
            // reasonHeader is applied while the path is fed in.
            wrapperToken.SortImage(pathError);
            wrapperToken.GenerateServer(path, reasonHeader, true, childUri);
            ProcessEventArgs newState = firstOptions.Peek();

            uriInstance.GenerateServer(newState.lastData.versionID.X1, newState.lastData.versionID.Y1, newState.lastData.versionID.X2, newState.lastData.versionID.Y2);

            // The path is handed over as a fill, and the fill rule comes from fillMode.
            uriInstance.SplitAssistant(wrapperToken, 0);
            uriInstance.CleanServer = fillMode;

            var functionFirstCallDummy = userDataAvailable[0];
            // Same byte packing as in InsertCommand: index 3 goes into the top byte.
            var val = ((iccColor[3] << 24) | (iccColor[0] << 16) | (iccColor[1] << 8) | (iccColor[2]));

            var renderer = activeNode.SortWindow(versionID);
            childContainer.categoryCollection = renderer.RemoveProject(val);
            // The iccBased flag is set on the shared childContainer only for this call and is
            // reset to false after drawing, so InsertCommand, which never sets it, does not
            // inherit a true value from here.
            childContainer.userDataAvailable = iccBased;

            renderer.pathInstance = userDataAvailable[(int)(newState.colorInitialized)];
            if (newState.lastData.lastData != null)
            {
                var dc2 = variable;
                dc2.ExtractResource(newState.lastData.lastData, newState.lastData.versionID.X1, newState.lastData.versionID.Y1, newState.lastData.versionID.Width, newState.lastData.versionID.Height);

                childContainer.childContainer = dc2;
            }
            else
            {
                childContainer.childContainer = null;
            }
            // The width argument is fixed at 1 for fills.
            timerToken.UnregisterClient(uriInstance, childContainer, renderer, false, 1);

            childContainer.userDataAvailable = false;
        }

        internal void SearchDrive(MivaFen.Rendering.Core.GraphicPath path, MivaFen.Rendering.Core.StrokeContext context, MivaFen.Graphics.PdfFillMode fillMode, bool isGroupIsolated)
        {
            // Builds a clip layer from a path. The path is drawn into a mask surface covering its
            // bounding box, and the result is attached to the top state through RegisterView. A
            // non-null context means the clip follows the path's stroke; a null context means it
            // follows the fill.
            addressInitialized.ToggleView();
            nextVersion.ToggleView();
            childUri.ToggleView();
            uriInstance.BuildAction();
            wrapperToken.SortImage(1.0);

            // For a stroke, the path goes in with a fresh PdfMatrix and no transform flag, and
            // CloneIcon below receives reasonHeader. For a fill, reasonHeader is applied now.
            if (context != null)
            {
                wrapperToken.GenerateServer(path, new PdfMatrix(), false, childUri);
            }
            else
            {
                wrapperToken.GenerateServer(path, reasonHeader, true, childUri);
            }

            ProcessEventArgs newState = firstOptions.Peek();
            // When the top clip has pathInstance set and the group is isolated, the rasterizer is
            // bounded by the fixed ±999999 box instead of the clip box. In that case the layer
            // below is neither clamped to the clip nor masked by it.
            if (newState.lastData.pathInstance && isGroupIsolated)
            {
                uriInstance.GenerateServer(-999999, -999999, 999999, 999999);
            }
            else
            {
                uriInstance.GenerateServer(newState.lastData.versionID.X1, newState.lastData.versionID.Y1, newState.lastData.versionID.X2, newState.lastData.versionID.Y2);
            }

            double strokeWidth = 1;
            if (context != null)
            {
                // The stroke scale comes from the matrix: |M11|, or |M12| when M11 is below
                // 0.0001. A 90-degree rotation with scale 2 has M11 = 0 and |M12| = 2, so the
                // scale is 2.
                double a = System.Math.Abs(reasonHeader.M11);
                if (a < 0.0001)
                {
                    a = System.Math.Abs(reasonHeader.M12);
                }
                strokeWidth = uriInstance.CloneIcon(wrapperToken, context, reasonHeader, a, false, false);
            }
            else
            {
                uriInstance.SplitAssistant(wrapperToken, 0);
                uriInstance.CleanServer = fillMode;
            }

            MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface layerBitmap = null;

            // When BatchBuildDrive is true, the layer bounds come from the rasterizer's extent,
            // with 1 added to the third and fourth values. Otherwise they are a default
            // BoundingBox.
            MivaFen.Rendering.Core.BoundingBox bbox = uriInstance.syncObjectInitialized.BatchBuildDrive ? new MivaFen.Rendering.Core.BoundingBox(uriInstance.syncObjectInitialized.currentData, uriInstance.syncObjectInitialized.pathInstance, uriInstance.syncObjectInitialized.firstOptions + 1, uriInstance.syncObjectInitialized.userDataAvailable + 1) : new MivaFen.Rendering.Core.BoundingBox();

            // Only the right and bottom edges are clamped to the clip box; X1 and Y1 stay as
            // computed.
            if (!(newState.lastData.pathInstance && isGroupIsolated))
            {
                if (bbox.X2 > newState.lastData.versionID.X2)
                {
                    bbox.X2 = newState.lastData.versionID.X2;
                }

                if (bbox.Y2 > newState.lastData.versionID.Y2)
                {
                    bbox.Y2 = newState.lastData.versionID.Y2;
                }
            }

            // A box with no positive width or height creates no layer. layerBitmap then stays
            // null, and RegisterView still receives it.
            if (bbox.X2 > bbox.X1 && bbox.Y2 > bbox.Y1)
            {
                // A stored surface of the right size is reused first; it only needs its MaskBounds
                // moved to the new box.
                layerBitmap = handlerCollection.UnregisterClient(bbox.Width, bbox.Height);
                if (layerBitmap == null)
                {
                    // Otherwise a new surface covering bbox is created and configured with the
                    // same SelectLine value as the main surface.
                    layerBitmap = activeNode.DisconnectBookmark(bbox.X1, bbox.Y1, bbox.Width, bbox.Height);
                    var surface = layerBitmap as MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface;
                    surface.SelectLine(this.lastData);
                }
                else
                {
                    layerBitmap.MaskBounds.X1 = bbox.X1;
                    layerBitmap.MaskBounds.Y1 = bbox.Y1;
                    layerBitmap.MaskBounds.X2 = bbox.X2;
                    layerBitmap.MaskBounds.Y2 = bbox.Y2;
                }

                // The stroke or fill is drawn into the layer's own mask renderer, not the target
                // surface, and no blend resolver is set on it.
                AspectContext renderer = layerBitmap.GetMaskRenderer() as AspectContext;

                // The existing clip mask is applied to the new layer only outside the isolated
                // case, matching the choice of bounds above.
                if (newState.lastData.lastData != null && (!(newState.lastData.pathInstance && isGroupIsolated)))
                {
                    var dc2 = variable;
                    dc2.ExtractResource(newState.lastData.lastData, newState.lastData.versionID.X1, newState.lastData.versionID.Y1, newState.lastData.versionID.Width, newState.lastData.versionID.Height);
                    childContainer.childContainer = dc2;
                }
                else
                {
                    childContainer.childContainer = null;
                }

                timerToken.UnregisterClient(uriInstance, childContainer, renderer, false, strokeWidth);
            }

            // The top state itself is changed rather than a new one pushed, so this clip lasts
            // until that state is popped.
            newState.lastData.RegisterView(layerBitmap, bbox, isGroupIsolated);
        }

        internal void CheckIcon(int destX, int destY, int w, int h)
        {
            // Builds a box from an origin and a size: 10,10 with width 20 and height 5 becomes
            // 10,10 to 30,15 before it is intersected with the top clip box.
            ProcessEventArgs newState = firstOptions.Peek();
            MivaFen.Rendering.Core.BoundingBox srcBounds = new MivaFen.Rendering.Core.BoundingBox(destX, destY, destX + w, destY + h);
            srcBounds = MivaFen.Rendering.Core.BoundingBox.Intersect(srcBounds, newState.lastData.versionID);

            MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface image = null;
            // Without a layer on the top state there is nothing to extract, so RegisterView gets a
            // null image together with the intersected bounds.
            if (newState.lastData.colorInitialized != null)
            {
                image = newState.lastData.colorInitialized.Extract(srcBounds);
            }
            newState.lastData.RegisterView(image, srcBounds, false);
        }

        /* Image methods */
        internal void AddTextFile(MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface image)
        {
            // Acts only on the top state's clip record.
            firstOptions.Peek().lastData.ExtractResource(image);
        }
        internal void ChangeComponent(ActivityContext imgRenderer, ActivityContext imgMaskRenderer, bool iccBased)
        {
            // invert matrix before render by scenario render/apply inverted matix
            PdfMatrix im = new PdfMatrix(reasonHeader);
            // The image's pixel size is folded into the transform before inverting, so the inverse
            // relates device positions to image pixels. If reasonHeader maps the unit square to
            // 200x100 device pixels and the image is 100x50, one device pixel covers half an image
            // pixel each way.
            im.Multiply(PdfMatrix.ScaledMatrix(1.0 / imgRenderer.CheckIcon.Width, 1.0 / imgRenderer.CheckIcon.Height));
            im.Invert();
            imgRenderer.SearchDrive = new DeviceDesigner(im);

            // The mask renderer gets its own inverse, built from its own pixel size. ShowContext
            // is called on it only after that transform is set.
            if (imgMaskRenderer != null)
            {
                // invert matrix before render by scenario render/apply inverted matix
                PdfMatrix imm = new PdfMatrix(reasonHeader);
                imm.Multiply(PdfMatrix.ScaledMatrix(1.0 / imgMaskRenderer.CheckIcon.Width, 1.0 / imgMaskRenderer.CheckIcon.Height));
                imm.Invert();
                imgMaskRenderer.SearchDrive = new DeviceDesigner(imm);
                imgMaskRenderer.ShowContext();
            }

            addressInitialized.ToggleView();
            nextVersion.ToggleView();
            childUri.ToggleView();
            uriInstance.BuildAction();
            wrapperToken.SortImage(1.0);

            // The image area is the square 0,0 to 1,1 passed through reasonHeader, the same square
            // whose edges CloneIcon measures; it is fed in as a fill.
            MivaFen.Rendering.Core.GraphicPath clippath = new OutlineTree(new double[4] { 0, 0, 1, 1 });
            wrapperToken.GenerateServer(clippath, reasonHeader, false, childUri);
            ProcessEventArgs newState = firstOptions.Peek();
            uriInstance.GenerateServer(newState.lastData.versionID.X1, newState.lastData.versionID.Y1, newState.lastData.versionID.X2, newState.lastData.versionID.Y2);

            uriInstance.SplitAssistant(wrapperToken, 0);

            var renderer = activeNode.SortWindow(versionID);
            // RemoveProject gets 0 here; the colors come from imgRenderer, which is passed to
            // EnableClient below.
            childContainer.categoryCollection = renderer.RemoveProject(0);

            renderer.pathInstance = userDataAvailable[(int)(newState.colorInitialized)];
            if (newState.lastData.lastData != null)
            {
                var dc2 = variable;
                dc2.ExtractResource(newState.lastData.lastData, newState.lastData.versionID.X1, newState.lastData.versionID.Y1, newState.lastData.versionID.Width, newState.lastData.versionID.Height);

                childContainer.childContainer = dc2;
            }
            else
            {
                childContainer.childContainer = null;
            }

            // Applies only when the target is a single pixel and the renderer is an
            // AspectProvider, which ConnectDrive creates for the bilinear mode.
            if (this.activeNode.Width == 1)
            {
                if (this.activeNode.Height == 1)
                {
                    if (imgRenderer is AspectProvider)
                    {
                        // this case is for nester pattern when backdrop is 1x1px,
                        // we can speed up by converting image to 1 color
                        byte[] image = (imgRenderer.CheckIcon.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];

                        // The first strip is read as triples (sumR, sumG, sumB), averaged with
                        // integer division, and then every triple is overwritten in place, so the
                        // image stream's own data changes. It needs at least one full triple.
                        // Example: bytes 10,20,30,30,40,50 sum to 40,60,80 and become 20,30,40
                        // twice.
                        int sumR = 0, sumG = 0, sumB = 0;
                        for (int q = 0; q < image.Length; q += 3)
                        {
                            sumR += image[q];
                            sumG += image[q + 1];
                            sumB += image[q + 2];
                        }
                        sumR /= (image.Length / 3);
                        sumG /= (image.Length / 3);
                        sumB /= (image.Length / 3);

                        for (int q = 0; q < image.Length; q += 3)
                        {
                            image[q] = (byte)sumR;
                            image[q + 1] = (byte)sumG;
                            image[q + 2] = (byte)sumB;
                        }
                    }
                }
            }

            // As in ShowContext, iccBased is set on the shared childContainer only around this one
            // EnableClient call.
            childContainer.userDataAvailable = iccBased;
            timerToken.EnableClient(uriInstance, childContainer, renderer, imgRenderer);
            childContainer.userDataAvailable = false;
        }

        private void CloneIcon(out int widthOut, out int heightOut)
        {
            // Estimates the device size of the image by transforming the corners 0,0, 1,0 and 1,1
            // with reasonHeader. Width is the length of the first edge and height the length of
            // the second, each rounded by adding 0.5 before truncating. A transform scaling by 200
            // and 100 gives 200 and 100, and rotating it keeps the same lengths.
            double xstart1, ystart1, xstart2, ystart2, xend1, yend1;

            //transformRectangle
            this.reasonHeader.TransformPoint(0, 0, out xstart1, out ystart1);
            this.reasonHeader.TransformPoint(1, 0, out xstart2, out ystart2);
            this.reasonHeader.TransformPoint(1, 1, out xend1, out yend1);

            widthOut = (int)(System.Math.Sqrt((xstart2 - xstart1) * (xstart2 - xstart1) + (ystart2 - ystart1) * (ystart2 - ystart1)) + 0.5);
            heightOut = (int)(System.Math.Sqrt((xend1 - xstart2) * (xend1 - xstart2) + (yend1 - ystart2) * (yend1 - ystart2)) + 0.5);
        }

       internal void ConnectDrive(MivaFen.Content.PdfVisualImage image, double alpha, bool isGroupIsolated, MivaFen.Rendering.PdfRendererImageOptions options)
        {
            int widthOut, heightOut;
            // The device size is compared with the image's own size. When neither dimension grows,
            // the downscaling option applies; otherwise the upscaling option does, so growth in
            // only one direction already counts. Example: a 300x200 image drawn at 400x150 uses
            // the upscaling mode.
            CloneIcon(out widthOut, out heightOut);
            ActivityContext imgRenderer = null;

            // The initial Bicubic value is always replaced by one of the two options below.
            MivaFen.Rendering.PdfRendererImageScalingMode imageScalingMode = MivaFen.Rendering.PdfRendererImageScalingMode.Bicubic;
            if (widthOut <= image.Width && heightOut <= image.Height)
            {
                imageScalingMode = options.OpaqueImageDownscalingMode;
            }
            else
            {
                imageScalingMode = options.OpaqueImageUpscalingMode;
            }

            switch (imageScalingMode)
            {
                case MivaFen.Rendering.PdfRendererImageScalingMode.NearestNeighbour:
                    // Alpha from 0 to 1 becomes a rounded byte: 0.5 gives 127.5 + 0.5 = 128, and
                    // 1.0 gives 255.
                    imgRenderer = new ConfigCollection(image, null, (byte)((alpha * 255) + 0.5));
                    break;
                case MivaFen.Rendering.PdfRendererImageScalingMode.Bilinear:
                    imgRenderer = new AspectProvider(image, null, (byte)((alpha * 255) + 0.5));
                    break;
                case MivaFen.Rendering.PdfRendererImageScalingMode.Bicubic:
                    // Only the bicubic renderers take a StubAttribute, prepared here with a new
                    // BookmarkProvider.
                    StubAttribute dummy = new StubAttribute();
                    dummy.UnregisterStub(new BookmarkProvider(), true);
                    imgRenderer = new BuilderOptions(image, null, dummy, (byte)((alpha * 255) + 0.5));
                    break;
            }

            ChangeComponent(imgRenderer, null, isGroupIsolated);
        }

        internal void BatchBuildDatabase(MivaFen.Content.PdfVisualImage image, double alpha, bool isGroupIsolated, MivaFen.Rendering.PdfRendererImageOptions options)
        {
            int widthOut, heightOut;
            CloneIcon(out widthOut, out heightOut);
            ActivityContext imgRenderer = null;
            ActivityContext imgMaskRenderer = null;

            // Images with a mask get a separate mask renderer first. Its type depends on the
            // mask's bits per component and on the mask's own size, not the image's.
            if (image.Mask != null)
            {
                byte[] rgbMap;
                // Lookup table passed only to the 1-bit mask renderers.
                rgbMap = new byte[] { 0, 0, 0, 255, 255, 255, 255, 255 };

                // Masks with a bit depth other than 8 or 1 get no mask renderer, so
                // ChangeComponent receives null and skips the mask setup.
                switch (image.Mask.BitsPerComponent)
                {
                    case 8:
                        // Because && binds tighter than ||, an interpolated mask always takes this
                        // branch; any other mask takes it only when the device size exceeds the
                        // mask in neither direction.
                        if (widthOut <= image.Mask.Width && heightOut <= image.Mask.Height || image.Mask.Interpolate)
                        {
                            StubAttribute dummy = new StubAttribute();
                            dummy.UnregisterStub(new BookmarkProvider(), true);
                            imgMaskRenderer = new ActivatorSet(image.Mask, null, dummy, (byte)((alpha * 255) + 0.5));
                        }
                        else
                        {
                            imgMaskRenderer = new StreamInfo(image.Mask, null, (byte)((alpha * 255) + 0.5));
                        }

                        break;
                    case 1:
                        // Same test as for 8-bit masks; here both renderer types also take rgbMap.
                        if (widthOut <= image.Mask.Width && heightOut <= image.Mask.Height || image.Mask.Interpolate)
                        {
                            StubAttribute dummy = new StubAttribute();
                            dummy.UnregisterStub(new BookmarkProvider(), true);
                            imgMaskRenderer = new AssemblyEventArgs(image.Mask, null, dummy, rgbMap, (byte)((alpha * 255) + 0.5));
                        }
                        else
                        {
                            imgMaskRenderer = new SolutionStream(image.Mask, null, rgbMap, (byte)((alpha * 255) + 0.5));
                        }

                        break;
                }
            }

            MivaFen.Rendering.PdfRendererImageScalingMode imageScalingMode = MivaFen.Rendering.PdfRendererImageScalingMode.Bicubic;
            if (widthOut <= image.Width && heightOut <= image.Height)
            {
                // Transparent-image options apply here, measured against the image's own size
                // rather than the mask's.
                imageScalingMode = options.TransparentImageDownscalingMode;
            }
            else
            {
                imageScalingMode = options.TransparentImageUpscalingMode;
            }

            switch (imageScalingMode)
            {
                case MivaFen.Rendering.PdfRendererImageScalingMode.NearestNeighbour:
                    // The nearest-neighbour renderer does not receive the mask renderer, while the
                    // other two do; ChangeComponent sets the mask's transform either way.
                    imgRenderer = new ClientTree(image, null, (byte)((alpha * 255) + 0.5));
                    break;
                case MivaFen.Rendering.PdfRendererImageScalingMode.Bilinear:
                    imgRenderer = new MenuItemDesigner(image, null, (byte)((alpha * 255) + 0.5), imgMaskRenderer);
                    break;
                case MivaFen.Rendering.PdfRendererImageScalingMode.Bicubic:
                    StubAttribute dummy = new StubAttribute();
                    dummy.UnregisterStub(new BookmarkProvider(), true);
                    imgRenderer = new ActivatorEditor(image, null, dummy, (byte)((alpha * 255) + 0.5), imgMaskRenderer);
                    break;
            }

            ChangeComponent(imgRenderer, imgMaskRenderer, isGroupIsolated);
        }

        internal void DisablePane(MivaFen.Content.PdfVisualImage image, double alpha, bool isGroupIsolated, MivaFen.Rendering.PdfRendererImageOptions options)
        {
            int widthOut, heightOut;
            CloneIcon(out widthOut, out heightOut);
            ActivityContext imgRenderer = null;

            MivaFen.Rendering.PdfRendererImageScalingMode imageScalingMode = MivaFen.Rendering.PdfRendererImageScalingMode.Bicubic;
            if (widthOut <= image.Width && heightOut <= image.Height)
            {
                // Indexed-image options choose the mode. StreamInfo and ActivatorSet are the same
                // types that serve 8-bit masks in BatchBuildDatabase.
                imageScalingMode = options.IndexedImageDownscalingMode;
            }
            else
            {
                imageScalingMode = options.IndexedImageUpscalingMode;
            }

            switch (imageScalingMode)
            {
                case MivaFen.Rendering.PdfRendererImageScalingMode.NearestNeighbour:
                    imgRenderer = new StreamInfo(image, null, (byte)((alpha * 255) + 0.5));
                    break;
                case MivaFen.Rendering.PdfRendererImageScalingMode.Bilinear:
                    imgRenderer = new ServerCollection(image, null, (byte)((alpha * 255) + 0.5));
                    break;
                case MivaFen.Rendering.PdfRendererImageScalingMode.Bicubic:
                    StubAttribute dummy = new StubAttribute();
                    dummy.UnregisterStub(new BookmarkProvider(), true);
                    imgRenderer = new ActivatorSet(image, null, dummy, (byte)((alpha * 255) + 0.5));
                    break;
            }

            ChangeComponent(imgRenderer, null, isGroupIsolated);
        }

        internal void SelectView(MivaFen.Content.PdfVisualImage image, byte[] current, double currentAlpha, bool isGroupIsolated, MivaFen.Rendering.PdfRendererImageOptions options)
        {
            int widthOut, heightOut;
            CloneIcon(out widthOut, out heightOut);
            ActivityContext imgRenderer = null;

            MivaFen.Rendering.PdfRendererImageScalingMode imageScalingMode = MivaFen.Rendering.PdfRendererImageScalingMode.Bicubic;
            if (widthOut <= image.Width && heightOut <= image.Height)
            {
                // The same indexed-image option pair as in DisablePane decides the mode; current
                // and currentAlpha go to whichever renderer is chosen.
                imageScalingMode = options.IndexedImageDownscalingMode;
            }
            else
            {
                imageScalingMode = options.IndexedImageUpscalingMode;
            }

            switch (imageScalingMode)
            {
                case MivaFen.Rendering.PdfRendererImageScalingMode.NearestNeighbour:
                    imgRenderer = new SolutionStream(image, null, current, (byte)((currentAlpha * 255) + 0.5));
                    break;
                case MivaFen.Rendering.PdfRendererImageScalingMode.Bilinear:
                    imgRenderer = new AssemblyOptions(image, null, current, (byte)((currentAlpha * 255) + 0.5));
                    break;
                case MivaFen.Rendering.PdfRendererImageScalingMode.Bicubic:
                    StubAttribute dummy = new StubAttribute();
                    dummy.UnregisterStub(new BookmarkProvider(), true);
                    imgRenderer = new AssemblyEventArgs(image, null, dummy, current, (byte)((currentAlpha * 255) + 0.5));
                    break;
            }

            ChangeComponent(imgRenderer, null, isGroupIsolated);
        }

        internal void UncheckConnection(MivaFen.Content.PdfVisualImage image, byte[] current, double currentAlpha, bool isGroupIsolated, MivaFen.Rendering.PdfRendererImageOptions options)
        {
            int widthOut, heightOut;
            CloneIcon(out widthOut, out heightOut);
            ActivityContext imgRenderer = null;

            MivaFen.Rendering.PdfRendererImageScalingMode imageScalingMode = MivaFen.Rendering.PdfRendererImageScalingMode.Bicubic;
            if (widthOut <= image.Width && heightOut <= image.Height)
            {
                // Black-and-white options choose the mode. Nearest and bilinear use the same
                // renderer types as SelectView, while bicubic uses PaneHelper.
                imageScalingMode = options.BlackWhiteImageDownscalingMode;
            }
            else
            {
                imageScalingMode = options.BlackWhiteImageUpscalingMode;
            }

            switch (imageScalingMode)
            {
                case MivaFen.Rendering.PdfRendererImageScalingMode.NearestNeighbour:
                    imgRenderer = new SolutionStream(image, null, current, (byte)((currentAlpha * 255) + 0.5));
                    break;
                case MivaFen.Rendering.PdfRendererImageScalingMode.Bilinear:
                    imgRenderer = new AssemblyOptions(image, null, current, (byte)((currentAlpha * 255) + 0.5));
                    break;
                case MivaFen.Rendering.PdfRendererImageScalingMode.Bicubic:
                    StubAttribute dummy = new StubAttribute();
                    dummy.UnregisterStub(new BookmarkProvider(), true);
                    imgRenderer = new PaneHelper(image, null, dummy, current, (byte)((currentAlpha * 255) + 0.5));
                    break;
            }

            ChangeComponent(imgRenderer, null, isGroupIsolated);
        }

        internal void EditView(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface src, int destX, int destY)
        {
            // Copies the whole source, starting at its own bounds origin, to destX,destY with no
            // mask and a zero minimum alpha.
            EditView(src, src.Bounds.X1, src.Bounds.Y1, src.Width, src.Height, destX, destY, null, 0);
        }

        internal void EditView(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface src, int srcX, int srcY, int width, int height, int destX, int destY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int nonIsolatedMinAlpha)
        {
            // Draws the source rectangle onto the target using the top state's blend resolver. The
            // clip box is not passed in; only the given mask takes part.
            AspectContext renderer = activeNode.SortWindow(versionID);

            ProcessEventArgs newState = firstOptions.Peek();
            renderer.pathInstance = userDataAvailable[(int)(newState.colorInitialized)];
            renderer.Allocate(src, srcX, srcY, width, height, destX, destY, mask, nonIsolatedMinAlpha);
        }

        internal void CheckEditor(MivaFen.Rendering.Core.GraphicPattern pattern, double alpha)
        {
            ProcessEventArgs newState = firstOptions.Peek();
            // An empty clip box leaves nothing visible, so the method returns before any surface
            // is created.
            if (newState.lastData.versionID.Width == 0 || newState.lastData.versionID.Height == 0)
            {
                return;
            }
            MivaFen.Rendering.Core.BoundingBox shfArea = newState.lastData.versionID;

            // The tile surface is used as it is. Its placement uses pathInstance combined with the
            // pattern matrix and is independent of reasonHeader.
            MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface tileSurface = pattern.Tile;

            PdfMatrix matrix = new PdfMatrix(pathInstance);
            matrix.Multiply(pattern.Matrix);

            // A special case when there is no skew (forms are read horizontal and vertical lines)
            // and scale to lsx/lsy, lsw/lsh.
            bool is_line_smooth;
            // The fast layout applies when the tile box starts at 0,0, spans exactly one step each
            // way, and the combined matrix is only scaled or rotated by 90 degrees. Tile positions
            // then follow from TX, TY and the tile's device size alone.
            if (pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0 && pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep && (matrix.IsScaled() || matrix.Is90Rotated()))
            {
                is_line_smooth = true;
            }
            else
            {
                is_line_smooth = false;
            }

            // Device-space box of one tile; its width and height act as the tile step in the fast
            // layout.
            double[] bbox = matrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);

            double strokeWidth = bbox[2] - bbox[0];
            double lineCap = bbox[3] - bbox[1];

            int abtr_x_unit = (int)strokeWidth;
            int abtr_y_unit = (int)lineCap;
            // The step units are truncated to ints and forced to at least 1, so the divisions
            // below never divide by zero.
            if (abtr_x_unit == 0) abtr_x_unit = 1;
            if (abtr_y_unit == 0) abtr_y_unit = 1;
            PdfMatrix inverted = new PdfMatrix(matrix);
            inverted.Invert();

            // The clip box is mapped back into pattern space to find which tile indices can reach
            // it. With a clip x range of 0..100 in pattern units, Bbox 0..10 and XStep 10, startx
            // = floor((0-10)/10) = -1 and endx = ceil((100-0)/10) = 10.
            double[] device_clip_bbox_in_pattern = inverted.TransformRectangle(shfArea.X1, shfArea.Y1, shfArea.X2, shfArea.Y2);
            int startx = (int)System.Math.Floor((device_clip_bbox_in_pattern[0] - pattern.Bbox[2]) / pattern.XStep);
            int endx = (int)System.Math.Ceiling((device_clip_bbox_in_pattern[2] - pattern.Bbox[0]) / pattern.XStep);
            int starty = (int)System.Math.Floor((device_clip_bbox_in_pattern[1] - pattern.Bbox[3]) / pattern.YStep);
            int endy = (int)System.Math.Ceiling((device_clip_bbox_in_pattern[3] - pattern.Bbox[1]) / pattern.YStep);

            // In the fast layout the index range is also widened in device pixels. Integer
            // division truncates toward zero, so one is subtracted for edges left of the offset to
            // reach the floor. Example: X1 = 0, offset 25 and unit 10 give -25/10 = -2, then -3,
            // which equals floor(-2.5). The range only ever grows here.
            if (is_line_smooth)
            {
                int matrix_x_offset = (int)(matrix.TX + 0.5);
                int matrix_y_offset = (int)(matrix.TY + 0.5);

                int sdsttile_xpos = shfArea.X1;
                int sdsttile_ypos = shfArea.Y1;

                int cloned_size_width = (sdsttile_xpos - matrix_x_offset) / abtr_x_unit;

                if (shfArea.X1 < matrix_x_offset)
                {
                    cloned_size_width--;
                }

                if (cloned_size_width < startx)
                {
                    startx = cloned_size_width;
                }

                cloned_size_width = (shfArea.X2 - matrix_x_offset) / abtr_x_unit;

                // The right edge steps back one unit also when it equals the offset, not only when
                // it lies left of it.
                if (shfArea.X2 <= matrix_x_offset)
                {
                    cloned_size_width--;
                }

                if (cloned_size_width > endx)
                {
                    endx = cloned_size_width;
                }

                int cloned_size_height = (sdsttile_ypos - matrix_y_offset) / abtr_y_unit;
                if (shfArea.Y1 < matrix_y_offset)
                {
                    cloned_size_height--;
                }

                if (cloned_size_height < starty)
                {
                    starty = cloned_size_height;
                }

                // Rows are widened the same way, using Y1, Y2, TY and the vertical unit.
                cloned_size_height = (shfArea.Y2 - matrix_y_offset) / abtr_y_unit;
                if (shfArea.Y2 <= matrix_y_offset)
                {
                    cloned_size_height--;
                }

                if (cloned_size_height > endy)
                {
                    endy = cloned_size_height;
                }
            }

            // Offset of the tile box's corner from the matrix translation; it is added to each
            // transformed step origin in the general layout.
            double xstart = bbox[0] - matrix.TX;
            double ystart = bbox[1] - matrix.TY;


            // Tiles are laid onto a scratch surface the size of the clip box, whose origin is the
            // clip's top-left corner, and the result is composited once at the end.
            MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface tmp = activeNode.CreateCompatibleSurface(0, 0, shfArea.Width, shfArea.Height);

            MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask = newState.lastData.lastData;
            // A second PageTable over the scratch surface does the tile copies, so they go through
            // its own fresh state stack rather than this instance's clip and mask.
            PageTable blitter_for_patterns = new PageTable(tmp, versionID, lastData, timerToken.versionID);
            // A nonzero ArgbFill recolors the pattern's tile surface itself, so the change stays
            // on the tile after this call.
            if (pattern.ArgbFill != 0)
            {
                tileSurface.SetColorForOpaquePixels(pattern.ArgbFill);
            }

            // If the first tile starts right of the clip's left edge, one more column is added
            // before it so the gap is covered; rows get the same treatment.
            int xpos = (int)(matrix.TX + startx * strokeWidth + 0.5) - shfArea.X1;
            if (xpos > 0) startx--;
            int ypos = (int)(matrix.TY + starty * lineCap + 0.5) - shfArea.Y1;
            if (ypos > 0) starty--;

            int destX, destY;

            if (is_line_smooth)
            {
                for (int j = startx; j<= endx; ++j)
                {
                    // Column position in scratch coordinates; columns lying wholly left of or
                    // beyond the scratch surface are skipped.
                    xpos = (int)(matrix.TX + j * strokeWidth + 0.5) - shfArea.X1;

                    if (xpos + pattern.Tile.Bounds.Width < 0)
                    {
                        continue;
                    }
                    else
                    {
                        if (xpos >= shfArea.Width)
                        {
                            continue;
                        }
                        else
                        {
                            int a1_dst_xpos;
                            int tlelen;
                            // A column partly left of the surface is copied starting at -xpos
                            // inside the tile and is shortened by that amount. For example, xpos =
                            // -3 with a 10-pixel tile copies 7 pixels, from tile x 3 to surface x
                            // 0.
                            if (xpos < 0)
                            {          // lpat->xstep may be < 0
                                a1_dst_xpos = -xpos;
                                destX = 0;
                                tlelen = pattern.Tile.Bounds.Width + xpos;
                            }
                            else
                            {
                                a1_dst_xpos = 0;
                                destX = xpos;
                                tlelen = pattern.Tile.Bounds.Width;
                            }

                            // The copy is then trimmed on the right so it ends at the surface
                            // edge.
                            if (destX + tlelen > shfArea.Width)
                            {
                                tlelen = shfArea.Width - destX;
                            }

                            for (int i = starty; i <= endy; ++i)
                            {
                                // Row positions are computed per column from TY and the tile's
                                // device height.
                                ypos = (int)(matrix.TY + i * lineCap + 0.5) - shfArea.Y1;
                                if (ypos + pattern.Tile.Bounds.Height >= 0)
                                {
                                    if (ypos < shfArea.Height)
                                    {
                                        int a1_dst_ypos;
                                        int tlelen2;

                                        // Rows partly above the surface skip -ypos pixels of the
                                        // tile. Rows running past the bottom edge are trimmed just
                                        // below.
                                        if (ypos < 0)
                                        {         // lpat->ystep may be < 0
                                            a1_dst_ypos = -ypos;
                                            destY = 0;
                                            tlelen2 = pattern.Tile.Bounds.Height - a1_dst_ypos;
                                        }
                                        else
                                        {
                                            a1_dst_ypos = 0;
                                            destY = ypos;
                                            tlelen2 = pattern.Tile.Bounds.Height;
                                        }

                                        if (destY + tlelen2 > shfArea.Height)
                                        {
                                            tlelen2 = shfArea.Height - destY;
                                        }

                                        // Copies the visible part of the tile into the scratch
                                        // surface through the nested instance.
                                        blitter_for_patterns.EditView(tileSurface, a1_dst_xpos, a1_dst_ypos, tlelen, tlelen2, destX, destY, null, 0);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                double ox, oy;
                for (int j = startx; j <= endx; ++j)
                {
                    for (int i = starty; i <= endy; ++i)
                    {
                        // Each tile's origin is its step multiple pushed through the matrix, plus
                        // the tile-box offset. The row position is computed only once the column
                        // is known to be visible.
                        ox = j * pattern.XStep;
                        oy = i * pattern.YStep;
                        matrix.TransformPoint(ref ox, ref oy);

                        xpos = (int)(ox + xstart + 0.5) - shfArea.X1;
                        if ((xpos + pattern.Tile.Width) < 0 || xpos >= shfArea.Width)
                        {
                            continue;
                        }
                        else
                        {
                            ypos = (int)(oy + ystart + 0.5) - shfArea.Y1;

                            if ((ypos + pattern.Tile.Height >= 0) && (ypos < shfArea.Height))
                            {
                                int a1_dst_xpos;
                                int tlelen;

                                // The clipping at the left and top edges works as in the fast
                                // layout, but uses the tile's Width and Height rather than its
                                // Bounds.
                                if (xpos < 0)
                                {
                                    a1_dst_xpos = -xpos;
                                    destX = 0;
                                    tlelen = pattern.Tile.Width + xpos;
                                }
                                else
                                {
                                    a1_dst_xpos = 0;
                                    destX = xpos;
                                    tlelen = pattern.Tile.Width;
                                }

                                if (destX + tlelen > shfArea.Width)
                                {
                                    tlelen = shfArea.Width - destX;
                                }

                                int a1_dst_ypos;
                                int tlelen2;

                                if (ypos < 0)
                                {
                                    a1_dst_ypos = -ypos;
                                    destY = 0;
                                    tlelen2 = pattern.Tile.Height - a1_dst_ypos;
                                }
                                else
                                {
                                    a1_dst_ypos = 0;
                                    destY = ypos;
                                    tlelen2 = pattern.Tile.Height;
                                }

                                if ((destY + tlelen2) > shfArea.Height) tlelen2 = shfArea.Height - destY;
                                blitter_for_patterns.EditView(tileSurface, a1_dst_xpos, a1_dst_ypos, tlelen, tlelen2, destX, destY, null, 0);
                            }
                        }
                    }
                }
            }

            // Alpha enters only through a clip mask: the mask is merged and adjusted by the
            // rounded alpha byte. Without a clip mask, the scratch surface is composited unmasked.
            if (mask != null)
            {
                mask = mask.Merge(mask, new MivaFen.Rendering.Core.BoundingBox());
                mask.Adjust((byte)(alpha * 255 + 0.5));
            }
            // Composites the whole scratch surface back at the clip box's origin, using the top
            // state's blend resolver.
            EditView(tmp, 0, 0, tmp.Width, tmp.Height, shfArea.X1, shfArea.Y1, mask, 0);
        }

        internal void ViewDialog(MivaFen.Rendering.Core.GraphicPattern pattern, double alpha)
        {
            // Tiles a pattern with the same steps, widening and edge clipping as CheckEditor. The
            // differences are that the clip box is mapped into pattern space starting from 0,0,
            // and that visibility is tested with early continues.
            ProcessEventArgs newState = firstOptions.Peek();
            if (newState.lastData.versionID.Width == 0 || newState.lastData.versionID.Height == 0)
            {
                return;
            }
            MivaFen.Rendering.Core.BoundingBox shfArea = newState.lastData.versionID;

            MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface tileSurface = pattern.Tile;

            PdfMatrix matrix = new PdfMatrix(pathInstance);
            matrix.Multiply(pattern.Matrix);

            // A special case when there is no skew (forms are read horizontal and vertical lines)
            // and scale to lsx/lsy, lsw/lsh.
            bool is_line_smooth;
            // Same fast-layout test as in CheckEditor: the tile box must equal one step from the
            // origin, and the matrix must only scale or rotate by 90 degrees.
            if (pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0 && pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep && (matrix.IsScaled() || matrix.Is90Rotated()))
            {
                is_line_smooth = true;
            }
            else
            {
                is_line_smooth = false;
            }

            double[] bbox = matrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);

            double strokeWidth = bbox[2] - bbox[0];
            double lineCap = bbox[3] - bbox[1];

            // The device tile size is truncated and forced to at least 1 so that the widening
            // divisions cannot divide by zero.
            int abtr_x_unit = (int)strokeWidth;
            int abtr_y_unit = (int)lineCap;
            if (abtr_x_unit == 0) abtr_x_unit = 1;
            if (abtr_y_unit == 0) abtr_y_unit = 1;
            PdfMatrix inverted = new PdfMatrix(matrix);
            inverted.Invert();

            // Starting at 0,0 makes the index range reach back to the device origin. This can add
            // tiles left of or above the clip, which the visibility tests below then skip.
            double[] device_clip_bbox_in_pattern = inverted.TransformRectangle(0.0, 0.0, shfArea.X2, shfArea.Y2);
            int startx = (int)System.Math.Floor((device_clip_bbox_in_pattern[0] - pattern.Bbox[2]) / pattern.XStep);
            int endx = (int)System.Math.Ceiling((device_clip_bbox_in_pattern[2] - pattern.Bbox[0]) / pattern.XStep);
            int starty = (int)System.Math.Floor((device_clip_bbox_in_pattern[1] - pattern.Bbox[3]) / pattern.YStep);
            int endy = (int)System.Math.Ceiling((device_clip_bbox_in_pattern[3] - pattern.Bbox[1]) / pattern.YStep);

            if (is_line_smooth)
            {
                int matrix_x_offset = (int)(matrix.TX + 0.5);
                int matrix_y_offset = (int)(matrix.TY + 0.5);

                int sdsttile_xpos = shfArea.X1;
                int sdsttile_ypos = shfArea.Y1;

                // Widening by device pixels as in CheckEditor, with a floor adjustment for edges
                // that lie before the translation offset.
                int cloned_size_width = (sdsttile_xpos - matrix_x_offset) / abtr_x_unit;

                if (shfArea.X1 < matrix_x_offset)
                {
                    cloned_size_width--;
                }

                if (cloned_size_width < startx)
                {
                    startx = cloned_size_width;
                }

                cloned_size_width = (shfArea.X2 - matrix_x_offset) / abtr_x_unit;

                if (shfArea.X2 <= matrix_x_offset)
                {
                    cloned_size_width--;
                }

                if (cloned_size_width > endx)
                {
                    endx = cloned_size_width;
                }

                int cloned_size_height = (sdsttile_ypos - matrix_y_offset) / abtr_y_unit;
                if (shfArea.Y1 < matrix_y_offset)
                {
                    cloned_size_height--;
                }

                if (cloned_size_height < starty)
                {
                    starty = cloned_size_height;
                }

                cloned_size_height = (shfArea.Y2 - matrix_y_offset) / abtr_y_unit;
                if (shfArea.Y2 <= matrix_y_offset)
                {
                    cloned_size_height--;
                }

                if (cloned_size_height > endy)
                {
                    endy = cloned_size_height;
                }
            }

            double xstart = bbox[0] - matrix.TX;
            double ystart = bbox[1] - matrix.TY;


            // Scratch surface matching the clip box's size; tile positions below are relative to
            // its top-left corner.
            MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface tmp = activeNode.CreateCompatibleSurface(0, 0, shfArea.Width, shfArea.Height);

            MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask = newState.lastData.lastData;
            // The nested instance receives the same values as this one, plus timerToken.versionID,
            // and copies tiles onto the scratch surface.
            PageTable blitter_for_patterns = new PageTable(tmp, versionID, lastData, timerToken.versionID);
            // As in CheckEditor, a nonzero ArgbFill recolors the shared tile surface itself.
            if (pattern.ArgbFill != 0)
            {
                tileSurface.SetColorForOpaquePixels(pattern.ArgbFill);
            }

            // One extra column and row are added when the first tile would leave a gap at the left
            // or top.
            int xpos = (int)(matrix.TX + startx * strokeWidth + 0.5) - shfArea.X1;
            if (xpos > 0) startx--;
            int ypos = (int)(matrix.TY + starty * lineCap + 0.5) - shfArea.Y1;
            if (ypos > 0) starty--;

            int destX, destY;

            if (is_line_smooth)
            {
                for (int j = startx; j <= endx; ++j)
                {
                    xpos = (int)(matrix.TX + j * strokeWidth + 0.5) - shfArea.X1;

                    // Columns that end before the left edge or start past the right edge
                    // contribute nothing and are skipped.
                    if (xpos + pattern.Tile.Bounds.Width < 0)
                    {
                        continue;
                    }
                    if (xpos >= shfArea.Width)
                    {
                        continue;
                    }

                    int a1_dst_xpos;
                    int tlelen;
                    // A column straddling the left edge copies from -xpos inside the tile; for
                    // example, xpos = -4 with a 12-pixel tile gives 8 pixels.
                    if (xpos < 0)
                    {
                        a1_dst_xpos = -xpos;
                        destX = 0;
                        tlelen = pattern.Tile.Bounds.Width + xpos;
                    }
                    else
                    {
                        a1_dst_xpos = 0;
                        destX = xpos;
                        tlelen = pattern.Tile.Bounds.Width;
                    }

                    if (destX + tlelen > shfArea.Width)
                    {
                        tlelen = shfArea.Width - destX;
                    }

                    for (int i = starty; i <= endy; ++i)
                    {
                        ypos = (int)(matrix.TY + i * lineCap + 0.5) - shfArea.Y1;
                        // Rows wholly above or below the scratch surface are skipped before any
                        // sizes are worked out.
                        if (ypos + pattern.Tile.Bounds.Height < 0)
                        {
                            continue;
                        }
                        if (ypos >= shfArea.Height)
                        {
                            continue;
                        }

                        int a1_dst_ypos;
                        int tlelen2;

                        // Rows straddling the top edge start -ypos pixels into the tile and lose
                        // that many pixels of height.
                        if (ypos < 0)
                        {
                            a1_dst_ypos = -ypos;
                            destY = 0;
                            tlelen2 = pattern.Tile.Bounds.Height - a1_dst_ypos;
                        }
                        else
                        {
                            a1_dst_ypos = 0;
                            destY = ypos;
                            tlelen2 = pattern.Tile.Bounds.Height;
                        }

                        if (destY + tlelen2 > shfArea.Height)
                        {
                            tlelen2 = shfArea.Height - destY;
                        }

                        // Copies the visible part of the tile into the scratch surface with no
                        // mask.
                        blitter_for_patterns.EditView(tileSurface, a1_dst_xpos, a1_dst_ypos, tlelen, tlelen2, destX, destY, null, 0);
                    }
                }
            }
            else
            {
                double ox, oy;
                for (int j = startx; j <= endx; ++j)
                {
                    for (int i = starty; i <= endy; ++i)
                    {
                        // In the general layout, each step origin goes through the full matrix,
                        // which allows skewed or rotated placement.
                        ox = j * pattern.XStep;
                        oy = i * pattern.YStep;
                        matrix.TransformPoint(ref ox, ref oy);

                        xpos = (int)(ox + xstart + 0.5) - shfArea.X1;
                        if ((xpos + pattern.Tile.Width) < 0)
                        {
                            continue;
                        }
                        if (xpos >= shfArea.Width)
                        {
                            continue;
                        }

                        ypos = (int)(oy + ystart + 0.5) - shfArea.Y1;

                        // The row test follows the column test, so a tile is copied only when both
                        // of its spans overlap the scratch surface.
                        if ((ypos + pattern.Tile.Height < 0) || (ypos >= shfArea.Height))
                        {
                            continue;
                        }

                        int a1_dst_xpos;
                        int tlelen;

                        if (xpos < 0)
                        {
                            a1_dst_xpos = -xpos;
                            destX = 0;
                            tlelen = pattern.Tile.Width + xpos;
                        }
                        else
                        {
                            a1_dst_xpos = 0;
                            destX = xpos;
                            tlelen = pattern.Tile.Width;
                        }

                        if (destX + tlelen > shfArea.Width)
                        {
                            tlelen = shfArea.Width - destX;
                        }

                        int a1_dst_ypos;
                        int tlelen2;

                        if (ypos < 0)
                        {
                            a1_dst_ypos = -ypos;
                            destY = 0;
                            tlelen2 = pattern.Tile.Height - a1_dst_ypos;
                        }
                        else
                        {
                            a1_dst_ypos = 0;
                            destY = ypos;
                            tlelen2 = pattern.Tile.Height;
                        }

                        if ((destY + tlelen2) > shfArea.Height)
                        {
                            tlelen2 = shfArea.Height - destY;
                        }

                        blitter_for_patterns.EditView(tileSurface, a1_dst_xpos, a1_dst_ypos, tlelen, tlelen2, destX, destY, null, 0);
                    }
                }
            }

            // The clip mask, when present, is merged and adjusted by the alpha byte; the alpha is
            // not used otherwise.
            if (mask != null)
            {
                mask = mask.Merge(mask, new MivaFen.Rendering.Core.BoundingBox());
                mask.Adjust((byte)(alpha * 255 + 0.5));
            }
            // The tiled result is composited at the clip box's origin through the top state's
            // blend resolver.
            EditView(tmp, 0, 0, tmp.Width, tmp.Height, shfArea.X1, shfArea.Y1, mask, 0);
        }
    }
}
