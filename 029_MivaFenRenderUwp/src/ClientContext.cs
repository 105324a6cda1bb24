/*
 * Rasterizes PDF drawing operations onto a rendering surface: strokes, fills, clip paths, images,
 * tiling patterns and surface copies. A stack of graphics-state entries carries the current clip
 * box, soft mask, layer and blend mode. Each drawing method resets a shared chain of path and
 * rasterization objects built in the constructor, then feeds the path through the flattener into
 * the rasterizer. It bounds the result by the top entry's clip box and hands spans to the span
 * renderer with a compositor picked by blend mode. Drawing reads only the combined matrix, so
 * SetCTM must be followed by ConcatenateMatrix before drawing; SaveState and RestoreState bracket
 * state changes, and tiling patterns render through a child context of the same class.
 */
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// One instance serves a sequence of operations on one surface; the path and rasterization
    /// objects are reused and reset by every call instead of being created per call.
    /// </summary>
    internal class ClientContext
    {
        /// <summary>
        /// stride0 goes straight to the span renderer; child contexts made for tiling patterns
        /// receive this context's span renderer keywordsSet in that slot. The stack starts with one
        /// base entry whose two clip boxes equal the surface bounds, and RestoreState never pops
        /// it, so Peek always finds an entry.
        /// </summary>
        internal ClientContext(PdfRenderingSurface surface, int width, int height, int[] stride0)
        {
            _surface = surface;

            _width = width;
            _height = height;

            _CTM = new PdfMatrix();
            _parentCTM = new PdfMatrix();

            _pageCTM = new PdfMatrix();

            _paintSettings = new AddinScope();
            // These objects form one pipeline: _edgeTable wraps _edgeList, the flattener writes
            // into _segmentList, and the rasterizer reads _edgeTable, which is why every drawing
            // call resets them together.
            _edgeList = new BookmarkList();
            _edgeTable = new GroupTable(_edgeList);
            _segmentList = new FormLoader();
            _pathQueue = new AddinQueue();
            _pathFlattener = new PartitionLayout(1d, _segmentList);
            _rasterizer = new LineSite(_edgeTable);
            _spanRenderer = new FileOptions(stride0);
            _clipMask = new GroupTree();
            _surfacePool = new FormAttribute();

            _contextStack = new Stack<EditorProvider>();

            // The main surface is given the device height here, as ClipPath does for each new mask
            // surface it creates.
            surface.FindXmlFile(height);

            // Both boxes of the base clip start as the full surface bounds; keywordsSet is the box
            // every drawing call uses as the rasterizer window and clip rectangle.
            RegistryService clip = new RegistryService();
            clip.pathInitialized = new BoundingBox(surface.Bounds);
            clip.keywordsSet = new BoundingBox(surface.Bounds);

            EditorProvider entry = new EditorProvider();
            entry.handlerInstance = clip;

            _contextStack.Push(entry);

            // Compositors are looked up by casting the current PdfBlendMode to int, so the table
            // needs a slot for each value that can reach it, up to _blendModeCount; slots 13 to 15
            // use the same type as slot 0.
            _blendModeCompositors = new TeltanexSettings[_blendModeCount];
            _blendModeCompositors[0] = new DiskInfo();
            _blendModeCompositors[1] = new MenuList();
            _blendModeCompositors[2] = new AssemblyManager();
            _blendModeCompositors[3] = new RegistryDesigner();
            _blendModeCompositors[4] = new BookmarkDesigner();
            _blendModeCompositors[5] = new ReferenceTree();
            _blendModeCompositors[6] = new OutlineLayout();
            _blendModeCompositors[7] = new ContextSettings();
            _blendModeCompositors[8] = new PageProvider();
            _blendModeCompositors[9] = new ActivatorEditor();
            _blendModeCompositors[10] = new ReferenceDictionary();
            _blendModeCompositors[11] = new MethodSet();
            _blendModeCompositors[12] = new QueueFactory();
            _blendModeCompositors[13] = new DiskInfo();
            _blendModeCompositors[14] = new DiskInfo();
            _blendModeCompositors[15] = new DiskInfo();
        }

        /// <summary>
        /// Opaque value kept for callers; nothing else in this class reads or writes _buffer.
        /// </summary>
        internal object surface_data
        {
            get { return _buffer; }
            set { _buffer = value; }
        }

        /// <summary>
        /// Returns the matrix last stored by SetCTM, not the combined _CTM that drawing uses.
        /// </summary>
        internal PdfMatrix SelectCMT
        {
            get
            {
                return _parentCTM;
            }
        }

        internal PdfRenderingSurface ParentFilter
        {
            get { return _surface; }
        }

        /// <summary>
        /// Reads the mask held in the top entry's clip data; the drawing methods treat a non-null
        /// value there as a mask to apply through _clipMask.
        /// </summary>
        internal IMaskRenderingSurface MaskCachedImage()
        {
            return _contextStack.Peek().handlerInstance.handlerInstance;
        }

        /// <summary>
        /// Rebuilds _CTM from the stored parent matrix combined with the given one, so repeated
        /// calls do not pile up; calling twice with a translation of 5 yields parent plus 5, not
        /// parent plus 10.
        /// </summary>
        internal void ConcatenateMatrix(PdfMatrix constructed_CTM)
        {
            _CTM.UpdateFrom(_parentCTM);
            _CTM.Multiply(constructed_CTM);
        }

        /// <summary>
        /// Only the parent matrix changes; _CTM keeps its old value until ConcatenateMatrix runs.
        /// </summary>
        internal void SetCTM(PdfMatrix constructed_CTM)
        {
            _parentCTM = new PdfMatrix(constructed_CTM);
        }

        /// <summary>
        /// The page matrix is read only by FillTilingPattern, which places pattern space relative
        /// to the page instead of the current drawing matrix.
        /// </summary>
        internal void SetPageCTM(PdfMatrix constructed_pageCTM)
        {
            _pageCTM = new PdfMatrix(constructed_pageCTM);
        }

        /// <summary>
        /// Overwrites all four ref arguments with the top entry's clip box; incoming values are
        /// ignored.
        /// </summary>
        internal void SelectClip(ref int x, ref int y, ref int width, ref int height)
        {
            var context = _contextStack.Peek();

            x = context.handlerInstance.keywordsSet.X1;
            y = context.handlerInstance.keywordsSet.Y1;
            width = context.handlerInstance.keywordsSet.Width;
            height = context.handlerInstance.keywordsSet.Height;
        }

        /// <summary>
        /// Clears the whole surface; neither the clip box nor the state stack is consulted.
        /// </summary>
        internal void AddPageToSet(byte r, byte g, byte b, byte alpha)
        {
            _surface.Clear(r, g, b, alpha);
        }

        /// <summary>
        /// The new entry is built from the current top, so it starts identical and later changes
        /// land on it; name tags it for RestoreState(name) and may be null.
        /// </summary>
        internal void SaveState(string name)
        {
            EditorProvider context = new EditorProvider(_contextStack.Peek());
            context.keywordsSet = name;
            _contextStack.Push(context);
        }

        /// <summary>
        /// Only the top entry changes, so the previous mode returns when that entry is popped.
        /// </summary>
        internal void SetBlendMode(PdfBlendMode blendMode)
        {
            _contextStack.Peek().wrapperCollection = blendMode;
        }

        internal PdfBlendMode GetBmFlagsNonSeparable()
        {
            return _contextStack.Peek().wrapperCollection;
        }

        /// <summary>
        /// The base entry is never removed. With a name, entries are popped until one tagged with
        /// it is popped or only the base remains: with [base, A, B, C] and name "A", C, B and A go.
        /// With null, exactly one entry is popped.
        /// </summary>
        internal void RestoreState(string name)
        {
            if (_contextStack.Count > 1)
            {
                EditorProvider context = _contextStack.Pop();
                if (name != null)
                {
                    while (context.keywordsSet != name && _contextStack.Count > 1)
                    {
                        context = _contextStack.Pop();
                    }
                }

                // Only the last popped entry's layer is compared with the new top; a layer the
                // outer state still shares is kept, otherwise it is cleared and handed to
                // _surfacePool, the pool ClipPath draws mask surfaces from.
                var layer = context.handlerInstance.wrapperCollection;
                if (layer != null &&
                    !ReferenceEquals(layer, _contextStack.Peek().handlerInstance.wrapperCollection))
                {
                    (layer as PdfRenderingSurface).Clear(0);
                    _surfacePool.OrderPane(layer);
                }
            }
        }

        /// <summary>
        /// Resetting the edge list, segment list, queue and rasterizer first discards data left by
        /// the previous operation, since every drawing method shares these objects.
        /// </summary>
        internal void StrokePath(GraphicPath path, StrokeContext strokeContext, bool strokeAdjustment, byte[] color)
        {
            _edgeList.CloseConfig();
            _segmentList.CloseConfig();
            _pathQueue.CloseConfig();
            _rasterizer.BatchBuildImage();

            // The expansion is clamped to at least 1 before reaching the flattener, so a CTM with
            // expansion 0.25 is treated as 1.
            double expansion = _CTM.Expansion;
            if (expansion < 1d)
            {
                expansion = 1d;
            }
            _pathFlattener.DeleteVector(expansion);
            // Unlike FillPath, the path is queued without the CTM; the matrix goes to SelectPane
            // along with the stroke settings instead.
            _pathFlattener.RegisterFile(path, false, _pathQueue);

            EditorProvider context = _contextStack.Peek();
            BoundingBox clip = context.handlerInstance.keywordsSet;
            _rasterizer.ConnectWindow(clip.X1, clip.Y1, clip.X2, clip.Y2);
            // The scale returned here is passed on to the span renderer at the end.
            double scale = _rasterizer.SelectPane(_pathFlattener, strokeContext, _CTM, 1d, false, strokeAdjustment);

            // Packs color, given as R, G, B, A bytes, into an ARGB int: {0x10, 0x20, 0x30, 0xFF}
            // gives 0xFF102030, which is a negative int once alpha reaches 128.
            int argb = (color[3] << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
            CommandProvider renderer = _surface.AllocateCommand(_width);
            _paintSettings.addressCount = renderer.AddMenu(argb);
            // The compositor is chosen by the top entry's blend mode.
            renderer.messageList = _blendModeCompositors[(int)context.wrapperCollection];

            // With a soft mask on the top entry, _clipMask is set up over the clip box and
            // attached; otherwise it is detached, because _paintSettings is shared and may still
            // hold the mask from an earlier call.
            if (context.handlerInstance.handlerInstance != null)
            {
                _clipMask.FormatDomain(context.handlerInstance.handlerInstance, clip.X1, clip.Y1, clip.Width, clip.Height);
                _paintSettings.handlerSet = _clipMask;
            }
            else
            {
                _paintSettings.handlerSet = null;
            }

            _spanRenderer.JoinDeployment(_rasterizer, _paintSettings, renderer, false, scale);
        }

        /// <summary>
        /// Same reset-flatten-rasterize-render sequence as StrokePath, but the path goes to the
        /// flattener with the CTM and true, the fill rule is set on the rasterizer instead of
        /// stroke settings, and the span scale is fixed at 1.
        /// </summary>
        internal void FillPath(GraphicPath path, PdfFillMode fillMode, bool paintFlag, byte[] color)
        {
            _edgeList.CloseConfig();
            _segmentList.CloseConfig();
            _pathQueue.CloseConfig();
            _rasterizer.BatchBuildImage();

            _pathFlattener.DeleteVector(1d);
            _pathFlattener.ConnectWindow(path, _CTM, true, _pathQueue);

            EditorProvider context = _contextStack.Peek();
            BoundingBox clip = context.handlerInstance.keywordsSet;
            _rasterizer.ConnectWindow(clip.X1, clip.Y1, clip.X2, clip.Y2);
            _rasterizer.RemoveVector(_pathFlattener, 0);
            _rasterizer.ResolveIcon = fillMode;

            int argb = (color[3] << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
            CommandProvider renderer = _surface.AllocateCommand(_width);
            _paintSettings.addressCount = renderer.AddMenu(argb);
            // paintFlag sits on the shared paint settings only for this fill and is reset to false
            // afterwards, so strokes, which never set it, do not inherit it.
            _paintSettings.rootCancel = paintFlag;
            renderer.messageList = _blendModeCompositors[(int)context.wrapperCollection];

            if (context.handlerInstance.handlerInstance != null)
            {
                _clipMask.FormatDomain(context.handlerInstance.handlerInstance, clip.X1, clip.Y1, clip.Width, clip.Height);
                _paintSettings.handlerSet = _clipMask;
            }
            else
            {
                _paintSettings.handlerSet = null;
            }

            _spanRenderer.JoinDeployment(_rasterizer, _paintSettings, renderer, false, 1d);
            _paintSettings.rootCancel = false;
        }

        /// <summary>
        /// Draws the clip path into a mask surface sized to its bounds and hands the mask and box
        /// to the top entry through UnregisterNetwork. A stroked clip flattens with an identity
        /// matrix and leaves the CTM to SelectPane, like StrokePath; a filled clip uses the CTM
        /// directly, like FillPath.
        /// </summary>
        internal void ClipPath(GraphicPath path, StrokeContext strokeContext, PdfFillMode fillMode, bool extendClip)
        {
            _edgeList.CloseConfig();
            _segmentList.CloseConfig();
            _pathQueue.CloseConfig();
            _rasterizer.BatchBuildImage();

            _pathFlattener.DeleteVector(1d);
            if (strokeContext != null)
            {
                _pathFlattener.ConnectWindow(path, new PdfMatrix(), false, _pathQueue);
            }
            else
            {
                _pathFlattener.ConnectWindow(path, _CTM, true, _pathQueue);
            }

            EditorProvider context = _contextStack.Peek();
            BoundingBox clip = context.handlerInstance.keywordsSet;
            // When the entry's messageList flag and extendClip are both set, the rasterizer window
            // opens to ±999999 instead of the clip box; later, both the clamp to the clip box and
            // the existing mask are skipped.
            bool unbounded = context.handlerInstance.messageList && extendClip;
            if (unbounded)
            {
                _rasterizer.ConnectWindow(-999999d, -999999d, 999999d, 999999d);
            }
            else
            {
                _rasterizer.ConnectWindow(clip.X1, clip.Y1, clip.X2, clip.Y2);
            }

            double scale = 1d;
            if (strokeContext != null)
            {
                // The line scale is the magnitude of M11, or of M12 when M11 is near zero, as
                // under a 90° rotation where M11 is 0.
                double lineScale = System.Math.Abs(_CTM.M11);
                if (lineScale < 0.0001)
                {
                    lineScale = System.Math.Abs(_CTM.M12);
                }
                scale = _rasterizer.SelectPane(_pathFlattener, strokeContext, _CTM, lineScale, false, false);
            }
            else
            {
                _rasterizer.RemoveVector(_pathFlattener, 0);
                _rasterizer.ResolveIcon = fillMode;
            }

            IMaskRenderingSurface maskSurface = null;
            // The mask box comes from the bounds the rasterizer recorded, with the far edges taken
            // one past them; when DisconnectQueue is false, an empty box is used and no mask
            // surface is made.
            var pathBounds = _rasterizer.lastKeywords;
            BoundingBox maskBox = pathBounds.DisconnectQueue ?
                new BoundingBox(pathBounds.sessionLength, pathBounds.messageList, pathBounds.nextAddress + 1, pathBounds.rootCancel + 1) :
                new BoundingBox();

            // Only the far edges are clamped to the clip box; path bounds reaching X2 = 900
            // against a clip ending at 800 give X2 = 800.
            if (!unbounded)
            {
                if (maskBox.X2 > clip.X2)
                {
                    maskBox.X2 = clip.X2;
                }
                if (maskBox.Y2 > clip.Y2)
                {
                    maskBox.Y2 = clip.Y2;
                }
            }

            // An empty or inverted box, such as a path lying wholly past the clip's far edge,
            // skips drawing and leaves maskSurface null.
            if (maskBox.X2 > maskBox.X1 && maskBox.Y2 > maskBox.Y1)
            {
                // A pooled surface of the needed size is reused and only moved to the new box;
                // otherwise a new one is made from the main surface and given the device height.
                maskSurface = _surfacePool.JoinDeployment(maskBox.Width, maskBox.Height);
                if (maskSurface == null)
                {
                    maskSurface = _surface.ProcessAddin(maskBox.X1, maskBox.Y1, maskBox.Width, maskBox.Height);
                    (maskSurface as PdfRenderingSurface).FindXmlFile(_height);
                }
                else
                {
                    maskSurface.MaskBounds.X1 = maskBox.X1;
                    maskSurface.MaskBounds.Y1 = maskBox.Y1;
                    maskSurface.MaskBounds.X2 = maskBox.X2;
                    maskSurface.MaskBounds.Y2 = maskBox.Y2;
                }

                CommandProvider renderer = maskSurface.GetMaskRenderer() as CommandProvider;
                // The existing soft mask is applied while drawing the new mask, except in the
                // unbounded case.
                if (context.handlerInstance.handlerInstance != null && !unbounded)
                {
                    _clipMask.FormatDomain(context.handlerInstance.handlerInstance, clip.X1, clip.Y1, clip.Width, clip.Height);
                    _paintSettings.handlerSet = _clipMask;
                }
                else
                {
                    _paintSettings.handlerSet = null;
                }

                _spanRenderer.JoinDeployment(_rasterizer, _paintSettings, renderer, false, scale);
            }

            // Called even when maskSurface is null, so the entry always receives the clamped box,
            // or an empty one.
            context.handlerInstance.UnregisterNetwork(maskSurface, maskBox, extendClip);
        }

        /// <summary>
        /// The rectangle is intersected with the current clip box: x 10, y 10, size 50 by 50
        /// against a clip of (0,0)-(40,100) gives (10,10)-(40,60). When the entry holds a layer,
        /// the mask is cut from it for that box; otherwise the entry receives a null mask.
        /// </summary>
        internal void ClipRectangle(int x, int y, int width, int height)
        {
            EditorProvider context = _contextStack.Peek();
            BoundingBox clipBox = new BoundingBox(x, y, x + width, y + height);
            clipBox = BoundingBox.Intersect(clipBox, context.handlerInstance.keywordsSet);

            IMaskRenderingSurface maskSurface = null;
            if (context.handlerInstance.wrapperCollection != null)
            {
                maskSurface = context.handlerInstance.wrapperCollection.Extract(clipBox);
            }

            context.handlerInstance.UnregisterNetwork(maskSurface, clipBox, false);
        }

        /// <summary>
        /// Affects only the top entry's clip data.
        /// </summary>
        internal void SetSoftMask(IMaskRenderingSurface softMask)
        {
            _contextStack.Peek().handlerInstance.FormatDomain(softMask);
        }

        /// <summary>
        /// Fills the unit square, mapped through the CTM, with pixels from the image converter; the
        /// optional mask converter is prepared the same way.
        /// </summary>
        internal void DrawImage(ServerConverter image, ServerConverter mask, bool paintFlag)
        {
            // Each converter gets the inverse of the CTM combined with a 1/width, 1/height scale;
            // a 200×100 image contributes factors 0.005 and 0.01 before inversion.
            PdfMatrix imageMatrix = new PdfMatrix(_CTM);
            imageMatrix.Multiply(PdfMatrix.ScaledMatrix(1d / image.TestOutline.Width, 1d / image.TestOutline.Height));
            imageMatrix.Invert();
            image.EnablePlugin = new NodeTable(imageMatrix);

            if (mask != null)
            {
                PdfMatrix maskMatrix = new PdfMatrix(_CTM);
                maskMatrix.Multiply(PdfMatrix.ScaledMatrix(1d / mask.TestOutline.Width, 1d / mask.TestOutline.Height));
                maskMatrix.Invert();
                mask.EnablePlugin = new NodeTable(maskMatrix);
                mask.DeleteEditor();
            }

            _edgeList.CloseConfig();
            _segmentList.CloseConfig();
            _pathQueue.CloseConfig();
            _rasterizer.BatchBuildImage();

            _pathFlattener.DeleteVector(1d);
            // The unit square is the image footprint: passed through the CTM it becomes the device
            // area that receives pixels, bounded by the clip box through the rasterizer window.
            GraphicPath unitSquare = new ContextType(new double[] { 0d, 0d, 1d, 1d });
            _pathFlattener.ConnectWindow(unitSquare, _CTM, false, _pathQueue);

            EditorProvider context = _contextStack.Peek();
            BoundingBox clip = context.handlerInstance.keywordsSet;
            _rasterizer.ConnectWindow(clip.X1, clip.Y1, clip.X2, clip.Y2);
            _rasterizer.RemoveVector(_pathFlattener, 0);

            CommandProvider renderer = _surface.AllocateCommand(_width);
            // No solid colour is painted; AddMenu gets 0 and OrderPane receives the image
            // converter instead.
            _paintSettings.addressCount = renderer.AddMenu(0);
            renderer.messageList = _blendModeCompositors[(int)context.wrapperCollection];

            if (context.handlerInstance.handlerInstance != null)
            {
                _clipMask.FormatDomain(context.handlerInstance.handlerInstance, clip.X1, clip.Y1, clip.Width, clip.Height);
                _paintSettings.handlerSet = _clipMask;
            }
            else
            {
                _paintSettings.handlerSet = null;
            }

            // On a 1×1 target with a ConditionSerializer, the bilinear choice in DrawOpaqueImage,
            // the first strip is overwritten in place with its average colour, read as packed
            // 3-byte RGB. Pixels (10,20,30) and (30,40,50) both become (20,30,40); integer
            // division truncates each average.
            if (_surface.Width == 1 && _surface.Height == 1 && image is ConditionSerializer)
            {
                byte[] pixels = (image.TestOutline.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];
                int red = 0;
                int green = 0;
                int blue = 0;
                for (int i = 0; i < pixels.Length; i += 3)
                {
                    red += pixels[i];
                    green += pixels[i + 1];
                    blue += pixels[i + 2];
                }

                int pixelCount = pixels.Length / 3;
                red /= pixelCount;
                green /= pixelCount;
                blue /= pixelCount;

                for (int i = 0; i < pixels.Length; i += 3)
                {
                    pixels[i] = (byte)red;
                    pixels[i + 1] = (byte)green;
                    pixels[i + 2] = (byte)blue;
                }
            }

            // As in FillPath, paintFlag lives on the shared paint settings only for this call.
            _paintSettings.rootCancel = paintFlag;
            _spanRenderer.OrderPane(_rasterizer, _paintSettings, renderer, image);
            _paintSettings.rootCancel = false;
        }

        /// <summary>
        /// Measures the image's device size as the lengths of two unit-square edges mapped by the
        /// CTM, rounded to nearest: width from (0,0)-(1,0), height from (1,0)-(1,1). A CTM scaling
        /// by 200 and 100 gives 200 and 100, and a 90° rotation with the same scales gives the same
        /// lengths.
        /// </summary>
        private void GetImageDeviceSize(out int width, out int height)
        {
            double x0, y0;
            _CTM.TransformPoint(0d, 0d, out x0, out y0);
            double x1, y1;
            _CTM.TransformPoint(1d, 0d, out x1, out y1);
            double x2, y2;
            _CTM.TransformPoint(1d, 1d, out x2, out y2);

            width = (int)(System.Math.Sqrt((x1 - x0) * (x1 - x0) + (y1 - y0) * (y1 - y0)) + 0.5);
            height = (int)(System.Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1)) + 0.5);
        }

        /// <summary>
        /// Downscaling options are chosen only when the device size fits within the image in both
        /// directions: a 400×300 image drawn at 200×150 downscales, but at 500×150 upscales. alpha
        /// becomes a byte rounded to nearest, so 0.5 gives 128 and 1.0 gives 255.
        /// </summary>
        internal void DrawOpaqueImage(PdfVisualImage image, double alpha, bool paintFlag, PdfRendererImageOptions options)
        {
            int deviceWidth, deviceHeight;
            GetImageDeviceSize(out deviceWidth, out deviceHeight);

            PdfRendererImageScalingMode scalingMode;
            if (deviceWidth <= image.Width && deviceHeight <= image.Height)
            {
                scalingMode = options.OpaqueImageDownscalingMode;
            }
            else
            {
                scalingMode = options.OpaqueImageUpscalingMode;
            }

            byte opacity = (byte)(alpha * 255d + 0.5);
            ServerConverter converter = null;
            // Only the three listed modes assign a converter; the bicubic one also gets a filter
            // set up from a MemoryTree.
            switch (scalingMode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    converter = new OptionsConverter(image, null, opacity);
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    converter = new ConditionSerializer(image, null, opacity);
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    {
                        GroupDictionary filter = new GroupDictionary();
                        filter.CloneFunction(new MemoryTree(), true);
                        converter = new ActivityProvider(image, null, filter, opacity);
                        break;
                    }
            }

            DrawImage(converter, null, paintFlag);
        }

        /// <summary>
        /// Builds the mask converter first, picked by the mask's bit depth (1 or 8) and by whether
        /// it shrinks or is marked Interpolate. Then it builds the image converter from the
        /// transparent-image scaling options.
        /// </summary>
        internal void DrawTransparentImage(PdfVisualImage image, double alpha, bool paintFlag, PdfRendererImageOptions options)
        {
            int deviceWidth, deviceHeight;
            GetImageDeviceSize(out deviceWidth, out deviceHeight);

            byte opacity = (byte)(alpha * 255d + 0.5);
            ServerConverter converter = null;
            ServerConverter maskConverter = null;

            if (image.Mask != null)
            {
                switch (image.Mask.BitsPerComponent)
                {
                    case 1:
                        {
                            // The 1-bit mask is read through a fixed palette, the way indexed
                            // images use theirs.
                            byte[] palette = new byte[] { 0, 0, 0, 255, 255, 255, 255, 255 };
                            // The filtered converter is used when the mask shrinks or asks for
                            // interpolation; a mask enlarged without Interpolate uses the
                            // unfiltered one. Depths other than 1 and 8 leave maskConverter null.
                            if ((deviceWidth <= image.Mask.Width && deviceHeight <= image.Mask.Height) || image.Mask.Interpolate)
                            {
                                GroupDictionary filter = new GroupDictionary();
                                filter.CloneFunction(new MemoryTree(), true);
                                maskConverter = new Bookmark(image.Mask, null, filter, palette, opacity);
                            }
                            else
                            {
                                maskConverter = new ReferenceEditor(image.Mask, null, palette, opacity);
                            }
                            break;
                        }
                    case 8:
                        {
                            if ((deviceWidth <= image.Mask.Width && deviceHeight <= image.Mask.Height) || image.Mask.Interpolate)
                            {
                                GroupDictionary filter = new GroupDictionary();
                                filter.CloneFunction(new MemoryTree(), true);
                                maskConverter = new MenuSite(image.Mask, null, filter, opacity);
                            }
                            else
                            {
                                maskConverter = new DockingPaneSettings(image.Mask, null, opacity);
                            }
                            break;
                        }
                }
            }

            PdfRendererImageScalingMode scalingMode;
            if (deviceWidth <= image.Width && deviceHeight <= image.Height)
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
                    // The nearest-neighbour converter is built without maskConverter while the
                    // other two take it; maskConverter still reaches DrawImage as the mask in
                    // every mode.
                    converter = new BitmapAttribute(image, null, opacity);
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    converter = new DatabaseSettings(image, null, opacity, maskConverter);
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    {
                        GroupDictionary filter = new GroupDictionary();
                        filter.CloneFunction(new MemoryTree(), true);
                        converter = new TextFileEditor(image, null, filter, opacity, maskConverter);
                        break;
                    }
            }

            DrawImage(converter, maskConverter, paintFlag);
        }

        /// <summary>
        /// Takes its scaling mode from the indexed-image options; two of its three converter types,
        /// nearest-neighbour and bicubic, are the ones DrawTransparentImage uses for 8-bit masks.
        /// </summary>
        internal void DrawGrayImage(PdfVisualImage image, double alpha, bool paintFlag, PdfRendererImageOptions options)
        {
            int deviceWidth, deviceHeight;
            GetImageDeviceSize(out deviceWidth, out deviceHeight);

            PdfRendererImageScalingMode scalingMode;
            if (deviceWidth <= image.Width && deviceHeight <= image.Height)
            {
                scalingMode = options.IndexedImageDownscalingMode;
            }
            else
            {
                scalingMode = options.IndexedImageUpscalingMode;
            }

            byte opacity = (byte)(alpha * 255d + 0.5);
            ServerConverter converter = null;
            switch (scalingMode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    converter = new DockingPaneSettings(image, null, opacity);
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    converter = new FunctionInvoker(image, null, opacity);
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    {
                        GroupDictionary filter = new GroupDictionary();
                        filter.CloneFunction(new MemoryTree(), true);
                        converter = new MenuSite(image, null, filter, opacity);
                        break;
                    }
            }

            DrawImage(converter, null, paintFlag);
        }

        /// <summary>
        /// Passes the palette to every converter; the nearest-neighbour and bicubic types match
        /// those used for 1-bit masks in DrawTransparentImage.
        /// </summary>
        internal void DrawIndexedImage(PdfVisualImage image, byte[] palette, double alpha, bool paintFlag, PdfRendererImageOptions options)
        {
            int deviceWidth, deviceHeight;
            GetImageDeviceSize(out deviceWidth, out deviceHeight);

            PdfRendererImageScalingMode scalingMode;
            if (deviceWidth <= image.Width && deviceHeight <= image.Height)
            {
                scalingMode = options.IndexedImageDownscalingMode;
            }
            else
            {
                scalingMode = options.IndexedImageUpscalingMode;
            }

            byte opacity = (byte)(alpha * 255d + 0.5);
            ServerConverter converter = null;
            switch (scalingMode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    converter = new ReferenceEditor(image, null, palette, opacity);
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    converter = new ToolboxFactory(image, null, palette, opacity);
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    {
                        GroupDictionary filter = new GroupDictionary();
                        filter.CloneFunction(new MemoryTree(), true);
                        converter = new Bookmark(image, null, filter, palette, opacity);
                        break;
                    }
            }

            DrawImage(converter, null, paintFlag);
        }

        /// <summary>
        /// Differs from DrawIndexedImage only in its pair of scaling options and in using
        /// DomainToken for bicubic.
        /// </summary>
        internal void DrawBlackWhiteImage(PdfVisualImage image, byte[] palette, double alpha, bool paintFlag, PdfRendererImageOptions options)
        {
            int deviceWidth, deviceHeight;
            GetImageDeviceSize(out deviceWidth, out deviceHeight);

            PdfRendererImageScalingMode scalingMode;
            if (deviceWidth <= image.Width && deviceHeight <= image.Height)
            {
                scalingMode = options.BlackWhiteImageDownscalingMode;
            }
            else
            {
                scalingMode = options.BlackWhiteImageUpscalingMode;
            }

            byte opacity = (byte)(alpha * 255d + 0.5);
            ServerConverter converter = null;
            switch (scalingMode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    converter = new ReferenceEditor(image, null, palette, opacity);
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    converter = new ToolboxFactory(image, null, palette, opacity);
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    {
                        GroupDictionary filter = new GroupDictionary();
                        filter.CloneFunction(new MemoryTree(), true);
                        converter = new DomainToken(image, null, filter, palette, opacity);
                        break;
                    }
            }

            DrawImage(converter, null, paintFlag);
        }

        /// <summary>
        /// Copies all of source, starting at its own bounds origin, to the destination without a
        /// mask.
        /// </summary>
        internal void CopySurface(PdfRenderingSurface source, int destinationX, int destinationY)
        {
            CopySurface(source, source.Bounds.X1, source.Bounds.Y1, source.Width, source.Height, destinationX, destinationY, null, 0);
        }

        /// <summary>
        /// Composites through the compositor of the current blend mode; the clip box and the
        /// entry's soft mask are not applied, only the mask argument.
        /// </summary>
        internal void CopySurface(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height,
            int destinationX, int destinationY, IMaskRenderingSurface mask, int maskMode)
        {
            CommandProvider renderer = _surface.AllocateCommand(_width);
            EditorProvider context = _contextStack.Peek();
            renderer.messageList = _blendModeCompositors[(int)context.wrapperCollection];
            renderer.CopyDeployment(source, sourceX, sourceY, width, height, destinationX, destinationY, mask, maskMode);
        }

        /// <summary>
        /// This form anchors tile coverage at the clip origin; FillTilingPatternFromOrigin anchors
        /// it at device (0,0).
        /// </summary>
        internal void FillTilingPattern(GraphicPattern pattern, double alpha)
        {
            FillTilingPattern(pattern, alpha, true);
        }

        internal void FillTilingPatternFromOrigin(GraphicPattern pattern, double alpha)
        {
            FillTilingPattern(pattern, alpha, false);
        }

        /// <summary>
        /// Tiles are first copied into a surface the size of the clip, and that surface is
        /// composited once through the soft mask. The covered area starts at the clip origin or
        /// at the device origin, depending on relativeToClip.
        /// </summary>
        private void FillTilingPattern(GraphicPattern pattern, double alpha, bool relativeToClip)
        {
            // An empty clip would give a zero-size pattern surface, so nothing is drawn.
            EditorProvider context = _contextStack.Peek();
            if (context.handlerInstance.keywordsSet.Width == 0 || context.handlerInstance.keywordsSet.Height == 0)
            {
                return;
            }

            BoundingBox clip = context.handlerInstance.keywordsSet;
            PdfRenderingSurface tile = pattern.Tile;
            // Pattern space is placed by the page matrix, not the current CTM.
            PdfMatrix patternMatrix = new PdfMatrix(_pageCTM);
            patternMatrix.Multiply(pattern.Matrix);

            // Tiles count as aligned when the bbox starts at the origin, equals the step, and the
            // matrix only scales or turns by 90°; then tiles can be placed from the translation
            // plus whole multiples of the tile size.
            bool alignedTiles =
                pattern.Bbox[0] == 0d && pattern.Bbox[1] == 0d &&
                pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep &&
                (patternMatrix.IsScaled() || patternMatrix.Is90Rotated());

            double[] tileRect = patternMatrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);
            double tileWidth = tileRect[2] - tileRect[0];
            double tileHeight = tileRect[3] - tileRect[1];
            // Steps are truncated device tile sizes, at least 1: 12.7 gives 12 and 0.4 gives 1,
            // which also keeps the divisions below away from zero.
            int stepX = (int)tileWidth;
            int stepY = (int)tileHeight;
            if (stepX == 0)
            {
                stepX = 1;
            }
            if (stepY == 0)
            {
                stepY = 1;
            }

            int originX = relativeToClip ? clip.X1 : 0;
            int originY = relativeToClip ? clip.Y1 : 0;

            PdfMatrix inverseMatrix = new PdfMatrix(patternMatrix);
            inverseMatrix.Invert();
            // The covered device area is mapped back into pattern space to find tile indices.
            double[] area = inverseMatrix.TransformRectangle((double)originX, (double)originY, (double)clip.X2, (double)clip.Y2);

            // Each range is widened by one bbox on its side: area x from 0 to 95, bbox [0,0,10,10]
            // and XStep 10 give columns floor(-1) = -1 through ceil(9.5) = 10.
            int firstColumn = (int)System.Math.Floor((area[0] - pattern.Bbox[2]) / pattern.XStep);
            int lastColumn = (int)System.Math.Ceiling((area[2] - pattern.Bbox[0]) / pattern.XStep);
            int firstRow = (int)System.Math.Floor((area[1] - pattern.Bbox[3]) / pattern.YStep);
            int lastRow = (int)System.Math.Ceiling((area[3] - pattern.Bbox[1]) / pattern.YStep);

            if (alignedTiles)
            {
                int translateX = (int)(patternMatrix.TX + 0.5);
                int translateY = (int)(patternMatrix.TY + 0.5);

                // Integer division truncates toward zero, so one is subtracted when the clip edge
                // lies before the translation: (5 - 20) / 10 truncates to -1 and becomes -2, the
                // column starting left of x = 5 when translation is 20. The range only grows here.
                int clipColumn = (clip.X1 - translateX) / stepX;
                if (clip.X1 < translateX)
                {
                    clipColumn--;
                }
                if (clipColumn < firstColumn)
                {
                    firstColumn = clipColumn;
                }

                // Far edges test with <=, so a clip edge exactly on the translation also moves
                // back one.
                clipColumn = (clip.X2 - translateX) / stepX;
                if (clip.X2 <= translateX)
                {
                    clipColumn--;
                }
                if (clipColumn > lastColumn)
                {
                    lastColumn = clipColumn;
                }

                int clipRow = (clip.Y1 - translateY) / stepY;
                if (clip.Y1 < translateY)
                {
                    clipRow--;
                }
                if (clipRow < firstRow)
                {
                    firstRow = clipRow;
                }

                clipRow = (clip.Y2 - translateY) / stepY;
                if (clip.Y2 <= translateY)
                {
                    clipRow--;
                }
                if (clipRow > lastRow)
                {
                    lastRow = clipRow;
                }
            }

            // Offset of the bbox corner from the pattern origin in device space; the unaligned
            // loop adds it to each transformed step position.
            double offsetX = tileRect[0] - patternMatrix.TX;
            double offsetY = tileRect[1] - patternMatrix.TY;

            // Tiles are gathered in a clip-sized surface through a child context, so the copies
            // use that context's own base state instead of this one's clip and mask.
            PdfRenderingSurface patternSurface = _surface.CreateCompatibleSurface(0, 0, clip.Width, clip.Height);
            ClientContext patternContext = new ClientContext(patternSurface, _width, _height, _spanRenderer.keywordsSet);
            // A nonzero ArgbFill recolours the tile's opaque pixels before any copy; the tile
            // surface itself is changed.
            if (pattern.ArgbFill != 0)
            {
                tile.SetColorForOpaquePixels(pattern.ArgbFill);
            }

            // If the first column starts inside the clip (left > 0), one more column to the left
            // is added so the clip's left edge is covered; rows are handled the same way.
            int left = (int)(patternMatrix.TX + firstColumn * tileWidth + 0.5) - clip.X1;
            if (left > 0)
            {
                firstColumn--;
            }
            int top = (int)(patternMatrix.TY + firstRow * tileHeight + 0.5) - clip.Y1;
            if (top > 0)
            {
                firstRow--;
            }

            IMaskRenderingSurface softMask = context.handlerInstance.handlerInstance;
            int sourceX, sourceY, destinationX, destinationY, copyWidth, copyHeight;

            if (alignedTiles)
            {
                for (int column = firstColumn; column <= lastColumn; column++)
                {
                    // Positions use the unrounded tile size times the index and round once, so
                    // error does not build up: with TX 0 and tile width 12.5, columns 0, 1 and 2
                    // land at 0, 13 and 25.
                    left = (int)(patternMatrix.TX + column * tileWidth + 0.5) - clip.X1;
                    if (left + tile.Bounds.Width < 0 || left >= clip.Width)
                    {
                        continue;
                    }

                    // A tile hanging off the left edge is cut: left = -3 with a 10-pixel tile
                    // gives sourceX 3, destinationX 0 and copyWidth 7; the right edge is then
                    // trimmed to the clip width.
                    if (left < 0)
                    {
                        sourceX = -left;
                        destinationX = 0;
                        copyWidth = tile.Bounds.Width + left;
                    }
                    else
                    {
                        sourceX = 0;
                        destinationX = left;
                        copyWidth = tile.Bounds.Width;
                    }
                    if (destinationX + copyWidth > clip.Width)
                    {
                        copyWidth = clip.Width - destinationX;
                    }

                    for (int row = firstRow; row <= lastRow; row++)
                    {
                        top = (int)(patternMatrix.TY + row * tileHeight + 0.5) - clip.Y1;
                        if (top + tile.Bounds.Height < 0 || top >= clip.Height)
                        {
                            continue;
                        }

                        if (top < 0)
                        {
                            sourceY = -top;
                            destinationY = 0;
                            copyHeight = tile.Bounds.Height - sourceY;
                        }
                        else
                        {
                            sourceY = 0;
                            destinationY = top;
                            copyHeight = tile.Bounds.Height;
                        }
                        if (destinationY + copyHeight > clip.Height)
                        {
                            copyHeight = clip.Height - destinationY;
                        }

                        // patternContext coordinates start at the clip origin, which is why every
                        // position subtracts clip.X1 and clip.Y1.
                        patternContext.CopySurface(tile, sourceX, sourceY, copyWidth, copyHeight, destinationX, destinationY, null, 0);
                    }
                }
            }
            else
            {
                // Each tile is placed at its step corner mapped by the full pattern matrix plus
                // the bbox offset, so skewed or rotated lattices are placed tile by tile, each
                // copied as an upright rectangle.
                for (int column = firstColumn; column <= lastColumn; column++)
                {
                    for (int row = firstRow; row <= lastRow; row++)
                    {
                        double x = column * pattern.XStep;
                        double y = row * pattern.YStep;
                        patternMatrix.TransformPoint(ref x, ref y);

                        left = (int)(x + offsetX + 0.5) - clip.X1;
                        if (left + tile.Width < 0 || left >= clip.Width)
                        {
                            continue;
                        }
                        top = (int)(y + offsetY + 0.5) - clip.Y1;
                        if (top + tile.Height < 0 || top >= clip.Height)
                        {
                            continue;
                        }

                        if (left < 0)
                        {
                            sourceX = -left;
                            destinationX = 0;
                            copyWidth = tile.Width + left;
                        }
                        else
                        {
                            sourceX = 0;
                            destinationX = left;
                            copyWidth = tile.Width;
                        }
                        if (destinationX + copyWidth > clip.Width)
                        {
                            copyWidth = clip.Width - destinationX;
                        }

                        if (top < 0)
                        {
                            sourceY = -top;
                            destinationY = 0;
                            copyHeight = tile.Height - sourceY;
                        }
                        else
                        {
                            sourceY = 0;
                            destinationY = top;
                            copyHeight = tile.Height;
                        }
                        if (destinationY + copyHeight > clip.Height)
                        {
                            copyHeight = clip.Height - destinationY;
                        }

                        patternContext.CopySurface(tile, sourceX, sourceY, copyWidth, copyHeight, destinationX, destinationY, null, 0);
                    }
                }
            }

            // alpha is used only here, by adjusting the result of merging the soft mask; without a
            // soft mask the tiles are composited without it.
            if (softMask != null)
            {
                softMask = softMask.Merge(softMask, new BoundingBox());
                softMask.Adjust((byte)(255d * alpha + 0.5));
            }

            // The whole pattern surface is composited once at the clip origin through the soft
            // mask.
            CopySurface(patternSurface, 0, 0, patternSurface.Width, patternSurface.Height, clip.X1, clip.Y1, softMask, 0);
        }

        #region Private region

        #region Surface and context

        /// <summary>
        /// _width sizes each command from AllocateCommand and is passed to child contexts; _height
        /// goes to FindXmlFile on this surface and on new mask surfaces.
        /// </summary>
        private int _width;
        private int _height;

        private object _buffer;

        /// <summary>
        /// Graphics-state entries; the bottom one, made in the constructor, stays for the life of
        /// the context.
        /// </summary>
        private Stack<EditorProvider> _contextStack;

        private PdfRenderingSurface _surface;

        #endregion

        #region Matrix

        /// <summary>
        /// Combined matrix read by every path and image call; only ConcatenateMatrix rebuilds it.
        /// </summary>
        private PdfMatrix _CTM;

        /// <summary>
        /// Matrix stored by SetCTM, the starting point for ConcatenateMatrix.
        /// </summary>
        private PdfMatrix _parentCTM;

        private PdfMatrix _pageCTM;

        #endregion

        #region Rasterization

        /// <summary>
        /// Paint settings shared by all draw calls; the mask and paint flag fields are overwritten
        /// or reset by each method that uses them.
        /// </summary>
        private AddinScope _paintSettings;
        /// <summary>
        /// Set up over the current clip box whenever the top entry has a soft mask.
        /// </summary>
        private GroupTree _clipMask;
        private BookmarkList _edgeList;
        private GroupTable _edgeTable;
        private FormLoader _segmentList;
        private AddinQueue _pathQueue;
        private PartitionLayout _pathFlattener;
        private LineSite _rasterizer;
        private FileOptions _spanRenderer;
        /// <summary>
        /// Pool that receives released layers in RestoreState and supplies mask surfaces in
        /// ClipPath.
        /// </summary>
        private FormAttribute _surfacePool;

        #endregion

        #region Others

        /// <summary>
        /// 16 slots, one per blend mode value cast to int.
        /// </summary>
        private const int _blendModeCount = 0x10;

        private TeltanexSettings[] _blendModeCompositors;

        #endregion

        #endregion
    }
}
