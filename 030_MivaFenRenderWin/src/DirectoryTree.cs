/*
 * Rasterizes strokes, fills, clips, images and tiled patterns onto a PdfRenderingSurface, and
 * keeps a stack of graphics states that every draw reads. Each state holds a blend mode and a
 * nested object. The blend mode selects one of sixteen rasterizer objects. The nested object holds
 * the current bounds box and an optional clip mask surface. StrokePath, FillPath, ClipPath and
 * DrawImage share one chain of path-processing objects held in fields, and each call re-primes
 * that chain before feeding in its own path. The Draw*Image adapters choose an image wrapper class
 * from the scaling options and all end in DrawImage. The two pattern fills tile into a child
 * instance and copy the result back through the current clip mask.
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
    class DirectoryTree
    {
        /// <summary>
        /// Rasterizer mode passed to OpenBuilder on the target surface at every draw, and handed
        /// unchanged to the child instances that the pattern fills create.
        /// </summary>
        int _rasterizerMode;
        /// <summary>
        /// Passed to BatchBuildWindow for the main surface in the constructor and for each newly
        /// created clip surface in ClipPath. It is also copied into pattern child instances, so
        /// every surface here is prepared with the same value.
        /// </summary>
        int _backdropEffect;
        /// <summary>
        /// Stored and returned only through DefaultFillColorSpace; no drawing method in this class
        /// reads it.
        /// </summary>
        object _fillColorSpace;
        /// <summary>
        /// Effective transform used by every path, clip and image draw. SetCtm is the only place
        /// that changes it, by loading _ctm and multiplying by the caller's matrix.
        /// </summary>
        PdfMatrix _deviceMatrix;
        /// <summary>
        /// Base transform set by SetBaseCtm. Drawing never reads it directly, so a new base has no
        /// effect until SetCtm rebuilds _deviceMatrix from it.
        /// </summary>
        PdfMatrix _ctm;
        /// <summary>
        /// Set by SetInverseBaseCtm and read only by the two pattern fills, where it is the
        /// starting matrix of p2u.
        /// </summary>
        PdfMatrix _inverseCtm;
        /// <summary>
        /// Graphics state stack. The constructor pushes a root state and RestoreGraphicsState never
        /// pops below one entry, so Peek in every method always has a state to return.
        /// </summary>
        Stack<PluginHelper> _graphicsStateStack;

        /// <summary>
        /// Sixteen rasterizer objects indexed by the top state's blend mode cast to int. Every draw
        /// assigns the selected entry to the builder's uriLength before rasterizing.
        /// </summary>
        BitmapManager[] _rasterizers;
        /// <summary>
        /// Context object reused by every rasterizing call. activeName, namesMap and
        /// dataInitialized are written per call, and dataInitialized is put back to false after
        /// FillPath and DrawImage so later calls start from false.
        /// </summary>
        TreeNode _vectorizerContext;
        /// <summary>
        /// Reused by each draw that has a clip mask: RemoveContext loads it with the mask and the
        /// current bounds, and it is then attached as the context's namesMap.
        /// </summary>
        PageSettings _strokeUtils;
        /// <summary>
        /// _pathGeterator, _pathFlattener and _strokePathFilter each receive CopyEmulator at the
        /// start of every path and image draw, before _strokeRenderer is unregistered and the new
        /// path is fed in.
        /// </summary>
        LineCollection _pathGeterator;
        /// <summary>
        /// Built over _pathGeterator in the constructor and then passed to _strokeRenderer, so
        /// these three objects form one chain that the constructor must create in this order.
        /// </summary>
        MethodOptions _pathStroker;
        OptionsAttribute _pathFlattener;
        PathOptions _strokePathFilter;
        /// <summary>
        /// Built over _pathFlattener. Each draw first sets its scale through ViewVector: the
        /// clamped expansion for StrokePath, 1.0 everywhere else.
        /// </summary>
        GroupResolver _xformAffine;
        /// <summary>
        /// Receives the prepared path, the limit box through CloseMemory, and either CheckView for
        /// strokes or OpenBuilder plus ToggleRegistry for fills. The polygon rasterizer then
        /// consumes it.
        /// </summary>
        PathType _strokeRenderer;
        /// <summary>
        /// Built from the constructor's boundingBox. That box, read back as previousMessage, is
        /// passed to child instances for pattern fills.
        /// </summary>
        EmulatorStream _convexPolygonRasterizer;
        /// <summary>
        /// Pool of mask surfaces. ClipPath asks it for a surface of the needed width and height,
        /// and RestoreGraphicsState hands surfaces back when no remaining state refers to them.
        /// </summary>
        DeploymentScope _surfaceCache;
        PdfRenderingSurface _renderingSurfaceHelper;

        /// <summary>
        /// Wires the path objects in dependency order, prepares the target with the backdrop
        /// effect, and pushes a root state. Both boxes of the root state are built from the surface
        /// bounds, so draws before any clip are limited to the whole surface.
        /// </summary>
        internal DirectoryTree(PdfRenderingSurface renderingSurface, int rasterizerMode, int backdropEffect, int[] boundingBox)
        {
            _renderingSurfaceHelper = renderingSurface;
            _rasterizerMode = rasterizerMode;
            _backdropEffect = backdropEffect;

            _deviceMatrix = new PdfMatrix();
            _ctm = new PdfMatrix();
            _inverseCtm = new PdfMatrix();
            _vectorizerContext = new TreeNode();
            _pathGeterator = new LineCollection();
            _pathStroker = new MethodOptions(_pathGeterator);
            _pathFlattener = new OptionsAttribute();
            _strokePathFilter = new PathOptions();
            _xformAffine = new GroupResolver(1.0d, _pathFlattener);
            _strokeRenderer = new PathType(_pathStroker);
            _convexPolygonRasterizer = new EmulatorStream(boundingBox);
            _strokeUtils = new PageSettings();
            _surfaceCache = new DeploymentScope();
            _graphicsStateStack = new Stack<PluginHelper>();

            // Done before the root state is built. ClipPath does the same to each mask surface it
            // creates, so all surfaces are prepared alike.
            renderingSurface.BatchBuildWindow(backdropEffect);

            ReferenceScope graphicsState = new ReferenceScope();
            graphicsState.handlerDisposed = new BoundingBox(renderingSurface.Bounds);
            graphicsState.previousMessage = new BoundingBox(renderingSurface.Bounds);
            // The root state carries no marker string. RestoreGraphicsState stops before popping
            // it whatever marker it is asked for.
            PluginHelper grap = new PluginHelper();
            grap.wrapperInitialized = graphicsState;
            _graphicsStateStack.Push(grap);

            // Slots 0, 13, 14 and 15 each get their own StoreDictionary instance. A blend mode
            // whose int value lies outside 0 to 15 makes the indexing in the draw methods throw
            // IndexOutOfRangeException.
            _rasterizers = new BitmapManager[16];
            _rasterizers[0] = new StoreDictionary();
            _rasterizers[1] = new DockingPane();
            _rasterizers[2] = new BuilderTable();
            _rasterizers[3] = new StubQueue();
            _rasterizers[4] = new ContextSerializer();
            _rasterizers[5] = new File();
            _rasterizers[6] = new AddinDesigner();
            _rasterizers[7] = new PluginTree();
            _rasterizers[8] = new StubStream();
            _rasterizers[9] = new MenuItemEditor();
            _rasterizers[10] = new DriveSettings();
            _rasterizers[11] = new WindowScope();
            _rasterizers[12] = new ControlList();
            _rasterizers[13] = new StoreDictionary();
            _rasterizers[14] = new StoreDictionary();
            _rasterizers[15] = new StoreDictionary();
        }

        internal object DefaultFillColorSpace
        {
            get
            {
                return _fillColorSpace;
            }

            set
            {
                _fillColorSpace = value;
            }
        }

        /// <summary>
        /// Returns the base matrix from SetBaseCtm, not the _deviceMatrix that drawing actually
        /// uses.
        /// </summary>
        internal PdfMatrix CTM
        {
            get
            {
                return _ctm;
            }
        }

        internal PdfRenderingSurface RenderingSurface
        {
            get
            {
                return _renderingSurfaceHelper;
            }
        }

        /// <summary>
        /// Returns the top state's mask surface, which is null until a clip produces one. The draw
        /// methods test this same field to decide whether to attach _strokeUtils as namesMap.
        /// </summary>
        internal IMaskRenderingSurface GetClipRenderingSurface()
        {
            return _graphicsStateStack.Peek().wrapperInitialized.wrapperInitialized;
        }

        /// <summary>
        /// Loads _ctm into _deviceMatrix through UpdateFrom and then multiplies by matrix. Because
        /// it starts from _ctm each time, call SetBaseCtm first when the base changes; the new base
        /// reaches drawing only once this runs.
        /// </summary>
        internal void SetCtm(PdfMatrix matrix)
        {
            _deviceMatrix.UpdateFrom(_ctm);
            _deviceMatrix.Multiply(matrix);
        }

        /// <summary>
        /// Replaces _ctm with a new matrix object built from matrix. Draws still use the old
        /// _deviceMatrix until SetCtm is called.
        /// </summary>
        internal void SetBaseCtm(PdfMatrix matrix)
        {
            _ctm = new PdfMatrix(matrix);
        }

        /// <summary>
        /// Counterpart of SetBaseCtm for _inverseCtm, which only FillPattern and
        /// FillPatternAtOrigin read.
        /// </summary>
        internal void SetInverseBaseCtm(PdfMatrix matrix)
        {
            _inverseCtm = new PdfMatrix(matrix);
        }

        /// <summary>
        /// Writes the top state's bounds box to the four ref arguments: the X1, Y1 corner and the
        /// box's Width and Height.
        /// </summary>
        internal void GetViewport(ref int x, ref int y, ref int width, ref int height)
        {
            var gstate = _graphicsStateStack.Peek();

            x = gstate.wrapperInitialized.previousMessage.X1;
            y = gstate.wrapperInitialized.previousMessage.Y1;
            width = gstate.wrapperInitialized.previousMessage.Width;
            height = gstate.wrapperInitialized.previousMessage.Height;
        }

        /// <summary>
        /// Clears the whole target with the given color. The current bounds, mask and blend mode
        /// are not passed, so they play no part.
        /// </summary>
        internal void Clear(byte r, byte g, byte b, byte a)
        {
            _renderingSurfaceHelper.Clear(r, g, b, a);
        }

        /// <summary>
        /// Pushes a new state built from the current top and tags it with markerContent.
        /// RestoreGraphicsState can later use the tag to unwind several levels at once. A state
        /// tagged with null can never be matched by a non-null marker.
        /// </summary>
        internal void SaveGraphicsState(string markerContent)
        {
            PluginHelper newGs = new PluginHelper(_graphicsStateStack.Peek());
            newGs.previousMessage = markerContent;
            _graphicsStateStack.Push(newGs);
        }

        /// <summary>
        /// Changes the blend mode of the top state only, so the mode lasts until that state is
        /// popped. The value later indexes _rasterizers.
        /// </summary>
        internal void SetBlendMode(PdfBlendMode blendMode)
        {
            _graphicsStateStack.Peek().fontCollection = blendMode;
        }

        internal PdfBlendMode GetBlendMode()
        {
            return _graphicsStateStack.Peek().fontCollection;
        }

        /// <summary>
        /// Pops states but never the root, and does nothing when only the root is on the stack.
        /// With a null marker exactly one state is popped. With a marker, states are popped until
        /// one whose marker equals it by string equality has been popped, or only the root remains.
        /// Example: stack root, A("m"), B, C; RestoreGraphicsState("m") pops C, B and A and leaves
        /// root on top.
        /// </summary>
        internal void RestoreGraphicsState(string markerContent)
        {
            if (_graphicsStateStack.Count > 1)
            {
                PluginHelper gs;
                if (markerContent != null)
                {
                    gs = _graphicsStateStack.Pop();

                    while (gs.previousMessage != markerContent && _graphicsStateStack.Count > 1)
                    {
                        gs = _graphicsStateStack.Pop();
                    }
                }
                else
                {
                    gs = _graphicsStateStack.Pop();
                }

                if (gs.wrapperInitialized.fontCollection != null)
                {
                    // The surface held in this state's fontCollection is cleared and handed back
                    // to _surfaceCache only when no state still on the stack shares it. That is
                    // the case when the new top, which may be the root state, holds a
                    // different reference. Freeing a shared surface would corrupt the parent
                    // state's clip.
                    if (!ReferenceEquals(gs.wrapperInitialized.fontCollection, _graphicsStateStack.Peek().wrapperInitialized.fontCollection))
                    {
                        ((PdfRenderingSurface)gs.wrapperInitialized.fontCollection).Clear(0);
                        _surfaceCache.ReplaceReference(gs.wrapperInitialized.fontCollection);
                    }
                }
            }
        }

        /// <summary>
        /// Strokes path with lineStyle in the color packed from source, limited to the top state's
        /// bounds box and mask and blended with its blend mode. The path is fed in untransformed,
        /// and CheckView receives _deviceMatrix and returns the subpixel value handed to the
        /// rasterizer. mean is forwarded only to CheckView.
        /// </summary>
        internal void StrokePath(GraphicPath path, StrokeContext lineStyle, bool mean, byte[] source)
        {
            // Every draw begins with these four calls on the shared objects, before any new path
            // data goes in.
            _pathGeterator.CopyEmulator();
            _pathFlattener.CopyEmulator();
            _strokePathFilter.CopyEmulator();

            _strokeRenderer.UnregisterEmulator();

            // The expansion of the device matrix becomes the ViewVector scale, held at no less
            // than 1.0. An expansion of 0.25 gives 1.0, while 3.0 stays 3.0.
            double yScale = _deviceMatrix.Expansion;
            if (yScale < 1.0)
            {
                yScale = 1.0;
            }

            _xformAffine.ViewVector(yScale);
            // Unlike FillPath, the path goes in with no matrix and a false flag; the transform
            // reaches it later through CheckView.
            _xformAffine.CloseMemory(path, false, _strokePathFilter);

            var gstate = _graphicsStateStack.Peek();

            // The top state's bounds box is given as the limits for _strokeRenderer, so geometry
            // outside the current bounds is not rasterized.
            _strokeRenderer.CloseMemory(gstate.wrapperInitialized.previousMessage.X1,
                           gstate.wrapperInitialized.previousMessage.Y1,
                           gstate.wrapperInitialized.previousMessage.X2,
                           gstate.wrapperInitialized.previousMessage.Y2);

            double subpixel = _strokeRenderer.CheckView(_xformAffine, lineStyle, _deviceMatrix, 1.0, false, mean);

            // Packs source into one int: byte 3 into bits 24–31, byte 0 into bits 16–23, byte 1
            // into bits 8–15 and byte 2 into bits 0–7. Example: {0x10, 0x20, 0x30, 0xFF} gives
            // 0xFF102030. The unchecked mask keeps the top byte when the shift sets the sign bit.
            // source needs at least four bytes.
            int col = ((source[3] << 24) & unchecked((int)0xff000000)) | ((source[0] << 16) & 0xff0000) | ((source[1] << 8) & 0xff00) | (source[2] & 0xff);

            // A fresh builder is opened on the target for each draw. QuoteRegistry converts the
            // packed color, and the blend-mode rasterizer is attached before rasterizing.
            var rs = _renderingSurfaceHelper.OpenBuilder(_rasterizerMode);
            _vectorizerContext.activeName = rs.QuoteRegistry(col);
            rs.uriLength = _rasterizers[(int)gstate.fontCollection];

            // namesMap is set on both branches because _vectorizerContext is shared. Leaving it
            // alone would carry the mask of an earlier draw into this one.
            if (gstate.wrapperInitialized.wrapperInitialized != null)
            {
                _strokeUtils.RemoveContext(gstate.wrapperInitialized.wrapperInitialized, gstate.wrapperInitialized.previousMessage.X1, gstate.wrapperInitialized.previousMessage.Y1, gstate.wrapperInitialized.previousMessage.Width, gstate.wrapperInitialized.previousMessage.Height);
                _vectorizerContext.namesMap = _strokeUtils;
            }
            else
            {
                _vectorizerContext.namesMap = null;
            }

            // Rasterizes with the subpixel value returned by CheckView; FillPath passes a fixed
            // 1.0 here.
            _convexPolygonRasterizer.RebuildEmulator(_strokeRenderer, _vectorizerContext, rs, false, subpixel);
        }

        /// <summary>
        /// Fills path under windingFormule in the color packed from source. Unlike StrokePath,
        /// _deviceMatrix is applied while the path is fed in, the ViewVector scale is fixed at 1.0,
        /// and the renderer is set up with OpenBuilder and ToggleRegistry instead of CheckView.
        /// mean travels through _vectorizerContext.dataInitialized for this rasterizing call only.
        /// </summary>
        internal void FillPath(GraphicPath path, PdfFillMode windingFormule, bool mean, byte[] source)
        {
            _pathGeterator.CopyEmulator();
            _pathFlattener.CopyEmulator();
            _strokePathFilter.CopyEmulator();

            _strokeRenderer.UnregisterEmulator();

            _xformAffine.ViewVector(1.0);
            _xformAffine.UnregisterEmulator(path, _deviceMatrix, true, _strokePathFilter);

            var gstate = _graphicsStateStack.Peek();

            _strokeRenderer.CloseMemory(gstate.wrapperInitialized.previousMessage.X1,
                           gstate.wrapperInitialized.previousMessage.Y1,
                           gstate.wrapperInitialized.previousMessage.X2,
                           gstate.wrapperInitialized.previousMessage.Y2);
            // OpenBuilder with 0 and then the fill rule take the place of the stroke setup that
            // CheckView performs in StrokePath.
            _strokeRenderer.OpenBuilder(_xformAffine, 0);
            _strokeRenderer.ToggleRegistry = windingFormule;

            int col = ((source[3] << 24) & unchecked((int)0xff000000)) | ((source[0] << 16) & 0xff0000) | ((source[1] << 8) & 0xff00) | (source[2] & 0xff);

            var rs = _renderingSurfaceHelper.OpenBuilder(_rasterizerMode);
            _vectorizerContext.activeName = rs.QuoteRegistry(col);
            _vectorizerContext.dataInitialized = mean;

            rs.uriLength = _rasterizers[(int)gstate.fontCollection];

            if (gstate.wrapperInitialized.wrapperInitialized != null)
            {
                _strokeUtils.RemoveContext(gstate.wrapperInitialized.wrapperInitialized, gstate.wrapperInitialized.previousMessage.X1, gstate.wrapperInitialized.previousMessage.Y1, gstate.wrapperInitialized.previousMessage.Width, gstate.wrapperInitialized.previousMessage.Height);
                _vectorizerContext.namesMap = _strokeUtils;
            }
            else
            {
                _vectorizerContext.namesMap = null;
            }

            _convexPolygonRasterizer.RebuildEmulator(_strokeRenderer, _vectorizerContext, rs, false, 1.0);

            // Reset because StrokePath and ClipPath never write this flag and so rasterize with
            // whatever value is left.
            _vectorizerContext.dataInitialized = false;
        }

        /// <summary>
        /// Builds a clip mask from path: filled with windingFormule when lineStyle is null, stroked
        /// when it is not. The path is rasterized into a mask surface covering its pixel extent,
        /// and that surface and its box go to the top state through RebuildXmlFile together with
        /// lm. When the state's uriLength flag and lm are both set, the path is neither limited by
        /// the current bounds nor combined with the existing mask.
        /// </summary>
        internal void ClipPath(GraphicPath path, StrokeContext lineStyle, PdfFillMode windingFormule, bool lm)
        {
            _pathGeterator.CopyEmulator();
            _pathFlattener.CopyEmulator();
            _strokePathFilter.CopyEmulator();

            _strokeRenderer.UnregisterEmulator();

            _xformAffine.ViewVector(1.0);

            // A stroked clip feeds the path with a new PdfMatrix and lets CheckView apply
            // _deviceMatrix, as StrokePath does. A filled clip applies _deviceMatrix here, as
            // FillPath does.
            if (lineStyle != null)
            {
                _xformAffine.UnregisterEmulator(path, new PdfMatrix(), false, _strokePathFilter);
            }
            else
            {
                _xformAffine.UnregisterEmulator(path, _deviceMatrix, true, _strokePathFilter);
            }

            var gstate = _graphicsStateStack.Peek();

            // With both flags set the limits are ±999999, which leaves the path practically
            // unbounded instead of trimmed to the current bounds.
            if (gstate.wrapperInitialized.uriLength && lm)
            {
                _strokeRenderer.CloseMemory(-999999.0, -999999.0, 999999.0, 999999.0);
            }
            else
            {
                _strokeRenderer.CloseMemory(gstate.wrapperInitialized.previousMessage.X1,
                            gstate.wrapperInitialized.previousMessage.Y1,
                            gstate.wrapperInitialized.previousMessage.X2,
                            gstate.wrapperInitialized.previousMessage.Y2);
            }

            // Stays 1.0 for filled clips; only the stroke branch below replaces it.
            double subpixel = 1.0;
            IMaskRenderingSurface maskRenderingSurface;
            BoundingBox maskBounds;

            if (lineStyle != null)
            {
                // The magnitude of M11 is used as the stroke scale. When it is about zero, as under
                // a 90° rotation, the magnitude of M12 is used instead so the line width does not
                // collapse.
                double yScale = Math.Abs(_deviceMatrix.M11);
                if (yScale < 0.0001)
                {
                    yScale = Math.Abs(_deviceMatrix.M12);
                }

                subpixel = _strokeRenderer.CheckView(_xformAffine, lineStyle, _deviceMatrix, yScale, false, false);
            }
            else
            {
                _strokeRenderer.OpenBuilder(_xformAffine, 0);
                _strokeRenderer.ToggleRegistry = windingFormule;
            }

            maskRenderingSurface = null;

            // When ClearStub is set, the mask box comes from pathHeader: the first two values
            // become X1 and Y1, and the last two plus one become X2 and Y2. For example, 10, 20,
            // 49 and 59 give a box spanning 10 to 50 and 20 to 60. Otherwise a default BoundingBox
            // is used.
            if (_strokeRenderer.pathHeader.ClearStub)
            {
                maskBounds = new BoundingBox(_strokeRenderer.pathHeader.windowCollection, _strokeRenderer.pathHeader.uriLength, _strokeRenderer.pathHeader.captionEnabled + 1, _strokeRenderer.pathHeader.dataInitialized + 1);
            }
            else
            {
                maskBounds = new BoundingBox();
            }

            // Unless both flags are set, the box's X2 and Y2 are capped at the current bounds' X2
            // and Y2.
            if (!gstate.wrapperInitialized.uriLength || !lm)
            {
                if (maskBounds.X2 > gstate.wrapperInitialized.previousMessage.X2)
                {
                    maskBounds.X2 = gstate.wrapperInitialized.previousMessage.X2;
                }

                if (maskBounds.Y2 > gstate.wrapperInitialized.previousMessage.Y2)
                {
                    maskBounds.Y2 = gstate.wrapperInitialized.previousMessage.Y2;
                }
            }

            // A box with no positive width and height creates no surface. RebuildXmlFile then
            // receives a null surface together with that box.
            if (maskBounds.X2 > maskBounds.X1 && maskBounds.Y2 > maskBounds.Y1)
            {
                // A pooled surface is tried first. A new one is created on the target only when
                // the pool returns null, and it is prepared with the backdrop effect like the main
                // surface.
                maskRenderingSurface = _surfaceCache.RebuildEmulator(maskBounds.Width, maskBounds.Height);
                if (maskRenderingSurface == null)
                {
                    maskRenderingSurface = _renderingSurfaceHelper.ExitContext(maskBounds.X1, maskBounds.Y1, maskBounds.Width, maskBounds.Height);
                    ((PdfRenderingSurface)maskRenderingSurface).BatchBuildWindow(_backdropEffect);
                }
                else
                {
                    // A pooled surface has its MaskBounds rewritten to this clip's box before use.
                    maskRenderingSurface.MaskBounds.X1 = maskBounds.X1;
                    maskRenderingSurface.MaskBounds.Y1 = maskBounds.Y1;
                    maskRenderingSurface.MaskBounds.X2 = maskBounds.X2;
                    maskRenderingSurface.MaskBounds.Y2 = maskBounds.Y2;
                }

                // The cast uses as, so a mask renderer of another type yields null here.
                ServerLayout maskRenderer = maskRenderingSurface.GetMaskRenderer() as ServerLayout;

                if (gstate.wrapperInitialized.wrapperInitialized != null)
                {
                    if (!gstate.wrapperInitialized.uriLength || !lm)
                    {
                        _strokeUtils.RemoveContext(gstate.wrapperInitialized.wrapperInitialized, gstate.wrapperInitialized.previousMessage.X1, gstate.wrapperInitialized.previousMessage.Y1, gstate.wrapperInitialized.previousMessage.Width, gstate.wrapperInitialized.previousMessage.Height);
                        _vectorizerContext.namesMap = _strokeUtils;
                    }
                    else
                    {
                        _vectorizerContext.namesMap = null;
                    }
                }
                else
                {
                    _vectorizerContext.namesMap = null;
                }

                // The clip is drawn into the mask surface's renderer instead of the target. It
                // uses the subpixel value from CheckView for strokes or 1.0 for fills.
                _convexPolygonRasterizer.RebuildEmulator(_strokeRenderer, _vectorizerContext, maskRenderer, false, subpixel);
            }

            // Runs unconditionally, so the top state receives the new box and surface, or null, on
            // every call.
            gstate.wrapperInitialized.RebuildXmlFile(maskRenderingSurface, maskBounds, lm);
        }

        /// <summary>
        /// Intersects the rectangle with the current bounds and passes it to the top state's
        /// RebuildXmlFile with lm false. Example: 10, 20, 30, 40 against bounds 0,0 to 100,50 gives
        /// 10,20 to 40,50. When the state's fontCollection surface is set, its part for that
        /// rectangle is taken with Extract and passed along; otherwise null goes with the box.
        /// </summary>
        internal void ClipRectangle(int x, int y, int width, int height)
        {
            var gstate = _graphicsStateStack.Peek();

            BoundingBox rect = new BoundingBox(x, y, x + width, y + height);
            rect = BoundingBox.Intersect(rect, gstate.wrapperInitialized.previousMessage);

            IMaskRenderingSurface temp = null;

            if (gstate.wrapperInitialized.fontCollection != null)
            {
                temp = gstate.wrapperInitialized.fontCollection.Extract(rect);
            }

            gstate.wrapperInitialized.RebuildXmlFile(temp, rect, false);
        }

        /// <summary>
        /// Hands bitmask to the top state's RemoveContext; nothing is drawn here.
        /// </summary>
        internal void ApplyMask(IMaskRenderingSurface bitmask)
        {
            _graphicsStateStack.Peek().wrapperInitialized.RemoveContext(bitmask);
        }

        /// <summary>
        /// Draws imageCache, with image as an optional second source, over the unit square mapped
        /// by _deviceMatrix, which is where PDF places images. For each source, the device matrix
        /// is multiplied by a scale of one over its pixel width and height, inverted, and stored as
        /// OrderBitmap. The unit square is then rasterized like a fill under the current bounds,
        /// blend mode and mask, with eo carried in dataInitialized for this call only.
        /// </summary>
        internal void DrawImage(XmlFileOptions imageCache, XmlFileOptions image, bool eo)
        {
            PdfMatrix invImageCtm = new PdfMatrix(_deviceMatrix);
            // Example: for a 200 by 100 pixel image the scale factors are 0.005 and 0.01.
            invImageCtm.Multiply(PdfMatrix.ScaledMatrix(1.0 / imageCache.UpdateFunction.Width, 1.0 / imageCache.UpdateFunction.Height));
            invImageCtm.Invert();

            imageCache.OrderBitmap = new PackageResolver(invImageCtm);

            if (image != null)
            {
                PdfMatrix invSMaskImageCtm = new PdfMatrix(_deviceMatrix);
                invSMaskImageCtm.Multiply(PdfMatrix.ScaledMatrix(1.0 / image.UpdateFunction.Width, 1.0 / image.UpdateFunction.Height));
                invSMaskImageCtm.Invert();

                image.OrderBitmap = new PackageResolver(invSMaskImageCtm);

                // Only the second source receives RegisterDeployment.
                image.RegisterDeployment();
            }

            _pathGeterator.CopyEmulator();
            _pathFlattener.CopyEmulator();
            _strokePathFilter.CopyEmulator();

            _strokeRenderer.UnregisterEmulator();

            _xformAffine.ViewVector(1.0);

            GraphicPath path = new ToolbarLayout(new double[] { 0, 0, 1, 1 }); // Unit square
            _xformAffine.UnregisterEmulator(path, _deviceMatrix, false, _strokePathFilter);

            var gstate = _graphicsStateStack.Peek();

            _strokeRenderer.CloseMemory(gstate.wrapperInitialized.previousMessage.X1,
                           gstate.wrapperInitialized.previousMessage.Y1,
                           gstate.wrapperInitialized.previousMessage.X2,
                           gstate.wrapperInitialized.previousMessage.Y2);

            _strokeRenderer.OpenBuilder(_xformAffine, 0);

            var rs = _renderingSurfaceHelper.OpenBuilder(_rasterizerMode);
            _vectorizerContext.activeName = rs.QuoteRegistry(0);

            rs.uriLength = _rasterizers[(int)gstate.fontCollection];

            if (gstate.wrapperInitialized.wrapperInitialized != null)
            {
                _strokeUtils.RemoveContext(gstate.wrapperInitialized.wrapperInitialized, gstate.wrapperInitialized.previousMessage.X1, gstate.wrapperInitialized.previousMessage.Y1, gstate.wrapperInitialized.previousMessage.Width, gstate.wrapperInitialized.previousMessage.Height);
                _vectorizerContext.namesMap = _strokeUtils;
            }
            else
            {
                _vectorizerContext.namesMap = null;
            }

            // Averaging runs only when the target is 1 by 1 pixel and the source is a
            // ServerSettings, which the Bilinear choice in DrawOpaqueImage creates. It reads strip
            // 0 as three bytes per pixel and writes the averages back into that same strip, so the
            // image data itself is changed.
            if (_renderingSurfaceHelper.Width == 1 && _renderingSurfaceHelper.Height == 1 && imageCache is ServerSettings)
            {
                // A 1x1 surface gets the average color of the image.
                var helper = (imageCache.UpdateFunction.ImageStream as PdfImageStream).Strips[0];
                int c = 0;
                int m = 0;
                int y = 0;

                for (int i = 0; i < helper.Length; i += 3)
                {
                    c += helper[i]; // PDF_COLOR_R
                    m += helper[i + 1]; // PDF_COLOR_G
                    y += helper[i + 2]; // PDF_COLOR_B
                }

                // Integer division truncates. Example: pixels (10,20,30) and (31,41,51) sum to 41,
                // 61 and 81, and over two pixels give (20,30,40).
                c /= (helper.Length / 3);
                m /= (helper.Length / 3);
                y /= (helper.Length / 3);

                for (int i = 0; i < helper.Length; i += 3)
                {
                    helper[i] = (byte)c; // PDF_COLOR_R
                    helper[i + 1] = (byte)m; // PDF_COLOR_G
                    helper[i + 2] = (byte)y; // PDF_COLOR_B
                }
            }

            _vectorizerContext.dataInitialized = eo;
            // Images go through ReplaceReference with imageCache instead of RebuildEmulator.
            // dataInitialized is reset afterwards as in FillPath.
            _convexPolygonRasterizer.ReplaceReference(_strokeRenderer, _vectorizerContext, rs, imageCache);
            _vectorizerContext.dataInitialized = false;
        }

        /// <summary>
        /// Measures the unit square's edges under _deviceMatrix. Width is the distance from the
        /// image of (0,0) to that of (1,0), height from (1,0) to (1,1), and each is rounded by
        /// adding 0.5 and truncating. Example: images (0,0), (150.4,0) and (150.4,80.6) give 150 by
        /// 81. Using distances keeps both values positive under rotation or flipping.
        /// </summary>
        private void GetDeviceSize(out int deviceWidth, out int deviceHeight)
        {
            double tmpX, tmpY, xScale1, yScale1, xScale2, yScale2, width, height;

            _deviceMatrix.TransformPoint(0, 0, out tmpX, out tmpY);
            _deviceMatrix.TransformPoint(1, 0, out xScale1, out yScale1);
            _deviceMatrix.TransformPoint(1, 1, out xScale2, out yScale2);

            width = Math.Sqrt((xScale1 - tmpX) * (xScale1 - tmpX) + (yScale1 - tmpY) * (yScale1 - tmpY));
            height = Math.Sqrt((xScale2 - xScale1) * (xScale2 - xScale1) + (yScale2 - yScale1) * (yScale2 - yScale1));

            deviceWidth = (int)(width + 0.5);
            deviceHeight = (int)(height + 0.5);
        }

        // Adapter for a PdfVisualImage
        internal void DrawOpaqueImage(PdfVisualImage image, double opacity, bool isColorMask, PdfRendererImageOptions options)
        {
            int w;
            int h;

            GetDeviceSize(out w, out h);

            XmlFileOptions mask = null;

            PdfRendererImageScalingMode scaling;

            // The downscaling option is used only when both device sides are at most the image's
            // pixel sides; otherwise the upscaling one. Example: a 400 by 300 image drawn at 200
            // by 300 uses downscaling, and at 401 by 10 uses upscaling.
            if (w <= image.Width && h <= image.Height)
            {
                scaling = options.OpaqueImageDownscalingMode;
            }
            else
            {
                scaling = options.OpaqueImageUpscalingMode;
            }

            // Opacity becomes a byte by scaling to 255 and adding 0.5 before truncation: 0.5 gives
            // 128 and 1.0 gives 255. Only the Bicubic wrapper also receives a ContextToken.
            switch (scaling)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    mask = new ActivityProvider(image, null, (byte)((opacity * 255.0) + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    mask = new ServerSettings(image, null, (byte)((opacity * 255.0) + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    ContextToken ctx = new ContextToken();
                    ctx.InsertDisk(new VectorToken(), true);
                    mask = new ActivatorType(image, null, ctx, (byte)((opacity * 255.0) + 0.5));
                    break;
            }

            // Opaque images pass no second source to DrawImage.
            DrawImage(mask, null, isColorMask);
        }

        // Adapter for a PdfVisualImage
        internal void DrawTransparentImage(PdfVisualImage image, double opacity, bool isColorMask, PdfRendererImageOptions options)
        {
            int w;
            int h;

            // Unlike the other adapters, the mask's wrapper is chosen from the mask's own size and
            // Interpolate flag, not from the options.
            GetDeviceSize(out w, out h);

            XmlFileOptions imageCache = null;
            XmlFileOptions mask = null;
            byte[] palette;
            PdfRendererImageScalingMode scaling;

            // Only 1-bit and 8-bit masks get a wrapper. Any other depth, or no mask, leaves mask
            // null, and the image is then drawn without a second source.
            if (image.Mask != null)
            {
                switch (image.Mask.BitsPerComponent)
                {
                    case 1:
                        // 2-colors palette.
                        palette = new byte[8] { 0x00, 0x00, 0x00, 0xff, 0xff, 0xff, 0xff, 0xff };
                        // The ContextToken wrapper is used when neither device side exceeds the
                        // mask's pixel side, or when Interpolate is set. && binds tighter than ||,
                        // so Interpolate alone is enough.
                        if (w <= image.Mask.Width && h <= image.Mask.Height || image.Mask.Interpolate)
                        {
                            ContextToken ctx = new ContextToken();
                            ctx.InsertDisk(new VectorToken(), true);
                            mask = new PluginContext(image.Mask, null, ctx, palette, (byte)((opacity * 255.0) + 0.5));
                        }
                        else
                        {
                            mask = new GroupConverter(image.Mask, null, palette, (byte)((opacity * 255.0) + 0.5));
                        }
                        break;
                    case 8:
                        if (w <= image.Mask.Width && h <= image.Mask.Height || image.Mask.Interpolate)
                        {
                            ContextToken ctx = new ContextToken();
                            ctx.InsertDisk(new VectorToken(), true);
                            mask = new ViewCollection(image.Mask, null, ctx, (byte)((opacity * 255.0) + 0.5));
                        }
                        else
                        {
                            mask = new CommandDictionary(image.Mask, null, (byte)((opacity * 255.0) + 0.5));
                        }
                        break;
                }
            }

            scaling = PdfRendererImageScalingMode.Bicubic;

            if (w <= image.Width && h <= image.Height)
            {
                scaling = options.TransparentImageDownscalingMode;
            }
            else
            {
                scaling = options.TransparentImageUpscalingMode;
            }

            // The NearestNeighbour wrapper is built without the mask, while the Bilinear and
            // Bicubic wrappers receive it. In every case the mask also goes to DrawImage as the
            // second source.
            switch (scaling)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    imageCache = new MenuOptions(image, null, (byte)((opacity * 255.0) + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    imageCache = new ConfigTable(image, null, (byte)((opacity * 255.0) + 0.5), mask);
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    ContextToken ctx = new ContextToken();
                    ctx.InsertDisk(new VectorToken(), true);
                    imageCache = new BookmarkScope(image, null, ctx, (byte)((opacity * 255.0) + 0.5), mask);
                    break;
            }

            DrawImage(imageCache, mask, isColorMask);
        }

        // Adapter for a PdfVisualImage
        internal void DrawIndexedGrayImage(PdfVisualImage image, double opacity, bool isColorMask, PdfRendererImageOptions options)
        {
            int w;
            int h;

            GetDeviceSize(out w, out h);

            XmlFileOptions mask = null;

            PdfRendererImageScalingMode scaling;

            // Reads the indexed-image scaling options, the same pair DrawIndexedImage uses.
            if (w <= image.Width && h <= image.Height)
            {
                scaling = options.IndexedImageDownscalingMode;
            }
            else
            {
                scaling = options.IndexedImageUpscalingMode;
            }

            switch (scaling)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    mask = new CommandDictionary(image, null, (byte)((opacity * 255.0) + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    mask = new StreamInfo(image, null, (byte)((opacity * 255.0) + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    ContextToken ctx = new ContextToken();
                    ctx.InsertDisk(new VectorToken(), true);
                    mask = new ViewCollection(image, null, ctx, (byte)((opacity * 255.0) + 0.5));
                    break;
            }

            DrawImage(mask, null, isColorMask);
        }

        // Adapter for a PdfVisualImage
        internal void DrawIndexedImage(PdfVisualImage image, byte[] background, double opacity, bool isColorMask, PdfRendererImageOptions options)
        {
            int w;
            int h;

            GetDeviceSize(out w, out h);

            XmlFileOptions mask = null;

            PdfRendererImageScalingMode scaling;

            // background goes to each wrapper. NearestNeighbour and Bilinear use the same classes
            // as DrawBlackWhiteImage; only the Bicubic class differs.
            if (w <= image.Width && h <= image.Height)
            {
                scaling = options.IndexedImageDownscalingMode;
            }
            else
            {
                scaling = options.IndexedImageUpscalingMode;
            }

            switch (scaling)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    mask = new GroupConverter(image, null, background, (byte)((opacity * 255.0) + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    mask = new NetworkProvider(image, null, background, (byte)((opacity * 255.0) + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    ContextToken ctx = new ContextToken();
                    ctx.InsertDisk(new VectorToken(), true);
                    mask = new PluginContext(image, null, ctx, background, (byte)((opacity * 255.0) + 0.5));
                    break;
            }

            DrawImage(mask, null, isColorMask);
        }

        // Adapter for a PdfVisualImage
        internal void DrawBlackWhiteImage(PdfVisualImage image, byte[] background, double opacity, bool isColorMask, PdfRendererImageOptions options)
        {
            int w;
            int h;

            GetDeviceSize(out w, out h);

            XmlFileOptions mask = null;

            PdfRendererImageScalingMode scaling;

            // Reads the black-white options; the class choice matches DrawIndexedImage except in
            // the Bicubic case.
            if (w <= image.Width && h <= image.Height)
            {
                scaling = options.BlackWhiteImageDownscalingMode;
            }
            else
            {
                scaling = options.BlackWhiteImageUpscalingMode;
            }

            switch (scaling)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    mask = new GroupConverter(image, null, background, (byte)((opacity * 255.0) + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    mask = new NetworkProvider(image, null, background, (byte)((opacity * 255.0) + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    ContextToken ctx = new ContextToken();
                    ctx.InsertDisk(new VectorToken(), true);
                    mask = new ComponentSettings(image, null, ctx, background, (byte)((opacity * 255.0) + 0.5));
                    break;
            }

            DrawImage(mask, null, isColorMask);
        }

        /// <summary>
        /// Copies all of source, starting at its own bounds origin, to dx, dy on the target with no
        /// mask and flags 0.
        /// </summary>
        internal void DrawBitmap(PdfRenderingSurface source, int dx, int dy)
        {
            DrawBitmap(source, source.Bounds.X1, source.Bounds.Y1, source.Width, source.Height, dx, dy, null, 0);
        }

        /// <summary>
        /// Copies a width by height block of bitmap to dx, dy through the current blend mode's
        /// rasterizer. The top state supplies only the blend mode: its bounds and mask are not
        /// passed here, so callers that need a clip pass it as mask.
        /// </summary>
        internal void DrawBitmap(PdfRenderingSurface bitmap, int srcX, int srcY, int width, int height, int dx, int dy, IMaskRenderingSurface mask, int flags)
        {
            var rs = _renderingSurfaceHelper.OpenBuilder(_rasterizerMode);
            var gstate = _graphicsStateStack.Peek();
            rs.uriLength = _rasterizers[(int)gstate.fontCollection];

            rs.BuildSelection(bitmap, srcX, srcY, width, height, dx, dy, mask, flags);
        }

        /// <summary>
        /// Fills the current bounds with repeated copies of pattern.Tile. A child DirectoryTree
        /// draws the tiles into a bounds-sized surface, which is then copied to the target at the
        /// bounds' origin through the current mask. Returns without drawing when the bounds are
        /// zero wide or zero high.
        /// </summary>
        internal void FillPattern(GraphicPattern pattern, double opacity)
        {
            var gstate = _graphicsStateStack.Peek();

            if (gstate.wrapperInitialized.previousMessage.Width == 0 || gstate.wrapperInitialized.previousMessage.Height == 0)
            {
                return;
            }

            BoundingBox boundingBox = gstate.wrapperInitialized.previousMessage;
            PdfRenderingSurface tmp = pattern.Tile;

            // p2u is the inverse base matrix multiplied by the pattern matrix. It takes
            // pattern-space values such as Bbox and grid points into the coordinates of the
            // bounds, and u2p below goes the other way.
            PdfMatrix p2u = new PdfMatrix(_inverseCtm);
            p2u.Multiply(pattern.Matrix);

            // Axis-aligned case: Bbox starts at 0,0 and spans exactly one step each way, and p2u
            // only scales or rotates by 90 degrees. The tiles then abut on a grid that can be
            // stepped with integer offsets.
            bool vertical = (pattern.Bbox[0] == 0) &&
                            (pattern.Bbox[1] == 0) &&
                            (pattern.Bbox[2] == pattern.XStep) &&
                            (pattern.Bbox[3] == pattern.YStep) && (p2u.IsScaled() || p2u.Is90Rotated());

            // Step sizes in bound coordinates come from the transformed Bbox. The int copies are
            // raised to 1 when they truncate to 0, so the divisions in the axis-aligned branch
            // never divide by zero. Example: a step of 0.6 gives 1.
            double[] v = p2u.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);
            double xStep = v[2] - v[0];
            double yStep = v[3] - v[1];
            int xStepInt = (int)xStep;
            int yStepInt = (int)yStep;

            if (xStepInt == 0)
            {
                xStepInt = 1;
            }

            if (yStepInt == 0)
            {
                yStepInt = 1;
            }

            PdfMatrix u2p = new PdfMatrix(p2u);
            u2p.Invert();

            // Mapping the bounds into pattern space gives the range of tile indices whose Bbox can
            // reach them. Example: XStep 10, Bbox 0 to 10 and bounds 25 to 57 give floor(15/10) =
            // 1 and ceil(57/10) = 6, so columns 1 to 6.
            double[] w = u2p.TransformRectangle(boundingBox.X1, boundingBox.Y1, boundingBox.X2, boundingBox.Y2);
            int patternX0 = (int)Math.Floor((w[0] - pattern.Bbox[2]) / pattern.XStep);
            int patternX1 = (int)Math.Ceiling((w[2] - pattern.Bbox[0]) / pattern.XStep);
            int patternY0 = (int)Math.Floor((w[1] - pattern.Bbox[3]) / pattern.YStep);
            int patternY1 = (int)Math.Ceiling((w[3] - pattern.Bbox[1]) / pattern.YStep);

            // In the axis-aligned case the index range is widened, never narrowed, using integer
            // steps measured from the rounded translation of p2u.
            if (vertical)
            {
                int anchorX = (int)(p2u.TX + 0.5);
                int anchorY = (int)(p2u.TY + 0.5);

                // C# integer division truncates toward zero, so an edge before the anchor
                // subtracts one to reach the floor. Example: X1 5, anchor 12, step 10 gives -7 /
                // 10 = 0, corrected to -1.
                int x0 = (boundingBox.X1 - anchorX) / xStepInt;

                if (boundingBox.X1 < anchorX)
                {
                    --x0;
                }

                if (x0 < patternX0)
                {
                    patternX0 = x0;
                }

                int x1 = (boundingBox.X2 - anchorX) / xStepInt;

                // The far edges use <=, so an edge exactly on the anchor also steps back one.
                if (boundingBox.X2 <= anchorX)
                {
                    --x1;
                }

                if (x1 > patternX1)
                {
                    patternX1 = x1;
                }

                int y0 = (boundingBox.Y1 - anchorY) / yStepInt;

                if (boundingBox.Y1 < anchorY)
                {
                    --y0;
                }

                if (y0 < patternY0)
                {
                    patternY0 = y0;
                }

                int y1 = (boundingBox.Y2 - anchorY) / yStepInt;

                if (boundingBox.Y2 <= anchorY)
                {
                    --y1;
                }

                if (y1 > patternY1)
                {
                    patternY1 = y1;
                }
            }

            // Offset of the transformed Bbox corner from the translation of p2u. The general
            // branch adds it to each transformed grid point.
            double dx = v[0] - p2u.TX;
            double dy = v[1] - p2u.TY;

            // Tiles are composed off-screen in a surface the size of the bounds, so each tile
            // offset below is made relative to the bounds' X1 and Y1.
            var brush = _renderingSurfaceHelper.CreateCompatibleSurface(0, 0, boundingBox.Width, boundingBox.Height);

            // The child has its own state stack and path objects, so tiling into it does not touch
            // this instance's state or shared objects.
            DirectoryTree child = new DirectoryTree(brush, _rasterizerMode, _backdropEffect, _convexPolygonRasterizer.previousMessage);

            // tmp is pattern.Tile itself, so this call acts on the pattern's own tile object.
            if (pattern.ArgbFill != 0)
                tmp.SetColorForOpaquePixels(pattern.ArgbFill);

            // When the first column would start right of the brush's left edge, one more column is
            // added before it. Example: p2u.TX 3, patternX0 0 and X1 0 give tx 3, so patternX0
            // becomes -1. The rows below follow the same rule.
            int tx = (int)(p2u.TX + (patternX0 * xStep) + 0.5) - boundingBox.X1;
            if (tx > 0)
            {
                patternX0--;
            }

            int ty = (int)(p2u.TY + (patternY0 * yStep) + 0.5) - boundingBox.Y1;
            if (ty > 0)
            {
                patternY0--;
            }

            // Read before tiling; it is the mask used for the final copy of the brush.
            var srcMaskRenderingSurface = gstate.wrapperInitialized.wrapperInitialized;

            if (vertical)
            {
                // Each column's offset is rounded from p2u.TX plus the exact step multiple, not
                // built up by adding xStepInt, so rounding does not accumulate across columns.
                for (int x = patternX0; x <= patternX1; ++x)
                {
                    tx = (int)(p2u.TX + (x * xStep) + 0.5) - boundingBox.X1;
                    // Tiles wholly outside the brush are skipped. A tile starting left of the
                    // brush loses its first -tx columns, and a tile running past the right edge is
                    // trimmed there. Example: tile width 10, brush width 100: tx -3 gives source
                    // column 3, target 0, width 7; tx 95 gives width 5.
                    if (tx + pattern.Tile.Bounds.Width >= 0 && tx < boundingBox.Width)
                    {
                        int tileX, bitmapX, width;
                        if (tx < 0)
                        {
                            tileX = -tx;
                            bitmapX = 0;
                            width = pattern.Tile.Bounds.Width + tx;
                        }
                        else
                        {
                            tileX = 0;
                            bitmapX = tx;
                            width = pattern.Tile.Bounds.Width;
                        }

                        if (bitmapX + width > boundingBox.Width)
                        {
                            width = boundingBox.Width - bitmapX;
                        }

                        // Rows use the same rounding and trimming as columns, with tile heights
                        // from Tile.Bounds.
                        for (int y = patternY0; y <= patternY1; ++y)
                        {
                            ty = (int)(p2u.TY + (y * yStep) + 0.5) - boundingBox.Y1;
                            if (ty + pattern.Tile.Bounds.Height >= 0 && ty < boundingBox.Height)
                            {
                                int tileY, bitmapY, height;

                                if (ty < 0)
                                {
                                    tileY = -ty;
                                    bitmapY = 0;
                                    height = pattern.Tile.Bounds.Height - tileY;
                                }
                                else
                                {
                                    tileY = 0;
                                    bitmapY = ty;
                                    height = pattern.Tile.Bounds.Height;
                                }

                                if (bitmapY + height > boundingBox.Height)
                                {
                                    height = boundingBox.Height - bitmapY;
                                }

                                child.DrawBitmap(tmp, tileX, tileY, width, height, bitmapX, bitmapY, null, 0);
                            }
                        }
                    }
                }
            }
            else
            {
                // General case: each grid point x*XStep, y*YStep goes through p2u, is shifted by
                // dx and dy, and is rounded. The tile is placed there with the same trimming as
                // above, but sized by Tile.Width and Tile.Height instead of the Bounds sizes.
                for (int x = patternX0; x <= patternX1; ++x)
                {
                    for (int y = patternY0; y <= patternY1; ++y)
                    {
                        double xtxty = x * pattern.XStep;
                        double ytxty = y * pattern.YStep;

                        p2u.TransformPoint(ref xtxty, ref ytxty);

                        tx = (int)(xtxty + dx + 0.5) - boundingBox.X1;
                        if (tx + pattern.Tile.Width >= 0 && tx < boundingBox.Width)
                        {
                            ty = (int)(ytxty + dy + 0.5) - boundingBox.Y1;
                            if (ty + pattern.Tile.Height >= 0 && ty < boundingBox.Height)
                            {
                                int tileX, bitmapX, width;
                                int tileY, bitmapY, height;

                                if (tx < 0)
                                {
                                    tileX = -tx;
                                    bitmapX = 0;
                                    width = pattern.Tile.Width + tx;
                                }
                                else
                                {
                                    tileX = 0;
                                    bitmapX = tx;
                                    width = pattern.Tile.Width;
                                }

                                if (bitmapX + width > boundingBox.Width)
                                {
                                    width = boundingBox.Width - bitmapX;
                                }

                                if (ty < 0)
                                {
                                    tileY = -ty;
                                    bitmapY = 0;
                                    height = pattern.Tile.Height - tileY;
                                }
                                else
                                {
                                    tileY = 0;
                                    bitmapY = ty;
                                    height = pattern.Tile.Height;
                                }

                                if (bitmapY + height > boundingBox.Height)
                                {
                                    height = boundingBox.Height - bitmapY;
                                }

                                child.DrawBitmap(tmp, tileX, tileY, width, height, bitmapX, bitmapY, null, 0);
                            }
                        }
                    }
                }
            }

            // Opacity reaches the result only through the mask, converted to a byte as in the
            // image adapters. With no clip mask this method does not apply it.
            if (srcMaskRenderingSurface != null)
            {
                srcMaskRenderingSurface.Adjust((byte)((opacity * 255.0) + 0.5));
            }

            // The brush is copied to the bounds' origin on the target through the blend-mode
            // rasterizer and the state's mask.
            DrawBitmap(brush, 0, 0, brush.Width, brush.Height, boundingBox.X1, boundingBox.Y1, srcMaskRenderingSurface, 0);
        }

        /// <summary>
        /// Tiles like FillPattern, with two differences. The index range comes from the rectangle
        /// 0,0 to the bounds' X2, Y2 in pattern space. In the axis-aligned branch, tile offsets are
        /// not shifted by the bounds' X1 and Y1. The general branch and the final copy at X1, Y1
        /// match FillPattern.
        /// </summary>
        internal void FillPatternAtOrigin(GraphicPattern pattern, double opacity)
        {
            var gstate = _graphicsStateStack.Peek();

            if (gstate.wrapperInitialized.previousMessage.Width == 0 || gstate.wrapperInitialized.previousMessage.Height == 0)
            {
                return;
            }

            BoundingBox boundingBox = gstate.wrapperInitialized.previousMessage;
            PdfRenderingSurface tmp = pattern.Tile;

            PdfMatrix p2u = new PdfMatrix(_inverseCtm);
            p2u.Multiply(pattern.Matrix);

            bool vertical = (pattern.Bbox[0] == 0) &&
                            (pattern.Bbox[1] == 0) &&
                            (pattern.Bbox[2] == pattern.XStep) &&
                            (pattern.Bbox[3] == pattern.YStep) && (p2u.IsScaled() || p2u.Is90Rotated());

            double[] v = p2u.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);
            double xStep = v[2] - v[0];
            double yStep = v[3] - v[1];
            int xStepInt = (int)xStep;
            int yStepInt = (int)yStep;

            if (xStepInt == 0)
            {
                xStepInt = 1;
            }

            if (yStepInt == 0)
            {
                yStepInt = 1;
            }

            PdfMatrix u2p = new PdfMatrix(p2u);
            u2p.Invert();

            // The rectangle starts at 0,0 here instead of at the bounds' X1, Y1.
            double[] w = u2p.TransformRectangle(0, 0, boundingBox.X2, boundingBox.Y2);
            int patternX0 = (int)Math.Floor((w[0] - pattern.Bbox[2]) / pattern.XStep);
            int patternX1 = (int)Math.Ceiling((w[2] - pattern.Bbox[0]) / pattern.XStep);
            int patternY0 = (int)Math.Floor((w[1] - pattern.Bbox[3]) / pattern.YStep);
            int patternY1 = (int)Math.Ceiling((w[3] - pattern.Bbox[1]) / pattern.YStep);

            if (vertical)
            {
                int anchorX = (int)(p2u.TX + 0.5);
                int anchorY = (int)(p2u.TY + 0.5);

                int x0 = (boundingBox.X1 - anchorX) / xStepInt;

                if (boundingBox.X1 < anchorX)
                {
                    --x0;
                }

                if (x0 < patternX0)
                {
                    patternX0 = x0;
                }

                int x1 = (boundingBox.X2 - anchorX) / xStepInt;

                if (boundingBox.X2 <= anchorX)
                {
                    --x1;
                }

                if (x1 > patternX1)
                {
                    patternX1 = x1;
                }

                int y0 = (boundingBox.Y1 - anchorY) / yStepInt;

                if (boundingBox.Y1 < anchorY)
                {
                    --y0;
                }

                if (y0 < patternY0)
                {
                    patternY0 = y0;
                }

                int y1 = (boundingBox.Y2 - anchorY) / yStepInt;

                if (boundingBox.Y2 <= anchorY)
                {
                    --y1;
                }

                if (y1 > patternY1)
                {
                    patternY1 = y1;
                }
            }

            double dx = v[0] - p2u.TX;
            double dy = v[1] - p2u.TY;

            var brush = _renderingSurfaceHelper.CreateCompatibleSurface(0, 0, boundingBox.Width, boundingBox.Height);

            DirectoryTree child = new DirectoryTree(brush, _rasterizerMode, _backdropEffect, _convexPolygonRasterizer.previousMessage);

            if (pattern.ArgbFill != 0)
                tmp.SetColorForOpaquePixels(pattern.ArgbFill);

            // With no bounds offset subtracted, tx > 0 still adds one column before the first, as
            // in FillPattern.
            int tx = (int)(p2u.TX + (patternX0 * xStep) - 0 + 0.5);
            if (tx > 0)
            {
                patternX0--;
            }

            int ty = (int)(p2u.TY + (patternY0 * yStep) - 0 + 0.5);
            if (ty > 0)
            {
                patternY0--;
            }

            var srcMaskRenderingSurface = gstate.wrapperInitialized.wrapperInitialized;

            if (vertical)
            {
                for (int x = patternX0; x <= patternX1; ++x)
                {
                    // Offsets are measured from the brush origin without subtracting the bounds'
                    // X1, unlike FillPattern's axis-aligned loop.
                    tx = (int)(p2u.TX + (x * xStep) - 0 + 0.5);
                    if (tx + pattern.Tile.Bounds.Width >= 0 && tx < boundingBox.Width)
                    {
                        int tileX, bitmapX, width;
                        if (tx < 0)
                        {
                            tileX = -tx;
                            bitmapX = 0;
                            width = pattern.Tile.Bounds.Width + tx;
                        }
                        else
                        {
                            tileX = 0;
                            bitmapX = tx;
                            width = pattern.Tile.Bounds.Width;
                        }

                        if (bitmapX + width > boundingBox.Width)
                        {
                            width = boundingBox.Width - bitmapX;
                        }

                        for (int y = patternY0; y <= patternY1; ++y)
                        {
                            ty = (int)(p2u.TY + (y * yStep) - 0 + 0.5);
                            if (ty + pattern.Tile.Bounds.Height >= 0 && ty < boundingBox.Height)
                            {
                                int tileY, bitmapY, height;

                                if (ty < 0)
                                {
                                    tileY = -ty;
                                    bitmapY = 0;
                                    height = pattern.Tile.Bounds.Height - tileY;
                                }
                                else
                                {
                                    tileY = 0;
                                    bitmapY = ty;
                                    height = pattern.Tile.Bounds.Height;
                                }

                                if (bitmapY + height > boundingBox.Height)
                                {
                                    height = boundingBox.Height - bitmapY;
                                }

                                child.DrawBitmap(tmp, tileX, tileY, width, height, bitmapX, bitmapY, null, 0);
                            }
                        }
                    }
                }
            }
            else
            {
                for (int x = patternX0; x <= patternX1; ++x)
                {
                    for (int y = patternY0; y <= patternY1; ++y)
                    {
                        double xtxty = x * pattern.XStep;
                        double ytxty = y * pattern.YStep;

                        p2u.TransformPoint(ref xtxty, ref ytxty);

                        // This branch still subtracts X1 and Y1, exactly as FillPattern's general
                        // branch does.
                        tx = (int)(xtxty + dx + 0.5) - boundingBox.X1;
                        if (tx + pattern.Tile.Width >= 0 && tx < boundingBox.Width)
                        {
                            ty = (int)(ytxty + dy + 0.5) - boundingBox.Y1;
                            if (ty + pattern.Tile.Height >= 0 && ty < boundingBox.Height)
                            {
                                int tileX, bitmapX, width;
                                int tileY, bitmapY, height;
                                if (tx < 0)
                                {
                                    tileX = -tx;
                                    bitmapX = 0;
                                    width = pattern.Tile.Width + tx;
                                }
                                else
                                {
                                    tileX = 0;
                                    bitmapX = tx;
                                    width = pattern.Tile.Width;
                                }

                                if (bitmapX + width > boundingBox.Width)
                                {
                                    width = boundingBox.Width - bitmapX;
                                }

                                if (ty < 0)
                                {
                                    tileY = -ty;
                                    bitmapY = 0;
                                    height = pattern.Tile.Height - tileY;
                                }
                                else
                                {
                                    tileY = 0;
                                    bitmapY = ty;
                                    height = pattern.Tile.Height;
                                }

                                if (bitmapY + height > boundingBox.Height)
                                {
                                    height = boundingBox.Height - bitmapY;
                                }

                                child.DrawBitmap(tmp, tileX, tileY, width, height, bitmapX, bitmapY, null, 0);
                            }
                        }
                    }
                }
            }

            // As in FillPattern, opacity takes effect only when the state has a mask.
            if (srcMaskRenderingSurface != null)
            {
                srcMaskRenderingSurface.Adjust((byte)((opacity * 255.0) + 0.5));
            }

            DrawBitmap(brush, 0, 0, brush.Width, brush.Height, boundingBox.X1, boundingBox.Y1, srcMaskRenderingSurface, 0);
        }
    }
}
