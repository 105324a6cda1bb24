/*
 * Draws filled and stroked paths, raster images and tiled patterns onto a PdfRenderingSurface,
 * while keeping a stack of graphics states that each hold a name, a blend mode and a clip made of
 * a bounding box plus an optional mask surface. Every path draw follows one order: reset the
 * shared path, vertex, segment and rasterizer objects, flatten the path through pathFlattener,
 * bound the rasterizer by the current clip box, then hand rasterizer, paintSettings and a surface
 * renderer to scanlineRenderer. The image methods pick a resampling class from the scaling options
 * and all end in BuildCommand, which rasterizes the path built from 0,0,1,1 under currentMatrix.
 * The pattern methods fill a scratch surface with tiles through a nested instance and composite it
 * back through AddCommand. currentMatrix changes only in ReplaceMenu, so a new base set by
 * PrintProject reaches drawing only after the next ReplaceMenu call.
 */
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using System;
using System.Collections.Generic;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// The stack always holds at least the initial state built in the constructor, because
    /// AddResource never pops the last entry; that is what keeps every Peek call here from running
    /// on an empty stack.
    /// </summary>
    internal class FileTable
    {
        /// <summary>
        /// Passed to surface.AddResource on each draw to get the renderer object that
        /// scanlineRenderer and AddCommand write through; nested pattern instances receive the same
        /// value.
        /// </summary>
        private int rendererType;
        /// <summary>
        /// Passed to DeleteMemory on the target surface at construction and on every new mask
        /// surface that OpenRegistry creates, and handed on to nested pattern instances.
        /// </summary>
        private int surfaceFill;
        /// <summary>
        /// Read and written only through JoinReference; nothing else in this class looks at it.
        /// </summary>
        private object tag;
        /// <summary>
        /// The matrix that every path and image draw uses; ReplaceMenu rebuilds it in place from
        /// baseMatrix and a caller matrix.
        /// </summary>
        private PdfMatrix currentMatrix;
        /// <summary>
        /// Replaced by PrintProject and combined into currentMatrix by ReplaceMenu; ListCommand
        /// exposes it.
        /// </summary>
        private PdfMatrix baseMatrix;
        /// <summary>
        /// Used only by CloseOptions and ViewConnection, where it is combined with the pattern's
        /// own matrix instead of currentMatrix.
        /// </summary>
        private PdfMatrix patternMatrix;

        /// <summary>
        /// Top entry is the active state. SelectSelection pushes a copy of the top, AddResource
        /// pops back, and blend mode and clip changes only touch the top entry, so popping undoes
        /// them.
        /// </summary>
        private Stack<Plugin> stateStack;

        /// <summary>
        /// Indexed by the integer value of the top state's blend mode on every draw and copy; the
        /// array has sixteen slots, so blend mode values 0 to 15 are the ones it can serve.
        /// </summary>
        private ActivatorEditor[] blendRenderers;
        /// <summary>
        /// One instance reused by all draws: queryCache receives the paint from EditFunction,
        /// filterCollection the clip mask or null, and addressCache the antialias flag for the
        /// draws that set it.
        /// </summary>
        private AssemblyAttribute paintSettings;
        /// <summary>
        /// Reused clip wrapper that AddIcon refills from the top state's mask and clip box before
        /// each draw that has a mask.
        /// </summary>
        private AssistantDictionary clipMask;
        /// <summary>
        /// Path storage shared by the whole pipeline; scanlineStorage is built on it, and the
        /// rasterizer on scanlineStorage, so resetting it clears data the others read.
        /// </summary>
        private OptionsConverter pathStorage;
        private AssemblyToken scanlineStorage;
        /// <summary>
        /// Vertex buffer that pathFlattener writes into; created before pathFlattener so it can be
        /// passed to it.
        /// </summary>
        private DeploymentResolver pathVertices;
        private ToolbarInfo pathSegments;
        private ServerOptions pathFlattener;
        private TreeNodeToken rasterizer;
        private DirectoryEventArgs scanlineRenderer;
        /// <summary>
        /// Pool of mask surfaces: AddResource returns cleared masks to it and OpenRegistry asks it
        /// for a mask of the needed size before creating a new one.
        /// </summary>
        private TemplateEditor maskPool;
        private PdfRenderingSurface surface;

        /// <summary>
        /// Builds the path pipeline in dependency order, since scanlineStorage needs pathStorage,
        /// pathFlattener needs pathVertices and rasterizer needs scanlineStorage, then prepares the
        /// surface and pushes the base state whose clip covers the whole surface.
        /// </summary>
        internal FileTable(PdfRenderingSurface surface, int rendererType, int surfaceFill, int[] lookupTable)
        {
            this.surface = surface;

            this.rendererType = rendererType;
            this.surfaceFill = surfaceFill;

            currentMatrix = new PdfMatrix();
            baseMatrix = new PdfMatrix();
            patternMatrix = new PdfMatrix();

            paintSettings = new AssemblyAttribute();
            pathStorage = new OptionsConverter();
            scanlineStorage = new AssemblyToken(pathStorage);
            pathVertices = new DeploymentResolver();
            pathSegments = new ToolbarInfo();
            pathFlattener = new ServerOptions(1.0, pathVertices);
            rasterizer = new TreeNodeToken(scanlineStorage);
            scanlineRenderer = new DirectoryEventArgs(lookupTable);
            clipMask = new AssistantDictionary();
            maskPool = new TemplateEditor();

            stateStack = new Stack<Plugin>();
            // The target surface receives DeleteMemory with surfaceFill before anything is drawn,
            // the same call OpenRegistry makes on each newly created mask surface.
            surface.DeleteMemory(surfaceFill);

            // Both clip boxes of the base state start as copies of the surface bounds and no mask
            // is set, so a fresh instance clips only to the surface itself.
            FileOptions _initialClip = new FileOptions();
            _initialClip.addressList = new BoundingBox(surface.Bounds);
            _initialClip.logCollection = new BoundingBox(surface.Bounds);
            Plugin _initialState = new Plugin();
            _initialState.childUrl = _initialClip;
            stateStack.Push(_initialState);

            // Slot order follows the numeric blend mode values; slots 13 to 15 hold the same type
            // as slot 0.
            blendRenderers = new ActivatorEditor[16];
            blendRenderers[0] = new ConnectionLayout();
            blendRenderers[1] = new OptionsTable();
            blendRenderers[2] = new StoreType();
            blendRenderers[3] = new NodeToken();
            blendRenderers[4] = new ResourceSite();
            blendRenderers[5] = new CommandAttribute();
            blendRenderers[6] = new DirectoryAttribute();
            blendRenderers[7] = new ViewManager();
            blendRenderers[8] = new FormAttribute();
            blendRenderers[9] = new DeploymentEditor();
            blendRenderers[10] = new DomainResolver();
            blendRenderers[11] = new WindowConverter();
            blendRenderers[12] = new PluginTable();
            blendRenderers[13] = new ConnectionLayout();
            blendRenderers[14] = new ConnectionLayout();
            blendRenderers[15] = new ConnectionLayout();
        }

        /// <summary>
        /// Free slot for a caller object; nothing in this class reads or changes it.
        /// </summary>
        internal object JoinReference
        {
            get
            {
                return tag;
            }
            set
            {
                tag = value;
            }
        }

        /// <summary>
        /// Returns the stored base matrix object itself, not a copy, so a caller that changes it
        /// changes what the next ReplaceMenu builds from.
        /// </summary>
        internal PdfMatrix ListCommand
        {
            get
            {
                return baseMatrix;
            }
        }

        /// <summary>
        /// Exposes the surface this instance draws onto, the scratch tile surface in the nested
        /// instances that the pattern methods create.
        /// </summary>
        internal PdfRenderingSurface ShowPackage
        {
            get
            {
                return surface;
            }
        }

        /// <summary>
        /// Returns the top state's current clip mask; it is null while the clip is only a
        /// rectangle, and every draw method checks for that null.
        /// </summary>
        internal IMaskRenderingSurface ProcessStream()
        {
            return stateStack.Peek().childUrl.childUrl;
        }

        /// <summary>
        /// Sets currentMatrix to baseMatrix combined with the given matrix, writing into the
        /// existing currentMatrix object; calling it twice with different matrices does not stack
        /// them, since each call starts again from baseMatrix.
        /// </summary>
        internal void ReplaceMenu(PdfMatrix matrix)
        {
            currentMatrix.UpdateFrom(baseMatrix);
            currentMatrix.Multiply(matrix);
        }

        /// <summary>
        /// Stores a new copy of the matrix as the base; currentMatrix keeps its old value until
        /// ReplaceMenu runs again.
        /// </summary>
        internal void PrintProject(PdfMatrix matrix)
        {
            baseMatrix = new PdfMatrix(matrix);
        }

        /// <summary>
        /// Stores a copy so later changes to the caller's matrix do not move the tiles drawn by
        /// CloseOptions and ViewConnection.
        /// </summary>
        internal void ViewSelection(PdfMatrix matrix)
        {
            patternMatrix = new PdfMatrix(matrix);
        }

        /// <summary>
        /// Writes the top state's clip box through the four ref parameters, as its corner plus
        /// width and height rather than two corners.
        /// </summary>
        internal void TestDrive(ref int x, ref int y, ref int width, ref int height)
        {
            Plugin _graphicsState = stateStack.Peek();

            x = _graphicsState.childUrl.logCollection.X1;
            y = _graphicsState.childUrl.logCollection.Y1;
            width = _graphicsState.childUrl.logCollection.Width;
            height = _graphicsState.childUrl.logCollection.Height;
        }

        /// <summary>
        /// Passes the four colour bytes straight to surface.Clear, ignoring the clip box, the mask
        /// and the blend mode.
        /// </summary>
        internal void ToggleFile(byte component0, byte component1, byte component2, byte component3)
        {
            surface.Clear(component0, component1, component2, component3);
        }

        /// <summary>
        /// Pushes a copy of the current state tagged with the name, so AddResource can later pop
        /// back to this point by name; a null name gives a state that only an unnamed pop or a pop
        /// for a different name removes.
        /// </summary>
        internal void SelectSelection(string name)
        {
            Plugin _newstate = new Plugin(stateStack.Peek());
            _newstate.logCollection = name;
            stateStack.Push(_newstate);
        }

        /// <summary>
        /// Changes only the top state, so the previous blend mode returns when this state is
        /// popped; the value is later used as an index into blendRenderers.
        /// </summary>
        internal void EditDatabase(PdfBlendMode blendMode)
        {
            stateStack.Peek().keywordsEnabled = blendMode;
        }

        /// <summary>
        /// Reads the blend mode of the top state, which is the one every draw on this instance
        /// uses.
        /// </summary>
        internal PdfBlendMode CleanSymbol()
        {
            return (stateStack.Peek().keywordsEnabled);
        }

        /// <summary>
        /// Pops one state when name is null, otherwise pops until a state with that name has been
        /// removed. Example: with states base, a, b, c, a call with b removes c and b and leaves a
        /// on top. If the name is not on the stack it pops down to the base state, and with only
        /// the base left nothing happens.
        /// </summary>
        internal void AddResource(string name)
        {
            if (stateStack.Count > 1)
            {
                Plugin _restored;

                if (name != null)
                {
                    _restored = stateStack.Pop();

                    // The loop stops before the base state, which keeps the stack from ever
                    // becoming empty.
                    while (_restored.logCollection != name && stateStack.Count > 1)
                    {
                        _restored = stateStack.Pop();
                    }
                }
                else
                {
                    _restored = stateStack.Pop();
                }

                // A new state is copied from its parent, so parent and child can share the same
                // mask surface. The popped mask is cleared and returned to the pool only when the
                // state now on top does not reference it, the base state included.
                if (_restored.childUrl.keywordsEnabled != null)
                {
                    if (_restored.childUrl.keywordsEnabled != (object)stateStack.Peek().childUrl.keywordsEnabled)
                    {
                        ((PdfRenderingSurface)_restored.childUrl.keywordsEnabled).Clear(0);
                        maskPool.UpdateImage(_restored.childUrl.keywordsEnabled);
                    }
                }
            }
        }

        /// <summary>
        /// Strokes a path: it is flattened without a transform and the stroker applies
        /// currentMatrix, then the packed colour is painted through the top state's blend mode and
        /// clip. The value PrintControl returns is passed to scanlineRenderer as the alpha factor
        /// for the coverage.
        /// </summary>
        internal void SelectAssistant(GraphicPath path, StrokeContext stroke, bool antialias, byte[] color)
        {
            // Clears the shared path, vertex and segment buffers and the rasterizer, since all
            // draws reuse them and leftovers from the last draw would otherwise be painted again.
            pathStorage.BatchBuildIcon();
            pathVertices.BatchBuildIcon();
            pathSegments.BatchBuildIcon();
            rasterizer.ShowPackage();

            // Expansion is read from currentMatrix and kept at 1.0 or more before pathFlattener
            // gets it; a matrix that scales down to 0.25 still flattens with 1.0.
            double _strokeWidth = currentMatrix.Expansion;

            if (_strokeWidth < 1.0)
                _strokeWidth = 1.0;
            pathFlattener.SelectIcon(_strokeWidth);

            // Here false is passed and no matrix, unlike the fills, so the segments stay
            // untransformed and PrintControl applies currentMatrix while building the outline.
            pathFlattener.ReplaceMenu(path, false, pathSegments);
            Plugin _state = stateStack.Peek();
            // Limits rasterization to the top state's clip box given as two corners; drawing
            // outside it never reaches the scanline stage.
            rasterizer.ProcessStream(_state.childUrl.logCollection.X1, _state.childUrl.logCollection.Y1,
                _state.childUrl.logCollection.X2, _state.childUrl.logCollection.Y2);
            double _strokeAlpha = rasterizer.PrintControl(pathFlattener, stroke, currentMatrix, 1.0, false, antialias);

            // The color array is read as red, green, blue, alpha and packed with alpha in the top
            // byte. Example: bytes 255, 0, 0, 128 give 0x80FF0000; an alpha of 128 or more makes
            // the int negative, which only changes its sign, not its bits.
            int _argb = color[3] << 24 | color[0] << 16 | color[1] << 8 | color[2];

            // A renderer for rendererType is taken from the surface on every draw and given the
            // blend renderer of the top state before painting.
            PartitionAttribute _cairoGraphics = surface.AddResource(rendererType);
            paintSettings.queryCache = _cairoGraphics.EditFunction(_argb);
            _cairoGraphics.timerHandle = blendRenderers[(int)_state.keywordsEnabled];

            // With a mask present, clipMask is refilled from the mask and the clip box origin and
            // size, so the paint is limited by both; otherwise the filter is cleared so a mask
            // from an earlier draw is not reused.
            if (_state.childUrl.childUrl != null)
            {
                clipMask.AddIcon(_state.childUrl.childUrl, _state.childUrl.logCollection.X1, _state.childUrl.logCollection.Y1,
                    _state.childUrl.logCollection.Width, _state.childUrl.logCollection.Height);
                paintSettings.filterCollection = clipMask;
            }
            else
                paintSettings.filterCollection = null;
            scanlineRenderer.RegisterContext(rasterizer, paintSettings, _cairoGraphics, false, _strokeAlpha);
        }

        /// <summary>
        /// Fills a path with the given fill rule: the path is flattened under currentMatrix,
        /// bounded by the clip box and painted with the packed colour through the top blend mode
        /// and clip mask at full alpha.
        /// </summary>
        internal void ListConfig(GraphicPath path, PdfFillMode fillMode, bool antialias, byte[] color)
        {
            pathStorage.BatchBuildIcon();
            pathVertices.BatchBuildIcon();
            pathSegments.BatchBuildIcon();

            rasterizer.ShowPackage();

            // Fills always flatten with 1.0, unlike strokes, which take the value from the matrix.
            pathFlattener.SelectIcon(1.0);
            pathFlattener.ProcessStream(path, currentMatrix, true, pathSegments);

            Plugin _state = stateStack.Peek();
            rasterizer.ProcessStream(_state.childUrl.logCollection.X1, _state.childUrl.logCollection.Y1,
                _state.childUrl.logCollection.X2, _state.childUrl.logCollection.Y2);
            // Loads the flattened segments into the rasterizer; the fill rule is set after loading
            // and before rendering.
            rasterizer.CleanSymbol(pathFlattener, 0);
            rasterizer.ListCommand = fillMode;

            int _argb = color[3] << 24 | color[0] << 16 | color[1] << 8 | color[2];

            PartitionAttribute _cairoGraphics = surface.AddResource(rendererType);

            paintSettings.queryCache = _cairoGraphics.EditFunction(_argb);
            // Only fills and images set the antialias flag on the shared settings; strokes pass it
            // to PrintControl instead.
            paintSettings.addressCache = antialias;
            _cairoGraphics.timerHandle = blendRenderers[(int)_state.keywordsEnabled];

            if (_state.childUrl.childUrl != null)
            {
                clipMask.AddIcon(_state.childUrl.childUrl, _state.childUrl.logCollection.X1, _state.childUrl.logCollection.Y1,
                    _state.childUrl.logCollection.Width, _state.childUrl.logCollection.Height);
                paintSettings.filterCollection = clipMask;
            }
            else
                paintSettings.filterCollection = null;
            scanlineRenderer.RegisterContext(rasterizer, paintSettings, _cairoGraphics, false, 1.0);

            // Resets the flag so a later stroke, which never sets it, does not inherit this fill's
            // antialias setting.
            paintSettings.addressCache = false;
        }

        /// <summary>
        /// Intersects the clip with a path: the path is rasterized into a mask surface covering its
        /// bounding box, and the mask and box are handed to the top state's clip through
        /// RegisterStub. A non-null stroke clips to the stroke outline instead of the fill. When
        /// the top clip's timerHandle flag and accumulate are both set, the path is rasterized
        /// unbounded and the previous mask is not applied, so the shapes gather rather than
        /// intersect.
        /// </summary>
        internal void OpenRegistry(GraphicPath path, StrokeContext stroke, PdfFillMode fillMode, bool accumulate)
        {
            pathStorage.BatchBuildIcon();
            pathVertices.BatchBuildIcon();
            pathSegments.BatchBuildIcon();

            rasterizer.ShowPackage();

            pathFlattener.SelectIcon(1.0);

            // For strokes the path is flattened with an identity matrix because PrintControl
            // applies currentMatrix itself; fills bake currentMatrix in during flattening.
            if (stroke != null)
                pathFlattener.ProcessStream(path, new PdfMatrix(), false, pathSegments);
            else
                pathFlattener.ProcessStream(path, currentMatrix, true, pathSegments);

            Plugin _state = stateStack.Peek();

            // The ±999999 bounds leave the rasterizer in effect unbounded, so an accumulating clip
            // is not cut to the present clip box.
            if (_state.childUrl.timerHandle && accumulate)
                rasterizer.ProcessStream(-999999, -999999, 999999, 999999);
            else
                rasterizer.ProcessStream(_state.childUrl.logCollection.X1, _state.childUrl.logCollection.Y1,
                    _state.childUrl.logCollection.X2, _state.childUrl.logCollection.Y2);

            double _strokeAlpha = 1.0;

            if (stroke != null)
            {
                // Scale factor for the stroke taken from the matrix: |M11|, or |M12| when |M11| is
                // below 0.0001. Example: a 90 degree rotation with scale 2 has M11 = 0 and M12 =
                // ±2, so 2 is used.
                double _strokeWidth = System.Math.Abs(currentMatrix.M11);

                if (_strokeWidth < 0.0001)
                    _strokeWidth = System.Math.Abs(currentMatrix.M12);
                _strokeAlpha = rasterizer.PrintControl(pathFlattener, stroke, currentMatrix,
                    _strokeWidth, false, false);
            }
            else
            {
                rasterizer.CleanSymbol(pathFlattener, 0);
                rasterizer.ListCommand = fillMode;
            }

            IMaskRenderingSurface _cairoImage = null;

            // The rasterizer's bounds, when DeleteFile reports them, are turned into a box whose
            // far edges are one past the last covered pixel; otherwise an empty box is used and no
            // mask is drawn below.
            BoundingBox _clipRectangle = rasterizer.logInstance.DeleteFile
                ? new BoundingBox(rasterizer.logInstance.nameInstance,
                    rasterizer.logInstance.timerHandle, rasterizer.logInstance.currentGenerator + 1,
                    rasterizer.logInstance.addressCache + 1)
                : new BoundingBox();

            // Only the far edges are cut to the clip box; a near edge left of or above the clip
            // stays as it is, and when accumulating no cut is made at all.
            if (!(_state.childUrl.timerHandle && accumulate))
            {
                if (_clipRectangle.X2 > _state.childUrl.logCollection.X2)
                    _clipRectangle.X2 = _state.childUrl.logCollection.X2;

                if (_clipRectangle.Y2 > _state.childUrl.logCollection.Y2)
                    _clipRectangle.Y2 = _state.childUrl.logCollection.Y2;
            }

            // A box with no width or height skips mask drawing, so RegisterStub then receives a
            // null mask together with that box.
            if (_clipRectangle.X2 > _clipRectangle.X1 && _clipRectangle.Y2 > _clipRectangle.Y1)
            {
                // Masks returned by AddResource are reused when one of this size is available; a
                // new one comes from surface.ViewSelection at the box position and is prepared
                // with surfaceFill, as the main surface was.
                _cairoImage = maskPool.RegisterContext(_clipRectangle.Width, _clipRectangle.Height);

                if (_cairoImage == null)
                {
                    _cairoImage = surface.ViewSelection(_clipRectangle.X1, _clipRectangle.Y1, _clipRectangle.Width, _clipRectangle.Height);
                    ((PdfRenderingSurface)_cairoImage).DeleteMemory(surfaceFill);
                }
                else
                {
                    // A pooled mask keeps its pixels' size but carries old bounds, so all four
                    // edges are moved to the new box.
                    _cairoImage.MaskBounds.X1 = _clipRectangle.X1;
                    _cairoImage.MaskBounds.Y1 = _clipRectangle.Y1;
                    _cairoImage.MaskBounds.X2 = _clipRectangle.X2;
                    _cairoImage.MaskBounds.Y2 = _clipRectangle.Y2;
                }

                // The path is painted into the mask through its own renderer rather than the main
                // surface, with the coverage scaled by the stroke alpha or 1.0 for fills.
                PartitionAttribute _cairoGraphics = _cairoImage.GetMaskRenderer() as PartitionAttribute;

                if (_state.childUrl.childUrl != null)
                {
                    // Applying the existing mask makes the new mask the intersection of both
                    // clips; when accumulating it is left off so the new shape is drawn whole.
                    if (_state.childUrl.timerHandle == false
                        || accumulate == false)
                    {
                        clipMask.AddIcon(_state.childUrl.childUrl, _state.childUrl.logCollection.X1, _state.childUrl.logCollection.Y1,
                            _state.childUrl.logCollection.Width, _state.childUrl.logCollection.Height);
                        paintSettings.filterCollection = clipMask;
                    }
                    else
                        paintSettings.filterCollection = null;
                }
                else
                    paintSettings.filterCollection = null;
                scanlineRenderer.RegisterContext(rasterizer, paintSettings, _cairoGraphics, false, _strokeAlpha);
            }

            // Called even when no mask was drawn, so the clip always receives the box and the
            // accumulate flag.
            _state.childUrl.RegisterStub(_cairoImage, _clipRectangle, accumulate);
        }

        /// <summary>
        /// Intersects the clip with a device rectangle given as corner and size. Example: 10, 20,
        /// 100, 50 becomes the box from 10,20 to 110,70, cut down to the present clip box.
        /// </summary>
        internal void UpdateAssistant(int x, int y, int width, int height)
        {
            Plugin _state = stateStack.Peek();

            BoundingBox _newRectangle = new BoundingBox(x, y, x + width, y + height);

            _newRectangle = BoundingBox.Intersect(_newRectangle, _state.childUrl.logCollection);

            IMaskRenderingSurface _newMask = null;

            // When the clip has a mask source, the part under the new rectangle is extracted so
            // the mask is cut to the same area; without one the clip stays a pure rectangle.
            if (_state.childUrl.keywordsEnabled != null)
                _newMask = _state.childUrl.keywordsEnabled.Extract(_newRectangle);
            _state.childUrl.RegisterStub(_newMask, _newRectangle, false);
        }

        /// <summary>
        /// Hands a caller-built mask straight to the top state's clip through AddIcon, with no cut
        /// to the clip box here.
        /// </summary>
        internal void CheckOptions(IMaskRenderingSurface mask)
        {
            stateStack.Peek().childUrl.AddIcon(mask);
        }

        /// <summary>
        /// Paints an image pattern over the area that currentMatrix maps the 0,0,1,1 path onto.
        /// Each pattern gets the inverse of currentMatrix combined with a scale of one over its
        /// pixel size, which maps device pixels back into the image's own pixels; a 200 by 100
        /// image is scaled by 0.005 and 0.01 before the inversion.
        /// </summary>
        internal void BuildCommand(PartitionStream image, PartitionStream mask, bool antialias)
        {
            PdfMatrix _buildImage = new PdfMatrix(currentMatrix);
            _buildImage.Multiply(PdfMatrix.ScaledMatrix(1.0 / (double)image.CheckOptions.Width,
                1.0 / (double)image.CheckOptions.Height));
            _buildImage.Invert();
            image.UpdateAssistant = new VectorStack(_buildImage);

            // A soft mask gets its own inverse matrix from its own pixel size, since mask and
            // image may differ in resolution, and OpenRegistry is called on it before drawing.
            if (mask != null)
            {
                PdfMatrix _buildMask = new PdfMatrix(currentMatrix);
                _buildMask.Multiply(PdfMatrix.ScaledMatrix(1.0 / (double)mask.CheckOptions.Width,
                    1.0 / (double)mask.CheckOptions.Height));
                _buildMask.Invert();
                mask.UpdateAssistant = new VectorStack(_buildMask);
                mask.OpenRegistry();
            }

            pathStorage.BatchBuildIcon();
            pathVertices.BatchBuildIcon();
            pathSegments.BatchBuildIcon();

            rasterizer.ShowPackage();

            pathFlattener.SelectIcon(1.0);
            // The path is flattened under currentMatrix, so the rasterized area is where the image
            // lands on the surface, then bounded by the clip box.
            GraphicPath _path = new VectorLayout(new double[] { 0, 0, 1, 1 });
            pathFlattener.ProcessStream(_path, currentMatrix, false, pathSegments);

            Plugin _state = stateStack.Peek();
            rasterizer.ProcessStream(_state.childUrl.logCollection.X1, _state.childUrl.logCollection.Y1,
                _state.childUrl.logCollection.X2, _state.childUrl.logCollection.Y2);
            rasterizer.CleanSymbol(pathFlattener, 0);

            PartitionAttribute _cairoGraphics = surface.AddResource(rendererType);

            // Colour 0 is passed because the pixels come from the image pattern given to
            // scanlineRenderer, not from a flat paint.
            paintSettings.queryCache = _cairoGraphics.EditFunction(0);
            _cairoGraphics.timerHandle = blendRenderers[(int)_state.keywordsEnabled];

            if (_state.childUrl.childUrl != null)
            {
                clipMask.AddIcon(_state.childUrl.childUrl, _state.childUrl.logCollection.X1, _state.childUrl.logCollection.Y1,
                    _state.childUrl.logCollection.Width, _state.childUrl.logCollection.Height);
                paintSettings.filterCollection = clipMask;
            }
            else
                paintSettings.filterCollection = null;

            // For a one by one pixel surface using the bilinear opaque class, the first strip of
            // the image's stream is averaged per channel in groups of three bytes and the average
            // is written back over every pixel of that strip, so the single output pixel gets the
            // mean colour. Example: pixels 10,20,30 and 30,40,50 become 20,30,40 each.
            if (surface.Width == 1)
            {
                if (surface.Height == 1 && image is PaneResolver)
                {
                    byte[] _data = ((MivaFen.Core.PdfImageStream)image.CheckOptions.ImageStream).Strips[0];
                    int _r = 0;
                    int _g = 0;
                    int _b = 0;

                    for (int _i = 0; _i < _data.Length; _i += 3)
                    {
                        _r += _data[_i];
                        _g += _data[_i + 1];
                        _b += _data[_i + 2];
                    }

                    // Integer division: the sums are split by the pixel count and truncated, so a
                    // mean of 20.5 becomes 20.
                    _r /= (_data.Length / 3);
                    _g /= (_data.Length / 3);
                    _b /= (_data.Length / 3);

                    for (int _i = 0; _i < _data.Length; _i += 3)
                    {
                        _data[_i] = (byte)(_r);
                        _data[_i + 1] = (byte)(_g);
                        _data[_i + 2] = (byte)(_b);
                    }
                }
            }

            // Antialias is set only for this image draw and cleared straight after, as in
            // ListConfig.
            paintSettings.addressCache = antialias;
            scanlineRenderer.UpdateImage(rasterizer, paintSettings, _cairoGraphics, image);
            paintSettings.addressCache = false;
        }

        /// <summary>
        /// Measures how many device pixels one unit of image space covers along each side: width is
        /// the length of the mapped edge from 0,0 to 1,0 and height that of 1,0 to 1,1, both
        /// rounded by adding 0.5 before truncation. Example: a matrix scaling by 200 and 100 gives
        /// 200 and 100; rotated by 90 degrees the two lengths stay the same.
        /// </summary>
        private void GetRequiredSize(out int width, out int height)
        {
            double _x0, _y0;
            currentMatrix.TransformPoint(0, 0, out _x0, out _y0);
            double _x1, _y1;
            currentMatrix.TransformPoint(1, 0, out _x1, out _y1);
            double _x2, _y2;
            currentMatrix.TransformPoint(1, 1, out _x2, out _y2);

            width = (int)(System.Math.Sqrt((_x1 - _x0) * (_x1 - _x0) + (_y1 - _y0) * (_y1 - _y0)) + 0.5);
            height = (int)(System.Math.Sqrt((_x2 - _x1) * (_x2 - _x1) + (_y2 - _y1) * (_y2 - _y1)) + 0.5);
        }

        /// <summary>
        /// Draws an opaque image. The mapped size is compared with the image size: if neither side
        /// grows, the downscaling option is used, otherwise the upscaling one. Opacity becomes a
        /// byte by rounding, so 0.5 gives 128 and 1.0 gives 255.
        /// </summary>
        internal void IncreaseDrive(PdfVisualImage image, double opacity, bool antialias, PdfRendererImageOptions options)
        {
            int _requiredWidth, _requiredHeight;
            GetRequiredSize(out _requiredWidth, out _requiredHeight);

            PartitionStream _pattern = null;

            // The starting value is always replaced by one of the two options below.
            PdfRendererImageScalingMode _scalingMode = PdfRendererImageScalingMode.Bicubic;

            if (_requiredWidth <= image.Width && _requiredHeight <= image.Height)
                _scalingMode = options.OpaqueImageDownscalingMode;
            else
                _scalingMode = options.OpaqueImageUpscalingMode;

            switch (_scalingMode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    _pattern = new OptionsService(image, null, (byte)(opacity * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    _pattern = new PaneResolver(image, null, (byte)(opacity * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    // The bicubic class gets a resampling parameter set built from a new
                    // AssistantLayout with the flag true, the same setup used by every bicubic
                    // branch in this class.
                    TemplateProvider _resampleParams = new TemplateProvider();
                    _resampleParams.EnableOptions(new AssistantLayout(), true);
                    _pattern = new AddinList(image, null, _resampleParams, (byte)(opacity * 255 + 0.5));
                    break;
            }

            BuildCommand(_pattern, null, antialias);
        }

        /// <summary>
        /// Draws an image with a 1 bit or 8 bit soft mask. The mask class is chosen first, then the
        /// image class by the same down or up scaling rule as the opaque case; the bilinear and
        /// bicubic image classes receive the mask, and the mask is also passed to BuildCommand.
        /// </summary>
        internal void ChangeTreeNode(PdfVisualImage image, double opacity, bool antialias, PdfRendererImageOptions options)
        {
            int _requiredWidth, _requiredHeight;
            GetRequiredSize(out _requiredWidth, out _requiredHeight);

            PartitionStream _image = null;
            PartitionStream _mask = null;

            if (image.Mask != null)
            {
                byte[] _decode;

                switch (image.Mask.BitsPerComponent)
                {
                    case 1:
                        // Eight decode bytes for the 1 bit mask, passed to the mask classes as is.
                        _decode = new byte[] { (byte)0, (byte)0, (byte)0, (byte)255, (byte)255, (byte)255, (byte)255, (byte)255 };

                        // The && binds before ||, so the resampling mask class is used when the
                        // mask is not enlarged or when its Interpolate flag is set, and the other
                        // class when it is enlarged without that flag.
                        if (_requiredWidth <= image.Mask.Width
                            && _requiredHeight <= image.Mask.Height
                            || image.Mask.Interpolate)
                        {
                            TemplateProvider _maskResampleParams = new TemplateProvider();
                            _maskResampleParams.EnableOptions(new AssistantLayout(), true);
                            _mask = new EditorScope(image.Mask, null, _maskResampleParams, _decode, (byte)(opacity * 255 + 0.5));
                        }
                        else
                        {
                            _mask = new Template(image.Mask, null, _decode, (byte)(opacity * 255 + 0.5));
                        }
                        break;
                    case 8:
                        if (_requiredWidth <= image.Mask.Width
                            && _requiredHeight <= image.Mask.Height
                            || image.Mask.Interpolate)
                        {
                            TemplateProvider _maskResampleParams = new TemplateProvider();
                            _maskResampleParams.EnableOptions(new AssistantLayout(), true);
                            _mask = new QueueConverter(image.Mask, null, _maskResampleParams, (byte)(opacity * 255 + 0.5));
                        }
                        else
                        {
                            _mask = new XmlFileCollection(image.Mask, null, (byte)(opacity * 255 + 0.5));
                        }
                        break;
                }
            }

            // Masks with a bit depth other than 1 or 8 leave _mask null, so the image is drawn
            // unmasked.
            PdfRendererImageScalingMode _scalingMode = PdfRendererImageScalingMode.Bicubic;

            if (_requiredWidth <= image.Width && _requiredHeight <= image.Height)
            {
                _scalingMode = options.TransparentImageDownscalingMode;
            }
            else
            {
                _scalingMode = options.TransparentImageUpscalingMode;
            }

            switch (_scalingMode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    _image = new SymbolCollection(image, null, (byte)(opacity * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    _image = new CommandOptions(image, null, (byte)(opacity * 255 + 0.5), _mask);
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    TemplateProvider _resampleParams = new TemplateProvider();
                    _resampleParams.EnableOptions(new AssistantLayout(), true);
                    _image = new ClientManager(image, null, _resampleParams, (byte)(opacity * 255 + 0.5), _mask);
                    break;
            }

            BuildCommand(_image, _mask, antialias);
        }

        /// <summary>
        /// Same structure as the opaque case, but the two scaling choices are read from the indexed
        /// image options and three other pattern classes are used.
        /// </summary>
        internal void GenerateDockingPane(PdfVisualImage image, double opacity, bool antialias, PdfRendererImageOptions options)
        {
            int _requiredWidth, _requiredHeight;
            GetRequiredSize(out _requiredWidth, out _requiredHeight);

            PartitionStream _pattern = null;

            PdfRendererImageScalingMode _scalingMode = PdfRendererImageScalingMode.Bicubic;

            if (_requiredWidth <= image.Width && _requiredHeight <= image.Height)
            {
                _scalingMode = options.IndexedImageDownscalingMode;
            }
            else
            {
                _scalingMode = options.IndexedImageUpscalingMode;
            }

            switch (_scalingMode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    _pattern = new XmlFileCollection(image, null, (byte)(opacity * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    _pattern = new Resource(image, null, (byte)(opacity * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    TemplateProvider _resampleParams = new TemplateProvider();
                    _resampleParams.EnableOptions(new AssistantLayout(), true);
                    _pattern = new QueueConverter(image, null, _resampleParams, (byte)(opacity * 255 + 0.5));
                    break;
            }

            BuildCommand(_pattern, null, antialias);
        }

        /// <summary>
        /// Takes a caller decode array and passes it unchanged to the pattern class; the scaling
        /// choice is read from the indexed image options, as in GenerateDockingPane.
        /// </summary>
        internal void OpenXmlFile(PdfVisualImage image, byte[] decode, double opacity, bool antialias,
            PdfRendererImageOptions options)
        {
            int _requiredWidth, _requiredHeight;
            GetRequiredSize(out _requiredWidth, out _requiredHeight);

            PartitionStream _pattern = null;

            PdfRendererImageScalingMode _scalingMode = PdfRendererImageScalingMode.Bicubic;

            if (_requiredWidth <= image.Width && _requiredHeight <= image.Height)
            {
                _scalingMode = options.IndexedImageDownscalingMode;
            }
            else
            {
                _scalingMode = options.IndexedImageUpscalingMode;
            }

            switch (_scalingMode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    _pattern = new Template(image, null, decode, (byte)(opacity * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    _pattern = new BookmarkScope(image, null, decode, (byte)(opacity * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    TemplateProvider _resampleParams = new TemplateProvider();
                    _resampleParams.EnableOptions(new AssistantLayout(), true);
                    _pattern = new EditorScope(image, null, _resampleParams, decode, (byte)(opacity * 255 + 0.5));
                    break;
            }

            BuildCommand(_pattern, null, antialias);
        }

        /// <summary>
        /// Same selection as OpenXmlFile with the black and white options; only the bicubic branch
        /// uses a different class.
        /// </summary>
        internal void SearchForm(PdfVisualImage image, byte[] decode, double opacity, bool antialias,
            PdfRendererImageOptions options)
        {
            int _requiredWidth, _requiredHeight;
            GetRequiredSize(out _requiredWidth, out _requiredHeight);

            PartitionStream _pattern = null;

            PdfRendererImageScalingMode _scalingMode = PdfRendererImageScalingMode.Bicubic;

            if (_requiredWidth <= image.Width && _requiredHeight <= image.Height)
            {
                _scalingMode = options.BlackWhiteImageDownscalingMode;
            }
            else
            {
                _scalingMode = options.BlackWhiteImageUpscalingMode;
            }

            switch (_scalingMode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    _pattern = new Template(image, null, decode, (byte)(opacity * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    _pattern = new BookmarkScope(image, null, decode, (byte)(opacity * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    TemplateProvider _resampleParams = new TemplateProvider();
                    _resampleParams.EnableOptions(new AssistantLayout(), true);
                    _pattern = new MemoryEventArgs(image, null, _resampleParams, decode, (byte)(opacity * 255 + 0.5));
                    break;
            }

            BuildCommand(_pattern, null, antialias);
        }

        /// <summary>
        /// Copies the whole source surface, from its own bounds origin, to the destination point
        /// with no mask and mode 0.
        /// </summary>
        internal void AddCommand(PdfRenderingSurface source, int destX, int destY)
        {
            AddCommand(source, source.Bounds.X1, source.Bounds.Y1, source.Width, source.Height, destX, destY, null, 0);
        }

        /// <summary>
        /// Copies a rectangle of a source surface onto this surface at destX, destY through the top
        /// state's blend mode; mask and mode are forwarded untouched, and the clip box is not
        /// applied here.
        /// </summary>
        internal void AddCommand(PdfRenderingSurface source, int srcX, int srcY,
            int width, int height, int destX,
            int destY, IMaskRenderingSurface mask, int mode)
        {
            PartitionAttribute _cg = surface.AddResource(rendererType);
            Plugin _state = stateStack.Peek();
            _cg.timerHandle = blendRenderers[(int)_state.keywordsEnabled];
            _cg.BatchBuildEmulator(source, srcX, srcY, width, height,
				destX, destY, mask, mode);
        }

        /// <summary>
        /// Fills the clip box with a tiled pattern. Tiles are copied into a scratch surface the
        /// size of the clip box, which is then composited at the clip origin through the current
        /// mask, faded by opacity. An empty clip box returns at once, before any surface is made.
        /// </summary>
        internal void CloseOptions(GraphicPattern pattern, double opacity)
        {
            Plugin _state = stateStack.Peek();

            if (_state.childUrl.logCollection.Width == 0
                || _state.childUrl.logCollection.Height == 0)
                return;

            BoundingBox _clipRectangle = _state.childUrl.logCollection;
            PdfRenderingSurface _tileBitmap = pattern.Tile;
            // patternMatrix combined with the pattern's own matrix maps pattern space to device
            // pixels for every position computed below.
            PdfMatrix _effectiveMatrix = new PdfMatrix(patternMatrix);
            _effectiveMatrix.Multiply(pattern.Matrix);

            // Axis aligned means the tile box starts at 0,0, exactly one step in size, and the
            // matrix only scales or turns by 90 degrees; such tiles can be placed by integer steps
            // in device pixels.
            bool _axisAligned = (pattern.Bbox[0] == 0
                                           && pattern.Bbox[1] == 0
                                           && pattern.Bbox[2] == pattern.XStep
                                           && pattern.Bbox[3] == pattern.YStep
                                           && (_effectiveMatrix.IsScaled() || _effectiveMatrix.Is90Rotated()));

            double[] _transformedTileBounds = _effectiveMatrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1],
                                                                                            pattern.Bbox[2], pattern.Bbox[3]);

            // The device size of one tile is taken from the transformed tile box; the integer
            // copies are kept at 1 or more because they are used as divisors below.
            double _tileWidth = _transformedTileBounds[2] - _transformedTileBounds[0];
            double _tileHeight = _transformedTileBounds[3] - _transformedTileBounds[1];

            int _iTileWidth = (int)_tileWidth;
            int _iTileHeight = (int)_tileHeight;

            if (_iTileWidth == 0)
                _iTileWidth = 1;

            if (_iTileHeight == 0)
                _iTileHeight = 1;

            PdfMatrix _inverted = new PdfMatrix(_effectiveMatrix);

            _inverted.Invert();

            // The clip box is mapped back into pattern space to learn which tile indices can reach
            // it.
            double[] _inverseClipBounds = _inverted.TransformRectangle(_clipRectangle.X1, _clipRectangle.Y1, _clipRectangle.X2, _clipRectangle.Y2);

            // Start index is floor((near clip edge - tile box far edge) / step) and end index is
            // ceil((far clip edge - tile box near edge) / step). Example: step 10, tile box 0 to
            // 10, clip from 25 to 47 in pattern space gives tiles 1 to 5, covering 10 to 60.
            int _startx = (int)System.Math.Floor((_inverseClipBounds[0] - pattern.Bbox[2]) / pattern.XStep);
            int _endx = (int)System.Math.Ceiling((_inverseClipBounds[2] - pattern.Bbox[0]) / pattern.XStep);
            int _starty = (int)System.Math.Floor((_inverseClipBounds[1] - pattern.Bbox[3]) / pattern.YStep);
            int _endy = (int)System.Math.Ceiling((_inverseClipBounds[3] - pattern.Bbox[1]) / pattern.YStep);

            // For axis aligned tiles the range is also worked out in device pixels and only ever
            // widened, so a rounding gap between the two calculations cannot drop an edge tile.
            if (_axisAligned)
            {
                int _effectiveTX = (int)(_effectiveMatrix.TX + 0.5);
                int _effectiveTY = (int)(_effectiveMatrix.TY + 0.5);

                // Integer division truncates toward zero, so one is taken off when the edge is
                // left of the origin to get a floor. Example: X1 5, TX 20, tile width 10 gives -15
                // / 10 = -1, then -2, the floor of -1.5.
                int _xTrimStart = (_clipRectangle.X1 - _effectiveTX) / _iTileWidth;
                if (_clipRectangle.X1 < _effectiveTX)
                    _xTrimStart--;

                if (_xTrimStart < _startx)
                    _startx = _xTrimStart;

                // An edge exactly on the origin also takes one off. Example: X2 20 with TX 20
                // gives 0, then -1.
                int _xTrimEnd = (_clipRectangle.X2 - _effectiveTX) / _iTileWidth;
                if (_clipRectangle.X2 <= _effectiveTX)
                    _xTrimEnd--;

                if (_xTrimEnd > _endx)
                    _endx = _xTrimEnd;

                int _yTrimStart = (_clipRectangle.Y1 - _effectiveTY) / _iTileHeight;
                if (_clipRectangle.Y1 < _effectiveTY)
                    _yTrimStart--;

                if (_yTrimStart < _starty)
                    _starty = _yTrimStart;

                int _yTrimEnd = (_clipRectangle.Y2 - _effectiveTY) / _iTileHeight;
                if (_clipRectangle.Y2 <= _effectiveTY)
                    _yTrimEnd--;

                if (_yTrimEnd > _endy)
                    _endy = _yTrimEnd;
            }

            // Offset from the transformed origin to the near corner of the transformed tile box;
            // the general branch adds it so rotated or flipped tiles land at their box corner and
            // not at the mapped origin.
            double _offsetx = _transformedTileBounds[0] - _effectiveMatrix.TX;
            double _offsety = _transformedTileBounds[1] - _effectiveMatrix.TY;

            // The scratch surface matches the clip box in size, so every tile position below is
            // relative to the clip origin.
            PdfRenderingSurface _tileTarget = surface.CreateCompatibleSurface(0, 0, _clipRectangle.Width, _clipRectangle.Height);
            // The nested instance draws into the scratch surface with the same renderer type, fill
            // value and scanlineRenderer.logCollection as lookup table; its own base state clips
            // to the scratch surface.
            FileTable _graphics = new FileTable(_tileTarget, rendererType, surfaceFill, scanlineRenderer.logCollection);

            // A nonzero ArgbFill recolours the opaque pixels of the pattern's tile surface itself
            // before copying.
            if (pattern.ArgbFill != 0)
            {
                _tileBitmap.SetColorForOpaquePixels(pattern.ArgbFill);
            }

            // If the first tile starts to the right of the clip's left edge, one more tile to the
            // left is included. Example: a first tile at X1 + 4 gives 4, so the start index goes
            // down by one to cover those four pixels.
            int _curTileX = (int)(_effectiveMatrix.TX + _startx * _tileWidth + 0.5) - _clipRectangle.X1;

            if (_curTileX > 0)
                _startx--;

            int _curTileY = (int)(_effectiveMatrix.TY + _starty * _tileHeight + 0.5) - _clipRectangle.Y1;

            if (_curTileY > 0)
                _starty--;

            // Taken before tiling so the final composite uses the clip mask of the state that was
            // on top when drawing began.
            IMaskRenderingSurface _oldMask = stateStack.Peek().childUrl.childUrl;

            int _srcTileX, _srcTileY, _destTileX, _destTileY, _tileCopyWidth, _tileCopyHeight;

            if (_axisAligned)
            {
                // Tiles are placed at TX plus index times the device tile width, rounded to whole
                // pixels, while the copy size comes from the tile surface bounds.
                for (int _i = _startx; _i <= _endx; _i++)
                {
                    _curTileX = (int)(_effectiveMatrix.TX + _i * _tileWidth + 0.5) - _clipRectangle.X1;

                    // Columns wholly left of or right of the scratch surface are skipped.
                    if (_curTileX + pattern.Tile.Bounds.Width >= 0
                        && _curTileX < _clipRectangle.Width)
                    {
                        // A tile sticking out on the left is copied from inside itself. Example: a
                        // tile at -3 with width 10 copies source columns 3 to 9 to destination 0,
                        // width 7.
                        if (_curTileX < 0)
                        {
                            _srcTileX = -_curTileX;
                            _destTileX = 0;
                            _tileCopyWidth = pattern.Tile.Bounds.Width + _curTileX;
                        }
                        else
                        {
                            _srcTileX = 0;
                            _destTileX = _curTileX;
                            _tileCopyWidth = pattern.Tile.Bounds.Width;
                        }

                        // The copy width is cut so it ends at the scratch surface's right edge.
                        if (_destTileX + _tileCopyWidth > _clipRectangle.Width)
                            _tileCopyWidth = _clipRectangle.Width - _destTileX;

                        // Rows are handled like columns, with TY and the device tile height.
                        for (int _j = _starty; _j <= _endy; _j++)
                        {
                            _curTileY = (int)(_effectiveMatrix.TY + _j * _tileHeight + 0.5) - _clipRectangle.Y1;

                            if (_curTileY + pattern.Tile.Bounds.Height >= 0
                                && _curTileY < _clipRectangle.Height)
                            {
                                if (_curTileY < 0)
                                {
                                    _srcTileY = -_curTileY;
                                    _destTileY = 0;
                                    _tileCopyHeight = pattern.Tile.Bounds.Height - _srcTileY;
                                }
                                else
                                {
                                    _srcTileY = 0;
                                    _destTileY = _curTileY;
                                    _tileCopyHeight = pattern.Tile.Bounds.Height;
                                }

                                if (_destTileY + _tileCopyHeight > _clipRectangle.Height)
                                    _tileCopyHeight = _clipRectangle.Height - _destTileY;

                                // Each visible piece is copied onto the scratch surface without a
                                // mask, through the nested instance's blend renderer.
                                _graphics.AddCommand(_tileBitmap, _srcTileX, _srcTileY, _tileCopyWidth, _tileCopyHeight, _destTileX, _destTileY, null, 0);
                            }
                        }
                    }
                }
            }
            else
            {
                double _tileX, _tileY;

                // General case: every index pair is tested, since rotated or skewed tiles do not
                // form rows and columns in device space.
                for (int _i = _startx; _i <= _endx; _i++)
                {
                    for (int _j = _starty; _j <= _endy; _j++)
                    {
                        // The tile origin is the index times the step in pattern space, then
                        // mapped to the device by the effective matrix.
                        _tileX = _i * pattern.XStep;
                        _tileY = _j * pattern.YStep;

                        _effectiveMatrix.TransformPoint(ref _tileX, ref _tileY);

                        // The vertical position is worked out only after the horizontal test
                        // passes, and the copy uses the tile surface's Width and Height, not its
                        // Bounds.
                        _curTileX = (int)(_tileX + _offsetx + 0.5) - _clipRectangle.X1;

                        if (_curTileX + pattern.Tile.Width >= 0
                            && _curTileX < _clipRectangle.Width)
                        {
                            _curTileY = (int)(_tileY + _offsety + 0.5) - _clipRectangle.Y1;

                            if (_curTileY + pattern.Tile.Height >= 0
                                && _curTileY < _clipRectangle.Height)
                            {
                                if (_curTileX < 0)
                                {
                                    _srcTileX = -_curTileX;
                                    _destTileX = 0;
                                    _tileCopyWidth = pattern.Tile.Width + _curTileX;
                                }
                                else
                                {
                                    _srcTileX = 0;
                                    _destTileX = _curTileX;
                                    _tileCopyWidth = pattern.Tile.Width;
                                }

                                if (_destTileX + _tileCopyWidth > _clipRectangle.Width)
                                    _tileCopyWidth = _clipRectangle.Width - _destTileX;

                                if (_curTileY < 0)
                                {
                                    _srcTileY = -_curTileY;
                                    _destTileY = 0;
                                    _tileCopyHeight = pattern.Tile.Height - _srcTileY;
                                }
                                else
                                {
                                    _srcTileY = 0;
                                    _destTileY = _curTileY;
                                    _tileCopyHeight = pattern.Tile.Height;
                                }

                                if (_destTileY + _tileCopyHeight > _clipRectangle.Height)
                                    _tileCopyHeight = _clipRectangle.Height - _destTileY;

                                _graphics.AddCommand(_tileBitmap, _srcTileX, _srcTileY, _tileCopyWidth, _tileCopyHeight, _destTileX, _destTileY, null, 0);
                            }
                        }
                    }
                }
            }

            // When the state has a clip mask, a merged copy is built and its values are scaled by
            // the opacity byte, so 0.5 gives 128; opacity is applied only through this mask.
            if (_oldMask != null)
            {
                _oldMask = _oldMask.Merge(_oldMask, new BoundingBox());
                _oldMask.Adjust((byte)(255 * opacity + 0.5));
            }
            // The scratch surface is copied at the clip origin through the faded mask, or with no
            // mask when the state has none.
            AddCommand(_tileTarget, 0, 0, _tileTarget.Width, _tileTarget.Height, _clipRectangle.X1, _clipRectangle.Y1, _oldMask, 0);
        }

        /// <summary>
        /// Follows the same steps as CloseOptions, including the empty clip check, the axis aligned
        /// test, the scratch surface and the final masked composite; only the pattern-space range
        /// of the clip differs.
        /// </summary>
        internal void ViewConnection(GraphicPattern pattern, double opacity)
        {
            Plugin _state = stateStack.Peek();

            if (_state.childUrl.logCollection.Width == 0
                || _state.childUrl.logCollection.Height == 0)
                return;

            BoundingBox _clipRectangle = _state.childUrl.logCollection;
            PdfRenderingSurface _tileBitmap = pattern.Tile;
            // patternMatrix with the pattern matrix, as in CloseOptions; currentMatrix plays no
            // part in tile placement.
            PdfMatrix _effectiveMatrix = new PdfMatrix(patternMatrix);
            _effectiveMatrix.Multiply(pattern.Matrix);

            bool _axisAligned = (pattern.Bbox[0] == 0
                                           && pattern.Bbox[1] == 0
                                           && pattern.Bbox[2] == pattern.XStep
                                           && pattern.Bbox[3] == pattern.YStep
                                           && (_effectiveMatrix.IsScaled() || _effectiveMatrix.Is90Rotated()));

            double[] _transformedTileBounds = _effectiveMatrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1],
                                                                                            pattern.Bbox[2], pattern.Bbox[3]);

            double _tileWidth = _transformedTileBounds[2] - _transformedTileBounds[0];
            double _tileHeight = _transformedTileBounds[3] - _transformedTileBounds[1];

            int _iTileWidth = (int)_tileWidth;
            int _iTileHeight = (int)_tileHeight;

            if (_iTileWidth == 0)
                _iTileWidth = 1;

            if (_iTileHeight == 0)
                _iTileHeight = 1;

            PdfMatrix _inverted = new PdfMatrix(_effectiveMatrix);

            _inverted.Invert();

            // This variant maps the rectangle from the surface origin to the clip's far corner.
            double[] _inverseClipBounds = _inverted.TransformRectangle(0, 0, _clipRectangle.X2, _clipRectangle.Y2);

            // Same floor and ceiling rule as in CloseOptions, applied to the range that starts at
            // the surface origin, so the start index can lie further back.
            int _startx = (int)System.Math.Floor((_inverseClipBounds[0] - pattern.Bbox[2]) / pattern.XStep);
            int _endx = (int)System.Math.Ceiling((_inverseClipBounds[2] - pattern.Bbox[0]) / pattern.XStep);
            int _starty = (int)System.Math.Floor((_inverseClipBounds[1] - pattern.Bbox[3]) / pattern.YStep);
            int _endy = (int)System.Math.Ceiling((_inverseClipBounds[3] - pattern.Bbox[1]) / pattern.YStep);

            // The device pixel widening uses the clip box corners, as in CloseOptions.
            if (_axisAligned)
            {
                int _effectiveTX = (int)(_effectiveMatrix.TX + 0.5);
                int _effectiveTY = (int)(_effectiveMatrix.TY + 0.5);

                int _xTrimStart = (_clipRectangle.X1 - _effectiveTX) / _iTileWidth;
                if (_clipRectangle.X1 < _effectiveTX)
                    _xTrimStart--;

                if (_xTrimStart < _startx)
                    _startx = _xTrimStart;

                int _xTrimEnd = (_clipRectangle.X2 - _effectiveTX) / _iTileWidth;
                if (_clipRectangle.X2 <= _effectiveTX)
                    _xTrimEnd--;

                if (_xTrimEnd > _endx)
                    _endx = _xTrimEnd;

                int _yTrimStart = (_clipRectangle.Y1 - _effectiveTY) / _iTileHeight;
                if (_clipRectangle.Y1 < _effectiveTY)
                    _yTrimStart--;

                if (_yTrimStart < _starty)
                    _starty = _yTrimStart;

                int _yTrimEnd = (_clipRectangle.Y2 - _effectiveTY) / _iTileHeight;
                if (_clipRectangle.Y2 <= _effectiveTY)
                    _yTrimEnd--;

                if (_yTrimEnd > _endy)
                    _endy = _yTrimEnd;
            }

            double _offsetx = _transformedTileBounds[0] - _effectiveMatrix.TX;
            double _offsety = _transformedTileBounds[1] - _effectiveMatrix.TY;

            // The scratch surface and nested instance are built just as in CloseOptions, sized to
            // the clip box.
            PdfRenderingSurface _tileTarget = surface.CreateCompatibleSurface(0, 0, _clipRectangle.Width, _clipRectangle.Height);
            FileTable _graphics = new FileTable(_tileTarget, rendererType, surfaceFill, scanlineRenderer.logCollection);

            if (pattern.ArgbFill != 0)
            {
                _tileBitmap.SetColorForOpaquePixels(pattern.ArgbFill);
            }

            // Tile positions here are shifted by the clip box origin.
            int _curTileX = (int)(_effectiveMatrix.TX + _startx * _tileWidth + 0.5) - _clipRectangle.X1;

            // The one-tile step back covers a gap left of the first tile, as in CloseOptions.
            if (_curTileX > 0)
                _startx--;

            int _curTileY = (int)(_effectiveMatrix.TY + _starty * _tileHeight + 0.5) - _clipRectangle.Y1;

            if (_curTileY > 0)
                _starty--;

            // The mask is read before tiling, from the state that was on top when the call began.
            IMaskRenderingSurface _oldMask = stateStack.Peek().childUrl.childUrl;

            int _srcTileX, _srcTileY, _destTileX, _destTileY, _tileCopyWidth, _tileCopyHeight;

            // Axis aligned tiles step by the device tile size and take their copy size from the
            // tile surface bounds.
            if (_axisAligned)
            {
                for (int _i = _startx; _i <= _endx; _i++)
                {
                    _curTileX = (int)(_effectiveMatrix.TX + _i * _tileWidth + 0.5) - _clipRectangle.X1;

                    if (_curTileX + pattern.Tile.Bounds.Width >= 0
                        && _curTileX < _clipRectangle.Width)
                    {
                        if (_curTileX < 0)
                        {
                            _srcTileX = -_curTileX;
                            _destTileX = 0;
                            _tileCopyWidth = pattern.Tile.Bounds.Width + _curTileX;
                        }
                        else
                        {
                            _srcTileX = 0;
                            _destTileX = _curTileX;
                            _tileCopyWidth = pattern.Tile.Bounds.Width;
                        }

                        if (_destTileX + _tileCopyWidth > _clipRectangle.Width)
                            _tileCopyWidth = _clipRectangle.Width - _destTileX;

                        for (int _j = _starty; _j <= _endy; _j++)
                        {
                            _curTileY = (int)(_effectiveMatrix.TY + _j * _tileHeight + 0.5) - _clipRectangle.Y1;

                            if (_curTileY + pattern.Tile.Bounds.Height >= 0
                                && _curTileY < _clipRectangle.Height)
                            {
                                if (_curTileY < 0)
                                {
                                    _srcTileY = -_curTileY;
                                    _destTileY = 0;
                                    _tileCopyHeight = pattern.Tile.Bounds.Height - _srcTileY;
                                }
                                else
                                {
                                    _srcTileY = 0;
                                    _destTileY = _curTileY;
                                    _tileCopyHeight = pattern.Tile.Bounds.Height;
                                }

                                if (_destTileY + _tileCopyHeight > _clipRectangle.Height)
                                    _tileCopyHeight = _clipRectangle.Height - _destTileY;

                                _graphics.AddCommand(_tileBitmap, _srcTileX, _srcTileY, _tileCopyWidth, _tileCopyHeight, _destTileX, _destTileY, null, 0);
                            }
                        }
                    }
                }
            }
            else
            {
                // Rotated or skewed tiles map each index pair through the effective matrix and add
                // the tile box offset.
                double _tileX, _tileY;

                for (int _i = _startx; _i <= _endx; _i++)
                {
                    for (int _j = _starty; _j <= _endy; _j++)
                    {
                        _tileX = _i * pattern.XStep;
                        _tileY = _j * pattern.YStep;

                        _effectiveMatrix.TransformPoint(ref _tileX, ref _tileY);

                        _curTileX = (int)(_tileX + _offsetx + 0.5) - _clipRectangle.X1;

                        if (_curTileX + pattern.Tile.Width >= 0
                            && _curTileX < _clipRectangle.Width)
                        {
                            _curTileY = (int)(_tileY + _offsety + 0.5) - _clipRectangle.Y1;

                            if (_curTileY + pattern.Tile.Height >= 0
                                && _curTileY < _clipRectangle.Height)
                            {
                                if (_curTileX < 0)
                                {
                                    _srcTileX = -_curTileX;
                                    _destTileX = 0;
                                    _tileCopyWidth = pattern.Tile.Width + _curTileX;
                                }
                                else
                                {
                                    _srcTileX = 0;
                                    _destTileX = _curTileX;
                                    _tileCopyWidth = pattern.Tile.Width;
                                }

                                if (_destTileX + _tileCopyWidth > _clipRectangle.Width)
                                    _tileCopyWidth = _clipRectangle.Width - _destTileX;

                                if (_curTileY < 0)
                                {
                                    _srcTileY = -_curTileY;
                                    _destTileY = 0;
                                    _tileCopyHeight = pattern.Tile.Height - _srcTileY;
                                }
                                else
                                {
                                    _srcTileY = 0;
                                    _destTileY = _curTileY;
                                    _tileCopyHeight = pattern.Tile.Height;
                                }

                                if (_destTileY + _tileCopyHeight > _clipRectangle.Height)
                                    _tileCopyHeight = _clipRectangle.Height - _destTileY;

                                _graphics.AddCommand(_tileBitmap, _srcTileX, _srcTileY, _tileCopyWidth, _tileCopyHeight, _destTileX, _destTileY, null, 0);
                            }
                        }
                    }
                }
            }

            // Opacity takes effect through a merged copy of the clip mask, scaled to a byte as in
            // CloseOptions.
            if (_oldMask != null)
            {
                _oldMask = _oldMask.Merge(_oldMask, new BoundingBox());
                _oldMask.Adjust((byte)(255 * opacity + 0.5));
            }
            // The finished tiles are composited at the clip origin through the top state's blend
            // mode.
            AddCommand(_tileTarget, 0, 0, _tileTarget.Width, _tileTarget.Height, _clipRectangle.X1, _clipRectangle.Y1, _oldMask, 0);
        }
    }
}
