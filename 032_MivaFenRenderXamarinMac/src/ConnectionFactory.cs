/*
 * Drives a rasterizing renderer over one PdfRenderingSurface. It fills or strokes paths onto the
 * surface, turns paths and rectangles into clip masks, draws images through resampling sources and
 * copies other surfaces in. Tiling patterns are laid out on an offscreen surface and then
 * composited. Every drawing call reads the top AssemblyResolver on stateStack: its pathCache
 * carries the clip box (nextData) and an optional clip mask, and its managerAvailable picks the
 * entry of blendOperators. Geometry uses currentMatrix, which OpenPartition rebuilds from
 * baseMatrix, while pattern placement starts from patternMatrix. The path helpers are shared
 * fields that each drawing call prepares with OpenDialog and SearchTreeNode before adding its own
 * path.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac {
    internal class ConnectionFactory {
        /// <summary>
        /// Wires the helpers together: edgeList wraps edgeTable, pathFlattener takes segmentBuffer,
        /// rasterizer takes edgeList and spanFiller takes the palette. It then pushes one base
        /// state whose clip box is the whole surface. DetachOptions never pops below this base
        /// state, so every Peek in the class finds a state. blendOperators has 16 slots indexed by
        /// the int value of a PdfBlendMode, and slots 0 and 12 to 15 each get their own
        /// AspectDictionary instance.
        /// </summary>
        internal ConnectionFactory(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface surface, int contextMode, int surfaceMode, int[] palette) {
            targetSurface = surface;
            this.contextMode = contextMode;
            this.surfaceMode = surfaceMode;
            // Three separate matrix objects: currentMatrix is updated in place by OpenPartition,
            // while the other two are replaced by copies in their setters.
            currentMatrix = new MivaFen.Graphics.PdfMatrix();
            baseMatrix = new MivaFen.Graphics.PdfMatrix();
            patternMatrix = new MivaFen.Graphics.PdfMatrix();
            fillOptions = new PartitionAttribute();
            edgeTable = new FormService();
            edgeList = new StoreSite(edgeTable);
            segmentBuffer = new ServerLoader();
            pathSegments = new PartitionDictionary();
            pathFlattener = new ActionTable(1, segmentBuffer);
            rasterizer = new DialogManager(edgeList);
            spanFiller = new ClientManager(palette);
            clipMask = new BuilderTree();
            maskSurfacePool = new VectorTree();
            stateStack = new Stack<AssemblyResolver>();
            // The same surfaceMode is applied here to the target and later to each mask surface
            // newly created in QuoteTeltanex.
            surface.ExtractAddin(surfaceMode);
            var clipState = new LineService();
            // Both boxes start as the full surface. nextData is the clip rectangle that every
            // drawing call reads from the top state.
            clipState.namesAvailable = new MivaFen.Rendering.Core.BoundingBox(surface.Bounds);
            clipState.nextData = new MivaFen.Rendering.Core.BoundingBox(surface.Bounds);
            var initialState = new AssemblyResolver();
            initialState.pathCache = clipState;
            stateStack.Push(initialState);
            // Indexed by (int)managerAvailable of the top state, so a blend mode value must lie
            // between 0 and 15.
            blendOperators = new LineStack[16];
            blendOperators[0] = new AspectDictionary();
            blendOperators[1] = new IconHelper();
            blendOperators[2] = new TextFileOptions();
            blendOperators[3] = new DatabaseType();
            blendOperators[4] = new XmlFile();
            blendOperators[5] = new IconDictionary();
            blendOperators[6] = new AssistantSettings();
            blendOperators[7] = new ControlInfo();
            blendOperators[8] = new ComponentLoader();
            blendOperators[9] = new DomainToken();
            blendOperators[10] = new ImageConverter();
            blendOperators[11] = new AssemblyInfo();
            blendOperators[12] = new AspectDictionary();
            blendOperators[13] = new AspectDictionary();
            blendOperators[14] = new AspectDictionary();
            blendOperators[15] = new AspectDictionary();
        }

        int contextMode;
        int surfaceMode;
        /// <summary>
        /// Held for callers through InsertDatabase; nothing in this class reads it.
        /// </summary>
        object userState;
        MivaFen.Graphics.PdfMatrix currentMatrix;
        MivaFen.Graphics.PdfMatrix baseMatrix;
        MivaFen.Graphics.PdfMatrix patternMatrix;
        /// <summary>
        /// CleanProject pushes, DetachOptions pops, and drawing calls read only the top entry.
        /// </summary>
        Stack<AssemblyResolver> stateStack;
        LineStack[] blendOperators;
        /// <summary>
        /// Shared by every call that draws spans. Each call overwrites filterHeader and
        /// childPropStore, and the calls that set lastTimer reset it to false afterward.
        /// </summary>
        PartitionAttribute fillOptions;
        /// <summary>
        /// Reused by every call that applies a clip mask; ListLine reloads it with the current mask
        /// and clip box before it is attached to fillOptions.
        /// </summary>
        BuilderTree clipMask;
        FormService edgeTable;
        StoreSite edgeList;
        ServerLoader segmentBuffer;
        PartitionDictionary pathSegments;
        ActionTable pathFlattener;
        DialogManager rasterizer;
        ClientManager spanFiller;
        /// <summary>
        /// QuoteTeltanex takes mask surfaces from this pool, and DetachOptions hands them back.
        /// </summary>
        VectorTree maskSurfacePool;
        MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface targetSurface;
        internal object InsertDatabase {
            get { return userState; }
            set { userState = value; }
        }
        /// <summary>
        /// Returns the current baseMatrix object. BatchBuildSymbol replaces the field with a new
        /// copy rather than changing this object, so a reference obtained earlier keeps the earlier
        /// matrix.
        /// </summary>
        internal MivaFen.Graphics.PdfMatrix DisconnectMenu => baseMatrix;
        internal MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface SearchTreeNode => targetSurface;

        /// <summary>
        /// Returns the clip mask of the top state, which the drawing calls test for null before
        /// use.
        /// </summary>
        internal MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface UncheckReference() {
            return stateStack.Peek().pathCache.pathCache;
        }

        /// <summary>
        /// Resets currentMatrix from baseMatrix and then multiplies in matrix, so consecutive calls
        /// replace the transform instead of accumulating it. The currentMatrix object itself is
        /// updated in place.
        /// </summary>
        internal void OpenPartition(MivaFen.Graphics.PdfMatrix matrix) {
            currentMatrix.UpdateFrom(baseMatrix);
            currentMatrix.Multiply(matrix);
        }

        /// <summary>
        /// Only the base is replaced; currentMatrix keeps its value until the next OpenPartition
        /// call.
        /// </summary>
        internal void BatchBuildSymbol(MivaFen.Graphics.PdfMatrix matrix) {
            baseMatrix = new MivaFen.Graphics.PdfMatrix(matrix);
        }

        /// <summary>
        /// The copy is read only by TestImage and DeployNode as the first factor of the pattern
        /// transform.
        /// </summary>
        internal void RegisterTeltanex(MivaFen.Graphics.PdfMatrix matrix) {
            patternMatrix = new MivaFen.Graphics.PdfMatrix(matrix);
        }

        /// <summary>
        /// Reports the top clip box as origin and size through the ref parameters; the incoming
        /// values are ignored.
        /// </summary>
        internal void ChangeFile(ref int x, ref int y, ref int width, ref int height) {
            var state = stateStack.Peek();
            x = state.pathCache.nextData.X1;
            y = state.pathCache.nextData.Y1;
            width = state.pathCache.nextData.Width;
            height = state.pathCache.nextData.Height;
        }

        /// <summary>
        /// Clears the whole target with the four channel bytes, whatever the clip box or blend
        /// mode.
        /// </summary>
        internal void PrintFunction(byte channel1, byte channel2, byte channel3, byte channel4) {
            targetSurface.Clear(channel1, channel2, channel3, channel4);
        }

        /// <summary>
        /// Pushes a state constructed from the current top and tags it with name, so DetachOptions
        /// can unwind back to it. A null name gives an untagged save.
        /// </summary>
        internal void CleanProject(String name) {
            var state = new AssemblyResolver(stateStack.Peek());
            state.nextData = name;
            stateStack.Push(state);
        }

        /// <summary>
        /// The blend mode is stored on the top state only, so popping that state discards it.
        /// </summary>
        internal void CopyConnection(MivaFen.Graphics.PdfBlendMode blendMode) {
            stateStack.Peek().managerAvailable = blendMode;
        }

        internal MivaFen.Graphics.PdfBlendMode PrintEditor() {
            return stateStack.Peek().managerAvailable;
        }

        /// <summary>
        /// With a name, pops states until the one tagged with that name has been removed or only
        /// the base remains. Without a name it pops exactly one state. When only the base remains,
        /// nothing happens. Example: for a stack of base, A("g"), B, C, the name "g" pops C, then
        /// B, then A.
        /// </summary>
        internal void DetachOptions(String name) {
            if (stateStack.Count > 1) {
                AssemblyResolver state;
                if (name != null) {
                    state = stateStack.Pop();
                    while (state.nextData != name && stateStack.Count > 1) {
                        state = stateStack.Pop();
                    }
                } else {
                    state = stateStack.Pop();
                }
                // The surface checked is managerAvailable of the last popped state. It is cleared
                // and returned to the pool when only the base remains, or when the restored top
                // holds a different object. This keeps a surface that the restored state still
                // uses from going back to the pool.
                if (state.pathCache.managerAvailable != null) {
                    if (stateStack.Count == 1 || state.pathCache.managerAvailable != stateStack.Peek().pathCache.managerAvailable) {
                        (state.pathCache.managerAvailable as MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface).Clear(0);
                        maskSurfacePool.ShowGroup(state.pathCache.managerAvailable);
                    }
                }
            }
        }

        /// <summary>
        /// Stroke. The path is flattened without a transform. The rasterizer then receives
        /// currentMatrix and a scale of 1 in AllocateOptions, so the outline is transformed there.
        /// </summary>
        internal void CopyAssistant(MivaFen.Rendering.Core.GraphicPath path, MivaFen.Rendering.Core.StrokeContext stroke, Boolean smoothing, byte[] color) {
            // Every drawing call starts with these same four preparations on the shared helpers
            // before its path is flattened.
            edgeTable.OpenDialog();
            segmentBuffer.OpenDialog();
            pathSegments.OpenDialog();
            rasterizer.SearchTreeNode();
            // FreeProcess receives Expansion raised to at least 1; for example, 0.25 becomes 1 and
            // 3 stays 3.
            double expansion = currentMatrix.Expansion;
            if (expansion < 1) {
                expansion = 1;
            }
            pathFlattener.FreeProcess(expansion);
            pathFlattener.BatchBuildSymbol(path.Start, false, pathSegments);
            AssemblyResolver state = stateStack.Peek();
            // The rasterizer is limited to the top clip box, passed as its two corners.
            rasterizer.UncheckReference(state.pathCache.nextData.X1, state.pathCache.nextData.Y1, state.pathCache.nextData.X2, state.pathCache.nextData.Y2);
            rasterizer.AllocateOptions(pathFlattener, stroke, currentMatrix, 1, false, smoothing);
            // Packs color[3] into the high byte, followed by color[0], color[1] and color[2]; for
            // example, {255, 0, 0, 128} gives 0x80FF0000. A high byte of 128 or more makes the int
            // negative, but the bits are unchanged.
            int argb = color[3] << 24 | color[0] << 16 | color[1] << 8 | color[2];
            DomainStack renderer = targetSurface.ShowContext(contextMode);
            fillOptions.filterHeader = renderer.SelectNode(argb);
            // Selects the blend operator from the top state's blend mode, as described for
            // blendOperators.
            renderer.parentFilter = blendOperators[(int)state.managerAvailable];
            // The else branch clears childPropStore because fillOptions is shared; otherwise a
            // clip mask from an earlier call would stay attached.
            if (state.pathCache.pathCache != null) {
                clipMask.ListLine(state.pathCache.pathCache, state.pathCache.nextData.X1, state.pathCache.nextData.Y1, state.pathCache.nextData.Width, state.pathCache.nextData.Height);
                fillOptions.childPropStore = clipMask;
            } else {
                fillOptions.childPropStore = null;
            }
            spanFiller.OpenPath(rasterizer, fillOptions, renderer, false);
        }

        /// <summary>
        /// Fill. Unlike the stroke, the transform is applied while flattening (OpenPartition with
        /// currentMatrix and true). PrintEditor then hands the segments to the rasterizer, and
        /// DisconnectMenu passes the fill rule.
        /// </summary>
        internal void ShowContext(MivaFen.Rendering.Core.GraphicPath path, MivaFen.Graphics.PdfFillMode fillMode, Boolean smoothing, byte[] color) {
            edgeTable.OpenDialog();
            segmentBuffer.OpenDialog();
            pathSegments.OpenDialog();
            rasterizer.SearchTreeNode();
            pathFlattener.FreeProcess(1);
            pathFlattener.OpenPartition(path.Start, currentMatrix, true, pathSegments);
            AssemblyResolver state = stateStack.Peek();
            rasterizer.UncheckReference(state.pathCache.nextData.X1, state.pathCache.nextData.Y1, state.pathCache.nextData.X2, state.pathCache.nextData.Y2);
            rasterizer.PrintEditor(pathFlattener, 0);
            rasterizer.DisconnectMenu(fillMode);
            int argb = color[3] << 24 | color[0] << 16 | color[1] << 8 | color[2];
            DomainStack renderer = targetSurface.ShowContext(contextMode);
            fillOptions.filterHeader = renderer.SelectNode(argb);
            // Smoothing lives on the shared fillOptions, so it is set only around this fill and
            // turned off again afterward. CopyAssistant does not set it and relies on that reset.
            fillOptions.lastTimer = smoothing;
            renderer.parentFilter = blendOperators[(int)state.managerAvailable];
            if (state.pathCache.pathCache != null) {
                clipMask.ListLine(state.pathCache.pathCache, state.pathCache.nextData.X1, state.pathCache.nextData.Y1, state.pathCache.nextData.Width, state.pathCache.nextData.Height);
                fillOptions.childPropStore = clipMask;
            } else {
                fillOptions.childPropStore = null;
            }
            spanFiller.OpenPath(rasterizer, fillOptions, renderer, false);
            fillOptions.lastTimer = false;
        }

        /// <summary>
        /// Rasterizes a path into a mask surface and hands the mask and its box to the top clip
        /// state through DisableDevice. A stroke is flattened untransformed and outlined with
        /// currentMatrix; a path without a stroke is flattened with currentMatrix and filled with
        /// fillMode.
        /// </summary>
        internal void QuoteTeltanex(MivaFen.Rendering.Core.GraphicPath path, MivaFen.Rendering.Core.StrokeContext stroke, MivaFen.Graphics.PdfFillMode fillMode, Boolean unbounded) {
            edgeTable.OpenDialog();
            segmentBuffer.OpenDialog();
            pathSegments.OpenDialog();
            rasterizer.SearchTreeNode();
            pathFlattener.FreeProcess(1);
            if (stroke != null) {
                pathFlattener.OpenPartition(path.Start, new MivaFen.Graphics.PdfMatrix(), false, pathSegments);
            } else {
                pathFlattener.OpenPartition(path.Start, currentMatrix, true, pathSegments);
            }
            AssemblyResolver state = stateStack.Peek();
            // When the clip state's parentFilter is set and unbounded is true, the rasterizer is
            // opened to ±999999 instead of the clip box. Later steps then skip both the clamping
            // and the existing mask.
            if (state.pathCache.parentFilter && unbounded) {
                rasterizer.UncheckReference(-999999, -999999, 999999, 999999);
            } else {
                rasterizer.UncheckReference(state.pathCache.nextData.X1, state.pathCache.nextData.Y1, state.pathCache.nextData.X2, state.pathCache.nextData.Y2);
            }
            if (stroke != null) {
                // The stroke scale is |M11|, or |M12| when M11 is below 0.0001, as under a 90°
                // rotation; for example, M11 = 0 and M12 = -2 give a scale of 2.
                double scale = Math.Abs(currentMatrix.M11);
                if (scale < 0.0001) {
                    scale = Math.Abs(currentMatrix.M12);
                }
                rasterizer.AllocateOptions(pathFlattener, stroke, currentMatrix, scale, false, false);
            } else {
                rasterizer.PrintEditor(pathFlattener, 0);
                rasterizer.DisconnectMenu(fillMode);
            }
            MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask = null;
            // When activeId.ListServer is true, the box is built from activeId, with 1 added to
            // the last two values so the far edges lie one past the covered pixels. For example,
            // messageToken 10 and nextMessage 19 give X1 10 and X2 20. Otherwise an empty box is
            // used.
            MivaFen.Rendering.Core.BoundingBox maskBounds = rasterizer.activeId.ListServer ? new MivaFen.Rendering.Core.BoundingBox(rasterizer.activeId.messageToken, rasterizer.activeId.parentFilter, rasterizer.activeId.nextMessage + 1, rasterizer.activeId.lastTimer + 1) : new MivaFen.Rendering.Core.BoundingBox();
            // Only the right and bottom edges are clamped to the clip box here.
            if (!(state.pathCache.parentFilter && unbounded)) {
                if (maskBounds.X2 > state.pathCache.nextData.X2) {
                    maskBounds.X2 = state.pathCache.nextData.X2;
                }
                if (maskBounds.Y2 > state.pathCache.nextData.Y2) {
                    maskBounds.Y2 = state.pathCache.nextData.Y2;
                }
            }
            // An empty or inverted box leaves mask null; DisableDevice below still runs with that
            // null mask and the box.
            if (maskBounds.X2 > maskBounds.X1 && maskBounds.Y2 > maskBounds.Y1) {
                mask = maskSurfacePool.OpenPath(maskBounds.Width, maskBounds.Height);
                // On a pool miss, a surface is created from the target at the box position. On a
                // hit, the pooled surface is reused: its nextMessage and lastTimer are set to the
                // box width and height, and its MaskBounds is moved to the box corners.
                if (mask == null) {
                    mask = targetSurface.PrintFunction(maskBounds.X1, maskBounds.Y1, maskBounds.Width, maskBounds.Height);
                    (mask as MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface).ExtractAddin(surfaceMode);
                } else {
                    (mask as MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface).nextMessage = maskBounds.Width;
                    (mask as MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface).lastTimer = maskBounds.Height;
                    mask.MaskBounds.X1 = maskBounds.X1;
                    mask.MaskBounds.Y1 = maskBounds.Y1;
                    mask.MaskBounds.X2 = maskBounds.X2;
                    mask.MaskBounds.Y2 = maskBounds.Y2;
                }
                // The spans are drawn into the mask surface's own renderer, not into the target.
                DomainStack renderer = mask.GetMaskRenderer() as DomainStack;
                // The previous clip mask limits the new mask only in the bounded case; in the
                // unbounded case it is not applied.
                if (state.pathCache.pathCache != null) {
                    if (!(state.pathCache.parentFilter && unbounded)) {
                        clipMask.ListLine(state.pathCache.pathCache, state.pathCache.nextData.X1, state.pathCache.nextData.Y1, state.pathCache.nextData.Width, state.pathCache.nextData.Height);
                        fillOptions.childPropStore = clipMask;
                    } else {
                        fillOptions.childPropStore = null;
                    }
                } else {
                    fillOptions.childPropStore = null;
                }
                spanFiller.OpenPath(rasterizer, fillOptions, renderer, false);
            }
            state.pathCache.DisableDevice(mask, maskBounds, unbounded);
        }

        /// <summary>
        /// Rectangle clip. The box from (x, y) with the given size is intersected with the clip
        /// box; for example, x 10, y 20, width 30, height 40 gives corners (10, 20) and (40, 60)
        /// before intersecting.
        /// </summary>
        internal void SaveDevice(int x, int y, int width, int height) {
            AssemblyResolver state = stateStack.Peek();
            var area = new MivaFen.Rendering.Core.BoundingBox(x, y, x + width, y + height);
            area = MivaFen.Rendering.Core.BoundingBox.Intersect(area, state.pathCache.nextData);
            MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask = null;
            // A mask is extracted only when the clip state holds managerAvailable; otherwise
            // DisableDevice receives a null mask with the intersected box.
            if (state.pathCache.managerAvailable != null) {
                mask = state.pathCache.managerAvailable.Extract(area);
            }
            state.pathCache.DisableDevice(mask, area, false);
        }

        /// <summary>
        /// Passes mask unchanged to the top clip state.
        /// </summary>
        internal void DeployComponent(MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask) {
            stateStack.Peek().pathCache.ListLine(mask);
        }

        /// <summary>
        /// Draws an image by filling the transformed unit square and sampling the source per pixel.
        /// Image pixels are scaled to the unit square by 1/width and 1/height and combined with
        /// currentMatrix. The result is inverted so the source can map device pixels back to image
        /// pixels. For example, a 200 by 100 image uses the scales 0.005 and 0.01.
        /// </summary>
        internal void ReduceReference(QueueSet image, QueueSet mask, Boolean smoothing) {
            var imageMatrix = new MivaFen.Graphics.PdfMatrix(currentMatrix);
            imageMatrix.Multiply(MivaFen.Graphics.PdfMatrix.ScaledMatrix(1.0 / image.SaveDevice.Width, 1.0 / image.SaveDevice.Height));
            imageMatrix.Invert();
            image.QuoteTeltanex = new TextFileSettings(imageMatrix);
            // The mask gets its own inverse from its own size, and ShowContext is called on it
            // before the image is drawn.
            if (mask != null) {
                var maskMatrix = new MivaFen.Graphics.PdfMatrix(currentMatrix);
                maskMatrix.Multiply(MivaFen.Graphics.PdfMatrix.ScaledMatrix(1.0 / mask.SaveDevice.Width, 1.0 / mask.SaveDevice.Height));
                maskMatrix.Invert();
                mask.QuoteTeltanex = new TextFileSettings(maskMatrix);
                mask.ShowContext();
            }
            edgeTable.OpenDialog();
            segmentBuffer.OpenDialog();
            pathSegments.OpenDialog();
            rasterizer.SearchTreeNode();
            pathFlattener.FreeProcess(1);
            // The square (0,0), (1,0), (1,1), (0,1), transformed by currentMatrix, is the image's
            // area on the device, so filling it reaches every destination pixel.
            var unitSquare = new MivaFen.Rendering.Core.GraphicPath();
            unitSquare.DetachProcess(0, 0);
            unitSquare.InsertDatabase(1, 0);
            unitSquare.InsertDatabase(1, 1);
            unitSquare.InsertDatabase(0, 1);
            unitSquare.ExtractAddin();
            pathFlattener.OpenPartition(unitSquare.Start, currentMatrix, false, pathSegments);
            AssemblyResolver state = stateStack.Peek();
            rasterizer.UncheckReference(state.pathCache.nextData.X1, state.pathCache.nextData.Y1, state.pathCache.nextData.X2, state.pathCache.nextData.Y2);
            rasterizer.PrintEditor(pathFlattener, 0);
            DomainStack renderer = targetSurface.ShowContext(contextMode);
            fillOptions.filterHeader = renderer.SelectNode(0);
            renderer.parentFilter = blendOperators[(int)state.managerAvailable];
            if (state.pathCache.pathCache != null) {
                clipMask.ListLine(state.pathCache.pathCache, state.pathCache.nextData.X1, state.pathCache.nextData.Y1, state.pathCache.nextData.Width, state.pathCache.nextData.Height);
                fillOptions.childPropStore = clipMask;
            } else {
                fillOptions.childPropStore = null;
            }
            // For a 1 by 1 target with a GroupSet source, each 3-byte triple in the first strip of
            // the image data is replaced by the per-channel integer average. For example, (10, 20,
            // 30) and (20, 40, 50) both become (15, 30, 40). The averages are written into the
            // strip itself.
            if (targetSurface.Width == 1) {
                if (targetSurface.Height == 1 && image is GroupSet) {
                    byte[] pixels = (image.SaveDevice.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];
                    int sum1 = 0;
                    int sum2 = 0;
                    int sum3 = 0;
                    for (int index = 0; index < pixels.Length; index += 3) {
                        sum1 += pixels[index];
                        sum2 += pixels[index + 1];
                        sum3 += pixels[index + 2];
                    }
                    sum1 /= pixels.Length / 3;
                    sum2 /= pixels.Length / 3;
                    sum3 /= pixels.Length / 3;
                    for (int index = 0; index < pixels.Length; index += 3) {
                        pixels[index] = (byte)sum1;
                        pixels[index + 1] = (byte)sum2;
                        pixels[index + 2] = (byte)sum3;
                    }
                }
            }
            // The smoothing flag is handled the same way as in ShowContext: set around ShowGroup
            // and reset to false afterward.
            fillOptions.lastTimer = smoothing;
            spanFiller.ShowGroup(rasterizer, fillOptions, renderer, image);
            fillOptions.lastTimer = false;
        }

        /// <summary>
        /// Width and height are the rounded lengths of the transformed bottom edge and right edge
        /// of the unit square. For example, a matrix scaling x by 300 and y by 200 gives 300 and
        /// 200; a pure rotation leaves the lengths unchanged.
        /// </summary>
        void GetDeviceSize(out int width, out int height) {
            double x0, y0, x1, y1, x2, y2;
            currentMatrix.TransformPoint(0, 0, out x0, out y0);
            currentMatrix.TransformPoint(1, 0, out x1, out y1);
            currentMatrix.TransformPoint(1, 1, out x2, out y2);
            width = ((int)(Math.Sqrt((x1 - x0) * (x1 - x0) + (y1 - y0) * (y1 - y0)) + 0.5));
            height = ((int)(Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1)) + 0.5));
        }

        /// <summary>
        /// Opaque image. The downscaling option applies only when the device size is no larger than
        /// the image in both directions. For example, a 400 by 300 image shown at 200 by 300
        /// downscales, while at 500 by 100 it upscales. Opacity becomes a rounded byte: 0.5 gives
        /// 128 and 1 gives 255.
        /// </summary>
        internal void CleanWindow(MivaFen.Content.PdfVisualImage image, double opacity, Boolean smoothing, MivaFen.Rendering.PdfRendererImageOptions options) {
            int width, height;
            GetDeviceSize(out width, out height);
            QueueSet source = null;
            MivaFen.Rendering.PdfRendererImageScalingMode scalingMode = MivaFen.Rendering.PdfRendererImageScalingMode.Bicubic;
            if (width <= image.Width && height <= image.Height) {
                scalingMode = options.OpaqueImageDownscalingMode;
            } else {
                scalingMode = options.OpaqueImageUpscalingMode;
            }
            switch (scalingMode) {
                case MivaFen.Rendering.PdfRendererImageScalingMode.NearestNeighbour: {
                        source = new EmulatorHelper(image, null, (byte)(opacity * 255.0 + 0.5));
                    }
                    break;
                // GroupSet, chosen here, is the source type that ReduceReference averages when the
                // target is 1 by 1.
                case MivaFen.Rendering.PdfRendererImageScalingMode.Bilinear: {
                        source = new GroupSet(image, null, (byte)(opacity * 255.0 + 0.5));
                    }
                    break;
                case MivaFen.Rendering.PdfRendererImageScalingMode.Bicubic: {
                        var filter = new PathProvider();
                        filter.ExtractAddin(new OptionsScope(), true);
                        source = new PathContext(image, null, filter, (byte)(opacity * 255.0 + 0.5));
                    }
                    break;
            }
            ReduceReference(source, null, smoothing);
        }

        /// <summary>
        /// Image with a soft mask. The mask source is built first because the Bilinear and Bicubic
        /// image sources take it as a constructor argument; ReduceReference also receives it.
        /// </summary>
        internal void ConnectXmlFile(MivaFen.Content.PdfVisualImage image, double opacity, Boolean smoothing, MivaFen.Rendering.PdfRendererImageOptions options) {
            int width, height;
            GetDeviceSize(out width, out height);
            QueueSet source = null;
            QueueSet maskSource = null;
            byte[] decode;
            MivaFen.Rendering.PdfRendererImageScalingMode scalingMode;
            if (image.Mask != null) {
                int bitsPerComponent = image.Mask.BitsPerComponent;
                // Only masks with 1 or 8 bits per component get a source; any other depth leaves
                // maskSource null.
                switch (bitsPerComponent) {
                    case 1: {
                            decode = new byte[] { 0, 0, 0, 255, 255, 255, 255, 255 };
                            // && binds tighter than ||, so the filtered mask source is used when
                            // the device fits within the mask in both directions, or whenever
                            // Mask.Interpolate is set. This choice uses the mask's own size and
                            // flag, not the options.
                            if (width <= image.Mask.Width && height <= image.Mask.Height || image.Mask.Interpolate) {
                                var filter = new PathProvider();
                                filter.ExtractAddin(new OptionsScope(), true);
                                maskSource = new DirectoryStack(image.Mask, null, filter, decode, (byte)(opacity * 255.0 + 0.5));
                            } else {
                                maskSource = new ControlSet(image.Mask, null, decode, (byte)(opacity * 255.0 + 0.5));
                            }
                        }
                        break;
                    case 8: {
                            if (width <= image.Mask.Width && height <= image.Mask.Height || image.Mask.Interpolate) {
                                var filter = new PathProvider();
                                filter.ExtractAddin(new OptionsScope(), true);
                                maskSource = new PackageFactory(image.Mask, null, filter, (byte)(opacity * 255.0 + 0.5));
                            } else {
                                maskSource = new SolutionStream(image.Mask, null, (byte)(opacity * 255.0 + 0.5));
                            }
                        }
                        break;
                }
            }
            scalingMode = MivaFen.Rendering.PdfRendererImageScalingMode.Bicubic;
            if (width <= image.Width && height <= image.Height) {
                scalingMode = options.TransparentImageDownscalingMode;
            } else {
                scalingMode = options.TransparentImageUpscalingMode;
            }
            // Of the three image sources, only MenuItemLoader is constructed without maskSource.
            switch (scalingMode) {
                case MivaFen.Rendering.PdfRendererImageScalingMode.NearestNeighbour: {
                        source = new MenuItemLoader(image, null, (byte)(opacity * 255.0 + 0.5));
                    }
                    break;
                case MivaFen.Rendering.PdfRendererImageScalingMode.Bilinear: {
                        source = new DialogCollection(image, null, (byte)(opacity * 255.0 + 0.5), maskSource);
                    }
                    break;
                case MivaFen.Rendering.PdfRendererImageScalingMode.Bicubic: {
                        var filter = new PathProvider();
                        filter.ExtractAddin(new OptionsScope(), true);
                        source = new VectorSet(image, null, filter, (byte)(opacity * 255.0 + 0.5), maskSource);
                    }
                    break;
            }
            ReduceReference(source, maskSource, smoothing);
        }

        /// <summary>
        /// Same selection as CleanWindow, but driven by the indexed-image options and without a
        /// palette.
        /// </summary>
        internal void ExitDatabase(MivaFen.Content.PdfVisualImage image, double opacity, Boolean smoothing, MivaFen.Rendering.PdfRendererImageOptions options) {
            int width, height;
            GetDeviceSize(out width, out height);
            QueueSet source = null;
            MivaFen.Rendering.PdfRendererImageScalingMode scalingMode = MivaFen.Rendering.PdfRendererImageScalingMode.Bicubic;
            if (width <= image.Width && height <= image.Height) {
                scalingMode = options.IndexedImageDownscalingMode;
            } else {
                scalingMode = options.IndexedImageUpscalingMode;
            }
            switch (scalingMode) {
                case MivaFen.Rendering.PdfRendererImageScalingMode.NearestNeighbour: {
                        source = new SolutionStream(image, null, (byte)(opacity * 255.0 + 0.5));
                    }
                    break;
                case MivaFen.Rendering.PdfRendererImageScalingMode.Bilinear: {
                        source = new Template(image, null, (byte)(opacity * 255.0 + 0.5));
                    }
                    break;
                case MivaFen.Rendering.PdfRendererImageScalingMode.Bicubic: {
                        var filter = new PathProvider();
                        filter.ExtractAddin(new OptionsScope(), true);
                        source = new PackageFactory(image, null, filter, (byte)(opacity * 255.0 + 0.5));
                    }
                    break;
            }
            ReduceReference(source, null, smoothing);
        }

        /// <summary>
        /// Every source receives palette. The NearestNeighbour and Bilinear types match
        /// SaveDockingPane; only the Bicubic type differs.
        /// </summary>
        internal void DisableServer(MivaFen.Content.PdfVisualImage image, byte[] palette, double opacity, Boolean smoothing, MivaFen.Rendering.PdfRendererImageOptions options) {
            int width, height;
            GetDeviceSize(out width, out height);
            QueueSet source = null;
            MivaFen.Rendering.PdfRendererImageScalingMode scalingMode = MivaFen.Rendering.PdfRendererImageScalingMode.Bicubic;
            if (width <= image.Width && height <= image.Height) {
                scalingMode = options.IndexedImageDownscalingMode;
            } else {
                scalingMode = options.IndexedImageUpscalingMode;
            }
            switch (scalingMode) {
                case MivaFen.Rendering.PdfRendererImageScalingMode.NearestNeighbour: {
                        source = new ControlSet(image, null, palette, (byte)(opacity * 255.0 + 0.5));
                    }
                    break;
                case MivaFen.Rendering.PdfRendererImageScalingMode.Bilinear: {
                        source = new DialogService(image, null, palette, (byte)(opacity * 255.0 + 0.5));
                    }
                    break;
                case MivaFen.Rendering.PdfRendererImageScalingMode.Bicubic: {
                        var filter = new PathProvider();
                        filter.ExtractAddin(new OptionsScope(), true);
                        source = new DirectoryStack(image, null, filter, palette, (byte)(opacity * 255.0 + 0.5));
                    }
                    break;
            }
            ReduceReference(source, null, smoothing);
        }

        /// <summary>
        /// Same as DisableServer except that the black-white options choose the mode and Bicubic
        /// uses TemplateConverter.
        /// </summary>
        internal void SaveDockingPane(MivaFen.Content.PdfVisualImage image, byte[] palette, double opacity, Boolean smoothing, MivaFen.Rendering.PdfRendererImageOptions options) {
            int width, height;
            GetDeviceSize(out width, out height);
            QueueSet source = null;
            MivaFen.Rendering.PdfRendererImageScalingMode scalingMode = MivaFen.Rendering.PdfRendererImageScalingMode.Bicubic;
            if (width <= image.Width && height <= image.Height) {
                scalingMode = options.BlackWhiteImageDownscalingMode;
            } else {
                scalingMode = options.BlackWhiteImageUpscalingMode;
            }
            switch (scalingMode) {
                case MivaFen.Rendering.PdfRendererImageScalingMode.NearestNeighbour: {
                        source = new ControlSet(image, null, palette, (byte)(opacity * 255.0 + 0.5));
                    }
                    break;
                case MivaFen.Rendering.PdfRendererImageScalingMode.Bilinear: {
                        source = new DialogService(image, null, palette, (byte)(opacity * 255.0 + 0.5));
                    }
                    break;
                case MivaFen.Rendering.PdfRendererImageScalingMode.Bicubic: {
                        var filter = new PathProvider();
                        filter.ExtractAddin(new OptionsScope(), true);
                        source = new TemplateConverter(image, null, filter, palette, (byte)(opacity * 255.0 + 0.5));
                    }
                    break;
            }
            ReduceReference(source, null, smoothing);
        }

        /// <summary>
        /// Copies the whole source to the destination point, starting at its Bounds origin and
        /// using nextMessage and lastTimer as width and height, with no mask.
        /// </summary>
        internal void TestXmlFile(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int destinationX, int destinationY) {
            TestXmlFile(source, source.Bounds.X1, source.Bounds.Y1, source.nextMessage, source.lastTimer, destinationX, destinationY, null, 0);
        }

        /// <summary>
        /// Copies a region of source through the top state's blend operator. No clip box from the
        /// state is passed; only mask and maskFlags go to InsertActivator.
        /// </summary>
        internal void TestXmlFile(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destinationX, int destinationY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskFlags) {
            DomainStack renderer = targetSurface.ShowContext(contextMode);
            AssemblyResolver state = stateStack.Peek();
            renderer.parentFilter = blendOperators[(int)state.managerAvailable];
            renderer.InsertActivator(source, sourceX, sourceY, width, height, destinationX, destinationY, mask, maskFlags);
        }

        /// <summary>
        /// Tiling pattern. Tiles are copied onto tileTarget, a new surface the size of the clip
        /// box, through a second ConnectionFactory. tileTarget is then composited at the clip box
        /// origin through the clip mask. The method returns at once if the clip box has zero width
        /// or height.
        /// </summary>
        internal void TestImage(MivaFen.Rendering.Core.GraphicPattern pattern, double opacity) {
            AssemblyResolver state = stateStack.Peek();
            if (state.pathCache.nextData.Width == 0 || state.pathCache.nextData.Height == 0) {
                return;
            }
            MivaFen.Rendering.Core.BoundingBox bounds = state.pathCache.nextData;
            MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface tile = pattern.Tile;
            var matrix = new MivaFen.Graphics.PdfMatrix(patternMatrix);
            matrix.Multiply(pattern.Matrix);
            // aligned requires Bbox to start at the pattern origin and be exactly one step in
            // size, so tiles abut with no gap or overlap. It also requires the transform to be a
            // pure scale or a 90° rotation, so tiles can be placed at rounded multiples of the
            // tile size.
            Boolean aligned = pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0 && pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep && (matrix.IsScaled() || matrix.Is90Rotated());
            double[] tileRect = matrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);
            double tileWidth = tileRect[2] - tileRect[0];
            double tileHeight = tileRect[3] - tileRect[1];
            // Truncated steps are raised to 1 so the integer divisions below never divide by zero;
            // for example, a tile 0.6 pixels wide gets a step of 1.
            int stepX = (int)tileWidth;
            int stepY = (int)tileHeight;
            if (stepX == 0) {
                stepX = 1;
            }
            if (stepY == 0) {
                stepY = 1;
            }
            var inverse = new MivaFen.Graphics.PdfMatrix(matrix);
            inverse.Invert();
            // The clip box is mapped into pattern space, and the range is widened by Bbox so
            // partly covering tiles count. For example, with XStep 10, Bbox x 0 to 10 and area x
            // 25 to 47, the first column is floor(15/10) = 1 and the last is ceil(47/10) = 5.
            double[] area = inverse.TransformRectangle(bounds.X1, bounds.Y1, bounds.X2, bounds.Y2);
            int firstColumn = (int)Math.Floor((area[0] - pattern.Bbox[2]) / pattern.XStep);
            int lastColumn = (int)Math.Ceiling((area[2] - pattern.Bbox[0]) / pattern.XStep);
            int firstRow = (int)Math.Floor((area[1] - pattern.Bbox[3]) / pattern.YStep);
            int lastRow = (int)Math.Ceiling((area[3] - pattern.Bbox[1]) / pattern.YStep);
            // The aligned case also computes the range in device pixels from the rounded origin.
            // C# integer division truncates toward zero, so a negative difference is moved one
            // step down: X1 -5, origin 0 and step 10 give -5/10 = 0, corrected to -1. These values
            // can only widen the range.
            if (aligned) {
                int originX = (int)(matrix.TX + 0.5);
                int originY = (int)(matrix.TY + 0.5);
                int startColumn = (bounds.X1 - originX) / stepX;
                if (bounds.X1 < originX) {
                    startColumn--;
                }
                if (startColumn < firstColumn) {
                    firstColumn = startColumn;
                }
                int endColumn = (bounds.X2 - originX) / stepX;
                if (bounds.X2 <= originX) {
                    endColumn--;
                }
                if (endColumn > lastColumn) {
                    lastColumn = endColumn;
                }
                int startRow = (bounds.Y1 - originY) / stepY;
                if (bounds.Y1 < originY) {
                    startRow--;
                }
                if (startRow < firstRow) {
                    firstRow = startRow;
                }
                int endRow = (bounds.Y2 - originY) / stepY;
                if (bounds.Y2 <= originY) {
                    endRow--;
                }
                if (endRow > lastRow) {
                    lastRow = endRow;
                }
            }
            // The offset from the pattern origin to the transformed Bbox corner, added to each
            // tile position in the non-aligned loop.
            double shiftX = tileRect[0] - matrix.TX;
            double shiftY = tileRect[1] - matrix.TY;
            MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface tileTarget = targetSurface.CreateCompatibleSurface(0, 0, bounds.Width, bounds.Height);
            // The nested instance has its own state stack, whose clip box is the whole tileTarget,
            // and it gets spanFiller.nextData as its palette argument.
            var tileRenderer = new ConnectionFactory(tileTarget, contextMode, surfaceMode, spanFiller.nextData);
            // A non-zero ArgbFill recolours the opaque pixels of the pattern's own tile surface
            // before any copy.
            if (pattern.ArgbFill != 0) {
                tile.SetColorForOpaquePixels(pattern.ArgbFill);
            }
            // If the first column's tile starts right of the box's left edge, one more column is
            // added on the left so the edge is covered; rows are handled the same way.
            int offsetX = (int)(matrix.TX + firstColumn * tileWidth + 0.5) - bounds.X1;
            if (offsetX > 0) {
                firstColumn--;
            }
            int offsetY = (int)(matrix.TY + firstRow * tileHeight + 0.5) - bounds.Y1;
            if (offsetY > 0) {
                firstRow--;
            }
            MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask = state.pathCache.pathCache;
            if (aligned) {
                // Each column is tested and cropped horizontally, then each row in it vertically.
                // For example, offsetX -3, tile width 10 and box width 50 give sourceX 3,
                // destinationX 0 and copyWidth 7; offsetX 45 gives copyWidth 5.
                for (int column = firstColumn; column <= lastColumn; column++) {
                    offsetX = (int)(matrix.TX + column * tileWidth + 0.5) - bounds.X1;
                    if (offsetX + pattern.Tile.Bounds.Width >= 0 && offsetX < bounds.Width) {
                        int sourceX;
                        int destinationX;
                        int copyWidth;
                        if (offsetX < 0) {
                            sourceX = -offsetX;
                            destinationX = 0;
                            copyWidth = pattern.Tile.Bounds.Width + offsetX;
                        } else {
                            sourceX = 0;
                            destinationX = offsetX;
                            copyWidth = pattern.Tile.Bounds.Width;
                        }
                        if (destinationX + copyWidth > bounds.Width) {
                            copyWidth = bounds.Width - destinationX;
                        }
                        for (int row = firstRow; row <= lastRow; row++) {
                            offsetY = (int)(matrix.TY + row * tileHeight + 0.5) - bounds.Y1;
                            if (offsetY + pattern.Tile.Bounds.Height >= 0 && offsetY < bounds.Height) {
                                int sourceY, destinationY, copyHeight;
                                if (offsetY < 0) {
                                    sourceY = -offsetY;
                                    destinationY = 0;
                                    copyHeight = pattern.Tile.Bounds.Height - sourceY;
                                } else {
                                    sourceY = 0;
                                    destinationY = offsetY;
                                    copyHeight = pattern.Tile.Bounds.Height;
                                }
                                if (destinationY + copyHeight > bounds.Height) {
                                    copyHeight = bounds.Height - destinationY;
                                }
                                tileRenderer.TestXmlFile(tile, sourceX, sourceY, copyWidth, copyHeight, destinationX, destinationY, null, 0);
                            }
                        }
                    }
                }
            } else {
                // Non-aligned: each tile position is the transformed lattice point (column ×
                // XStep, row × YStep) plus the shift, rounded. The tile size comes from
                // Tile.nextMessage and lastTimer rather than Tile.Bounds.
                for (int column = firstColumn; column <= lastColumn; column++) {
                    for (int row = firstRow; row <= lastRow; row++) {
                        double pointX = column * pattern.XStep;
                        double pointY = row * pattern.YStep;
                        matrix.TransformPoint(ref pointX, ref pointY);
                        offsetX = (int)(pointX + shiftX + 0.5) - bounds.X1;
                        if (offsetX + pattern.Tile.nextMessage >= 0 && offsetX < bounds.Width) {
                            offsetY = (int)(pointY + shiftY + 0.5) - bounds.Y1;
                            if (offsetY + pattern.Tile.lastTimer >= 0 && offsetY < bounds.Height) {
                                int sourceX;
                                int destinationX;
                                int copyWidth;
                                if (offsetX < 0) {
                                    sourceX = -offsetX;
                                    destinationX = 0;
                                    copyWidth = pattern.Tile.nextMessage + offsetX;
                                } else {
                                    sourceX = 0;
                                    destinationX = offsetX;
                                    copyWidth = pattern.Tile.nextMessage;
                                }
                                if (destinationX + copyWidth > bounds.Width) {
                                    copyWidth = bounds.Width - destinationX;
                                }
                                int sourceY, destinationY, copyHeight;
                                if (offsetY < 0) {
                                    sourceY = -offsetY;
                                    destinationY = 0;
                                    copyHeight = pattern.Tile.lastTimer - sourceY;
                                } else {
                                    sourceY = 0;
                                    destinationY = offsetY;
                                    copyHeight = pattern.Tile.lastTimer;
                                }
                                if (destinationY + copyHeight > bounds.Height) {
                                    copyHeight = bounds.Height - destinationY;
                                }
                                tileRenderer.TestXmlFile(tile, sourceX, sourceY, copyWidth, copyHeight, destinationX, destinationY, null, 0);
                            }
                        }
                    }
                }
            }
            // Opacity is used only here, as the byte given to Adjust on the clip state's mask; 0.5
            // gives 128.
            if (mask != null) {
                mask.Adjust((byte)(255 * opacity + 0.5));
            }
            // Composites the finished tiles at the clip box origin through the clip mask and the
            // top blend operator.
            TestXmlFile(tileTarget, 0, 0, tileTarget.nextMessage, tileTarget.lastTimer, bounds.X1, bounds.Y1, mask, 0);
        }

        /// <summary>
        /// Same tiling as TestImage with two differences. The area mapped into pattern space runs
        /// from (0,0) to the clip box's far corner. In the aligned loop, tile offsets are not
        /// reduced by bounds.X1 and Y1, though the non-aligned loop still subtracts them. The
        /// result is still composited at the clip box origin.
        /// </summary>
        internal void DeployNode(MivaFen.Rendering.Core.GraphicPattern pattern, double opacity) {
            AssemblyResolver state = stateStack.Peek();
            if (state.pathCache.nextData.Width == 0 || state.pathCache.nextData.Height == 0) {
                return;
            }
            MivaFen.Rendering.Core.BoundingBox bounds = state.pathCache.nextData;
            MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface tile = pattern.Tile;
            var matrix = new MivaFen.Graphics.PdfMatrix(patternMatrix);
            matrix.Multiply(pattern.Matrix);
            Boolean aligned = pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0 && pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep && (matrix.IsScaled() || matrix.Is90Rotated());
            double[] tileRect = matrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);
            double tileWidth = tileRect[2] - tileRect[0];
            double tileHeight = tileRect[3] - tileRect[1];
            int stepX = (int)tileWidth;
            int stepY = (int)tileHeight;
            if (stepX == 0) {
                stepX = 1;
            }
            if (stepY == 0) {
                stepY = 1;
            }
            var inverse = new MivaFen.Graphics.PdfMatrix(matrix);
            inverse.Invert();
            // The lower corner is (0,0) here, not the clip box's X1 and Y1 as in TestImage.
            double[] area = inverse.TransformRectangle(0, 0, bounds.X2, bounds.Y2);
            int firstColumn = (int)Math.Floor((area[0] - pattern.Bbox[2]) / pattern.XStep);
            int lastColumn = (int)Math.Ceiling((area[2] - pattern.Bbox[0]) / pattern.XStep);
            int firstRow = (int)Math.Floor((area[1] - pattern.Bbox[3]) / pattern.YStep);
            int lastRow = (int)Math.Ceiling((area[3] - pattern.Bbox[1]) / pattern.YStep);
            if (aligned) {
                int originX = (int)(matrix.TX + 0.5);
                int originY = (int)(matrix.TY + 0.5);
                int startColumn = (bounds.X1 - originX) / stepX;
                if (bounds.X1 < originX) {
                    startColumn--;
                }
                if (startColumn < firstColumn) {
                    firstColumn = startColumn;
                }
                int endColumn = (bounds.X2 - originX) / stepX;
                if (bounds.X2 <= originX) {
                    endColumn--;
                }
                if (endColumn > lastColumn) {
                    lastColumn = endColumn;
                }
                int startRow = (bounds.Y1 - originY) / stepY;
                if (bounds.Y1 < originY) {
                    startRow--;
                }
                if (startRow < firstRow) {
                    firstRow = startRow;
                }
                int endRow = (bounds.Y2 - originY) / stepY;
                if (bounds.Y2 <= originY) {
                    endRow--;
                }
                if (endRow > lastRow) {
                    lastRow = endRow;
                }
            }
            double shiftX = tileRect[0] - matrix.TX;
            double shiftY = tileRect[1] - matrix.TY;
            MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface tileTarget = targetSurface.CreateCompatibleSurface(0, 0, bounds.Width, bounds.Height);
            var tileRenderer = new ConnectionFactory(tileTarget, contextMode, surfaceMode, spanFiller.nextData);
            if (pattern.ArgbFill != 0) {
                tile.SetColorForOpaquePixels(pattern.ArgbFill);
            }
            // This first-column test likewise uses the offset without subtracting bounds.X1; rows
            // below do the same with Y1.
            int offsetX = (int)(matrix.TX + firstColumn * tileWidth - 0 + 0.5);
            if (offsetX > 0) {
                firstColumn--;
            }
            int offsetY = (int)(matrix.TY + firstRow * tileHeight - 0 + 0.5);
            if (offsetY > 0) {
                firstRow--;
            }
            MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask = state.pathCache.pathCache;
            // Crops and copies each tile exactly as in TestImage's aligned loop, using the offsets
            // computed above.
            if (aligned) {
                for (int column = firstColumn; column <= lastColumn; column++) {
                    offsetX = (int)(matrix.TX + column * tileWidth - 0 + 0.5);
                    if (offsetX + pattern.Tile.Bounds.Width >= 0 && offsetX < bounds.Width) {
                        int sourceX;
                        int destinationX;
                        int copyWidth;
                        if (offsetX < 0) {
                            sourceX = -offsetX;
                            destinationX = 0;
                            copyWidth = pattern.Tile.Bounds.Width + offsetX;
                        } else {
                            sourceX = 0;
                            destinationX = offsetX;
                            copyWidth = pattern.Tile.Bounds.Width;
                        }
                        if (destinationX + copyWidth > bounds.Width) {
                            copyWidth = bounds.Width - destinationX;
                        }
                        for (int row = firstRow; row <= lastRow; row++) {
                            offsetY = (int)(matrix.TY + row * tileHeight - 0 + 0.5);
                            if (offsetY + pattern.Tile.Bounds.Height >= 0 && offsetY < bounds.Height) {
                                int sourceY, destinationY, copyHeight;
                                if (offsetY < 0) {
                                    sourceY = -offsetY;
                                    destinationY = 0;
                                    copyHeight = pattern.Tile.Bounds.Height - sourceY;
                                } else {
                                    sourceY = 0;
                                    destinationY = offsetY;
                                    copyHeight = pattern.Tile.Bounds.Height;
                                }
                                if (destinationY + copyHeight > bounds.Height) {
                                    copyHeight = bounds.Height - destinationY;
                                }
                                tileRenderer.TestXmlFile(tile, sourceX, sourceY, copyWidth, copyHeight, destinationX, destinationY, null, 0);
                            }
                        }
                    }
                }
            } else {
                // The placement and cropping here match TestImage's non-aligned loop, including
                // the subtraction of bounds.X1 and Y1.
                for (int column = firstColumn; column <= lastColumn; column++) {
                    for (int row = firstRow; row <= lastRow; row++) {
                        double pointX = column * pattern.XStep;
                        double pointY = row * pattern.YStep;
                        matrix.TransformPoint(ref pointX, ref pointY);
                        offsetX = (int)(pointX + shiftX + 0.5) - bounds.X1;
                        if (offsetX + pattern.Tile.nextMessage >= 0 && offsetX < bounds.Width) {
                            offsetY = (int)(pointY + shiftY + 0.5) - bounds.Y1;
                            if (offsetY + pattern.Tile.lastTimer >= 0 && offsetY < bounds.Height) {
                                int sourceX;
                                int destinationX;
                                int copyWidth;
                                if (offsetX < 0) {
                                    sourceX = -offsetX;
                                    destinationX = 0;
                                    copyWidth = pattern.Tile.nextMessage + offsetX;
                                } else {
                                    sourceX = 0;
                                    destinationX = offsetX;
                                    copyWidth = pattern.Tile.nextMessage;
                                }
                                if (destinationX + copyWidth > bounds.Width) {
                                    copyWidth = bounds.Width - destinationX;
                                }
                                int sourceY, destinationY, copyHeight;
                                if (offsetY < 0) {
                                    sourceY = -offsetY;
                                    destinationY = 0;
                                    copyHeight = pattern.Tile.lastTimer - sourceY;
                                } else {
                                    sourceY = 0;
                                    destinationY = offsetY;
                                    copyHeight = pattern.Tile.lastTimer;
                                }
                                if (destinationY + copyHeight > bounds.Height) {
                                    copyHeight = bounds.Height - destinationY;
                                }
                                tileRenderer.TestXmlFile(tile, sourceX, sourceY, copyWidth, copyHeight, destinationX, destinationY, null, 0);
                            }
                        }
                    }
                }
            }
            // Opacity is applied as in TestImage, only through Adjust on the clip mask when one
            // exists.
            if (mask != null) {
                mask.Adjust((byte)(255 * opacity + 0.5));
            }
            TestXmlFile(tileTarget, 0, 0, tileTarget.nextMessage, tileTarget.lastTimer, bounds.X1, bounds.Y1, mask, 0);
        }
    }
}
