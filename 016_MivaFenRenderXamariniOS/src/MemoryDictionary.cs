/*
 * Rasterizes vector paths, clip regions, images and tiled patterns onto one PdfRenderingSurface,
 * and keeps a stack of graphics states, each with a clip box, an optional clip mask and a blend
 * mode. Every draw first resets the shared edge, path and segment buffers and the rasterizer. It
 * then flattens its geometry through pathFlattener, limits rasterization to the top state's clip
 * box, and hands the rasterizer, fillContext and the surface's renderer to spanFiller. The image
 * methods choose a ToolbarInfo subtype by image kind and scaling mode, and all of them finish in
 * UpdateMethod. The pattern methods draw tiles onto a temporary surface through a second
 * MemoryDictionary and copy the result back with DisconnectPlugin. ClearConfig reads baseTransform
 * at call time, so ListAddin must come before the ClearConfig call it should affect, and
 * GeneratePlugin and AllocateTreeNode bracket state changes.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Content;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Every draw call resets and reuses the same scratch buffers held in these fields, so two
    /// draws on one instance cannot run at the same time.
    /// </summary>
    internal class MemoryDictionary
    {
        /// <summary>
        /// Passed to surface.GenerateDeployment on every draw to obtain the surface renderer, and
        /// handed on to the renderers created for pattern tiles.
        /// </summary>
        int rendererOption;
        /// <summary>
        /// Given to ExtractImage on the target surface in the constructor, and on each newly
        /// created mask surface in ExitDrive.
        /// </summary>
        int surfaceOption;
        /// <summary>
        /// Only stored and returned through SaveProcess; no drawing code here reads it.
        /// </summary>
        object tag;
        /// <summary>
        /// Current drawing matrix: baseTransform multiplied by the matrix of the last ClearConfig
        /// call. Paths, clips and images are flattened or mapped through it.
        /// </summary>
        PdfMatrix transform;
        PdfMatrix baseTransform;
        /// <summary>
        /// Set by RemoveTemplate and read only by the pattern methods, which combine it with the
        /// pattern's own matrix instead of using transform.
        /// </summary>
        PdfMatrix patternTransform;
        /// <summary>
        /// The constructor pushes one base state holding the surface bounds as its clip box.
        /// AllocateTreeNode never pops that state, so Peek always has a state to return.
        /// </summary>
        Stack<FunctionStream> stateStack;
        /// <summary>
        /// Sixteen blend handlers indexed by (int) of the top state's PdfBlendMode; a value outside
        /// 0 to 15 throws IndexOutOfRangeException at the lookup.
        /// </summary>
        ContextResolver[] blendModes;
        /// <summary>
        /// Shared fill parameters: colour (addressCount), clip binding (namesSet) and antialias
        /// flag (handlerInstance) are overwritten per call. The flag is set back to false after the
        /// draws that set it, so it never carries into ClearPane or ExitDrive.
        /// </summary>
        DriveScope fillContext;
        /// <summary>
        /// Binds the top state's clip mask and clip box just before a fill; it is rebound on every
        /// draw that has a mask.
        /// </summary>
        AssistantSet clipMask;
        /// <summary>
        /// Scratch buffers that every draw method empties with CopyPackage before flattening, so no
        /// geometry from the previous call remains.
        /// </summary>
        DiskSettings edgeBuffer;
        EmulatorManager scanConverter;
        StreamInfo pathBuffer;
        QueueTable segmentBuffer;
        XmlFileType pathFlattener;
        DriveInvoker rasterizer;
        NodeType spanFiller;
        /// <summary>
        /// Mask surfaces keyed by size: ExitDrive asks it for one by width and height, and
        /// AllocateTreeNode gives a cleared surface back through CheckVector.
        /// </summary>
        AspectSettings maskCache;
        PdfRenderingSurface surface;
        
        /// <summary>
        /// Builds the drawing pipeline and pushes the base state. fillerSettings goes to
        /// spanFiller, and is read back as spanFiller.activeValues when pattern renderers are
        /// created.
        /// </summary>
        internal MemoryDictionary(PdfRenderingSurface targetSurface, int rendererOption, int surfaceOption, int[] fillerSettings)
        {
            this.surface = targetSurface;
            this.rendererOption = rendererOption;
            this.surfaceOption = surfaceOption;
            this.transform = new PdfMatrix();
            this.baseTransform = new PdfMatrix();
            this.patternTransform = new PdfMatrix();
            this.fillContext = new DriveScope();
            this.edgeBuffer = new DiskSettings();
            // The chain is built in dependency order: scanConverter wraps edgeBuffer and the
            // rasterizer wraps scanConverter, so resetting edgeBuffer clears what the rasterizer
            // reads.
            this.scanConverter = new EmulatorManager(edgeBuffer);
            this.pathBuffer = new StreamInfo();
            this.segmentBuffer = new QueueTable();
            // Starts at scale 1.0 writing into pathBuffer; every draw sets its scale again with
            // ExtractDeployment before flattening.
            this.pathFlattener = new XmlFileType(1.0, pathBuffer);
            this.rasterizer = new DriveInvoker(scanConverter);
            this.spanFiller = new NodeType(fillerSettings);
            this.clipMask = new AssistantSet();
            this.maskCache = new AspectSettings();
            this.stateStack = new Stack<FunctionStream>();
            
            // The target surface is prepared with surfaceOption, the same call ExitDrive makes on
            // new mask surfaces.
            targetSurface.ExtractImage(surfaceOption);
            // Both boxes of the base state start as the full surface bounds. Every draw clips to
            // activeValues, and ReplaceReference narrows it by intersection.
            ConfigOptions boundBouds = new ConfigOptions();
            boundBouds.versionSet = new BoundingBox(targetSurface.Bounds);
            boundBouds.activeValues = new BoundingBox(targetSurface.Bounds);
            
            // This state becomes the permanent bottom of the stack, with no mask and no name.
            FunctionStream state = new FunctionStream();
            state.urlDisposed = boundBouds;
            stateStack.Push(state);
            
            // Slots 0, 13, 14 and 15 each get their own EmulatorInfo instance, so those four blend
            // mode values are drawn by the same handler type.
            blendModes = new ContextResolver[16];
            blendModes[0] = new EmulatorInfo();
            blendModes[1] = new ClientFactory();
            blendModes[2] = new ComponentContext();
            blendModes[3] = new StubToken();
            blendModes[4] = new BitmapAttribute();
            blendModes[5] = new StubContext();
            blendModes[6] = new DatabaseStream();
            blendModes[7] = new ViewToken();
            blendModes[8] = new SolutionOptions();
            blendModes[9] = new OutlineEventArgs();
            blendModes[10] = new MenuSerializer();
            blendModes[11] = new XmlFileSet();
            blendModes[12] = new DeploymentContext();
            blendModes[13] = new EmulatorInfo();
            blendModes[14] = new EmulatorInfo();
            blendModes[15] = new EmulatorInfo();
        }
        
        internal object SaveProcess
        {
            get { return tag; }
            set { tag = value; }
        }
        
        internal PdfMatrix BatchBuildEditor
        {
            get { return baseTransform; }
        }
        
        internal PdfRenderingSurface JoinLine
        {
            get { return surface; }
        }
        
        /// <summary>
        /// Returns the top state's clip mask, or null when no mask clip is active; the draw methods
        /// test this same field to decide whether to attach clipMask.
        /// </summary>
        internal IMaskRenderingSurface HideServer()
        {
            return stateStack.Peek().urlDisposed.urlDisposed;
        }
        
        /// <summary>
        /// Resets transform from baseTransform and then multiplies it by matrix, so each call
        /// replaces the previous one instead of accumulating onto it. Calling ListAddin later has
        /// no effect until ClearConfig runs again.
        /// </summary>
        internal void ClearConfig(PdfMatrix matrix)
        {
            transform.UpdateFrom(baseTransform);
            transform.Multiply(matrix);
        }
        
        /// <summary>
        /// Replaces baseTransform with a new PdfMatrix built from matrix; transform is not
        /// recomputed here.
        /// </summary>
        internal void ListAddin(PdfMatrix matrix)
        {
            baseTransform = new PdfMatrix(matrix);
        }
        
        /// <summary>
        /// Replaces the matrix the pattern methods start from; it does not touch transform.
        /// </summary>
        internal void RemoveTemplate(PdfMatrix matrix)
        {
            patternTransform = new PdfMatrix(matrix);
        }
        
        /// <summary>
        /// Reports the top state's clip box through the refs as left, top, width and height,
        /// overwriting whatever the caller passed in.
        /// </summary>
        internal void RegisterImage(ref int x, ref int y, ref int width, ref int height)
        {
            var state = stateStack.Peek();
            x = state.urlDisposed.activeValues.X1;
            y = state.urlDisposed.activeValues.Y1;
            width = state.urlDisposed.activeValues.Width;
            height = state.urlDisposed.activeValues.Height;
        }
        
        /// <summary>
        /// Fills the whole target surface with the colour, without consulting the clip box, the
        /// mask or the blend mode.
        /// </summary>
        internal void InsertOutline(byte red, byte green, byte blue, byte alpha)
        {
            surface.Clear(red, green, blue, alpha);
        }
        
        /// <summary>
        /// Pushes a new state built from the current top and tagged with name, so
        /// AllocateTreeNode(name) can pop back to this point.
        /// </summary>
        internal void GeneratePlugin(string name)
        {
            FunctionStream context = new FunctionStream(stateStack.Peek());
            context.activeValues = name;
            stateStack.Push(context);
        }
        
        /// <summary>
        /// Changes the blend mode of the top state only, so the change lasts until that state is
        /// popped.
        /// </summary>
        internal void DeleteBookmark(PdfBlendMode blendMode)
        {
            stateStack.Peek().keywordsMap = blendMode;
        }
        
        internal PdfBlendMode GenerateDeployment()
        {
            return stateStack.Peek().keywordsMap;
        }
        
        /// <summary>
        /// Does nothing while only the base state is on the stack, so unbalanced restores cannot
        /// remove it.
        /// </summary>
        internal void AllocateTreeNode(string name)
        {
            if (stateStack.Count > 1)
            {
                FunctionStream state;
                if (name != null)
                {
                    // Pops until the state tagged with name has been removed or only the base
                    // state is left; if no state carries the name, every state above the base is
                    // discarded.
                    state = stateStack.Pop();
                    while (state.activeValues != name && stateStack.Count > 1) state = stateStack.Pop();
                }
                else
                {
                    state = stateStack.Pop();
                }
                // The popped state's surface is cleared and handed to maskCache only when the new
                // top state does not hold the same object. The reference comparison keeps a
                // surface the parent still uses from being cleared.
                if (state.urlDisposed.keywordsMap != null)
                {
                    if ((object)state.urlDisposed.keywordsMap != (object)stateStack.Peek().urlDisposed.keywordsMap)
                    {
                        (state.urlDisposed.keywordsMap as PdfRenderingSurface).Clear(0);
                        maskCache.CheckVector(state.urlDisposed.keywordsMap);
                    }
                }
            }
        }
        
        /// <summary>
        /// Strokes path with the given colour. The stroke is expanded by the rasterizer, so the
        /// flattener works on untransformed geometry here, and bestFit from the stroke step is
        /// passed on to the span filler.
        /// </summary>
        internal void ClearPane(GraphicPath path, StrokeContext stroke, bool antialias, byte[] rgba)
        {
            edgeBuffer.CopyPackage();
            pathBuffer.CopyPackage();
            segmentBuffer.CopyPackage();
            rasterizer.JoinLine();
            double expansion = transform.Expansion;
            // The flattening scale is clamped to at least 1.0; an expansion of 0.5, for example,
            // is flattened as 1.0.
            if (expansion < 1.0) expansion = 1.0;
            pathFlattener.ExtractDeployment(expansion);
            // Flattened without transform; the rasterizer's ChangePane call below applies
            // transform while building the stroke outline.
            pathFlattener.HideServer(path, false, segmentBuffer);
            
            FunctionStream state = stateStack.Peek();
            // Rasterization is limited to the top state's clip box, given as X1, Y1, X2, Y2.
            rasterizer.HideServer(state.urlDisposed.activeValues.X1, state.urlDisposed.activeValues.Y1, state.urlDisposed.activeValues.X2, state.urlDisposed.activeValues.Y2);
            double bestFit = rasterizer.ChangePane(pathFlattener, stroke, transform, 1.0, false, antialias);
            
            var contextMenu = surface.GenerateDeployment(rendererOption);
            // Packs rgba into ARGB. For example {255, 0, 0, 255} gives bits 0xFFFF0000, which as
            // an int is negative because the alpha byte reaches the sign bit.
            fillContext.addressCount = contextMenu.RemoveDirectory((rgba[3] << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2]);
            // The renderer blends with the handler chosen by the top state's blend mode.
            contextMenu.nextData = blendModes[(int)state.keywordsMap];
            
            // With a mask present, clipMask is bound to it over the clip box; otherwise namesSet
            // is cleared so a mask bound by an earlier draw is not reused.
            if (state.urlDisposed.urlDisposed != null)
            {
                clipMask.ReplaceToolbar(state.urlDisposed.urlDisposed, state.urlDisposed.activeValues.X1, state.urlDisposed.activeValues.Y1, state.urlDisposed.activeValues.Width, state.urlDisposed.activeValues.Height);
                fillContext.namesSet = clipMask;
            }
            else
            {
                fillContext.namesSet = null;
            }
            
            spanFiller.TestLine(rasterizer, fillContext, contextMenu, false, bestFit);
        }
        
        /// <summary>
        /// Fills path with the given colour under fillMode. Unlike ClearPane, the path is flattened
        /// through transform and closed before rasterizing.
        /// </summary>
        internal void NavigateStore(GraphicPath path, PdfFillMode fillMode, bool antialias, byte[] rgba)
        {
            edgeBuffer.CopyPackage();
            pathBuffer.CopyPackage();
            segmentBuffer.CopyPackage();
            rasterizer.JoinLine();
            // The flattening scale is fixed at 1 here, because the path is already mapped through
            // transform during flattening.
            pathFlattener.ExtractDeployment(1);
            pathFlattener.JoinLine(path, transform, true, segmentBuffer);
            
            FunctionStream state = stateStack.Peek();
            rasterizer.HideServer(state.urlDisposed.activeValues.X1, state.urlDisposed.activeValues.Y1, state.urlDisposed.activeValues.X2, state.urlDisposed.activeValues.Y2);
            rasterizer.GenerateDeployment(pathFlattener, 0);
            // Fill mode is applied to the rasterizer after the edges are added and before spans
            // are produced.
            rasterizer.BatchBuildEditor = fillMode;
            
            var contextMenu = surface.GenerateDeployment(rendererOption);
            fillContext.addressCount = contextMenu.RemoveDirectory((rgba[3] << 24) + (rgba[0] << 16) + (rgba[1] << 8) + rgba[2]);
            // Antialiasing is passed through fillContext here, and is set back to false after the
            // fill.
            fillContext.handlerInstance = antialias;
            contextMenu.nextData = blendModes[(int)state.keywordsMap];
            
            if (state.urlDisposed.urlDisposed != null)
            {
                clipMask.ReplaceToolbar(state.urlDisposed.urlDisposed, state.urlDisposed.activeValues.X1, state.urlDisposed.activeValues.Y1, state.urlDisposed.activeValues.Width, state.urlDisposed.activeValues.Height);
                fillContext.namesSet = clipMask;
            }
            else
            {
                fillContext.namesSet = null;
            }
            
            spanFiller.TestLine(rasterizer, fillContext, contextMenu, false, 1.0);
            fillContext.handlerInstance = false;
        }
        
        /// <summary>
        /// Intersects the current clip with path, either as its stroke outline when stroke is given
        /// or as its fill under fillMode. The coverage is rendered into a mask surface, and the
        /// result is recorded on the top state with OpenPlugin.
        /// </summary>
        internal void ExitDrive(GraphicPath path, StrokeContext stroke, PdfFillMode fillMode, bool unbounded)
        {
            edgeBuffer.CopyPackage();
            pathBuffer.CopyPackage();
            segmentBuffer.CopyPackage();
            rasterizer.JoinLine();
            
            pathFlattener.ExtractDeployment(1);
            // Strokes are flattened with a freshly built PdfMatrix and mapped later by ChangePane;
            // fills are flattened through transform and closed.
            if (stroke != null)
                pathFlattener.JoinLine(path, new PdfMatrix(), false, segmentBuffer);
            else
                pathFlattener.JoinLine(path, transform, true, segmentBuffer);
            
            FunctionStream state = stateStack.Peek();
            // When both the state's flag and unbounded are true, the clip box is ignored and
            // rasterization uses a ±999999 window.
            if ((state.urlDisposed.nextData & unbounded) == true)
            {
                rasterizer.HideServer(-999999, -999999, 999999, 999999);
            }
            else
            {
                rasterizer.HideServer(state.urlDisposed.activeValues.X1, state.urlDisposed.activeValues.Y1, state.urlDisposed.activeValues.X2, state.urlDisposed.activeValues.Y2);
            }
            double bestFit = 1.0;
            
            if (stroke != null)
            {
                // The stroke width scale comes from the magnitude of M11. Under a 90° rotation M11
                // is near zero, so M12 is used instead; a 90° turn scaled by 2 gives 2.
                double lineScale = Math.Abs(transform.M11);
                if (lineScale < 0.0001) lineScale = Math.Abs(transform.M12);
                bestFit = rasterizer.ChangePane(pathFlattener, stroke, transform, lineScale, false, false);
            }
            else
            {
                rasterizer.GenerateDeployment(pathFlattener, 0);
                rasterizer.BatchBuildEditor = fillMode;
            }
            
            IMaskRenderingSurface mask = null;
            
            // The rasterizer's coverage box, made exclusive by adding 1 to the far edges. When
            // previousReason.JoinVector is false, an empty BoundingBox is used instead.
            BoundingBox vecBounds = rasterizer.previousReason.JoinVector ? new BoundingBox(rasterizer.previousReason.valuesLength, rasterizer.previousReason.nextData, rasterizer.previousReason.variable + 1, rasterizer.previousReason.handlerInstance + 1) : new BoundingBox();
            // Only the far edges are clamped to the clip box; the near edges keep the rasterized
            // values.
            if ((state.urlDisposed.nextData & unbounded) == false)
            {
                if (vecBounds.X2 > state.urlDisposed.activeValues.X2) vecBounds.X2 = state.urlDisposed.activeValues.X2;
                if (vecBounds.Y2 > state.urlDisposed.activeValues.Y2) vecBounds.Y2 = state.urlDisposed.activeValues.Y2;
            }
            // A mask is made only for a non-empty box. Otherwise mask stays null, and OpenPlugin
            // still records the clip as empty.
            if (vecBounds.X2 > vecBounds.X1 && vecBounds.Y2 > vecBounds.Y1)
            {
                // A cached mask of the same width and height is reused and moved to the new
                // bounds. Only when none fits is a new one created from the surface and prepared
                // with surfaceOption.
                mask = maskCache.TestLine(vecBounds.Width, vecBounds.Height);
                if (mask == null)
                {
                    mask = surface.ListAddin(vecBounds.X1, vecBounds.Y1, vecBounds.Width, vecBounds.Height);
                    (mask as PdfRenderingSurface).ExtractImage(this.surfaceOption);
                }
                else
                {
                    mask.MaskBounds.X1 = vecBounds.X1;
                    mask.MaskBounds.Y1 = vecBounds.Y1;
                    mask.MaskBounds.X2 = vecBounds.X2;
                    mask.MaskBounds.Y2 = vecBounds.Y2;
                }

                // Coverage is rendered into the mask's own renderer, not the target surface, so
                // this call does not change visible pixels.
                var contextMenu = (mask.GetMaskRenderer() as MenuContext);
                // The existing mask constrains the new one only when the clip is bounded; an
                // unbounded clip renders without it.
                if (state.urlDisposed.urlDisposed != null)
                {
                    if ((state.urlDisposed.nextData & unbounded) == false)
                    {
                        clipMask.ReplaceToolbar(state.urlDisposed.urlDisposed, state.urlDisposed.activeValues.X1, state.urlDisposed.activeValues.Y1, state.urlDisposed.activeValues.Width, state.urlDisposed.activeValues.Height);
                        fillContext.namesSet = clipMask;
                    }
                    else
                    {
                        fillContext.namesSet = null;
                    }
                }
                else
                {
                    fillContext.namesSet = null;
                }
                spanFiller.TestLine(rasterizer, fillContext, contextMenu, false, bestFit);
            }
            // Runs for both empty and non-empty results, so the top state always receives the new
            // clip, even when mask is null.
            state.urlDisposed.OpenPlugin(mask, vecBounds, unbounded);
        }
        
        /// <summary>
        /// Clips to a rectangle. For example, x=50, y=50, width=100, height=100 against a clip box
        /// of 0,0 to 100,100 gives 50,50 to 100,100, so this clip can only shrink.
        /// </summary>
        internal void ReplaceReference(int x, int y, int width, int height)
        {
            FunctionStream state = stateStack.Peek();
            
            BoundingBox vecBounds = new BoundingBox(x, y, x + width, y + height);
            
            vecBounds = BoundingBox.Intersect(vecBounds, state.urlDisposed.activeValues);
            
            IMaskRenderingSurface maskEretVal = null;
            // When the top state holds a mask surface, the part inside the new box is taken from
            // it; otherwise the clip is box-only.
            if (state.urlDisposed.keywordsMap != null)
            {
                maskEretVal = state.urlDisposed.keywordsMap.Extract(vecBounds);
            }
            state.urlDisposed.OpenPlugin(maskEretVal, vecBounds, false);
        }
        
        /// <summary>
        /// Replaces the top state's mask directly; the clip box is left unchanged.
        /// </summary>
        internal void BuildAction(IMaskRenderingSurface mask)
        {
            stateStack.Peek().urlDisposed.ReplaceToolbar(mask);
        }
        
        /// <summary>
        /// Draws image through the unit square mapped by transform, optionally with softMask. Every
        /// image method ends here, and colour comes from the image source, so the packed colour is
        /// 0.
        /// </summary>
        internal void UpdateMethod(ToolbarInfo image, ToolbarInfo softMask, bool antialias)
        {
            PdfMatrix invmtx = new PdfMatrix(transform);
            // The image fills the unit square, so transform is combined with a 1/width by 1/height
            // scale and inverted to map device pixels back to image pixels; a 200 by 100 image
            // scales by 0.005 and 0.01.
            invmtx.Multiply(PdfMatrix.ScaledMatrix(1.0 / image.ReplaceReference.Width, 1.0 / image.ReplaceReference.Height));
            invmtx.Invert();
            image.ExitDrive = new NetworkContext(invmtx);
            
            if (softMask != null)
            {
                PdfMatrix invmtx2 = new PdfMatrix(transform);
                invmtx2.Multiply(PdfMatrix.ScaledMatrix(1.0 / softMask.ReplaceReference.Width, 1.0 / softMask.ReplaceReference.Height));
                invmtx2.Invert();
                softMask.ExitDrive = new NetworkContext(invmtx2);
                // The soft mask gets its own inverse matrix from its own size, so a mask with a
                // different resolution from the image still lines up.
                softMask.NavigateStore();
            }
            
            edgeBuffer.CopyPackage();
            pathBuffer.CopyPackage();
            segmentBuffer.CopyPackage();
            rasterizer.JoinLine();
            pathFlattener.ExtractDeployment(1);
            
            // A unit-square path is flattened through transform to give the device outline the
            // image covers.
            GraphicPath unitRect = new NodeDesigner(new double[] { 0.0, 0.0, 1.0, 1.0 });
            pathFlattener.JoinLine(unitRect, transform, false, segmentBuffer);
            
            FunctionStream state = stateStack.Peek();
            rasterizer.HideServer(state.urlDisposed.activeValues.X1, state.urlDisposed.activeValues.Y1, state.urlDisposed.activeValues.X2, state.urlDisposed.activeValues.Y2);
            rasterizer.GenerateDeployment(pathFlattener, 0);
            
            var contextMenu = surface.GenerateDeployment(rendererOption);
            fillContext.addressCount = contextMenu.RemoveDirectory(0);
            contextMenu.nextData = blendModes[(int)state.keywordsMap];
            
            if (state.urlDisposed.urlDisposed != null)
            {
                clipMask.ReplaceToolbar(state.urlDisposed.urlDisposed, state.urlDisposed.activeValues.X1, state.urlDisposed.activeValues.Y1, state.urlDisposed.activeValues.Width, state.urlDisposed.activeValues.Height);
                fillContext.namesSet = clipMask;
            }
            else
            {
                fillContext.namesSet = null;
            }
            // When the target is a single pixel, a Template image's first strip is replaced in
            // place by its average RGB, read as 3 bytes per pixel.
            if (surface.Width == 1 && surface.Height == 1)
            {
                if (image is Template)
                {
                    byte[] data = (image.ReplaceReference.ImageStream as PdfImageStream).Strips[0];
                    int r = 0, g = 0, b = 0;
                    for (int i = 0; i < data.Length; i += 3)
                    {
                        r += data[i];
                        g += data[i + 1];
                        b += data[i + 2];
                    }
                    // Integer division truncates; the pixels {10,20,30} and {30,40,50} average to
                    // 20, 30, 40.
                    r /= data.Length / 3;
                    g /= data.Length / 3;
                    b /= data.Length / 3;
                    for (int i = 0; i < data.Length; i += 3)
                    {
                        data[i] = (byte)r;
                        data[i + 1] = (byte)g;
                        data[i + 2] = (byte)b;
                    }
                }
            }

            // Antialiasing is passed through fillContext for this draw only and is set back to
            // false afterwards.
            fillContext.handlerInstance = antialias;
            spanFiller.CheckVector(rasterizer, fillContext, contextMenu, image);
            fillContext.handlerInstance = false;
        }
        
        /// <summary>
        /// Gives the device size of the unit square under transform: the width is the length of the
        /// transformed edge from (0,0) to (1,0), and the height is the length of the edge from
        /// (1,0) to (1,1).
        /// </summary>
        private void ChangePane(out int width, out int height)
        {
            double originX = 0.0, originY = 0.0;
            transform.TransformPoint(0, 0, out originX, out originY);
            double cornerX2 = 0, cornerY2 = 0;
            transform.TransformPoint(1, 0, out cornerX2, out cornerY2);
            
            double cornerX3 = 0, cornerY3 = 0;
            transform.TransformPoint(1, 1, out cornerX3, out cornerY3);
            
            // Lengths are rounded to the nearest integer, so a 3 by 4 scale gives 3 and 4, and a
            // 90° rotation of that scale still gives 3 and 4.
            width = (int)(System.Math.Sqrt((cornerX2 - originX) * (cornerX2 - originX) + (cornerY2 - originY) * (cornerY2 - originY)) + 0.5);
            height = (int)(System.Math.Sqrt((cornerX3 - cornerX2) * (cornerX3 - cornerX2) + (cornerY3 - cornerY2) * (cornerY3 - cornerY2)) + 0.5);
        }
        
        /// <summary>
        /// Draws an opaque image. Its ToolbarInfo subtype is chosen by the scaling mode set for
        /// opaque images.
        /// </summary>
        internal void DetachXmlFile(PdfVisualImage image, double opacity, bool antialias, PdfRendererImageOptions options)
        {
            int deviceWidth, deviceHeight;
            this.ChangePane(out deviceWidth, out deviceHeight);
            
            ToolbarInfo tbInfo = null;
            var scalingMode = PdfRendererImageScalingMode.Bicubic;
            // The downscaling mode applies only when the drawn size is no larger than the image in
            // both directions. A 100 by 80 image drawn at 50 by 40 downscales; drawn at 150 by 40
            // it upscales.
            if (deviceWidth <= image.Width && deviceHeight <= image.Height)
                scalingMode = options.OpaqueImageDownscalingMode;
            else
                scalingMode = options.OpaqueImageUpscalingMode;
            
            switch (scalingMode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    // Opacity becomes a rounded byte: 0.5 gives 128, and 1.0 gives 255.
                    tbInfo = new TextFileHelper(image, null, (byte)(opacity * 255.0 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    tbInfo = new Template(image, null, (byte)(opacity * 255.0 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    var optLevel = new IconAttribute();
                    optLevel.EditIcon(new DirectorySet(), true);
                    tbInfo = new BuilderConverter(image, null, optLevel, (byte)(opacity * 255.0 + 0.5));
                    break;
            }
            UpdateMethod(tbInfo, null, antialias);
        }
        
        /// <summary>
        /// Draws an image that carries its own mask. The mask's ToolbarInfo is built first, so it
        /// can be passed into the image's ToolbarInfo and into UpdateMethod as the soft mask.
        /// </summary>
        internal void UpdateXmlFile(PdfVisualImage image, double opacity, bool antialias, PdfRendererImageOptions options)
        {
            int deviceWidth, deviceHeight;
            this.ChangePane(out deviceWidth, out deviceHeight);
            
            ToolbarInfo tbInfo = null,mtbInfo = null;
            byte[] decodedata;
            // Only masks with 1 or 8 bits per component get a ToolbarInfo; any other depth, or no
            // mask at all, leaves mtbInfo null.
            if (image.Mask != null)
            {
                switch (image.Mask.BitsPerComponent)
                {
                    case 1:
                        // One-bit masks use this fixed decode table.
                        decodedata = new byte[]{0,0,0,255,255,255,255,255};
                        // The smoothing variant is used when the drawn size fits within the mask
                        // in both directions or when the mask asks for interpolation. Otherwise
                        // the other variant is used.
                        if ((deviceWidth <= image.Mask.Width && deviceHeight <= image.Mask.Height) || image.Mask.Interpolate)
                        {
                            var optlevel = new IconAttribute();
                            optlevel.EditIcon(new DirectorySet(), true);
                            mtbInfo = new DomainStack(image.Mask, null, optlevel, decodedata, (byte)(opacity * 255.0 + 0.5));
                        }
                        else
                        {
                            mtbInfo = new NetworkLoader(image.Mask, null, decodedata, (byte)(opacity * 255.0 + 0.5));
                        }
                        break;

                    case 8:
                        if ((deviceWidth <= image.Mask.Width && deviceHeight <= image.Mask.Height) || image.Mask.Interpolate)
                        {
                            var optLevel = new IconAttribute();
                            optLevel.EditIcon(new DirectorySet(), true);
                            mtbInfo = new GroupStream(image.Mask, null, optLevel, (byte)(opacity * 255.0 + 0.5));
                        }
                        else
                        {
                            mtbInfo = new OutlineConverter(image.Mask, null, (byte)(opacity * 255.0 + 0.5));
                        }
                        break;
                }
            }
            // The image's own scaling mode is chosen the same way, from the transparent-image
            // options and the image size.
            var scalingMode = PdfRendererImageScalingMode.Bicubic;
            if (deviceWidth <= image.Width && deviceHeight <= image.Height)
                scalingMode = options.TransparentImageDownscalingMode;
            else
                scalingMode = options.TransparentImageUpscalingMode;
            
            switch (scalingMode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    tbInfo = new BuilderAttribute(image, null, (byte)(opacity * 255.0 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    // The Bilinear and Bicubic variants take mtbInfo in their constructors; the
                    // NearestNeighbour variant does not.
                    tbInfo = new ReferenceInvoker(image, null, (byte)(opacity * 255.0 + 0.5), mtbInfo);
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    var optLevel = new IconAttribute();
                    optLevel.EditIcon(new DirectorySet(), true);
                    tbInfo = new ActivitySite(image, null, optLevel, (byte)(opacity * 255.0 + 0.5), mtbInfo);
                    break;
            }
            // mtbInfo is still passed as softMask, so when it is set, UpdateMethod also gives it
            // its inverse matrix.
            UpdateMethod(tbInfo, mtbInfo, antialias);
        }
        
        /// <summary>
        /// Draws an image using the indexed-image scaling options, with NearestNeighbour, Bilinear
        /// and Bicubic each mapped to its own ToolbarInfo subtype.
        /// </summary>
        internal void SaveResource(PdfVisualImage image, double opacity, bool antialias, PdfRendererImageOptions options)
        {
            int deviceWidth, deviceHeight;
            this.ChangePane(out deviceWidth, out deviceHeight);
            
            ToolbarInfo tbInfo = null;
            var scalingMode = PdfRendererImageScalingMode.Bicubic;
            if (deviceWidth <= image.Width && deviceHeight <= image.Height)
                scalingMode = options.IndexedImageDownscalingMode;
            else
                scalingMode = options.IndexedImageUpscalingMode;
            
            switch (scalingMode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    tbInfo = new OutlineConverter(image, null, (byte)(opacity * 255.0 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    tbInfo = new ContextService(image, null, (byte)(opacity * 255.0 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    var optLevel = new IconAttribute();
                    optLevel.EditIcon(new DirectorySet(), true);
                    tbInfo = new GroupStream(image, null, optLevel, (byte)(opacity * 255.0 + 0.5));
                    break;
            }
            UpdateMethod(tbInfo, null, antialias);
        }
        
        /// <summary>
        /// Draws an image with an explicit decode array. Like SaveResource, it uses the
        /// indexed-image scaling options.
        /// </summary>
        internal void DisposeImage(PdfVisualImage image, byte[] decode, double opacity, bool antialias, PdfRendererImageOptions options)
        {
            int deviceWidth, deviceHeight;
            this.ChangePane(out deviceWidth, out deviceHeight);
            
            ToolbarInfo tbInfo = null;
            var scalingMode = PdfRendererImageScalingMode.Bicubic;
            if (deviceWidth <= image.Width && deviceHeight <= image.Height)
                scalingMode = options.IndexedImageDownscalingMode;
            else
                scalingMode = options.IndexedImageUpscalingMode;
            
            switch (scalingMode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    tbInfo = new NetworkLoader(image, null, decode, (byte)(opacity * 255.0 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    tbInfo = new PathService(image, null, decode, (byte)(opacity * 255.0 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    var optLevel = new IconAttribute();
                    optLevel.EditIcon(new DirectorySet(), true);
                    tbInfo = new DomainStack(image, null, optLevel, decode, (byte)(opacity * 255.0 + 0.5));
                    break;
            }
            UpdateMethod(tbInfo, null, antialias);
        }
        
        /// <summary>
        /// Draws an image with a decode array using the black-and-white scaling options. Only its
        /// Bicubic subtype differs from DisposeImage.
        /// </summary>
        internal void PrintBookmark(PdfVisualImage image, byte[] decode, double opacity, bool antialias, PdfRendererImageOptions options)
        {
            int deviceWidth, deviceHeight;
            this.ChangePane(out deviceWidth, out deviceHeight);
            
            ToolbarInfo tbInfo = null;
            var scalingMode = PdfRendererImageScalingMode.Bicubic;
            if (deviceWidth <= image.Width && deviceHeight <= image.Height)
                scalingMode = options.BlackWhiteImageDownscalingMode;
            else
                scalingMode = options.BlackWhiteImageUpscalingMode;
            
            switch (scalingMode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    tbInfo = new NetworkLoader(image, null, decode, (byte)(opacity * 255.0 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    tbInfo = new PathService(image, null, decode, (byte)(opacity * 255.0 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    var optLevel = new IconAttribute();
                    optLevel.EditIcon(new DirectorySet(), true);
                    tbInfo = new AssistantDictionary(image, null, optLevel, decode, (byte)(opacity * 255.0 + 0.5));
                    break;
            }
            UpdateMethod(tbInfo, null, antialias);
        }
        
        /// <summary>
        /// Copies all of source to destX, destY with no mask, reading from the source's own bounds
        /// origin.
        /// </summary>
        internal void DisconnectPlugin(PdfRenderingSurface source, int destX, int destY)
        {
            DisconnectPlugin(source, source.Bounds.X1, source.Bounds.Y1, source.Width, source.Height, destX, destY, null, 0);
        }
        
        /// <summary>
        /// Copies a source rectangle onto the target surface. The blend mode is taken from the top
        /// state, and mask and option are passed through to the renderer.
        /// </summary>
        internal void DisconnectPlugin(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int option)
        {
            var contextMenu = surface.GenerateDeployment(rendererOption);
            FunctionStream state = stateStack.Peek();
            contextMenu.nextData = blendModes[(int)state.keywordsMap];
            contextMenu.OpenContext(source, sourceX, sourceY, width, height, destX, destY, mask, option);
        }
        
        /// <summary>
        /// Fills the top state's clip box with a tiled pattern. The tiles are drawn onto an
        /// off-screen surface the size of the box by a second renderer, and the result is copied
        /// back once, through the state's mask with opacity applied.
        /// </summary>
        internal void TestDrive(GraphicPattern pattern, double opacity)
        {
            FunctionStream state = stateStack.Peek();
            // An empty clip box draws nothing and creates no surface.
            if (state.urlDisposed.activeValues.Width == 0 || state.urlDisposed.activeValues.Height == 0) return;
            
            BoundingBox bound = state.urlDisposed.activeValues;
            
            PdfRenderingSurface tileSurface = pattern.Tile;
            
            // Pattern space is patternTransform combined with the pattern's matrix; transform is
            // not used.
            PdfMatrix patternMatrix = new PdfMatrix(patternTransform);
            patternMatrix.Multiply(pattern.Matrix);

            // When the tile's Bbox starts at 0 and is exactly one step in size, and the matrix is
            // only scaled or turned by 90°, tiles abut on a pixel grid and can be placed directly
            // by integer offsets.
            bool axisOrientation = (
                pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0 && pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep && (patternMatrix.IsScaled() || patternMatrix.Is90Rotated())
                );
            
            double[] result = patternMatrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);
            
            double width = result[2] - result[0];
            double height = result[3] - result[1];
            
            int devW = (int)width;
            int devH = (int)height;
            // Pixel sizes are kept at least 1, so the divisions by devW and devH below never
            // divide by zero.
            if (devW == 0) devW = 1;
            if (devH == 0) devH = 1;
            
            PdfMatrix reverseMatrix = new PdfMatrix(patternMatrix);
            reverseMatrix.Invert();
            
            // The clip box is mapped back into pattern space to find which tile indices can touch
            // it.
            double[] devRect = reverseMatrix.TransformRectangle(bound.X1, bound.Y1, bound.X2, bound.Y2);
            
            // Tile indices are widened by one Bbox on each side. For Bbox 0,0,10,10 with step 10,
            // a left edge of 25 gives i1 = floor(15/10) = 1, and a right edge of 58 gives i2 =
            // ceil(58/10) = 6.
            int i1 = (int)(System.Math.Floor((devRect[0] - pattern.Bbox[2]) / pattern.XStep));
            int i2 = (int)(System.Math.Ceiling((devRect[2] - pattern.Bbox[0]) / pattern.XStep));
            int j1 = (int)(System.Math.Floor((devRect[1] - pattern.Bbox[3]) / pattern.YStep));
            int j2 = (int)(System.Math.Ceiling((devRect[3] - pattern.Bbox[1]) / pattern.YStep));
            
            // On the pixel grid the range is widened again, so rounding in the pattern-space
            // estimate cannot drop a row or column.
            if (axisOrientation)
            {
                int lefTop = (int)(patternMatrix.TX + 0.5);
                int topTop = (int)(patternMatrix.TY + 0.5);
                
                // C# integer division truncates toward zero, so a left edge to the left of the
                // grid origin needs one more step. With lefTop 5, X1 3 and devW 10, (3-5)/10 is 0
                // and becomes -1.
                int i1_1 = (bound.X1 - lefTop) / devW;
                if (bound.X1 < lefTop) i1_1--;
                if (i1 > i1_1) i1 = i1_1;
                
                int i2_1 = (bound.X2 - lefTop) / devW;
                if (bound.X2 <= lefTop) i2_1--;
                if (i2 < i2_1) i2 = i2_1;
                
                int j1_1 = (bound.Y1 - topTop) / devH;
                if (bound.Y1 < topTop) j1_1--;
                if (j1 > j1_1) j1 = j1_1;
                
                int j2_1 = (bound.Y2 - topTop) / devH;
                if (bound.Y2 <= topTop) j2_1--;
                if (j2 < j2_1) j2 = j2_1;
            }
            
            // Offset of the transformed Bbox corner from the matrix translation; the general loop
            // adds it to each transformed tile origin.
            double m0 = result[0] - patternMatrix.TX;
            double m1 = result[1] - patternMatrix.TY;
            
            // The off-screen surface is addressed from 0,0, so every tile position below is
            // measured from bound.X1 and bound.Y1.
            PdfRenderingSurface newSurface = surface.CreateCompatibleSurface(0, 0, bound.Width, bound.Height);
            MemoryDictionary newRenderer = new MemoryDictionary(newSurface, this.rendererOption, this.surfaceOption, spanFiller.activeValues);
            // A non-zero ArgbFill recolours the tile's opaque pixels on the tile surface before it
            // is copied.
            if (pattern.ArgbFill != 0) tileSurface.SetColorForOpaquePixels(pattern.ArgbFill);
            
            int cellXOrigin = (int)(patternMatrix.TX + i1 * width + 0.5) - bound.X1;
            // If the first column would start right of the box's left edge, one more column is
            // added on the left so the gap is covered; rows are handled the same way.
            if (cellXOrigin > 0) i1--;
            int cellYOrigin = (int)(patternMatrix.TY + j1 * height + 0.5) - bound.Y1;
            if (cellYOrigin > 0) j1--;
            
            // The state's clip mask is read here and used only for the final copy; the tiles
            // themselves are drawn without it.
            IMaskRenderingSurface mask = state.urlDisposed.urlDisposed;
            
            if (axisOrientation)
            {
                for (int i = i1; i <= i2; i++)
                {
                    // Columns that end before the box or start after its right edge are skipped.
                    cellXOrigin = (int)(patternMatrix.TX + i * width + 0.5) - bound.X1;
                    if (cellXOrigin + pattern.Tile.Bounds.Width < 0) continue;
                    if (cellXOrigin >= bound.Width) continue;
                    
                    int tileCellXOffset; int maxX; int cShortSpan;
                    
                    // A tile that starts left of the box is read from -cellXOrigin and placed at
                    // 0. With cellXOrigin -3 and a tile width of 10, this gives offset 3, position
                    // 0 and span 7.
                    if (cellXOrigin < 0)
                    {
                        tileCellXOffset = -cellXOrigin;
                        maxX = 0;
                        cShortSpan = (pattern.Tile.Bounds.Width + cellXOrigin);
                    }
                    else
                    {
                        tileCellXOffset = 0;
                        maxX = cellXOrigin;
                        cShortSpan = pattern.Tile.Bounds.Width;
                    }
                    // Spans are clipped to the box; a tile at x 95 with width 10 in a box 100 wide
                    // keeps 5 columns.
                    if (maxX + cShortSpan > bound.Width) cShortSpan = bound.Width - maxX;
                    
                    for (int j = j1; j <= j2; j++)
                    {
                        cellYOrigin = (int)(patternMatrix.TY + j * height + 0.5) - bound.Y1;
                        if (cellYOrigin + pattern.Tile.Bounds.Height < 0) continue;
                        if (cellYOrigin >= bound.Height) continue;
                        
                        int tileCellYOffset; int maxY; int cLongSpan;
                        
                        if (cellYOrigin < 0)
                        {
                            tileCellYOffset = -cellYOrigin;
                            maxY = 0;
                            cLongSpan = pattern.Tile.Bounds.Height - tileCellYOffset;
                        }
                        else
                        {
                            tileCellYOffset = 0;
                            maxY = cellYOrigin;
                            cLongSpan = pattern.Tile.Bounds.Height;
                        }
                        if (maxY + cLongSpan > bound.Height) cLongSpan = bound.Height - maxY;
                        
                        // Each visible tile part is copied into the off-screen surface through the
                        // second renderer's base state.
                        newRenderer.DisconnectPlugin(tileSurface,
                            tileCellXOffset, tileCellYOffset,
                            cShortSpan, cLongSpan,
                            maxX, maxY,
                            null, 0);
                        
                    }
                }
            }
            else
            {
                for (int i = i1; i <= i2; i++)
                {
                    for (int j = j1; j <= j2; j++)
                    {
                        // In the general case each tile origin is the step multiple mapped through
                        // the pattern matrix, then shifted by the Bbox corner offset.
                        double x = i*pattern.XStep;
                        double y = j*pattern.YStep;
                        
                        patternMatrix.TransformPoint(ref x, ref y);
                        
                        cellXOrigin = (int)(x + m0 + 0.5) - bound.X1;
                        if (cellXOrigin + pattern.Tile.Width < 0) continue;
                        if (cellXOrigin >= bound.Width) continue;
                        
                        cellYOrigin = (int)(y + m1 + 0.5) - bound.Y1;
                        if (cellYOrigin + pattern.Tile.Height < 0) continue;
                        if (cellYOrigin >= bound.Height) continue;
                        
                        int tileCellXOffset; int maxX; int cShortSpan;
                        if (cellXOrigin < 0)
                        {
                            tileCellXOffset = -cellXOrigin;
                            maxX = 0;
                            cShortSpan = (pattern.Tile.Width + cellXOrigin);
                        }
                        else
                        {
                            tileCellXOffset = 0;
                            maxX = cellXOrigin;
                            cShortSpan = pattern.Tile.Width;
                        }
                        if (maxX + cShortSpan > bound.Width) cShortSpan = bound.Width - maxX;

                        int tileCellYOffset; int maxY; int cLongSpan;
                        if (cellYOrigin < 0)
                        {
                            tileCellYOffset = -cellYOrigin;
                            maxY = 0;
                            cLongSpan = pattern.Tile.Height - tileCellYOffset;
                        }
                        else
                        {
                            tileCellYOffset = 0;
                            maxY = cellYOrigin;
                            cLongSpan = pattern.Tile.Height - tileCellYOffset;
                        }
                        if (maxY + cLongSpan > bound.Height) cLongSpan = bound.Height - maxY;
                        
                        newRenderer.DisconnectPlugin(tileSurface, tileCellXOffset, tileCellYOffset, cShortSpan, cLongSpan, maxX, maxY, null, 0);
                    }
                }
            }
            
            if (mask != null)
            {
                // Opacity is applied by changing the alpha of a copy of the state's clip mask before
                // the final copy.
                mask = mask.Merge(mask, new BoundingBox());
                mask.Adjust((byte)(255.0 * opacity + 0.5));
            }
            
            // The finished tile surface is copied to the clip box's position on the target
            // surface, with the mask and its opacity when a mask is present.
            DisconnectPlugin(newSurface, 0, 0, newSurface.Width, newSurface.Height, bound.X1, bound.Y1, mask, 0);
        }
        
        /// <summary>
        /// Same tiling as TestDrive, except that the tile index range is estimated from the device
        /// origin to the far corner of the clip box instead of from the box's near corner.
        /// </summary>
        internal void SearchControl(GraphicPattern pattern, double opacity)
        {
            FunctionStream state = stateStack.Peek();
            if (state.urlDisposed.activeValues.Width == 0 || state.urlDisposed.activeValues.Height == 0) return;
            
            BoundingBox bound = state.urlDisposed.activeValues;
            
            PdfRenderingSurface tileSurface = pattern.Tile;
            
            PdfMatrix patternMatrix = new PdfMatrix(patternTransform);
            patternMatrix.Multiply(pattern.Matrix);
            
            bool axisOrientation = (
                pattern.Bbox[0] == 0 && pattern.Bbox[1] == 0 && pattern.Bbox[2] == pattern.XStep && pattern.Bbox[3] == pattern.YStep && (patternMatrix.IsScaled() || patternMatrix.Is90Rotated())
                );
            
            double[] result = patternMatrix.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2], pattern.Bbox[3]);
            
            double width = result[2] - result[0];
            double height = result[3] - result[1];
            
            int devW = (int)width;
            int devH = (int)height;
            if (devW == 0) devW = 1;
            if (devH == 0) devH = 1;
            
            PdfMatrix reverseMatrix = new PdfMatrix(patternMatrix);
            reverseMatrix.Invert();
            
            // The range starts at 0,0, so it can include columns and rows left of or above the
            // box; the skip checks in the loops discard them.
            double[] devRect = reverseMatrix.TransformRectangle(0, 0, bound.X2, bound.Y2);
            
            int i1 = (int)(System.Math.Floor((devRect[0] - pattern.Bbox[2]) / pattern.XStep));
            int i2 = (int)(System.Math.Ceiling((devRect[2] - pattern.Bbox[0]) / pattern.XStep));
            int j1 = (int)(System.Math.Floor((devRect[1] - pattern.Bbox[3]) / pattern.YStep));
            int j2 = (int)(System.Math.Ceiling((devRect[3] - pattern.Bbox[1]) / pattern.YStep));
            
            if (axisOrientation)
            {
                int lefTop = (int)(patternMatrix.TX + 0.5);
                int topTop = (int)(patternMatrix.TY + 0.5);
                
                int i1_1 = (bound.X1 - lefTop) / devW;
                if (bound.X1 < lefTop) i1_1--;
                if (i1 > i1_1) i1 = i1_1;
                
                int i2_1 = (bound.X2 - lefTop) / devW;
                if (bound.X2 <= lefTop) i2_1--;
                if (i2 < i2_1) i2 = i2_1;
                
                int j1_1 = (bound.Y1 - topTop) / devH;
                if (bound.Y1 < topTop) j1_1--;
                if (j1 > j1_1) j1 = j1_1;
                
                int j2_1 = (bound.Y2 - topTop) / devH;
                if (bound.Y2 <= topTop) j2_1--;
                if (j2 < j2_1) j2 = j2_1;
            }
            
            double m0 = result[0] - patternMatrix.TX;
            double m1 = result[1] - patternMatrix.TY;
            
            PdfRenderingSurface newSurface = surface.CreateCompatibleSurface(0, 0, bound.Width, bound.Height);
            MemoryDictionary newRenderer = new MemoryDictionary(newSurface, this.rendererOption, this.surfaceOption, spanFiller.activeValues);
            if (pattern.ArgbFill != 0) tileSurface.SetColorForOpaquePixels(pattern.ArgbFill);
            
            // Positions here are measured from bound.X1 and bound.Y1, as in TestDrive.
            int cellXOrigin = (int)(patternMatrix.TX + i1 * width + 0.5) - bound.X1;
            if (cellXOrigin > 0) i1--;
            int cellYOrigin = (int)(patternMatrix.TY + j1 * height + 0.5) - bound.Y1;
            if (cellYOrigin > 0) j1--;
            
            // The mask is read before drawing and applied only to the final copy.
            IMaskRenderingSurface mask = state.urlDisposed.urlDisposed;
            
            if (axisOrientation)
            {
                for (int i = i1; i <= i2; i++)
                {
                    cellXOrigin = (int)(patternMatrix.TX + i * width + 0.5) - bound.X1;
                    if (cellXOrigin + pattern.Tile.Bounds.Width < 0) continue;
                    if (cellXOrigin >= bound.Width) continue;
                    
                    int tileCellXOffset; int maxX; int cShortSpan;
                    
                    if (cellXOrigin < 0)
                    {
                        tileCellXOffset = -cellXOrigin;
                        maxX = 0;
                        cShortSpan = (pattern.Tile.Bounds.Width + cellXOrigin);
                    }
                    else
                    {
                        tileCellXOffset = 0;
                        maxX = cellXOrigin;
                        cShortSpan = pattern.Tile.Bounds.Width;
                    }
                    if (maxX + cShortSpan > bound.Width) cShortSpan = bound.Width - maxX;
                    
                    for (int j = j1; j <= j2; j++)
                    {
                        cellYOrigin = (int)(patternMatrix.TY + j * height + 0.5) - bound.Y1;
                        if (cellYOrigin + pattern.Tile.Bounds.Height < 0) continue;
                        if (cellYOrigin >= bound.Height) continue;
                        
                        int tileCellYOffset; int maxY; int cLongSpan;
                        
                        if (cellYOrigin < 0)
                        {
                            tileCellYOffset = -cellYOrigin;
                            maxY = 0;
                            cLongSpan = pattern.Tile.Bounds.Height - tileCellYOffset;
                        }
                        else
                        {
                            tileCellYOffset = 0;
                            maxY = cellYOrigin;
                            cLongSpan = pattern.Tile.Bounds.Height;
                        }
                        if (maxY + cLongSpan > bound.Height) cLongSpan = bound.Height - maxY;
                        
                        newRenderer.DisconnectPlugin(tileSurface,
                            tileCellXOffset, tileCellYOffset,
                            cShortSpan, cLongSpan,
                            maxX, maxY,
                            null, 0);
                        
                    }
                }
            }
            else
            {
                for (int i = i1; i <= i2; i++)
                {
                    for (int j = j1; j <= j2; j++)
                    {
                        double x = i*pattern.XStep;
                        double y = j*pattern.YStep;
                        
                        patternMatrix.TransformPoint(ref x, ref y);
                        
                        cellXOrigin = (int)(x + m0 + 0.5) - bound.X1;
                        // Cells lying completely outside the box horizontally or vertically are
                        // skipped before any span is computed.
                        if (cellXOrigin + pattern.Tile.Width < 0 || cellXOrigin >= bound.Width) continue;
                        
                        cellYOrigin = (int)(y + m1 + 0.5) - bound.Y1;
                        if (cellYOrigin + pattern.Tile.Height < 0 || cellYOrigin >= bound.Height) continue;
                        
                        int tileCellXOffset; int maxX; int cShortSpan;
                        if (cellXOrigin < 0)
                        {
                            tileCellXOffset = -cellXOrigin;
                            maxX = 0;
                            cShortSpan = (pattern.Tile.Width + cellXOrigin);
                        }
                        else
                        {
                            tileCellXOffset = 0;
                            maxX = cellXOrigin;
                            cShortSpan = pattern.Tile.Width;
                        }
                        if (maxX + cShortSpan > bound.Width) cShortSpan = bound.Width - maxX;
                        
                        int tileCellYOffset; int maxY; int cLongSpan;
                        if (cellYOrigin < 0)
                        {
                            tileCellYOffset = -cellYOrigin;
                            maxY = 0;
                            cLongSpan = pattern.Tile.Height - tileCellYOffset;
                        }
                        else
                        {
                            tileCellYOffset = 0;
                            maxY = cellYOrigin;
                            cLongSpan = pattern.Tile.Height - tileCellYOffset;
                        }
                        if (maxY + cLongSpan > bound.Height) cLongSpan = bound.Height - maxY;
                        
                        newRenderer.DisconnectPlugin(tileSurface, tileCellXOffset, tileCellYOffset, cShortSpan, cLongSpan, maxX, maxY, null, 0);
                    }
                }
            }
            
            if (mask != null)
            {
                mask = mask.Merge(mask, new BoundingBox());
                mask.Adjust((byte)(255.0 * opacity + 0.5));
            }
            
            // The composed tiles reach the target surface only through this single copy, which
            // uses the top state's blend mode.
            DisconnectPlugin(newSurface, 0, 0, newSurface.Width, newSurface.Height, bound.X1, bound.Y1, mask, 0);
        }
    }
}
