/*
 * Renders filled and stroked paths, path clips, sampled images and tiled patterns onto a
 * PdfRenderingSurface through one shared pipeline of flattener, rasterizer and scanline filler. A
 * stack of ResourceDictionary entries holds the graphics state: each entry's firstOutput carries
 * the clip rectangle, an optional mask surface and an optionsHandle surface, and the entry's own
 * optionsHandle picks the blend object. Every draw resets the pipeline, flattens with
 * currentMatrix, limits rasterization to the top clip rectangle and fills through a surface
 * renderer with that blend object and mask. Clip methods record new masks on the top entry;
 * ViewDomain pushes state and GenerateBookmark pops it.
 */
using System;
using System.Collections.Generic;
using sl = System.Linq;
using tg = System.Threading.Tasks;

using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    internal class BookmarkContext
    {
        /// <summary>
        /// Selects which renderer surface.DeleteCommand returns for each draw and blit; it is also
        /// handed to the nested contexts that pattern tiling creates.
        /// </summary>
        private int rendererType;
        /// <summary>
        /// Passed to BatchBuildPath on the target surface in the constructor and on each new mask
        /// surface that EditServer creates.
        /// </summary>
        private int surfaceFormat;
        /// <summary>
        /// Opaque object kept for callers through AttachTreeNode; nothing in this class reads it.
        /// </summary>
        private object tag;
        /// <summary>
        /// The transform that path and image draws use; SaveCommand rebuilds it in place, and the
        /// image methods read it to measure device size.
        /// </summary>
        private PdfMatrix currentMatrix;
        /// <summary>
        /// Base transform set by JoinAssistant and exposed by ExitDirectory; SaveCommand combines
        /// it with a per-call transform to produce currentMatrix.
        /// </summary>
        private PdfMatrix baseMatrix;
        /// <summary>
        /// Set only through SplitOutline and combined with each pattern's own matrix in the tiling
        /// methods; currentMatrix plays no part in tile placement.
        /// </summary>
        private PdfMatrix patternMatrix;
        /// <summary>
        /// Graphics state stack. The constructor pushes the bottom entry and GenerateBookmark never
        /// pops it, so Peek always finds an entry.
        /// </summary>
        private Stack<ResourceDictionary> stateStack;
        /// <summary>
        /// Indexed by casting the top entry's PdfBlendMode to int, so that enum's values must stay
        /// within 0..15; slots 0, 13, 14 and 15 hold ActivitySet instances.
        /// </summary>
        private OptionsTree[] blendModes;
        /// <summary>
        /// Per-call settings for the scanline filler: the value from SearchAssistant, the clip mask
        /// or null, and the antialias flag, which callers set just before filling and set back to
        /// false afterwards.
        /// </summary>
        private MethodEventArgs fillContext;
        /// <summary>
        /// Reused wrapper that InsertTreeNode reloads with the top state's mask surface and clip
        /// rectangle before each fill that has a mask.
        /// </summary>
        private MethodLayout clipMask;
        /// <summary>
        /// The edge table, segment list, flattened path and rasterizer are shared by every draw;
        /// each draw first calls CheckAddin on the first three and RebuildProject on the rasterizer
        /// before reusing them, so draws on one context cannot overlap.
        /// </summary>
        private ConnectionTable edgeTable;
        /// <summary>
        /// Built over edgeTable and handed to the rasterizer in the constructor, which links the
        /// rasterizer to that table.
        /// </summary>
        private FunctionAttribute edgeBuilder;
        private DeviceTree segmentList;
        private TeltanexSerializer flattenedPath;
        /// <summary>
        /// Writes into segmentList (given to it in the constructor) and is then passed to the
        /// rasterizer by each draw.
        /// </summary>
        private FormDesigner pathFlattener;
        private IconManager rasterizer;
        /// <summary>
        /// Built from fillerOptions; its nextName value is passed as the filler options of the
        /// nested contexts that the tiling methods create.
        /// </summary>
        private DeploymentDictionary scanlineFiller;
        /// <summary>
        /// Pool of mask surfaces: EditServer asks it for a mask of a given size, and
        /// GenerateBookmark clears a popped surface and passes it to CheckAddin.
        /// </summary>
        private Addin maskPool;
        private PdfRenderingSurface surface;

        /// <summary>
        /// Creates the pipeline objects once so every draw can reuse them, and pushes the bottom
        /// state, whose clip rectangle is the whole surface. fillerOptions reaches only the
        /// scanline filler.
        /// </summary>
        internal BookmarkContext(PdfRenderingSurface surface, int rendererType, int surfaceFormat,
            int[] fillerOptions)
        {
            this.surface = surface;
            this.rendererType = rendererType;
            this.surfaceFormat = surfaceFormat;
            currentMatrix = new PdfMatrix();
            baseMatrix = new PdfMatrix();
            patternMatrix = new PdfMatrix();
            fillContext = new MethodEventArgs();
            edgeTable = new ConnectionTable();
            edgeBuilder = new FunctionAttribute(edgeTable);
            segmentList = new DeviceTree();
            flattenedPath = new TeltanexSerializer();
            pathFlattener = new FormDesigner(1, segmentList);
            rasterizer = new IconManager(edgeBuilder);
            scanlineFiller = new DeploymentDictionary(fillerOptions);
            clipMask = new MethodLayout();
            maskPool = new Addin();

            stateStack = new Stack<ResourceDictionary>();

            surface.BatchBuildPath(surfaceFormat);
            // The bottom state sets both FileResolver boxes to the surface bounds; nextName is the
            // clip rectangle that draws and clips read.
            FileResolver state = new FileResolver();
            state.userDataDisposed = new BoundingBox(surface.Bounds);
            state.nextName = new BoundingBox(surface.Bounds);
            ResourceDictionary item = new ResourceDictionary();
            item.firstOutput = state;
            stateStack.Push(item);

            blendModes = new OptionsTree[16];
            blendModes[0] = new ActivitySet();
            blendModes[1] = new ContextList();
            blendModes[2] = new PathSerializer();
            blendModes[3] = new TextFileType();
            blendModes[4] = new WindowEventArgs();
            blendModes[5] = new AspectEventArgs();
            blendModes[6] = new DeploymentEditor();
            blendModes[7] = new DialogQueue();
            blendModes[8] = new EmulatorInfo();
            blendModes[9] = new DockingPaneService();
            blendModes[10] = new DeviceCollection();
            blendModes[11] = new XmlFileCollection();
            blendModes[12] = new LineList();
            blendModes[13] = new ActivitySet();
            blendModes[14] = new ActivitySet();
            blendModes[15] = new ActivitySet();
        }

        /// <summary>
        /// Getter and setter for the opaque tag object.
        /// </summary>
        internal object AttachTreeNode
        {
            get { return tag; }
            set { tag = value; }
        }

        /// <summary>
        /// Returns the baseMatrix object itself, so changes made through it alter the base used by
        /// later SaveCommand calls.
        /// </summary>
        internal PdfMatrix ExitDirectory
        {
            get { return baseMatrix; }
        }

        internal PdfRenderingSurface RebuildProject
        {
            get { return surface; }
        }

        /// <summary>
        /// Returns the top state's mask surface; the draw methods treat null as no mask.
        /// </summary>
        internal IMaskRenderingSurface BatchBuildFile()
        {
            ResourceDictionary item = stateStack.Peek();
            return item.firstOutput.firstOutput;
        }

        /// <summary>
        /// Rebuilds currentMatrix in place from baseMatrix and the given transform. Draws read only
        /// currentMatrix, so this must run after JoinAssistant changes the base and before drawing
        /// with a new transform.
        /// </summary>
        internal void SaveCommand(PdfMatrix transform)
        {
            currentMatrix.UpdateFrom(baseMatrix);
            currentMatrix.Multiply(transform);
        }

        /// <summary>
        /// Replaces baseMatrix with a new PdfMatrix built from the argument; currentMatrix keeps
        /// its old value until SaveCommand runs.
        /// </summary>
        internal void JoinAssistant(PdfMatrix matrix)
        {
            baseMatrix = new PdfMatrix(matrix);
        }

        /// <summary>
        /// Sets the matrix that the tiling methods combine with each pattern's own matrix.
        /// </summary>
        internal void SplitOutline(PdfMatrix matrix)
        {
            patternMatrix = new PdfMatrix(matrix);
        }

        /// <summary>
        /// Writes the top state's clip rectangle as its corner plus width and height.
        /// </summary>
        internal void TestConnection(ref int x, ref int y, ref int width,
            ref int height)
        {
            ResourceDictionary item = stateStack.Peek();
            x = item.firstOutput.nextName.X1;
            y = item.firstOutput.nextName.Y1;
            width = item.firstOutput.nextName.Width;
            height = item.firstOutput.nextName.Height;
        }

        /// <summary>
        /// Clears the whole target surface with four components in the caller's order; the state
        /// stack and clip are not consulted.
        /// </summary>
        internal void LoadMenu(byte component0, byte component1, byte component2, byte component3)
        {
            surface.Clear(component0, component1, component2, component3);
        }

        /// <summary>
        /// Pushes a copy of the top state named groupName so that GenerateBookmark can pop back to
        /// it; a null name still pushes an entry.
        /// </summary>
        internal void ViewDomain(string groupName)
        {
            ResourceDictionary item = new ResourceDictionary(stateStack.Peek());
            item.nextName = groupName;
            stateStack.Push(item);
        }

        /// <summary>
        /// Sets the blend mode on the top entry only; after a pop, draws use the restored entry's
        /// own value.
        /// </summary>
        internal void ExtractMethod(PdfBlendMode blendMode)
        {
            ResourceDictionary item = stateStack.Peek();
            item.optionsHandle = blendMode;
        }

        /// <summary>
        /// Reads the top entry's blend mode, the same value the draws cast to index blendModes.
        /// </summary>
        internal PdfBlendMode UnregisterDeployment()
        {
            ResourceDictionary item = stateStack.Peek();
            return item.optionsHandle;
        }

        /// <summary>
        /// Pops state back toward the bottom entry, which always stays. With a name it pops until
        /// it has removed the entry carrying that name, or until one entry is left when none
        /// matches; without a name it pops exactly one. Example: stack [bottom, A named "g", B];
        /// GenerateBookmark("g") pops B, finds no match, pops A, matches and stops with one entry
        /// left. With only the bottom entry present nothing happens.
        /// </summary>
        internal void GenerateBookmark(string groupName)
        {
            if (stateStack.Count > 1)
            {
                ResourceDictionary item;
                if (groupName != null)
                {
                    item = stateStack.Pop();
                    while (item.nextName != groupName && stateStack.Count > 1)
                    {
                        item = stateStack.Pop();
                    }
                }
                else
                {
                    item = stateStack.Pop();
                }

                // Only the last popped entry is checked: its optionsHandle surface is cleared and
                // passed to maskPool.CheckAddin when it exists and either only the bottom entry
                // remains or the new top does not hold the same object.
                if (item.firstOutput.optionsHandle != null)
                {
                    if (stateStack.Count == 1 ||
                        item.firstOutput.optionsHandle != stateStack.Peek().firstOutput.optionsHandle)
                    {
                        (item.firstOutput.optionsHandle as PdfRenderingSurface).Clear(0);
                        maskPool.CheckAddin(item.firstOutput.optionsHandle);
                    }
                }
            }
        }

        /// <summary>
        /// Strokes a path inside the top state's clip. Unlike the fill, the path is flattened
        /// without a transform, and InsertDomain receives currentMatrix, a width factor of 1 and
        /// the antialias flag, so fillContext.lockCount keeps the false that the other draws
        /// restore after use.
        /// </summary>
        internal void CloseProcess(GraphicPath path, StrokeContext stroke, bool antialias,
            byte[] color)
        {
            edgeTable.CheckAddin();
            segmentList.CheckAddin();
            flattenedPath.CheckAddin();
            rasterizer.RebuildProject();

            // The value given to ChangeContext follows the matrix expansion but never drops below
            // 1: an Expansion of 0.25 gives 1, an Expansion of 3 gives 3.
            double zoom = currentMatrix.Expansion;
            if (zoom < 1)
                zoom = 1;

            pathFlattener.ChangeContext(zoom);
            pathFlattener.JoinAssistant(path, false, flattenedPath);

            ResourceDictionary item = stateStack.Peek();
            // Limits the rasterizer to the top clip rectangle's corners.
            rasterizer.BatchBuildFile(item.firstOutput.nextName.X1, item.firstOutput.nextName.Y1,
                item.firstOutput.nextName.X2, item.firstOutput.nextName.Y2);
            rasterizer.InsertDomain(pathFlattener, stroke, currentMatrix, 1, false, antialias);

            // Packs the color bytes with byte 3 in the top eight bits, then bytes 0, 1 and 2.
            // Example: {10, 20, 30, 255} gives 0xFF0A141E; when byte 3 is 128 or more the int is
            // negative but keeps that bit pattern.
            int pat = (color[3] << 24) + (color[0] << 16) + (color[1] << 8) +
                      color[2];

            // A renderer is fetched from the surface on every draw; SearchAssistant turns the
            // packed color into the value stored as fillContext.variableList.
            PageFactory nr = surface.DeleteCommand(rendererType);
            fillContext.variableList = nr.SearchAssistant(pat);

            // The blend object comes from the top entry's PdfBlendMode used as an array index; a
            // value outside 0..15 throws IndexOutOfRangeException.
            nr.lockCache = blendModes[(int) item.optionsHandle];

            // With a mask on the top state, clipMask is reloaded with that mask and the clip
            // rectangle and given to the filler; with no mask the filler gets null and only the
            // rasterizer bounds limit the fill.
            if (item.firstOutput.firstOutput != null)
            {
                clipMask.InsertTreeNode(item.firstOutput.firstOutput, item.firstOutput.nextName.X1,
                    item.firstOutput.nextName.Y1, item.firstOutput.nextName.Width, item.firstOutput.nextName.Height);
                fillContext.messageDisposed = clipMask;
            }
            else
            {
                fillContext.messageDisposed = null;
            }

            scanlineFiller.ListMemory(rasterizer, fillContext, nr, false);
        }

        /// <summary>
        /// Fills a path with the given fill rule. Here currentMatrix is applied while flattening,
        /// at a ChangeContext of 1, and UnregisterDeployment plus ExitDirectory with fillMode take
        /// the place of the InsertDomain call that CloseProcess uses.
        /// </summary>
        internal void DeleteCommand(GraphicPath path, PdfFillMode fillMode, bool antialias,
            byte[] color)
        {
            edgeTable.CheckAddin();
            segmentList.CheckAddin();
            flattenedPath.CheckAddin();
            rasterizer.RebuildProject();

            pathFlattener.ChangeContext(1);
            pathFlattener.SaveCommand(path, currentMatrix, true, flattenedPath);

            ResourceDictionary item = stateStack.Peek();
            rasterizer.BatchBuildFile(item.firstOutput.nextName.X1, item.firstOutput.nextName.Y1,
                item.firstOutput.nextName.X2, item.firstOutput.nextName.Y2);

            rasterizer.UnregisterDeployment(pathFlattener, 0);
            rasterizer.ExitDirectory(fillMode);

            int pat = (color[3] << 24) + (color[0] << 16) + (color[1] << 8) +
                      color[2];
            PageFactory nr = surface.DeleteCommand(rendererType);
            fillContext.variableList = nr.SearchAssistant(pat);

            // The antialias flag travels in fillContext for this fill only and is set back to
            // false after ListMemory, so later draws start with it cleared.
            fillContext.lockCount = antialias;

            nr.lockCache = blendModes[(int) item.optionsHandle];

            if (item.firstOutput.firstOutput != null)
            {
                clipMask.InsertTreeNode(item.firstOutput.firstOutput, item.firstOutput.nextName.X1,
                    item.firstOutput.nextName.Y1, item.firstOutput.nextName.Width, item.firstOutput.nextName.Height);
                fillContext.messageDisposed = clipMask;
            }
            else
            {
                fillContext.messageDisposed = null;
            }

            scanlineFiller.ListMemory(rasterizer, fillContext, nr, false);

            fillContext.lockCount = false;
        }

        /// <summary>
        /// Intersects the clip with a path: fills or strokes the path into a mask surface sized to
        /// the covered box, then records the mask and box on the top state through UpdateFile.
        /// ignoreClip matters only when the top state's lockCache flag is set; together they lift
        /// the current clip rectangle and mask for this rasterization.
        /// </summary>
        internal void EditServer(GraphicPath path, StrokeContext stroke, PdfFillMode fillMode,
            bool ignoreClip)
        {
            edgeTable.CheckAddin();
            segmentList.CheckAddin();
            flattenedPath.CheckAddin();
            rasterizer.RebuildProject();

            pathFlattener.ChangeContext(1);
            // A stroke is flattened with a new PdfMatrix() and transformed later by InsertDomain;
            // a fill is transformed while flattening, as in DeleteCommand.
            if (stroke != null)
            {
                pathFlattener.SaveCommand(path, new PdfMatrix(), false, flattenedPath);
            }
            else
            {
                pathFlattener.SaveCommand(path, currentMatrix, true, flattenedPath);
            }

            ResourceDictionary item = stateStack.Peek();
            // In the lifted case the rasterizer is bounded only by ±999999, so the path is not cut
            // to the current clip rectangle.
            if (item.firstOutput.lockCache && ignoreClip)
            {
                rasterizer.BatchBuildFile(-999999, -999999, 999999, 999999);
            }
            else
            {
                rasterizer.BatchBuildFile(item.firstOutput.nextName.X1, item.firstOutput.nextName.Y1,
                    item.firstOutput.nextName.X2, item.firstOutput.nextName.Y2);
            }

            if (stroke != null)
            {
                // The stroke width factor is M11, or M12 when M11 is below 0.0001, which includes
                // any negative M11. Example: a 90° rotation with scale 2 has M11 = 0, so the
                // factor becomes M12, that is 2 or -2.
                double brushPivotline = currentMatrix.M11;
                if (brushPivotline < 0.0001) brushPivotline = currentMatrix.M12;
                rasterizer.InsertDomain(pathFlattener, stroke, currentMatrix, brushPivotline, false, false);
            }
            else
            {
                rasterizer.UnregisterDeployment(pathFlattener, 0);
                rasterizer.ExitDirectory(fillMode);
            }

            IMaskRenderingSurface mask = null;
            // The covered box comes from the rasterizer's dataCount when QuoteDrive is true,
            // adding 1 to the third and fourth values so they act as exclusive ends like X2 and
            // Y2; otherwise it is a default BoundingBox.
            BoundingBox bb = rasterizer.dataCount.QuoteDrive
                ? new BoundingBox(rasterizer.dataCount.childOptions, rasterizer.dataCount.lockCache,
                    rasterizer.dataCount.captionSet + 1, rasterizer.dataCount.lockCount + 1)
                : new BoundingBox();
            // Outside the lifted case the far edges are cut to the clip rectangle.
            if (!(item.firstOutput.lockCache && ignoreClip))
            {
                if (bb.X2 > item.firstOutput.nextName.X2)
                    bb.X2 = item.firstOutput.nextName.X2;
                if (bb.Y2 > item.firstOutput.nextName.Y2)
                    bb.Y2 = item.firstOutput.nextName.Y2;
            }

            // When the box is empty no mask is rendered and mask stays null, yet UpdateFile still
            // runs below with that box.
            if ((bb.X2 > bb.X1) && (bb.Y2 > bb.Y1))
            {
                // maskPool is asked for a mask of the box's size; on null a new one is made from
                // the surface at the box position and prepared with surfaceFormat.
                mask = maskPool.ListMemory(bb.Width, bb.Height);
                if (mask == null)
                {
                    mask = surface.LoadMenu(bb.X1, bb.Y1, bb.Width, bb.Height);
                    (mask as PdfRenderingSurface).BatchBuildPath(surfaceFormat);
                }
                else
                {
                    (mask as PdfRenderingSurface).captionSet = bb.Width;
                    (mask as PdfRenderingSurface).lockCount = bb.Height;
                    // A pooled mask gets the new size just above and the new box as its
                    // MaskBounds.
                    mask.MaskBounds.X1 = bb.X1;
                    mask.MaskBounds.Y1 = bb.Y1;
                    mask.MaskBounds.X2 = bb.X2;
                    mask.MaskBounds.Y2 = bb.Y2;
                }

                // The path is rendered into the mask through the mask's own renderer, not the
                // surface's, so no blend object is set here.
                PageFactory nr = mask.GetMaskRenderer() as PageFactory;

                // The existing mask still limits the new one unless the lifted case applies.
                if (item.firstOutput.firstOutput != null)
                {
                    if (!item.firstOutput.lockCache || !ignoreClip)
                    {
                        clipMask.InsertTreeNode(item.firstOutput.firstOutput, item.firstOutput.nextName.X1,
                            item.firstOutput.nextName.Y1, item.firstOutput.nextName.Width,
                            item.firstOutput.nextName.Height);
                        fillContext.messageDisposed = clipMask;
                    }
                    else
                    {
                        fillContext.messageDisposed = null;
                    }
                }
                else
                {
                    fillContext.messageDisposed = null;
                }

                scanlineFiller.ListMemory(rasterizer, fillContext, nr, false);
            }

            // Records the result on the top state, including a null mask with its empty box.
            item.firstOutput.UpdateFile(mask, bb, ignoreClip);
        }

        /// <summary>
        /// Intersects the clip with a device rectangle. Example: x 10, y 20, width 30, height 40
        /// becomes the box (10, 20, 40, 60), which is then intersected with the current clip
        /// rectangle. When the top state's optionsHandle surface exists, Extract supplies a mask
        /// for that box; otherwise the mask stays null. ignoreClip is always false here.
        /// </summary>
        internal void UpdateComponent(int x, int y, int width, int height)
        {
            ResourceDictionary item = stateStack.Peek();
            BoundingBox bb =
                new BoundingBox(x, y, x + width, y + height);
            bb = BoundingBox.Intersect(bb, item.firstOutput.nextName);
            IMaskRenderingSurface mask = null;

            if (item.firstOutput.optionsHandle != null)
            {
                mask = item.firstOutput.optionsHandle.Extract(bb);
            }

            item.firstOutput.UpdateFile(mask, bb, false);
        }

        /// <summary>
        /// Passes a mask surface to the top state's InsertTreeNode.
        /// </summary>
        internal void OpenNode(IMaskRenderingSurface mask)
        {
            ResourceDictionary item = stateStack.Peek();
            item.firstOutput.InsertTreeNode(mask);
        }

        /// <summary>
        /// Draws an image sampler, with an optional mask sampler, over the unit square mapped by
        /// currentMatrix. Each sampler gets the inverse of currentMatrix combined with a 1/width,
        /// 1/height scale of its own image, so device pixels map back into that image; a mask may
        /// therefore differ in size from the image. The square is rasterized inside the clip
        /// rectangle and filled by scanlineFiller.CheckAddin, which reads pixels from the image
        /// sampler.
        /// </summary>
        internal void SplitMenuItem(StreamSet imageSampler, StreamSet maskSampler, bool antialias)
        {
            PdfMatrix pdfMatrix = new PdfMatrix(currentMatrix);
            pdfMatrix.Multiply(PdfMatrix.ScaledMatrix(1.0 / imageSampler.OpenNode.Width,
                1.0 / imageSampler.OpenNode.Height));
            pdfMatrix.Invert();
            imageSampler.UpdateComponent = new NetworkToken(pdfMatrix);

            if (maskSampler != null)
            {
                PdfMatrix pdfMatrix2 = new PdfMatrix(currentMatrix);
                pdfMatrix2.Multiply(PdfMatrix.ScaledMatrix(1.0 / maskSampler.OpenNode.Width,
                    1.0 / maskSampler.OpenNode.Height));
                pdfMatrix2.Invert();
                maskSampler.UpdateComponent = new NetworkToken(pdfMatrix2);
                maskSampler.EditServer();
            }

            edgeTable.CheckAddin();
            segmentList.CheckAddin();
            flattenedPath.CheckAddin();
            rasterizer.RebuildProject();

            pathFlattener.ChangeContext(1);
            // The path built from {0, 0, 1, 1} is the image's unit square; flattened with
            // currentMatrix it becomes the image's device outline.
            GraphicPath unitSquare = new DirectoryStream(new double[] {0, 0, 1, 1});

            pathFlattener.SaveCommand(unitSquare, currentMatrix, false, flattenedPath);

            ResourceDictionary item = stateStack.Peek();
            rasterizer.BatchBuildFile(item.firstOutput.nextName.X1, item.firstOutput.nextName.Y1,
                item.firstOutput.nextName.X2, item.firstOutput.nextName.Y2);
            rasterizer.UnregisterDeployment(pathFlattener, 0);

            PageFactory nr = surface.DeleteCommand(rendererType);
            // Pixel values come from the sampler handed to CheckAddin; the color passed to
            // SearchAssistant here is 0.
            fillContext.variableList = nr.SearchAssistant(0);

            nr.lockCache = blendModes[(int) item.optionsHandle];

            if (item.firstOutput.firstOutput != null)
            {
                clipMask.InsertTreeNode(item.firstOutput.firstOutput, item.firstOutput.nextName.X1,
                    item.firstOutput.nextName.Y1, item.firstOutput.nextName.Width, item.firstOutput.nextName.Height);
                fillContext.messageDisposed = clipMask;
            }
            else
            {
                fillContext.messageDisposed = null;
            }

            // When drawing onto a 1 by 1 surface with the MemoryAttribute sampler, which LoadView
            // builds for Bilinear mode, the image's first strip is read as packed 3-byte pixels
            // and every pixel is overwritten with the integer average of each byte position, so
            // the single output pixel gets the average color wherever it samples. Example: a strip
            // {0, 0, 0, 200, 100, 50} becomes {100, 50, 25, 100, 50, 25}. This writes into the
            // image's strip data.
            if (surface.Width == 1 && surface.Height == 1 && imageSampler is MemoryAttribute)
            {
                PdfVisualImage image = imageSampler.OpenNode;

                byte[] stripe = (image.ImageStream as PdfImageStream).Strips[0];
                int red = 0;
                int green = 0;
                int blue = 0;
                for (int i = 0; i < stripe.Length; i += 3)
                {
                    red += stripe[i];
                    green += stripe[i + 1];
                    blue += stripe[i + 2];
                }

                red /= stripe.Length / 3;
                green /= stripe.Length / 3;
                blue /= stripe.Length / 3;

                for (int i = 0; i < stripe.Length; i += 3)
                {
                    stripe[i] = (byte) red;
                    stripe[i + 1] = (byte) green;
                    stripe[i + 2] = (byte) blue;
                }
            }

            // antialias is set on fillContext only around CheckAddin, as in DeleteCommand.
            fillContext.lockCount = antialias;

            scanlineFiller.CheckAddin(rasterizer, fillContext, nr, imageSampler);

            fillContext.lockCount = false;
        }

        /// <summary>
        /// Measures the device size of the image's unit square: width is the length of the
        /// transformed edge from (0,0) to (1,0), height that of the edge from (1,0) to (1,1), each
        /// rounded to the nearest integer. Example: a matrix scaling by 200 and 100 maps the points
        /// to (0,0), (200,0), (200,100), giving 200 by 100; a rotation leaves both lengths
        /// unchanged.
        /// </summary>
        private void GetDeviceImageSize(out int width, out int height)
        {
            double x0, y0;
            currentMatrix.TransformPoint(0, 0, out x0, out y0);

            double x1, y1;
            currentMatrix.TransformPoint(1, 0, out x1, out y1);

            double x2, y2;
            currentMatrix.TransformPoint(1, 1, out x2, out y2);

            width = (int) (Math.Sqrt(((x1 - x0) * (x1 - x0)) + ((y1 - y0) * (y1 - y0))) + 0.5);
            height = (int) (Math.Sqrt(((x2 - x1) * (x2 - x1)) + ((y2 - y1) * (y2 - y1))) + 0.5);
        }

        /// <summary>
        /// Draws an opaque image. When the device size is no larger than the image in both
        /// directions the downscaling mode is used, otherwise the upscaling mode; a 100 by 80 image
        /// drawn at 120 by 60 uses upscaling because the width grows. Each mode builds a different
        /// sampler, and no mask sampler is passed on.
        /// </summary>
        internal void LoadView(PdfVisualImage image, double opacity, bool antialias,
            PdfRendererImageOptions options)
        {
            int width, height;
            GetDeviceImageSize(out width, out height);

            StreamSet maskSplitter = null;
            PdfRendererImageScalingMode mode = PdfRendererImageScalingMode.Bicubic;
            if (width <= image.Width && height <= image.Height)
                mode = options.OpaqueImageDownscalingMode;
            else
                mode = options.OpaqueImageUpscalingMode;
            switch (mode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    // Opacity becomes a byte by rounding: 0.5 gives 128 and 1.0 gives 255.
                    maskSplitter = new IconService(image, null, (byte) (opacity * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    maskSplitter = new MemoryAttribute(image, null, (byte) (opacity * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    ReferenceLoader bcsplitter = new ReferenceLoader();
                    // The Bicubic sampler takes a new ReferenceLoader prepared by
                    // BatchBuildPath(new ConfigEditor(), true) on each call; every bicubic branch
                    // below uses the same setup.
                    bcsplitter.BatchBuildPath(new ConfigEditor(), true);
                    maskSplitter = new ToolbarProvider(image, null, bcsplitter,
                        (byte) (opacity * 255 + 0.5));
                    break;
            }

            // Only Bilinear yields a MemoryAttribute, the type that triggers averaging in
            // SplitMenuItem on 1 by 1 surfaces.
            SplitMenuItem(maskSplitter, null, antialias);
        }

        /// <summary>
        /// Draws an image that carries its own mask. A mask sampler is built first, chosen by the
        /// mask's bits per component, then the image sampler from the transparent-image modes; both
        /// go to SplitMenuItem, which sets up the mask sampler's matrix from the mask's own size.
        /// </summary>
        internal void CloseReference(PdfVisualImage image, double opacity, bool antialias,
            PdfRendererImageOptions options)
        {
            int width, height;
            GetDeviceImageSize(out width, out height);

            StreamSet maskSplitter = null;
            StreamSet trSplitter = null;
            if (image.Mask != null)
            {
                // Only 1 and 8 bits per component create a mask sampler; other depths, like a null
                // Mask, leave trSplitter null.
                switch (image.Mask.BitsPerComponent)
                {
                    case 1:
                        byte[] palette = new byte[] {0, 0, 0, 255, 255, 255, 255, 255};
                        // The sampler built over a ReferenceLoader is used when the mask is shown
                        // no larger than its own size in both directions or when its Interpolate
                        // flag is set; otherwise one without that loader is used. The 8-bit branch
                        // applies the same test, and the 1-bit samplers both receive the fixed
                        // palette above.
                        if ((width <= image.Mask.Width && height <= image.Mask.Height) ||
                            image.Mask.Interpolate)
                        {
                            ReferenceLoader bcalphasplitter = new ReferenceLoader();
                            bcalphasplitter.BatchBuildPath(new ConfigEditor(), true);
                            trSplitter = new PackageType(image.Mask, null, bcalphasplitter, palette,
                                (byte) (opacity * 255 + 0.5));
                        }
                        else
                        {
                            trSplitter = new PaneSerializer(image.Mask, null, palette,
                                (byte) (opacity * 255 + 0.5));
                        }

                        break;
                    case 8:
                        if ((width <= image.Mask.Width && height <= image.Mask.Height) ||
                            image.Mask.Interpolate)
                        {
                            ReferenceLoader bcalphasplitter = new ReferenceLoader();
                            bcalphasplitter.BatchBuildPath(new ConfigEditor(), true);
                            trSplitter = new DialogDictionary(image.Mask, null, bcalphasplitter,
                                (byte) (opacity * 255 + 0.5));
                        }
                        else
                        {
                            trSplitter = new ConditionScope(image.Mask, null,
                                (byte) (opacity * 255 + 0.5));
                        }

                        break;
                }
            }

            // The image sampler is chosen by comparing the device size with the image's own size,
            // which may differ from the mask's.
            PdfRendererImageScalingMode mode = PdfRendererImageScalingMode.Bicubic;
            if (width <= image.Width && height <= image.Height)
                mode = options.TransparentImageDownscalingMode;
            else
                mode = options.TransparentImageUpscalingMode;

            switch (mode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    // The NearestNeighbour sampler is not given trSplitter, while the Bilinear and
                    // Bicubic samplers are; trSplitter still reaches SplitMenuItem in every case.
                    maskSplitter = new AssistantResolver(image, null, (byte) (opacity * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    maskSplitter = new ReferenceEditor(image, null, (byte) (opacity * 255 + 0.5),
                        trSplitter);
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    ReferenceLoader bcsplitter = new ReferenceLoader();
                    bcsplitter.BatchBuildPath(new ConfigEditor(), true);
                    maskSplitter = new ComponentTree(image, null, bcsplitter, (byte) (opacity * 255 + 0.5),
                        trSplitter);
                    break;
            }

            SplitMenuItem(maskSplitter, trSplitter, antialias);
        }

        /// <summary>
        /// Draws an image without a palette argument using the indexed-image scaling modes; its
        /// NearestNeighbour and Bicubic samplers are the ConditionScope and DialogDictionary types
        /// that CloseReference uses for 8-bit masks.
        /// </summary>
        internal void ViewCommand(PdfVisualImage image, double opacity, bool antialias,
            PdfRendererImageOptions options)
        {
            int width, height;
            GetDeviceImageSize(out width, out height);

            StreamSet maskSplitter = null;
            PdfRendererImageScalingMode mode = PdfRendererImageScalingMode.Bicubic;
            if (width <= image.Width && height <= image.Height)
                mode = options.IndexedImageDownscalingMode;
            else
                mode = options.IndexedImageUpscalingMode;
            switch (mode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    maskSplitter = new ConditionScope(image, null, (byte) (opacity * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    maskSplitter = new ActivatorDesigner(image, null, (byte) (opacity * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    ReferenceLoader bcsplitter = new ReferenceLoader();
                    bcsplitter.BatchBuildPath(new ConfigEditor(), true);
                    maskSplitter = new DialogDictionary(image, null, bcsplitter, (byte) (opacity * 255 + 0.5));
                    break;
            }

            SplitMenuItem(maskSplitter, null, antialias);
        }

        /// <summary>
        /// Draws an image through a palette using the indexed-image scaling modes; the palette and
        /// rounded opacity go to each sampler.
        /// </summary>
        internal void DisablePage(PdfVisualImage image, byte[] palette, double opacity, bool antialias,
            PdfRendererImageOptions options)
        {
            int width, height;
            GetDeviceImageSize(out width, out height);

            StreamSet maskSplitter = null;
            PdfRendererImageScalingMode mode = PdfRendererImageScalingMode.Bicubic;
            if (width <= image.Width && height <= image.Height)
                mode = options.IndexedImageDownscalingMode;
            else
                mode = options.IndexedImageUpscalingMode;
            switch (mode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    maskSplitter = new PaneSerializer(image, null, palette,
                        (byte) (opacity * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    maskSplitter = new DeploymentStack(image, null, palette,
                        (byte) (opacity * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    ReferenceLoader bcsplitter = new ReferenceLoader();
                    bcsplitter.BatchBuildPath(new ConfigEditor(), true);
                    maskSplitter = new PackageType(image, null, bcsplitter, palette,
                        (byte) (opacity * 255 + 0.5));
                    break;
            }

            SplitMenuItem(maskSplitter, null, antialias);
        }

        /// <summary>
        /// Palette-based draw for the black-and-white modes; NearestNeighbour and Bilinear build
        /// the same sampler types as DisablePage, and Bicubic builds a ServerScope.
        /// </summary>
        internal void SplitBitmap(PdfVisualImage image, byte[] palette, double opacity,
            bool antialias, PdfRendererImageOptions options)
        {
            int width, height;
            GetDeviceImageSize(out width, out height);

            StreamSet maskSplitter = null;
            PdfRendererImageScalingMode mode = PdfRendererImageScalingMode.Bicubic;
            if (width <= image.Width && height <= image.Height)
                mode = options.BlackWhiteImageDownscalingMode;
            else
                mode = options.BlackWhiteImageUpscalingMode;
            switch (mode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    maskSplitter = new PaneSerializer(image, null, palette,
                        (byte) (opacity * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    maskSplitter = new DeploymentStack(image, null, palette,
                        (byte) (opacity * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    ReferenceLoader bcsplitter = new ReferenceLoader();
                    bcsplitter.BatchBuildPath(new ConfigEditor(), true);
                    maskSplitter = new ServerScope(image, null, bcsplitter, palette,
                        (byte) (opacity * 255 + 0.5));
                    break;
            }

            SplitMenuItem(maskSplitter, null, antialias);
        }

        /// <summary>
        /// Copies the whole source, starting at its Bounds corner with captionSet and lockCount as
        /// width and height, to destX, destY with no mask and option 0.
        /// </summary>
        internal void JoinDomain(PdfRenderingSurface source, int destX, int destY)
        {
            JoinDomain(source, source.Bounds.X1, source.Bounds.Y1, source.captionSet, source.lockCount,
                destX, destY, null, 0);
        }

        /// <summary>
        /// Blits a source rectangle onto the surface through the renderer with the top state's
        /// blend object. Only the mask argument limits the copy; the top state's clip rectangle is
        /// not passed on here.
        /// </summary>
        internal void JoinDomain(PdfRenderingSurface source, int sourceX, int sourceY,
            int width,
            int height, int destX, int destY, IMaskRenderingSurface mask, int option)
        {
            PageFactory nr = surface.DeleteCommand(rendererType);
            ResourceDictionary item = stateStack.Peek();
            nr.lockCache = blendModes[(int) item.optionsHandle];

            nr.ProcessCommand(source, sourceX, sourceY, width, height, destX,
                destY, mask, option);
        }

        /// <summary>
        /// Fills the top clip rectangle with a tiled pattern. The rectangle is mapped into pattern
        /// space to find the range of tile indices, every tile reaching the rectangle is copied
        /// into an offscreen surface of the rectangle's size through a nested BookmarkContext, and
        /// that surface is then blitted onto this one at the rectangle's corner with the top
        /// state's mask. An empty clip rectangle returns at once.
        /// </summary>
        internal void BuildActivator(GraphicPattern pattern, double opacity)
        {
            ResourceDictionary item = stateStack.Peek();
            if (item.firstOutput.nextName.Width == 0 || item.firstOutput.nextName.Height == 0)
                return;

            BoundingBox bounds = item.firstOutput.nextName;
            PdfRenderingSurface tile = pattern.Tile;

            PdfMatrix mtx = new PdfMatrix(patternMatrix);
            mtx.Multiply(pattern.Matrix);

            // The fast path applies when the pattern box starts at 0,0, spans exactly one step in
            // each direction and the matrix passes IsScaled or Is90Rotated; tiles then sit on a
            // grid of the transformed box size and are placed from TX and TY alone.
            bool pixelsInvisibleOutsidePattern = (pattern.Bbox[0] == 0) && (pattern.Bbox[1] == 0) &&
                                                 (pattern.Bbox[2] == pattern.XStep) &&
                                                 (pattern.Bbox[3] == pattern.YStep) &&
                                                 (mtx.IsScaled() || mtx.Is90Rotated());

            double[] bbox = mtx.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2],
                pattern.Bbox[3]);

            double width = bbox[2] - bbox[0];
            double height = bbox[3] - bbox[1];
            // Truncated tile sizes are raised to at least 1 because the fast path divides by them.
            int iwidth = (int) width;
            int iheight = (int) height;

            if (iwidth == 0)
                iwidth = 1;

            if (iheight == 0)
                iheight = 1;

            PdfMatrix imtx = new PdfMatrix(mtx);
            imtx.Invert();
            double[] isOnDrawArea = imtx.TransformRectangle(bounds.X1, bounds.Y1, bounds.X2, bounds.Y2);

            // Tile index range whose box can reach the mapped area, tile h spanning
            // h*XStep+Bbox[0] to h*XStep+Bbox[2]. Example: mapped x from 0 to 100, Bbox x from 0
            // to 10 and XStep 10 give from_h = floor(-10/10) = -1 and toh = ceil(100/10) = 10.
            int from_h = (int) Math.Floor((isOnDrawArea[0] - pattern.Bbox[2]) / pattern.XStep);
            int toh = (int) Math.Ceiling((isOnDrawArea[2] - pattern.Bbox[0]) / pattern.XStep);
            int from_v = (int) Math.Floor((isOnDrawArea[1] - pattern.Bbox[3]) / pattern.YStep);
            int tov = (int) Math.Ceiling((isOnDrawArea[3] - pattern.Bbox[1]) / pattern.YStep);

            // In the fast path the ranges are only widened, using device-space integer division.
            // C# division truncates toward zero, so 1 is subtracted when the numerator is
            // negative: X1 0, TX 25 and iwidth 10 give -25/10 = -2, then -3.
            if (pixelsInvisibleOutsidePattern)
            {
                int task = (int) (mtx.TX + 0.5);
                int tpsk = (int) (mtx.TY + 0.5);

                int from_h_new = (bounds.X1 - task) / iwidth;
                if (bounds.X1 < task)
                    from_h_new -= 1;

                if (from_h_new < from_h)
                    from_h = from_h_new;

                int to_h_new = (bounds.X2 - task) / iwidth;
                if (bounds.X2 <= task)
                    to_h_new -= 1;

                if (to_h_new > toh)
                    toh = to_h_new;

                int from_v_new = (bounds.Y1 - tpsk) / iheight;
                if (bounds.Y1 < tpsk)
                    from_v_new -= 1;

                if (from_v_new < from_v)
                    from_v = from_v_new;

                int to_v_new = (bounds.Y2 - tpsk) / iheight;
                if (bounds.Y2 <= tpsk)
                    to_v_new -= 1;

                if (to_v_new > tov)
                    tov = to_v_new;
            }

            // Offset from the matrix translation to the transformed box's corner; the general path
            // adds it to each transformed step origin.
            double distance_h = bbox[0] - mtx.TX;
            double distance_v = bbox[1] - mtx.TY;

            // The offscreen surface covers only the clip rectangle, so tile positions become
            // offsets from X1, Y1; its nested context starts with a full-surface clip and uses
            // this context's renderer type, format and the filler's nextName.
            PdfRenderingSurface prs = surface.CreateCompatibleSurface(0, 0, bounds.Width, bounds.Height);
            BookmarkContext trasn = new BookmarkContext(prs, rendererType, surfaceFormat, scanlineFiller.nextName);

            // A non-zero ArgbFill recolors the opaque pixels of the pattern's own tile before any
            // copy.
            if (pattern.ArgbFill != 0)
            {
                tile.SetColorForOpaquePixels(pattern.ArgbFill);
            }

            // If the first column would start right of the clip's left edge, one more column is
            // added on the left so the edge is covered. Example: TX 5, from_h 0, width 20 and X1 0
            // give 5, so from_h becomes -1. Rows follow the same rule.
            int x1 = (int) (mtx.TX + from_h * width + 0.5) - bounds.X1;
            if (x1 > 0)
                from_h -= 1;

            int yi = (int) (mtx.TY + from_v * height + 0.5) - bounds.Y1;
            if (yi > 0)
                from_v -= 1;

            IMaskRenderingSurface mask = item.firstOutput.firstOutput;

            if (pixelsInvisibleOutsidePattern)
            {
                int xd, yd, xs, ys, hh, vv;
                for (int h = from_h; h <= toh; h++)
                {
                    // Each column's left offset is rounded from TX plus h tile widths; columns
                    // entirely left of the rectangle or starting at or beyond its width are
                    // skipped.
                    x1 = (int) (mtx.TX + h * width + 0.5) - bounds.X1;
                    if (x1 + pattern.Tile.Bounds.Width < 0 || x1 >= bounds.Width)
                        continue;

                    // A column cut by the left edge starts xs pixels into the tile. Example: x1 -7
                    // with a tile 20 wide gives xs 7, xd 0, hh 13; the width is then also cut at
                    // the right edge.
                    if (x1 < 0)
                    {
                        xs = -x1;
                        xd = 0;
                        hh = pattern.Tile.Bounds.Width + x1;
                    }
                    else
                    {
                        xs = 0;
                        xd = x1;
                        hh = pattern.Tile.Bounds.Width;
                    }

                    if (xd + hh > bounds.Width)
                    {
                        hh = bounds.Width - xd;
                    }

                    // Rows follow the same rule with TY and the tile height; the column's
                    // horizontal values are computed once and reused for every row.
                    for (int v = from_v; v <= tov; v++)
                    {
                        yi = (int) (mtx.TY + v * height + 0.5) - bounds.Y1;
                        if (yi + pattern.Tile.Bounds.Height < 0 || yi >= bounds.Height)
                            continue;

                        if (yi < 0)
                        {
                            ys = -yi;
                            yd = 0;
                            vv = pattern.Tile.Bounds.Height - ys;
                        }
                        else
                        {
                            ys = 0;
                            yd = yi;
                            vv = pattern.Tile.Bounds.Height;
                        }

                        if (yd + vv > bounds.Height)
                        {
                            vv = bounds.Height - yd;
                        }

                        // Each visible piece is copied into the offscreen surface through the
                        // nested context, without a mask.
                        trasn.JoinDomain(tile, xs, ys, hh, vv, xd, yd, null, 0);
                    }
                }
            }
            else
            {
                for (int h = from_h; h <= toh; h++)
                {
                    for (int v = from_v; v <= tov; v++)
                    {
                        // General path: each tile's origin is the step position h*XStep, v*YStep
                        // transformed by the matrix, plus the box offset, rounded and made
                        // relative to the clip corner; the tile's captionSet and lockCount give
                        // its pixel size for the same edge trimming as the fast path.
                        double xf = h * pattern.XStep;
                        double yf = v * pattern.YStep;
                        mtx.TransformPoint(ref xf, ref yf);
                        int x = (int) (xf + distance_h + 0.5) - bounds.X1;
                        if (x + pattern.Tile.captionSet < 0 || x >= bounds.Width)
                            continue;

                        yi = (int) (yf + distance_v + 0.5) - bounds.Y1;
                        if (yi + pattern.Tile.lockCount < 0 || yi >= bounds.Height)
                            continue;

                        int xd, yd, xs, ys, hh, vv;
                        if (x < 0)
                        {
                            xs = -x;
                            xd = 0;
                            hh = pattern.Tile.captionSet + x;
                        }
                        else
                        {
                            xs = 0;
                            xd = x;
                            hh = pattern.Tile.captionSet;
                        }

                        if (xd + hh > bounds.Width)
                        {
                            hh = bounds.Width - xd;
                        }

                        if (yi < 0)
                        {
                            ys = -yi;
                            yd = 0;
                            vv = pattern.Tile.lockCount - ys;
                        }
                        else
                        {
                            ys = 0;
                            yd = yi;
                            vv = pattern.Tile.lockCount;
                        }

                        if (yd + vv > bounds.Height)
                        {
                            vv = bounds.Height - yd;
                        }

                        trasn.JoinDomain(tile, xs, ys, hh, vv, xd, yd, null, 0);
                    }
                }
            }

            // Opacity reaches the blit only through Adjust on the state's mask; with no mask it is
            // not applied.
            if (mask != null)
                mask.Adjust((byte) (255 * opacity + 0.5));

            // The assembled offscreen surface is blitted at the clip corner with the top state's
            // blend object and mask.
            JoinDomain(prs, 0, 0, prs.captionSet, prs.lockCount, bounds.X1, bounds.Y1, mask, 0);
        }

        /// <summary>
        /// Tiles a pattern over the clip rectangle in the same steps as BuildActivator, except for
        /// how the tile range is found below.
        /// </summary>
        internal void DisableForm(GraphicPattern pattern, double opacity)
        {
            ResourceDictionary item = stateStack.Peek();
            if (item.firstOutput.nextName.Width == 0 || item.firstOutput.nextName.Height == 0)
                return;

            BoundingBox bounds = item.firstOutput.nextName;
            PdfRenderingSurface tile = pattern.Tile;

            PdfMatrix mtx = new PdfMatrix(patternMatrix);
            mtx.Multiply(pattern.Matrix);

            bool pixelsInvisibleOutsidePattern = (pattern.Bbox[0] == 0) && (pattern.Bbox[1] == 0) &&
                                                 (pattern.Bbox[2] == pattern.XStep) &&
                                                 (pattern.Bbox[3] == pattern.YStep) &&
                                                 (mtx.IsScaled() || mtx.Is90Rotated());

            double[] bbox = mtx.TransformRectangle(pattern.Bbox[0], pattern.Bbox[1], pattern.Bbox[2],
                pattern.Bbox[3]);

            double width = bbox[2] - bbox[0];
            double height = bbox[3] - bbox[1];
            int iwidth = (int) width;
            int iheight = (int) height;

            if (iwidth == 0)
                iwidth = 1;

            if (iheight == 0)
                iheight = 1;

            PdfMatrix imtx = new PdfMatrix(mtx);
            imtx.Invert();
            // This variant maps the area from the origin rather than from the clip's top-left;
            // tiles are still placed relative to the clip's top-left.
            double[] isOnDrawArea = imtx.TransformRectangle(0, 0, bounds.X2, bounds.Y2);

            // Because the mapped area starts at the device origin, the ranges also cover tiles
            // between that origin and the clip corner; those extra indices are dropped by the skip
            // tests in the loops.
            int from_h = (int) Math.Floor((isOnDrawArea[0] - pattern.Bbox[2]) / pattern.XStep);
            int toh = (int) Math.Ceiling((isOnDrawArea[2] - pattern.Bbox[0]) / pattern.XStep);
            int from_v = (int) Math.Floor((isOnDrawArea[1] - pattern.Bbox[3]) / pattern.YStep);
            int tov = (int) Math.Ceiling((isOnDrawArea[3] - pattern.Bbox[1]) / pattern.YStep);

            if (pixelsInvisibleOutsidePattern)
            {
                int task = (int) (mtx.TX + 0.5);
                int tpsk = (int) (mtx.TY + 0.5);

                int from_h_new = (bounds.X1 - task) / iwidth;
                if (bounds.X1 < task)
                    from_h_new -= 1;

                if (from_h_new < from_h)
                    from_h = from_h_new;

                int to_h_new = (bounds.X2 - task) / iwidth;
                if (bounds.X2 <= task)
                    to_h_new -= 1;

                if (to_h_new > toh)
                    toh = to_h_new;

                int from_v_new = (bounds.Y1 - tpsk) / iheight;
                if (bounds.Y1 < tpsk)
                    from_v_new -= 1;

                if (from_v_new < from_v)
                    from_v = from_v_new;

                int to_v_new = (bounds.Y2 - tpsk) / iheight;
                if (bounds.Y2 <= tpsk)
                    to_v_new -= 1;

                if (to_v_new > tov)
                    tov = to_v_new;
            }

            double distance_h = bbox[0] - mtx.TX;
            double distance_v = bbox[1] - mtx.TY;

            PdfRenderingSurface prs = surface.CreateCompatibleSurface(0, 0, bounds.Width, bounds.Height);
            BookmarkContext trasn = new BookmarkContext(prs, rendererType, surfaceFormat, scanlineFiller.nextName);

            if (pattern.ArgbFill != 0)
            {
                tile.SetColorForOpaquePixels(pattern.ArgbFill);
            }

            int x1 = (int) (mtx.TX + from_h * width + 0.5) - bounds.X1;
            if (x1 > 0)
                from_h -= 1;

            int yi = (int) (mtx.TY + from_v * height + 0.5) - bounds.Y1;
            if (yi > 0)
                from_v -= 1;

            IMaskRenderingSurface mask = item.firstOutput.firstOutput;

            if (pixelsInvisibleOutsidePattern)
            {
                int xd, yd, xs, ys, hh, vv;
                for (int h = from_h; h <= toh; h++)
                {
                    x1 = (int) (mtx.TX + h * width + 0.5) - bounds.X1;
                    if (x1 + pattern.Tile.Bounds.Width < 0)
                        continue;

                    if (x1 >= bounds.Width)
                        continue;

                    if (x1 < 0)
                    {
                        xs = -x1;
                        xd = 0;
                        hh = pattern.Tile.Bounds.Width + x1;
                    }
                    else
                    {
                        xs = 0;
                        xd = x1;
                        hh = pattern.Tile.Bounds.Width;
                    }

                    if (xd + hh > bounds.Width)
                    {
                        hh = bounds.Width - xd;
                    }

                    for (int v = from_v; v <= tov; v++)
                    {
                        yi = (int) (mtx.TY + v * height + 0.5) - bounds.Y1;
                        if (yi + pattern.Tile.Bounds.Height < 0 || yi >= bounds.Height)
                            continue;

                        if (yi < 0)
                        {
                            ys = -yi;
                            yd = 0;
                            vv = pattern.Tile.Bounds.Height - ys;
                        }
                        else
                        {
                            ys = 0;
                            yd = yi;
                            vv = pattern.Tile.Bounds.Height;
                        }

                        if (yd + vv > bounds.Height)
                        {
                            vv = bounds.Height - yd;
                        }

                        trasn.JoinDomain(tile, xs, ys, hh, vv, xd, yd, null, 0);
                    }
                }
            }
            else
            {
                for (int h = from_h; h <= toh; h++)
                {
                    for (int v = from_v; v <= tov; v++)
                    {
                        double xf = h * pattern.XStep;
                        double yf = v * pattern.YStep;
                        mtx.TransformPoint(ref xf, ref yf);
                        int x = (int) (xf + distance_h + 0.5) - bounds.X1;
                        if (x + pattern.Tile.captionSet < 0)
                            continue;

                        if (x >= bounds.Width)
                            continue;

                        yi = (int) (yf + distance_v + 0.5) - bounds.Y1;
                        if (yi + pattern.Tile.lockCount < 0 || yi >= bounds.Height)
                            continue;

                        int xd, yd, xs, ys, hh, vv;
                        if (x < 0)
                        {
                            xs = -x;
                            xd = 0;
                            hh = pattern.Tile.captionSet + x;
                        }
                        else
                        {
                            xs = 0;
                            xd = x;
                            hh = pattern.Tile.captionSet;
                        }

                        if (xd + hh > bounds.Width)
                        {
                            hh = bounds.Width - xd;
                        }

                        if (yi < 0)
                        {
                            ys = -yi;
                            yd = 0;
                            vv = pattern.Tile.lockCount - ys;
                        }
                        else
                        {
                            ys = 0;
                            yd = yi;
                            vv = pattern.Tile.lockCount;
                        }

                        if (yd + vv > bounds.Height)
                        {
                            vv = bounds.Height - yd;
                        }

                        trasn.JoinDomain(tile, xs, ys, hh, vv, xd, yd, null, 0);
                    }
                }
            }

            if (mask != null)
                mask.Adjust((byte) (255 * opacity + 0.5));

            JoinDomain(prs, 0, 0, prs.captionSet, prs.lockCount, bounds.X1, bounds.Y1, mask, 0);
        }
    }
}
