/*
 * Software canvas that draws strokes, fills, clips, images and tiling patterns onto a
 * PdfRenderingSurface while keeping a stack of graphics states. A stroke, fill, clip or image draw
 * resets a shared path pipeline, feeds it the path and the current transform, limits it to the top
 * state's clip box, and passes the result with a colour or image source and a blend object to one
 * renderer. Callers set a base transform with UpdateDockingPane and then build the current
 * transform with SortAddin, because drawing reads only the current transform. Clips build a mask
 * surface, taken from a cache that popping states refills, and hand it to the top state. Pattern
 * fills copy tiles into a temporary surface through a child canvas and then composite that surface
 * back through the state's mask.
 */
using System.Collections.Generic;

using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android {
    /// <summary>
    /// Drawing calls overwrite shared working fields, so one instance cannot serve two drawing
    /// calls at the same time.
    /// </summary>
    internal class ToolboxScope {
        #region private members

        #region fields

        // Canvas

        private int lastNode;
        /// <summary>
        /// Value passed to RemoveClient on the target surface and on every mask surface a clip
        /// creates. It comes from the constructor's third argument.
        /// </summary>
        private int nextReason;
        /// <summary>
        /// Holds whatever object callers attach through SaveDisk.
        /// </summary>
        private object captionPosition;
        /// <summary>
        /// Current transform, used by strokes, fills, clips, images and the image size estimate.
        /// SortAddin rebuilds it from the base transform, so a new base has no effect on drawing
        /// until SortAddin runs again.
        /// </summary>
        private PdfMatrix lineInstance;
        /// <summary>
        /// Base transform, replaced by UpdateDockingPane and exposed through CleanNetwork.
        /// </summary>
        private PdfMatrix variableCollection;
        /// <summary>
        /// Base transform for tiling patterns, combined with each pattern's own matrix in the
        /// pattern fills; ClearDomain replaces it.
        /// </summary>
        private PdfMatrix previousReason;

        // States

        private Stack<MenuItemOptions> childReason;

        // Objects

        private ComponentQueue[] containerCount;
        /// <summary>
        /// Paint settings reused by every call, holding a colour, an optional mask and a flag. Each
        /// call sets the mask to null when there is none, because otherwise a mask left from an
        /// earlier call would still be attached.
        /// </summary>
        private DialogEditor keywordsLength;
        /// <summary>
        /// Adapter that pairs the state's mask with the clip box; it is filled again before each
        /// masked draw.
        /// </summary>
        private MenuItemStream valuesToken;
        /// <summary>
        /// This field and the five below it form the path pipeline built in the constructor.
        /// colorCount, urlLength, parentMessage and nextLine are reset at the start of every
        /// stroke, fill, clip and image draw, so no earlier path carries over.
        /// </summary>
        private OutlineSerializer colorCount;
        private ConnectionSerializer rootOptions;
        private ServerStack urlLength;
        private ToolboxSettings parentMessage;
        /// <summary>
        /// Receives the path, and for fills, clips and images the current transform. FreeTreeNode
        /// gets the line width first: a scaled width for strokes, 1.0 otherwise.
        /// </summary>
        private ControlHelper keywordsAvailable;
        /// <summary>
        /// Clips the geometry to a box and applies stroke or fill rules. After a clip, ConnectAddin
        /// reads the covered bounds from its versionInstance.
        /// </summary>
        private DatabaseConverter nextLine;
        /// <summary>
        /// Renderer that gets the pipeline, the paint settings and the drawing context. It is built
        /// from the constructor's int array, which pattern fills read back through its lastNode
        /// field to build child canvases.
        /// </summary>
        private TeltanexSettings lastManager;
        /// <summary>
        /// Surface cache. BatchBuildPartition returns a popped state's surface to it, and
        /// ConnectAddin asks it for a mask surface of matching size before creating a new one.
        /// </summary>
        private ImageSerializer categoryCache;
        /// <summary>
        /// Target surface that receives all drawing.
        /// </summary>
        private PdfRenderingSurface windowCollection;
        #endregion

        #endregion

        #region public constructors

        /// <summary>
        /// The second argument becomes the context key kept in the lastNode field. The third is
        /// applied to the surface through RemoveClient and kept for mask surfaces. The array goes
        /// to the renderer. No blend mode is set on the bottom state here.
        /// </summary>
        internal ToolboxScope(PdfRenderingSurface lastNode, int nextReason, int captionPosition, int[] lineInstance) {
            windowCollection = lastNode;

            this.lastNode = nextReason;
            this.nextReason = captionPosition;

            this.lineInstance = new PdfMatrix();
            variableCollection = new PdfMatrix();
            previousReason = new PdfMatrix();

            keywordsLength = new DialogEditor();

            colorCount = new OutlineSerializer();
            // Construction order matters: rootOptions needs colorCount, keywordsAvailable needs
            // urlLength, and nextLine needs rootOptions.
            rootOptions = new ConnectionSerializer(colorCount);
            urlLength = new ServerStack();
            parentMessage = new ToolboxSettings();
            keywordsAvailable = new ControlHelper(1d, urlLength);

            nextLine = new DatabaseConverter(rootOptions);
            lastManager = new TeltanexSettings(lineInstance);
            valuesToken = new MenuItemStream();

            categoryCache = new ImageSerializer();

            childReason = new Stack<MenuItemOptions>();

            // The same value is applied later to every mask surface that ConnectAddin creates.
            lastNode.RemoveClient(captionPosition);

            // In the bottom state both boxes equal the surface bounds, so the first drawing is
            // clipped only by the surface itself.
            MenuItemScope state = new MenuItemScope();
            state.lineInstance = new BoundingBox(lastNode.Bounds);
            state.lastNode = new BoundingBox(lastNode.Bounds);

            MenuItemOptions gfxState = new MenuItemOptions();
            gfxState.nextReason = state;

            childReason.Push(gfxState);

            // Sixteen slots, one for each blend mode assigned below. Normal, Saturation, Color and
            // Luminosity each get a separate AssistantEventArgs instance.
            containerCount = new ComponentQueue[16];
            containerCount[(int)PdfBlendMode.Normal] = new AssistantEventArgs();
            containerCount[(int)PdfBlendMode.Multiply] = new ControlContext();
            containerCount[(int)PdfBlendMode.Screen] = new PathStack();
            containerCount[(int)PdfBlendMode.Overlay] = new ConditionOptions();
            containerCount[(int)PdfBlendMode.Darken] = new StubAttribute();
            containerCount[(int)PdfBlendMode.Lighten] = new AssemblyService();
            containerCount[(int)PdfBlendMode.ColorDodge] = new DeploymentStream();
            containerCount[(int)PdfBlendMode.ColorBurn] = new FunctionQueue();
            containerCount[(int)PdfBlendMode.HardLight] = new LineQueue();
            containerCount[(int)PdfBlendMode.SoftLight] = new EmulatorSet();
            containerCount[(int)PdfBlendMode.Difference] = new TextFileDesigner();
            containerCount[(int)PdfBlendMode.Exclusion] = new MethodInfo();
            containerCount[(int)PdfBlendMode.Hue] = new ControlSet();
            containerCount[(int)PdfBlendMode.Saturation] = new AssistantEventArgs();
            containerCount[(int)PdfBlendMode.Color] = new AssistantEventArgs();
            containerCount[(int)PdfBlendMode.Luminosity] = new AssistantEventArgs();
        }

        #endregion

        #region internal properties

        /// <summary>
        /// Stores and returns the object field unchanged.
        /// </summary>
        internal object SaveDisk {
            get { return captionPosition; }
            set {
                captionPosition = value;
            }
        }

        /// <summary>
        /// Exposes the base transform last set by UpdateDockingPane.
        /// </summary>
        internal PdfMatrix CleanNetwork {
            get {
                return variableCollection;
            }
        }

        /// <summary>
        /// Exposes the target surface given to the constructor.
        /// </summary>
        internal PdfRenderingSurface RegisterDisk {
            get {
                return windowCollection;
            }
        }
        #endregion

        #region internal methods
        /// <summary>
        /// Returns the top state's mask surface, which is null when the state has none; drawing
        /// code checks for null before using it.
        /// </summary>
        internal IMaskRenderingSurface EnableDatabase() {
            MenuItemOptions state = childReason.Peek();

            return state.nextReason.nextReason;

        }

        /// <summary>
        /// Copies the base matrix into the current transform, then multiplies by the argument. Call
        /// this after UpdateDockingPane, or the new base never reaches drawing.
        /// </summary>
        internal void SortAddin(PdfMatrix lastNode) {
            lineInstance.UpdateFrom(variableCollection);
            lineInstance.Multiply(lastNode);
        }

        /// <summary>
        /// Replaces the base transform with a matrix built from the argument. The current transform
        /// keeps its old value until SortAddin is called.
        /// </summary>
        internal void UpdateDockingPane(PdfMatrix lastNode) {
            variableCollection = new PdfMatrix(lastNode);
        }

        /// <summary>
        /// Replaces the pattern base matrix; only the two pattern fills read it.
        /// </summary>
        internal void ClearDomain(PdfMatrix lastNode) {
            previousReason = new PdfMatrix(lastNode);
        }

        /// <summary>
        /// Writes the top state's clip box into the four ref arguments as X1, Y1, Width and Height.
        /// Their incoming values are ignored.
        /// </summary>
        internal void ExtractConnection(ref int lastNode, ref int nextReason, ref int captionPosition, ref int lineInstance) {
            MenuItemOptions state = childReason.Peek();
            lastNode = state.nextReason.lastNode.X1;
            nextReason = state.nextReason.lastNode.Y1;
            captionPosition = state.nextReason.lastNode.Width;
            lineInstance = state.nextReason.lastNode.Height;
        }

        /// <summary>
        /// Forwards the four bytes, in the same order, to Clear on the target surface.
        /// </summary>
        internal void ToggleControl(byte lastNode, byte nextReason, byte captionPosition, byte lineInstance) {
            windowCollection.Clear(lastNode, nextReason, captionPosition, lineInstance);
        }

        /// <summary>
        /// Pushes a new state built from the current top state and tagged with the name, so
        /// BatchBuildPartition can later pop back to this point.
        /// </summary>
        internal void AddMemory(string lastNode) {
            MenuItemOptions state = new MenuItemOptions(childReason.Peek());
            state.lastNode = lastNode;
            childReason.Push(state);
        }

        /// <summary>
        /// Changes the blend mode of the top state in place without pushing a state; the change
        /// lasts until that state is popped.
        /// </summary>
        internal void CopyDatabase(PdfBlendMode lastNode) {
            MenuItemOptions state = childReason.Peek();
            state.captionPosition = lastNode;
        }

        /// <summary>
        /// Returns the blend mode of the top state, as used when drawing picks a blend object.
        /// </summary>
        internal PdfBlendMode ClonePage() {
            MenuItemOptions state = childReason.Peek();
            return state.captionPosition;
        }

        /// <summary>
        /// Pops states but never the bottom one; with only the bottom state left it does nothing. A
        /// null name pops one state. A name keeps popping until a state with that tag has been
        /// popped or one state remains. Example: with bottom, A, B, C on top and the name "A", it
        /// pops C, B and A. With a name that no state carries, it also stops after A, with only the
        /// bottom state left.
        /// </summary>
        internal void BatchBuildPartition(string lastNode) {
            if (childReason.Count > 1) {
                MenuItemOptions state;
                if (lastNode != null) {
                    state = childReason.Pop();
                    while (state.lastNode != lastNode && childReason.Count > 1) {
                        state = childReason.Pop();
                    }
                } else {
                    state = childReason.Pop();
                }
                // If the last popped state had its own surface and it differs from the surface on
                // the new top state, that surface is cleared to 0 and returned to the cache for
                // later clips.
                if (state.nextReason.captionPosition != null) {
                    if (state.nextReason.captionPosition != childReason.Peek().nextReason.captionPosition) {
                        ((PdfRenderingSurface)state.nextReason.captionPosition).Clear((byte)0);
                        categoryCache.ClearMenu(state.nextReason.captionPosition);
                    }
                }
            }
        }

        /// <summary>
        /// Strokes a path with the given stroke style. The bool goes to EditBookmark, and the four
        /// bytes form the colour.
        /// </summary>
        internal void ReplaceDockingPane(GraphicPath lastNode, StrokeContext nextReason, bool captionPosition, byte[] lineInstance) {
            colorCount.PublishWindow();
            urlLength.PublishWindow();
            parentMessage.PublishWindow();
            nextLine.RegisterDisk();

            // Line-width scale comes from the transform's Expansion, raised to at least 1.0. For
            // example, 0.4 becomes 1.0 and 2.5 stays 2.5.
            double pageWidth = this.lineInstance.Expansion;

            if (pageWidth < 1.0) {
                pageWidth = 1.0;
            }
            keywordsAvailable.FreeTreeNode(pageWidth);
            // For strokes the path goes in without a matrix; the current transform is applied in
            // EditBookmark below.
            keywordsAvailable.SortAddin(lastNode, false, parentMessage);

            MenuItemOptions state = childReason.Peek();
            // Limits the stroke to the top state's clip box, given by its corners.
            nextLine.EnableDatabase(state.nextReason.lastNode.X1, state.nextReason.lastNode.Y1, state.nextReason.lastNode.X2, state.nextReason.lastNode.Y2);
            nextLine.EditBookmark(keywordsAvailable, nextReason, this.lineInstance, 1.0, false, captionPosition);

            // Packs byte 3 into the top 8 bits, then bytes 0, 1 and 2 below it. For example, {255,
            // 0, 0, 128} gives 0x80FF0000. Each byte is below 256, so the additions never overlap.
            int color = (lineInstance[3] << 24) + (lineInstance[0] << 16) + (lineInstance[1] << 8) + lineInstance[2];

            // Gets the drawing context for this canvas's key, sets its brush from the colour and
            // its blend from the top state's mode.
            PackageTree drawingContext = windowCollection.BatchBuildPartition(this.lastNode);
            keywordsLength.rootOptions = drawingContext.ShowForm(color);
            drawingContext.previousReason = containerCount[(int)state.captionPosition];

            // With a state mask, the adapter is pointed at the mask and the clip box and attached.
            // Without one the slot is set to null so that no earlier mask stays in force.
            if (state.nextReason.nextReason != null) {
                valuesToken.SelectImage(state.nextReason.nextReason, state.nextReason.lastNode.X1, state.nextReason.lastNode.Y1, state.nextReason.lastNode.Width, state.nextReason.lastNode.Height);
                keywordsLength.keywordsLength = valuesToken;
            } else {
                keywordsLength.keywordsLength = null;
            }
            // Renders the prepared geometry with the paint settings onto the drawing context.
            lastManager.DetachAction(nextLine, keywordsLength, drawingContext, false);
        }

        /// <summary>
        /// Fills a path using the fill mode. The bool is stored in the paint flag for this call
        /// only, and the bytes form the colour as in ReplaceDockingPane.
        /// </summary>
        internal void DeployClient(GraphicPath lastNode, PdfFillMode nextReason, bool captionPosition, byte[] lineInstance) {
            colorCount.PublishWindow();
            urlLength.PublishWindow();
            parentMessage.PublishWindow();
            nextLine.RegisterDisk();
            keywordsAvailable.FreeTreeNode(1.0);
            // Fills give the current transform to the pipeline directly, with a line width of 1.0.
            keywordsAvailable.EnableDatabase(lastNode, this.lineInstance, true, parentMessage);

            MenuItemOptions state = childReason.Peek();
            nextLine.EnableDatabase(state.nextReason.lastNode.X1, state.nextReason.lastNode.Y1, state.nextReason.lastNode.X2, state.nextReason.lastNode.Y2);
            nextLine.ClonePage(keywordsAvailable, 0);
            nextLine.CleanNetwork(nextReason);

            // Same packing as in ReplaceDockingPane: byte 3 on top, then bytes 0, 1 and 2.
            int color = (lineInstance[3] << 24) + (lineInstance[0] << 16) + (lineInstance[1] << 8) + lineInstance[2];

            PackageTree drawingContext = windowCollection.BatchBuildPartition(this.lastNode);
            keywordsLength.rootOptions = drawingContext.ShowForm(color);
            keywordsLength.containerCount = captionPosition;
            drawingContext.previousReason = containerCount[(int)state.captionPosition];

            if (state.nextReason.nextReason != null) {
                valuesToken.SelectImage(state.nextReason.nextReason, state.nextReason.lastNode.X1, state.nextReason.lastNode.Y1, state.nextReason.lastNode.Width, state.nextReason.lastNode.Height);
                keywordsLength.keywordsLength = valuesToken;
            } else {
                keywordsLength.keywordsLength = null;
            }
            lastManager.DetachAction(nextLine, keywordsLength, drawingContext, false);
            // The flag is cleared because strokes and clips do not set it and would otherwise
            // inherit it.
            keywordsLength.containerCount = false;
        }

        /// <summary>
        /// Intersects the clip with a path. The area is the stroked outline when a stroke style is
        /// given, and the filled area by the fill mode otherwise. When the bool and the state's
        /// previousReason flag are both true, the path is cut to ±999999 instead of the clip box,
        /// the result box is not clamped and the state's mask is not used. The mask and box always
        /// go to the top state's ResolveDialog, even when the box is empty and the mask is null.
        /// </summary>
        internal void ConnectAddin(GraphicPath lastNode, StrokeContext nextReason, PdfFillMode captionPosition, bool lineInstance) {
            colorCount.PublishWindow();
            urlLength.PublishWindow();
            parentMessage.PublishWindow();
            nextLine.RegisterDisk();
            keywordsAvailable.FreeTreeNode(1.0);
            if (nextReason != null) {
                // With a stroke style, the path goes in with a new PdfMatrix and the current
                // transform is given to EditBookmark instead; without one, the current transform
                // is used here.
                keywordsAvailable.EnableDatabase(lastNode, new PdfMatrix(), false, parentMessage);
            } else {
                keywordsAvailable.EnableDatabase(lastNode, this.lineInstance, true, parentMessage);
            }

            MenuItemOptions state = childReason.Peek();
            if (state.nextReason.previousReason && lineInstance) {
                nextLine.EnableDatabase(-999999d, -999999d, 999999d, 999999d);
            } else {
                nextLine.EnableDatabase(state.nextReason.lastNode.X1, state.nextReason.lastNode.Y1, state.nextReason.lastNode.X2, state.nextReason.lastNode.Y2);
            }
            if (nextReason != null) {
                // Line width comes from M11, or from M12 when M11 is below 0.0001. Under a
                // 90-degree rotation, for example, M11 is 0.
                double pageWidth = this.lineInstance.M11;

                if (pageWidth < 0.0001) {
                    pageWidth = this.lineInstance.M12;
                }

                nextLine.EditBookmark(keywordsAvailable, nextReason, this.lineInstance, pageWidth, false, false);
            } else {
                nextLine.ClonePage(keywordsAvailable, 0);
                nextLine.CleanNetwork(captionPosition);
            }
            IMaskRenderingSurface activityCollection = null;
            // When nextLine reports coverage, the box is built from its bounds, with 1 added to
            // the end values. X2 and Y2 are end coordinates, as in OpenTreeNode, where X2 is X1
            // plus the width. Otherwise an empty box is used.
            BoundingBox aHandler = nextLine.versionInstance.EnableActivator ? new BoundingBox(nextLine.versionInstance.variableCollection, nextLine.versionInstance.previousReason, nextLine.versionInstance.childReason + 1, nextLine.versionInstance.containerCount + 1) : new BoundingBox();

            if (!(state.nextReason.previousReason && lineInstance)) {
                // Only the far edges are clamped to the clip box, and only outside the unbounded
                // mode.
                if (aHandler.X2 > state.nextReason.lastNode.X2) {
                    aHandler.X2 = state.nextReason.lastNode.X2;
                }
                if (aHandler.Y2 > state.nextReason.lastNode.Y2) {
                    aHandler.Y2 = state.nextReason.lastNode.Y2;
                }
            }

            // A mask is made only for a box with positive width and height; otherwise the mask
            // stays null.
            if (aHandler.X2 > aHandler.X1 && aHandler.Y2 > aHandler.Y1) {
                // A cached surface of the same size is reused and moved to the box. A new surface
                // from the target is created only when the cache has none.
                activityCollection = categoryCache.DetachAction(aHandler.Width, aHandler.Height);

                if (activityCollection == null) {
                    activityCollection = windowCollection.ClearDomain(aHandler.X1, aHandler.Y1, aHandler.Width, aHandler.Height);
                    ((PdfRenderingSurface)activityCollection).RemoveClient(this.nextReason);
                } else {
                    activityCollection.MaskBounds.X1 = aHandler.X1;
                    activityCollection.MaskBounds.Y1 = aHandler.Y1;
                    activityCollection.MaskBounds.X2 = aHandler.X2;
                    activityCollection.MaskBounds.Y2 = aHandler.Y2;
                }

                PackageTree drawingContext = activityCollection.GetMaskRenderer() as PackageTree;

                // Drawing into the new mask also uses the state's current mask, except in the
                // unbounded mode.
                if (state.nextReason.nextReason != null && (!state.nextReason.previousReason || !lineInstance)) {
                    valuesToken.SelectImage(state.nextReason.nextReason, state.nextReason.lastNode.X1, state.nextReason.lastNode.Y1, state.nextReason.lastNode.Width, state.nextReason.lastNode.Height);
                    keywordsLength.keywordsLength = valuesToken;
                } else {
                    keywordsLength.keywordsLength = null;
                }
                lastManager.DetachAction(nextLine, keywordsLength, drawingContext, false);
            }
            // Hands the new mask, its box and the bool to the top state.
            state.nextReason.ResolveDialog(activityCollection, aHandler, lineInstance);
        }

        /// <summary>
        /// Clips to a rectangle given as x, y, width and height. For example, 10, 20, 30, 40
        /// becomes the box (10,20)-(40,60), which is then intersected with the clip box. The mask
        /// is cut from the state's surface when it has one, and is null otherwise.
        /// </summary>
        internal void OpenTreeNode(int lastNode, int nextReason, int captionPosition, int lineInstance) {
            MenuItemOptions state = childReason.Peek();

            BoundingBox aHandler = new BoundingBox(lastNode, nextReason, lastNode + captionPosition, nextReason + lineInstance);
            aHandler = BoundingBox.Intersect(aHandler, state.nextReason.lastNode);

            IMaskRenderingSurface activityCollection = null;

            if (state.nextReason.captionPosition != null) {
                activityCollection = state.nextReason.captionPosition.Extract(aHandler);
            }

            state.nextReason.ResolveDialog(activityCollection, aHandler, false);
        }

        /// <summary>
        /// Passes the given mask surface to the top state's SelectImage.
        /// </summary>
        internal void ViewBookmark(IMaskRenderingSurface lastNode) {
            MenuItemOptions state = childReason.Peek();
            state.nextReason.SelectImage(lastNode);
        }

        /// <summary>
        /// Draws an image through a sampler and an optional mask sampler, then hands the result to
        /// the renderer's ClearMenu with the bool as the paint flag.
        /// </summary>
        internal void AddProject(SymbolSettings lastNode, SymbolSettings nextReason, bool captionPosition) {
            PdfMatrix m = new PdfMatrix(lineInstance);
            // The scale is 1/width by 1/height of the image; for a 200 by 100 image that is 0.005
            // by 0.01. The inverse of the combined matrix goes to the sampler so it can map device
            // positions back into the image's pixel grid.
            m.Multiply(PdfMatrix.ScaledMatrix(1.0 / lastNode.OpenTreeNode.Width, 1.0 / lastNode.OpenTreeNode.Height));
            m.Invert();

            lastNode.ConnectAddin = new DiskStream(m);

            if (nextReason != null) {
                PdfMatrix m2 = new PdfMatrix(this.lineInstance);
                m2.Multiply(PdfMatrix.ScaledMatrix(1.0 / nextReason.OpenTreeNode.Width, 1.0 / nextReason.OpenTreeNode.Height));
                m2.Invert();

                nextReason.ConnectAddin = new DiskStream(m2);

                // The mask sampler gets its own inverse matrix built from the mask image size, and
                // DeployClient is called after it is set.
                nextReason.DeployClient();
            }

            colorCount.PublishWindow();
            urlLength.PublishWindow();
            parentMessage.PublishWindow();
            nextLine.RegisterDisk();
            keywordsAvailable.FreeTreeNode(1.0);

            // The unit square {0, 0, 1, 1}, run through the current transform, gives the image
            // outline that the pipeline fills.
            GraphicPath gp = new ControlOptions(new double[] { 0, 0, 1, 1 });

            keywordsAvailable.EnableDatabase(gp, this.lineInstance, false, parentMessage);

            MenuItemOptions state = childReason.Peek();
            nextLine.EnableDatabase(state.nextReason.lastNode.X1, state.nextReason.lastNode.Y1, state.nextReason.lastNode.X2, state.nextReason.lastNode.Y2);
            nextLine.ClonePage(keywordsAvailable, 0);

            PackageTree drawingContext = windowCollection.BatchBuildPartition(this.lastNode);
            // Colour 0 is used because pixel colours come from the image sampler, not from a
            // brush.
            keywordsLength.rootOptions = drawingContext.ShowForm(0);
            drawingContext.previousReason = containerCount[(int)state.captionPosition];

            if (state.nextReason.nextReason != null) {
                valuesToken.SelectImage(state.nextReason.nextReason, state.nextReason.lastNode.X1, state.nextReason.lastNode.Y1, state.nextReason.lastNode.Width, state.nextReason.lastNode.Height);
                keywordsLength.keywordsLength = valuesToken;
            } else {
                keywordsLength.keywordsLength = null;
            }

            // When the target is 1 by 1 pixel and the sampler is TextFileContext, which
            // ExtractSelection creates for Bilinear, the first strip is read as RGB triples. Every
            // triple is then overwritten with the integer average.
            if (windowCollection.Width == 1) {
                if (windowCollection.Height == 1 && lastNode is TextFileContext) {
                    PdfVisualImage image = lastNode.OpenTreeNode;

                    byte[] strip = (image.ImageStream as PdfImageStream).Strips[0];

                    int red = 0;
                    int green = 0;
                    int blue = 0;

                    for (int i = 0; i < strip.Length; i += 3) {
                        red += strip[i];
                        green += strip[i + 1];
                        blue += strip[i + 2];
                    }

                    // Divides by the pixel count. For example, {10,20,30, 30,40,50} has 2 pixels
                    // and averages to 20, 30, 40.
                    red /= strip.Length / 3;
                    green /= strip.Length / 3;
                    blue /= strip.Length / 3;

                    for (int i = 0; i < strip.Length; i += 3) {
                        strip[i] = (byte)red;
                        strip[i + 1] = (byte)green;
                        strip[i + 2] = (byte)blue;
                    }
                }
            }

            // The flag holds only while ClearMenu runs and is cleared afterwards, for the same
            // reason as in DeployClient.
            keywordsLength.containerCount = captionPosition;
            lastManager.ClearMenu(nextLine, keywordsLength, drawingContext, lastNode);
            keywordsLength.containerCount = false;
        }

        /// <summary>
        /// Measures the unit square on the device: the width is the distance from transformed (0,0)
        /// to (1,0), and the height from (1,0) to (1,1). Both are rounded to the nearest integer;
        /// the lengths are never negative, so adding 0.5 and truncating rounds correctly. A
        /// transform scaling by 200 and 100 gives 200 by 100.
        /// </summary>
        private void EditBookmark(out int width, out int height) {
            double dx, dy;

            lineInstance.TransformPoint(0.0, 0.0, out dx, out dy);

            double dx2, dy2;

            lineInstance.TransformPoint(1.0, 0.0, out dx2, out dy2);

            double dx3, dy3;

            lineInstance.TransformPoint(1.0, 1.0, out dx3, out dy3);

            width = (int)(System.Math.Sqrt((dx2 - dx) * (dx2 - dx) + (dy2 - dy) * (dy2 - dy)) + 0.5);
            height = (int)(System.Math.Sqrt((dx3 - dx2) * (dx3 - dx2) + (dy3 - dy2) * (dy3 - dy2)) + 0.5);
        }

        /// <summary>
        /// Draws an opaque image. The downscaling mode is chosen when the device size is no larger
        /// than the image in both directions, and the upscaling mode otherwise; a 400 by 300 image
        /// drawn at 200 by 150 downscales.
        /// </summary>
        internal void ExtractSelection(PdfVisualImage lastNode, double nextReason, bool captionPosition, PdfRendererImageOptions lineInstance) {
            int width;
            int height;

            EditBookmark(out width, out height);

            SymbolSettings iA = null;

            PdfRendererImageScalingMode mode = PdfRendererImageScalingMode.Bicubic;

            if (width <= lastNode.Width && height <= lastNode.Height) {
                mode = lineInstance.OpaqueImageDownscalingMode;
            } else {
                mode = lineInstance.OpaqueImageUpscalingMode;
            }

            switch (mode) {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    // Opacity maps to a byte as (byte)(opacity * 255 + 0.5); 1.0 gives 255 and 0.5
                    // gives 128.
                    iA = new DirectoryTable(lastNode, null, (byte)((nextReason * 255) + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    iA = new TextFileContext(lastNode, null, (byte)((nextReason * 255) + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    MenuTable filter = new MenuTable();
                    filter.NavigateDomain(new SolutionFactory(), true);
                    iA = new MemorySet(lastNode, null, filter, (byte)((nextReason * 255) + 0.5));
                    break;
            }
            // Opaque images are drawn with no mask sampler.
            AddProject(iA, null, captionPosition);
        }

        /// <summary>
        /// Draws an image with a soft mask. A mask sampler is built only for 1-bit or 8-bit masks;
        /// for other bit depths the image is drawn without one.
        /// </summary>
        internal void ShowOutline(PdfVisualImage lastNode, double nextReason, bool captionPosition, PdfRendererImageOptions lineInstance) {
            int width, height;
            EditBookmark(out width, out height);

            SymbolSettings iA = null;
            SymbolSettings mask = null;

            if (lastNode.Mask != null) {
                switch (lastNode.Mask.BitsPerComponent) {
                    case 1:
                        // Eight-byte palette passed to both 1-bit mask samplers.
                        byte[] palette = new byte[8] { 0, 0, 0, 255, 255, 255, 255, 255};
                        // A filtered sampler is used when the mask is at least as large as the
                        // device size or has Interpolate set; otherwise the unfiltered one.
                        if ((width <= lastNode.Mask.Width && height <= lastNode.Mask.Height) || lastNode.Mask.Interpolate) {
                            MenuTable filter = new MenuTable();
                            filter.NavigateDomain(new SolutionFactory(), true);
                            mask = new BuilderEventArgs(lastNode.Mask, null, filter, palette, (byte)((nextReason * 255) + 0.5));
                        } else {
                            mask = new PathQueue(lastNode.Mask, null, palette, (byte)((nextReason * 255) + 0.5));
                        }
                        break;
                    case 8:
                        if ((width <= lastNode.Mask.Width && height <= lastNode.Mask.Height) || lastNode.Mask.Interpolate) {
                            MenuTable filter = new MenuTable();
                            filter.NavigateDomain(new SolutionFactory(), true);
                            mask = new SolutionSerializer(lastNode.Mask, null, filter, (byte)((nextReason * 255) + 0.5));
                        } else {
                            mask = new OptionsLoader(lastNode.Mask, null, (byte)((nextReason * 255) + 0.5));
                        }
                        break;
                }
            }
            PdfRendererImageScalingMode mode = PdfRendererImageScalingMode.Bicubic;

            if (width <= lastNode.Width && height <= lastNode.Height) {
                mode = lineInstance.TransparentImageDownscalingMode;
            } else {
                mode = lineInstance.TransparentImageUpscalingMode;
            }

            // The image sampler uses the transparent-image modes. The nearest-neighbour sampler is
            // not given the mask, but the mask still goes to AddProject, which sets its transform.
            switch (mode) {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    iA = new ControlCollection(lastNode, null, (byte)((nextReason * 255) + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    iA = new DriveInfo(lastNode, null, (byte)((nextReason * 255) + 0.5), mask);
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    MenuTable imageFilter = new MenuTable();
                    imageFilter.NavigateDomain(new SolutionFactory(), true);
                    iA = new ConditionTable(lastNode, null, imageFilter, (byte)((nextReason * 255) + 0.5), mask);
                    break;
            }
            // Passes the mask sampler, or null, along with the image sampler.
            AddProject(iA, mask, captionPosition);
        }

        /// <summary>
        /// Draws an indexed image using the indexed-image modes, with no palette argument and no
        /// mask.
        /// </summary>
        internal void PublishDialog(PdfVisualImage lastNode, double nextReason, bool captionPosition, PdfRendererImageOptions lineInstance) {
            int width;
            int height;

            EditBookmark(out width, out height);

            SymbolSettings iA = null;

            PdfRendererImageScalingMode mode = PdfRendererImageScalingMode.Bicubic;

            if (width <= lastNode.Width && height <= lastNode.Height) {
                mode = lineInstance.IndexedImageDownscalingMode;
            } else {
                mode = lineInstance.IndexedImageUpscalingMode;
            }

            switch (mode) {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    iA = new OptionsLoader(lastNode, null, (byte)((nextReason * 255) + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    iA = new DirectoryAttribute(lastNode, null, (byte)((nextReason * 255) + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    MenuTable filter = new MenuTable();
                    filter.NavigateDomain(new SolutionFactory(), true);
                    iA = new SolutionSerializer(lastNode, null, filter, (byte)((nextReason * 255) + 0.5));
                    break;
            }
            AddProject(iA, null, captionPosition);
        }

        /// <summary>
        /// Draws an indexed image with the palette bytes in the second argument. The opacity is
        /// third, the paint flag fourth and the options fifth.
        /// </summary>
        internal void DeleteBitmap(PdfVisualImage lastNode, byte[] nextReason, double captionPosition, bool lineInstance, PdfRendererImageOptions variableCollection) {
            int width;
            int height;

            EditBookmark(out width, out height);

            SymbolSettings iA = null;

            PdfRendererImageScalingMode mode = PdfRendererImageScalingMode.Bicubic;

            if (width <= lastNode.Width && height <= lastNode.Height) {
                mode = variableCollection.IndexedImageDownscalingMode;
            } else {
                mode = variableCollection.IndexedImageUpscalingMode;
            }

            switch (mode) {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    iA = new PathQueue(lastNode, null, nextReason, (byte)((captionPosition * 255) + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    iA = new FormInfo(lastNode, null, nextReason, (byte)((captionPosition * 255) + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    MenuTable filter = new MenuTable();
                    filter.NavigateDomain(new SolutionFactory(), true);
                    iA = new BuilderEventArgs(lastNode, null, filter, nextReason, (byte)((captionPosition * 255) + 0.5));
                    break;
            }
            AddProject(iA, null, lineInstance);
        }

        /// <summary>
        /// Draws a black-and-white image using the black-and-white modes and the palette bytes.
        /// Bicubic mode uses DockingPaneStream, where the indexed path uses BuilderEventArgs.
        /// </summary>
        internal void ChangeTeltanex(PdfVisualImage lastNode, byte[] nextReason, double captionPosition, bool lineInstance, PdfRendererImageOptions variableCollection) {
            int width;
            int height;

            EditBookmark(out width, out height);

            SymbolSettings iA = null;

            PdfRendererImageScalingMode mode = PdfRendererImageScalingMode.Bicubic;

            if (width <= lastNode.Width && height <= lastNode.Height) {
                mode = variableCollection.BlackWhiteImageDownscalingMode;
            } else {
                mode = variableCollection.BlackWhiteImageUpscalingMode;
            }

            switch (mode) {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    iA = new PathQueue(lastNode, null, nextReason, (byte)((captionPosition * 255) + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    iA = new FormInfo(lastNode, null, nextReason, (byte)((captionPosition * 255) + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    MenuTable filter = new MenuTable();
                    filter.NavigateDomain(new SolutionFactory(), true);
                    iA = new DockingPaneStream(lastNode, null, filter, nextReason, (byte)((captionPosition * 255) + 0.5));
                    break;
            }
            AddProject(iA, null, lineInstance);
        }

        /// <summary>
        /// Copies the whole source surface, starting at its own bounds origin, to (x, y) on the
        /// target, with no mask.
        /// </summary>
        internal void DetachActivity(PdfRenderingSurface lastNode, int nextReason, int captionPosition) {
            DetachActivity(lastNode, lastNode.Bounds.X1, lastNode.Bounds.Y1, lastNode.Width, lastNode.Height, nextReason, captionPosition, null, 0);
        }

        /// <summary>
        /// Copies a rectangle of the source: the source x and y, the width and height, then the
        /// destination x and y, an optional mask and a final int, in the order the pattern fills
        /// pass them. The blend comes from the top state.
        /// </summary>
        internal void DetachActivity(PdfRenderingSurface lastNode, int nextReason, int captionPosition, int lineInstance, int variableCollection, int previousReason, int childReason, IMaskRenderingSurface containerCount, int keywordsLength) {
            PackageTree drawingContext = windowCollection.BatchBuildPartition(this.lastNode);
            MenuItemOptions state = this.childReason.Peek();
            drawingContext.previousReason = this.containerCount[(int)state.captionPosition];
            drawingContext.TestToolbar(lastNode, nextReason, captionPosition, lineInstance, variableCollection, previousReason, childReason, containerCount, keywordsLength);
        }

        #region patterns

        /// <summary>
        /// Fills the top state's clip box with a tiling pattern at the given opacity. Each tile
        /// surface is copied, unscaled, at every tile position into a temporary surface the size of
        /// the clip box. That surface is then composited at the clip origin through the state's
        /// mask.
        /// </summary>
        internal void CheckPlugin(GraphicPattern lastNode, double nextReason) {
            MenuItemOptions state = childReason.Peek();

            // An empty clip box draws nothing and leaves the state's mask untouched.
            if (state.nextReason.lastNode.Width == 0 || state.nextReason.lastNode.Height == 0) {
                return;
            }

            BoundingBox dx = state.nextReason.lastNode;

            PdfRenderingSurface gp = lastNode.Tile;

            PdfMatrix m = new PdfMatrix(previousReason);
            m.Multiply(lastNode.Matrix);
            bool condition = false;

            // Grid mode is used when the tile box starts at the origin and equals the step size,
            // and IsScaled is true or, failing that, Is90Rotated is true. In grid mode tiles are
            // placed at whole-pixel steps of the device tile size.
            if (lastNode.Bbox[0] == 0.0 && lastNode.Bbox[1] == 0.0) {
                if (lastNode.Bbox[2] == lastNode.XStep && lastNode.Bbox[3] == lastNode.YStep) {
                    if (!m.IsScaled()) {
                        condition = m.Is90Rotated();
                    } else {
                        condition = true;
                    }
                }
            }

            double[] bbox = m.TransformRectangle(lastNode.Bbox[0], lastNode.Bbox[1], lastNode.Bbox[2], lastNode.Bbox[3]);

            // Device size of one tile. The integer copies are raised to at least 1 because they
            // are used as divisors below.
            double pw = bbox[2] - bbox[0];
            double ph = bbox[3] - bbox[1];

            int width = (int)(pw);
            int height = (int)(ph);

            if (width == 0) {
                width = 1;
            }
            if (height == 0) {
                height = 1;
            }

            PdfMatrix im = new PdfMatrix(m);
            im.Invert();

            // Maps the clip box into pattern space to find which tile indices can touch it.
            double[] ibbox = im.TransformRectangle(dx.X1, dx.Y1, dx.X2, dx.Y2);

            // The range is widened by one tile box so that partly visible tiles count. For
            // example, with XStep 10, Bbox 0 to 10 and x from 25 to 47, the columns run from
            // floor(15 / 10) = 1 to ceil(47 / 10) = 5.
            int minPatI = (int)(System.Math.Floor((ibbox[0] - lastNode.Bbox[2]) / lastNode.XStep));
            int maxPatI = (int)(System.Math.Ceiling((ibbox[2] - lastNode.Bbox[0]) / lastNode.XStep));
            int minPatJ = (int)(System.Math.Floor((ibbox[1] - lastNode.Bbox[3]) / lastNode.YStep));
            int maxPatJ = (int)(System.Math.Ceiling((ibbox[3] - lastNode.Bbox[1]) / lastNode.YStep));

            if (condition) {
                // Grid mode also computes the range in device pixels and only widens the range
                // with it. Integer division truncates toward zero, so an edge left of the origin
                // is stepped down one: X1 5, tx 20, width 10 gives -15 / 10 = -1, then -2.
                int tx = (int)(m.TX + 0.5);
                int ty = (int)(m.TY + 0.5);

                int iTry = (dx.X1 - tx) / width;

                if (dx.X1 < tx) {
                    iTry--;
                }

                if (iTry < minPatI) {
                    minPatI = iTry;
                }

                // At the far edge, the step down happens when X2 is at or left of the origin.
                int iBry = (dx.X2 - tx) / width;

                if (dx.X2 <= tx) {
                    iBry--;
                }

                if (iBry > maxPatI) {
                    maxPatI = iBry;
                }

                int jTry = (dx.Y1 - ty) / height;

                if (dx.Y1 < ty) {
                    jTry--;
                }

                if (jTry < minPatJ) {
                    minPatJ = jTry;
                }

                int jBry = (dx.Y2 - ty) / height;

                if (dx.Y2 <= ty) {
                    jBry--;
                }

                if (jBry > maxPatJ) {
                    maxPatJ = jBry;
                }
            }

            // Offset of the transformed tile box corner from the translation, added to each tile
            // position in the general mode.
            double ptx = bbox[0] - m.TX;
            double pty = bbox[1] - m.TY;

            // The child canvas draws into the temporary surface using the same keys and the
            // renderer's int array, so tile copies are in surface coordinates starting at 0.
            PdfRenderingSurface pXImg = windowCollection.CreateCompatibleSurface(0, 0, dx.Width, dx.Height);
            ToolboxScope canvas = new ToolboxScope(pXImg, this.lastNode, this.nextReason, lastManager.lastNode);

            // A non-zero ArgbFill recolours the tile's opaque pixels before it is copied.
            if (lastNode.ArgbFill != 0) {
                gp.SetColorForOpaquePixels(lastNode.ArgbFill);
            }

            // If the first column would start right of the clip's left edge, one more column is
            // added in front; the same check for rows follows.
            int tX = (int)((m.TX + (minPatI) * pw) + 0.5) - dx.X1;
            if (tX > 0) {
                minPatI--;
            }

            int tY = (int)((m.TY + (minPatJ) * ph) + 0.5) - dx.Y1;
            if (tY > 0) {
                minPatJ--;
            }

            // The state's mask is kept for the final composite.
            IMaskRenderingSurface mask = state.nextReason.nextReason;

            if (condition) {
                int dX, dY;
                int sX, sY;
                int dWidth, dHeight;

                for (int i = minPatI; i <= maxPatI; i++) {
                    // Tile column position relative to the temporary surface: round(TX + i * pw) -
                    // X1.
                    tX = (int)((m.TX + (i * pw) + 0.5)) - dx.X1;

                    // Columns wholly left of the surface or at or past its right edge are skipped.
                    if (tX + lastNode.Tile.Bounds.Width < 0) {
                        continue;
                    }
                    if (tX >= dx.Width) {
                        continue;
                    }

                    // Crops the tile at the left edge and then at the right. For example, tX -3
                    // with a tile width of 10 gives sX 3, dX 0 and dWidth 7. A tile at dX 45 on a
                    // surface 50 wide is cut to 5.
                    if (tX < 0) {
                        sX = -tX;
                        dX = 0;
                        dWidth = lastNode.Tile.Bounds.Width + tX;
                    } else {
                        sX = 0;
                        dX = tX;
                        dWidth = lastNode.Tile.Bounds.Width;
                    }

                    if (dX + dWidth > dx.Width) {
                        dWidth = dx.Width - dX;
                    }

                    for (int j = minPatJ; j <= maxPatJ; j++) {
                        // Rows use the same position, skip and crop rules as columns.
                        tY = (int)((m.TY + (j * ph) + 0.5)) - dx.Y1;

                        if (tY + lastNode.Tile.Bounds.Height < 0) {
                            continue;
                        }
                        if (tY >= dx.Height) {
                            continue;
                        }

                        if (tY < 0) {
                            sY = -tY;
                            dY = 0;
                            dHeight = lastNode.Tile.Bounds.Height - sY;
                        } else {
                            sY = 0;
                            dY = tY;
                            dHeight = lastNode.Tile.Bounds.Height;
                        }
                        if (dY + dHeight > dx.Height) {
                            dHeight = dx.Height - dY;
                        }
                        canvas.DetachActivity(gp, sX, sY, dWidth, dHeight, dX, dY, null, 0);
                    }
                }
            } else {
                // General mode: each tile origin is the pattern point (i * XStep, j * YStep) run
                // through m, plus the box offset, minus the clip origin. Tiles are cropped with
                // Tile.Width and Tile.Height.
                for (int i = minPatI; i <= maxPatI; i++) {
                    for (int j = minPatJ; j <= maxPatJ; j++) {
                        double ppw = i * lastNode.XStep;
                        double pph = j * lastNode.YStep;

                        m.TransformPoint(ref ppw, ref pph);

                        tX = (int)(ppw + ptx + 0.5) - dx.X1;

                        if (tX + lastNode.Tile.Width < 0) {
                            continue;
                        }

                        if (tX >= dx.Width) {
                            continue;
                        }

                        tY = (int)(pph + pty + 0.5) - dx.Y1;

                        if (tY + lastNode.Tile.Height < 0) {
                            continue;
                        }

                        if (tY >= dx.Height) {
                            continue;
                        }

                        int dX, dY;
                        int sX, sY;
                        int dWidth, dHeight;

                        if (tX < 0) {
                            sX = -tX;
                            dX = 0;
                            dWidth = lastNode.Tile.Width + tX;
                        } else {
                            sX = 0;
                            dX = tX;
                            dWidth = lastNode.Tile.Width;
                        }

                        if (dX + dWidth > dx.Width) {
                            dWidth = dx.Width - dX;
                        }

                        if (tY < 0) {
                            sY = -tY;
                            dY = 0;
                            dHeight = lastNode.Tile.Height - sY;
                        } else {
                            sY = 0;
                            dY = tY;
                            dHeight = lastNode.Tile.Height;
                        }

                        if (dY + dHeight > dx.Height) {
                            dHeight = dx.Height - dY;
                        }

                        canvas.DetachActivity(gp, sX, sY, dWidth, dHeight, dX, dY, null, 0);
                    }
                }
            }

            // Before the composite, the state's own mask surface is adjusted to the opacity byte.
            if (mask != null) {
                mask.Adjust((byte)((nextReason * 255) + 0.5));
            }
            // Composites the whole temporary surface at the clip origin through the mask.
            DetachActivity(pXImg, 0, 0, pXImg.Width, pXImg.Height, dx.X1, dx.Y1, mask, 0);
        }

        /// <summary>
        /// Same tiling as CheckPlugin, with two differences. The box mapped into pattern space runs
        /// from (0,0) to the clip's far corner. In grid mode, tile positions and the first-tile
        /// checks are not shifted by the clip origin, while the general mode still subtracts it.
        /// </summary>
        internal void IncreaseBookmark(GraphicPattern lastNode, double nextReason) {
            MenuItemOptions state = childReason.Peek();

            if (state.nextReason.lastNode.Width == 0 || state.nextReason.lastNode.Height == 0) {
                return;
            }

            BoundingBox dx = state.nextReason.lastNode;

            PdfRenderingSurface gp = lastNode.Tile;

            PdfMatrix m = new PdfMatrix(previousReason);
            m.Multiply(lastNode.Matrix);
            bool condition = false;

            if (lastNode.Bbox[0] == 0.0 && lastNode.Bbox[1] == 0.0) {
                if (lastNode.Bbox[2] == lastNode.XStep && lastNode.Bbox[3] == lastNode.YStep) {
                    if (!m.IsScaled()) {
                        condition = m.Is90Rotated();
                    } else {
                        condition = true;
                    }
                }
            }

            double[] bbox = m.TransformRectangle(lastNode.Bbox[0], lastNode.Bbox[1], lastNode.Bbox[2], lastNode.Bbox[3]);

            double pw = bbox[2] - bbox[0];
            double ph = bbox[3] - bbox[1];

            int width = (int)(pw);
            int height = (int)(ph);

            if (width == 0) {
                width = 1;
            }
            if (height == 0) {
                height = 1;
            }

            PdfMatrix im = new PdfMatrix(m);
            im.Invert();

            // Pattern space is searched from the origin to the clip's far corner, not from the
            // clip's near corner.
            double[] ibbox = im.TransformRectangle(0, 0, dx.X2, dx.Y2);

            int minPatI = (int)(System.Math.Floor((ibbox[0] - lastNode.Bbox[2]) / lastNode.XStep));
            int maxPatI = (int)(System.Math.Ceiling((ibbox[2] - lastNode.Bbox[0]) / lastNode.XStep));
            int minPatJ = (int)(System.Math.Floor((ibbox[1] - lastNode.Bbox[3]) / lastNode.YStep));
            int maxPatJ = (int)(System.Math.Ceiling((ibbox[3] - lastNode.Bbox[1]) / lastNode.YStep));

            if (condition) {
                int tx = (int)(m.TX + 0.5);
                int ty = (int)(m.TY + 0.5);

                int iTry = (dx.X1 - tx) / width;

                if (dx.X1 < tx) {
                    iTry--;
                }

                if (iTry < minPatI) {
                    minPatI = iTry;
                }

                int iBry = (dx.X2 - tx) / width;

                if (dx.X2 <= tx) {
                    iBry--;
                }

                if (iBry > maxPatI) {
                    maxPatI = iBry;
                }

                int jTry = (dx.Y1 - ty) / height;

                if (dx.Y1 < ty) {
                    jTry--;
                }

                if (jTry < minPatJ) {
                    minPatJ = jTry;
                }

                int jBry = (dx.Y2 - ty) / height;

                if (dx.Y2 <= ty) {
                    jBry--;
                }

                if (jBry > maxPatJ) {
                    maxPatJ = jBry;
                }
            }

            double ptx = bbox[0] - m.TX;
            double pty = bbox[1] - m.TY;

            PdfRenderingSurface pXImg = windowCollection.CreateCompatibleSurface(0, 0, dx.Width, dx.Height);
            ToolboxScope canvas = new ToolboxScope(pXImg, this.lastNode, this.nextReason, lastManager.lastNode);

            if (lastNode.ArgbFill != 0) {
                gp.SetColorForOpaquePixels(lastNode.ArgbFill);
            }

            int tX = (int)((m.TX + (minPatI) * pw) + 0.5);
            if (tX > 0) {
                minPatI--;
            }

            int tY = (int)((m.TY + (minPatJ) * ph) + 0.5);
            if (tY > 0) {
                minPatJ--;
            }

            IMaskRenderingSurface mask = state.nextReason.nextReason;

            if (condition) {
                int dX, dY;
                int sX, sY;
                int dWidth, dHeight;

                for (int i = minPatI; i <= maxPatI; i++) {
                    // Grid-mode tile columns here are placed at round(TX + i * pw) with no
                    // clip-origin offset.
                    tX = (int)((m.TX + (i * pw)) + 0.5);

                    if (tX + lastNode.Tile.Bounds.Width < 0) {
                        continue;
                    }
                    if (tX >= dx.Width) {
                        continue;
                    }

                    if (tX < 0) {
                        sX = -tX;
                        dX = 0;
                        dWidth = lastNode.Tile.Bounds.Width + tX;
                    } else {
                        sX = 0;
                        dX = tX;
                        dWidth = lastNode.Tile.Bounds.Width;
                    }

                    if (dX + dWidth > dx.Width) {
                        dWidth = dx.Width - dX;
                    }

                    for (int j = minPatJ; j <= maxPatJ; j++) {
                        tY = (int)((m.TY + (j * ph)) + 0.5);

                        if (tY + lastNode.Tile.Bounds.Height < 0) {
                            continue;
                        }
                        if (tY >= dx.Height) {
                            continue;
                        }

                        if (tY < 0) {
                            sY = -tY;
                            dY = 0;
                            dHeight = lastNode.Tile.Bounds.Height - sY;
                        } else {
                            sY = 0;
                            dY = tY;
                            dHeight = lastNode.Tile.Bounds.Height;
                        }
                        if (dY + dHeight > dx.Height) {
                            dHeight = dx.Height - dY;
                        }
                        canvas.DetachActivity(gp, sX, sY, dWidth, dHeight, dX, dY, null, 0);
                    }
                }
            } else {
                for (int i = minPatI; i <= maxPatI; i++) {
                    for (int j = minPatJ; j <= maxPatJ; j++) {
                        double ppw = i * lastNode.XStep;
                        double pph = j * lastNode.YStep;

                        m.TransformPoint(ref ppw, ref pph);

                        // The general mode subtracts the clip origin, as CheckPlugin does.
                        tX = (int)(ppw + ptx + 0.5) - dx.X1;

                        if (tX + lastNode.Tile.Width < 0) {
                            continue;
                        }

                        if (tX >= dx.Width) {
                            continue;
                        }

                        tY = (int)(pph + pty + 0.5) - dx.Y1;

                        if (tY + lastNode.Tile.Height < 0) {
                            continue;
                        }

                        if (tY >= dx.Height) {
                            continue;
                        }

                        int dX, dY;
                        int sX, sY;
                        int dWidth, dHeight;

                        if (tX < 0) {
                            sX = -tX;
                            dX = 0;
                            dWidth = lastNode.Tile.Width + tX;
                        } else {
                            sX = 0;
                            dX = tX;
                            dWidth = lastNode.Tile.Width;
                        }

                        if (dX + dWidth > dx.Width) {
                            dWidth = dx.Width - dX;
                        }

                        if (tY < 0) {
                            sY = -tY;
                            dY = 0;
                            dHeight = lastNode.Tile.Height - sY;
                        } else {
                            sY = 0;
                            dY = tY;
                            dHeight = lastNode.Tile.Height;
                        }

                        if (dY + dHeight > dx.Height) {
                            dHeight = dx.Height - dY;
                        }

                        canvas.DetachActivity(gp, sX, sY, dWidth, dHeight, dX, dY, null, 0);
                    }
                }
            }

            if (mask != null) {
                mask.Adjust((byte)((nextReason * 255) + 0.5));
            }
            // Composites the temporary surface at the clip origin through the mask, as CheckPlugin
            // does.
            DetachActivity(pXImg, 0, 0, pXImg.Width, pXImg.Height, dx.X1, dx.Y1, mask, 0);
        }
        #endregion
        #endregion
    }
}
