using System;
using System.Collections;
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Holds all drawing state for one destination surface; ResolveIcon and UncheckAssistant create
    /// a further instance for their scratch surface.
    /// </summary>
    internal class PaneLoader
    {
        /// <summary>
        /// Int handed to lockCache.BatchBuildForm to obtain the ImageType renderer for each draw,
        /// and passed on to the child PaneLoader built for pattern tiles.
        /// </summary>
        private int timer;

        /// <summary>
        /// Int given to ShowDockingPane on each new mask surface created in FreeOutline; the
        /// constructor gives the same value to the destination surface.
        /// </summary>
        private int nextContainer;

        /// <summary>
        /// Arbitrary object held only for the OpenResource property; nothing else in the class
        /// reads it.
        /// </summary>
        private object valuesMap;

        /// <summary>
        /// Current matrix, rebuilt by LoadActivity from containerID and the matrix passed in. It
        /// sets the stroke width, the placement of paths, the inverse matrices of images and the
        /// pixel-size estimate in DetachDeployment.
        /// </summary>
        private PdfMatrix captionEnabled;

        /// <summary>
        /// Base matrix, replaced by CheckMethod and exposed through FindBuilder; it has no effect
        /// on drawing until LoadActivity runs again.
        /// </summary>
        private PdfMatrix containerID;

        /// <summary>
        /// Matrix set by ConnectControl and used only as the starting point of the pattern matrix
        /// in ResolveIcon and UncheckAssistant.
        /// </summary>
        private PdfMatrix cancelMap;

        /// <summary>
        /// State stack. The constructor pushes one base entry and ExitBookmark never pops below a
        /// count of one, so every Peek in this class has an entry to read.
        /// </summary>
        private Stack<DockingPaneLayout> windowLength;

        /// <summary>
        /// Sixteen PageSite objects indexed by the numeric value of the top state's PdfBlendMode
        /// and assigned to the renderer before each draw; a blend mode value outside 0 to 15 would
        /// index past the array. Slots 0, 13, 14 and 15 each hold a separate ImageStack.
        /// </summary>
        private PageSite[] keywordsList;

        /// <summary>
        /// Per-draw parameter block passed to childValues: firstQuery takes the ReduceCommand
        /// result for the colour, childUserData takes rootQuery or null for the mask, and
        /// keywordsList takes a flag that is reset to false after each use.
        /// </summary>
        private EmulatorService childUserData;

        /// <summary>
        /// Rebuilt from the top state's mask surface and bounds whenever that mask exists, then
        /// attached to childUserData.
        /// </summary>
        private ResourceOptions rootQuery;

        /// <summary>
        /// Reset with HideBookmark at the start of each path draw; firstQuery is built on it.
        /// </summary>
        private ProcessConverter previousColor;

        private ViewDictionary firstQuery;

        /// <summary>
        /// Reset at the start of each path draw; uriList is built on it.
        /// </summary>
        private PaneDesigner lastVariable;

        /// <summary>
        /// Reset at the start of each path draw and passed to uriList together with each path.
        /// </summary>
        private ConfigLayout childWindow;

        /// <summary>
        /// Receives the path, and for fills the current matrix, and is then handed to
        /// windowCollection.
        /// </summary>
        private ReferenceInfo uriList;

        /// <summary>
        /// Given the top state's bounds before each draw; it processes uriList (DetachDeployment
        /// for strokes, BatchBuildForm for fills) and is passed to childValues. FreeOutline reads
        /// the region it produced from rootNames.
        /// </summary>
        private ConditionHelper windowCollection;

        /// <summary>
        /// Built from the int array given to the constructor; its timer field is reused when a
        /// child PaneLoader is created for pattern tiles.
        /// </summary>
        private ActivatorManager childValues;

        /// <summary>
        /// Supplies mask surfaces by size in FreeOutline and takes back cleared ones in
        /// ExitBookmark.
        /// </summary>
        private GroupProvider generatorSet;

        /// <summary>
        /// Destination surface: it provides the renderers, compatible scratch surfaces and new mask
        /// surfaces.
        /// </summary>
        private PdfRenderingSurface lockCache;

        /// <summary>
        /// Parameter names are shifted against the fields: the surface arrives as timer, the
        /// renderer int as nextContainer and the ShowDockingPane int as valuesMap, while
        /// captionEnabled is the int array for childValues. Keep this mapping in mind when adding
        /// arguments.
        /// </summary>
        internal PaneLoader(PdfRenderingSurface timer, int nextContainer, int valuesMap, int[] captionEnabled)
        {
            lockCache = timer;
            this.timer = nextContainer;
            this.nextContainer = valuesMap;
            this.captionEnabled = new PdfMatrix();
            containerID = new PdfMatrix();
            cancelMap = new PdfMatrix();
            childUserData = new EmulatorService();
            previousColor = new ProcessConverter();
            firstQuery = new ViewDictionary(previousColor);
            lastVariable = new PaneDesigner();
            childWindow = new ConfigLayout();
            uriList = new ReferenceInfo(1, lastVariable);
            windowCollection = new ConditionHelper(firstQuery);
            childValues = new ActivatorManager(captionEnabled);
            rootQuery = new ResourceOptions();
            generatorSet = new GroupProvider();
            windowLength = new Stack<DockingPaneLayout>();
            timer.ShowDockingPane(valuesMap);
            // Both boxes of the base state start as the surface bounds; the timer box is the one
            // the draw methods read as the current bounds.
            AddinInvoker trackLocation = new AddinInvoker();
            trackLocation.captionEnabled = new BoundingBox(timer.Bounds);
            trackLocation.timer = new BoundingBox(timer.Bounds);
            DockingPaneLayout entry = new DockingPaneLayout();
            entry.nextContainer = trackLocation;
            windowLength.Push(entry);
            // Slot order matters: the slot number is the PdfBlendMode value that selects it.
            keywordsList = new PageSite[16];
            keywordsList[0] = new ImageStack();
            keywordsList[1] = new AssistantContext();
            keywordsList[2] = new ReferenceProvider();
            keywordsList[3] = new OutlineSettings();
            keywordsList[4] = new ControlManager();
            keywordsList[5] = new AssistantService();
            keywordsList[6] = new XmlFileType();
            keywordsList[7] = new ContextOptions();
            keywordsList[8] = new BuilderInfo();
            keywordsList[9] = new AddinList();
            keywordsList[10] = new TemplateSite();
            keywordsList[11] = new BitmapProvider();
            keywordsList[12] = new StubSet();
            keywordsList[13] = new ImageStack();
            keywordsList[14] = new ImageStack();
            keywordsList[15] = new ImageStack();
        }

        /// <summary>
        /// Plain storage for an object; reading or writing it changes no drawing.
        /// </summary>
        internal object OpenResource
        {
            get
            {
                return valuesMap;
            }
            set
            {
                valuesMap = value;
            }
        }

        /// <summary>
        /// Base matrix last set by CheckMethod.
        /// </summary>
        internal PdfMatrix FindBuilder
        {
            get
            {
                return containerID;
            }
        }

        /// <summary>
        /// Destination surface passed to the constructor.
        /// </summary>
        internal PdfRenderingSurface UnregisterConnection
        {
            get
            {
                return lockCache;
            }
        }

        /// <summary>
        /// Mask surface of the top state, or null when it has none; the draw methods test this same
        /// value before setting up rootQuery.
        /// </summary>
        internal IMaskRenderingSurface ConnectDirectory()
        {
            return windowLength.Peek().nextContainer.nextContainer;
        }

        /// <summary>
        /// Recomputes the current matrix from the base on each call, so repeated calls replace
        /// rather than accumulate: two calls with the same argument leave the same result. A new
        /// base from CheckMethod only counts after this runs.
        /// </summary>
        internal void LoadActivity(PdfMatrix timer)
        {
            captionEnabled.UpdateFrom(containerID);
            captionEnabled.Multiply(timer);
        }

        /// <summary>
        /// Replaces the base matrix only; the current matrix keeps its old value until LoadActivity
        /// runs.
        /// </summary>
        internal void CheckMethod(PdfMatrix timer)
        {
            containerID = new PdfMatrix(timer);
        }

        /// <summary>
        /// Sets the matrix that pattern drawing starts from; it is independent of the base and
        /// current matrices.
        /// </summary>
        internal void ConnectControl(PdfMatrix timer)
        {
            cancelMap = new PdfMatrix(timer);
        }

        /// <summary>
        /// Writes the top state's bounds as X1, Y1, Width and Height into the four ref arguments;
        /// their incoming values are ignored.
        /// </summary>
        internal void FormatMemory(ref int timer, ref int nextContainer, ref int valuesMap, ref int captionEnabled)
        {
            DockingPaneLayout entry = windowLength.Peek();
            timer = entry.nextContainer.timer.X1;
            nextContainer = entry.nextContainer.timer.Y1;
            valuesMap = entry.nextContainer.timer.Width;
            captionEnabled = entry.nextContainer.timer.Height;
        }

        /// <summary>
        /// Passes the four bytes straight to lockCache.Clear, in argument order, without consulting
        /// the state stack.
        /// </summary>
        internal void RemoveVector(byte timer, byte nextContainer, byte valuesMap, byte captionEnabled)
        {
            lockCache.Clear(timer, nextContainer, valuesMap, captionEnabled);
        }

        /// <summary>
        /// Pushes a state built from the current top, tagged with the given string so ExitBookmark
        /// can unwind to it later; the tag may be null.
        /// </summary>
        internal void CloseDatabase(string timer)
        {
            DockingPaneLayout entry = new DockingPaneLayout(windowLength.Peek());
            entry.timer = timer;
            windowLength.Push(entry);
        }

        /// <summary>
        /// Changes the blend mode on the top state only, so popping that state undoes it.
        /// </summary>
        internal void InsertBookmark(PdfBlendMode timer)
        {
            windowLength.Peek().valuesMap = timer;
        }

        internal PdfBlendMode BatchBuildForm()
        {
            return windowLength.Peek().valuesMap;
        }

        /// <summary>
        /// Pops saved states but keeps the base one. With a tag it keeps popping until it has
        /// removed the entry carrying that tag or only the base remains; e.g. with [base, A tagged
        /// "x", B untagged], ExitBookmark("x") pops B, then A, and stops. A tag found nowhere
        /// unwinds everything above the base. Without a tag exactly one entry goes.
        /// </summary>
        internal void ExitBookmark(string timer)
        {
            // With only the base state left, nothing is popped.
            if (windowLength.Count > 1)
            {
                DockingPaneLayout entry;
                if (timer != null)
                {
                    entry = windowLength.Pop();
                    while (entry.timer != timer && windowLength.Count > 1)
                    {
                        entry = windowLength.Pop();
                    }

                }
                else
                {
                    entry = windowLength.Pop();
                }
                // If the last popped entry's mask surface is not the one the new top still uses,
                // it is cleared to 0 and handed back to generatorSet so FreeOutline can reuse it.
                if (entry.nextContainer.valuesMap != null)
                {
                    if (entry.nextContainer.valuesMap != windowLength.Peek().nextContainer.valuesMap)
                    {
                        (entry.nextContainer.valuesMap as PdfRenderingSurface).Clear(0);
                        generatorSet.CheckToolbox(entry.nextContainer.valuesMap);
                    }
                }
            }
        }

        /// <summary>
        /// Strokes a path in a four-byte colour. Arguments: the path, the stroke settings, a flag
        /// forwarded to windowCollection.DetachDeployment, and the colour. The stroke is prepared
        /// through uriList and windowCollection against the top state's bounds, then drawn by
        /// childValues with the flatness that DetachDeployment returns.
        /// </summary>
        internal void FreeReference(GraphicPath timer, StrokeContext nextContainer, bool valuesMap, byte[] captionEnabled)
        {
            previousColor.HideBookmark();
            lastVariable.HideBookmark();
            childWindow.HideBookmark();
            windowCollection.UnregisterConnection();
            // Line width from the current matrix's Expansion, kept at one or more so a heavily
            // shrunk stroke still has a usable width; e.g. 0.4 becomes 1, while 2.5 stays.
            double lineWidth = this.captionEnabled.Expansion;
            if (lineWidth < 1)
            {
                lineWidth = 1;
            }
            uriList.RemoveSymbol(lineWidth);
            // Unlike the fill methods, the current matrix is not passed here;
            // windowCollection.DetachDeployment receives it instead.
            uriList.ConnectDirectory(timer, false, childWindow);
            DockingPaneLayout state = windowLength.Peek();
            // windowCollection takes the top state's X1, Y1, X2, Y2 before processing the path.
            windowCollection.ConnectDirectory(state.nextContainer.timer.X1, state.nextContainer.timer.Y1, state.nextContainer.timer.X2, state.nextContainer.timer.Y2);
            double flatness = windowCollection.DetachDeployment(uriList, nextContainer, this.captionEnabled, 1, false, valuesMap);
            // Packs byte 3 into the top eight bits, followed by bytes 0, 1 and 2; e.g. {0x10,
            // 0x20, 0x30, 0xFF} gives the bit pattern 0xFF102030, a negative int because the top
            // byte is 128 or more.
            int alpha = (captionEnabled[3] << 24) + (captionEnabled[0] << 16) + (captionEnabled[1] << 8) + captionEnabled[2];
            // Renderer for this draw, selected by the stored int; ReduceCommand turns the packed
            // colour into the value stored in childUserData.
            ImageType luminosity = lockCache.BatchBuildForm(this.timer);
            childUserData.firstQuery = luminosity.ReduceCommand(alpha);
            // Blend behaviour comes from the top state's PdfBlendMode through the sixteen-slot
            // table.
            luminosity.cancelMap = keywordsList[(int)state.valuesMap];
            // With a mask on the top state, rootQuery is rebuilt from it and the bounds; otherwise
            // childUserData's slot must be set to null so a mask from an earlier draw is not
            // picked up.
            if (state.nextContainer.nextContainer != null)
            {
                rootQuery.InsertAssembly(state.nextContainer.nextContainer, state.nextContainer.timer.X1, state.nextContainer.timer.Y1, state.nextContainer.timer.Width, state.nextContainer.timer.Height);
                childUserData.childUserData = rootQuery;
            }
            else
            {
                childUserData.childUserData = null;
            }
            childValues.ResolveControl(windowCollection, childUserData, luminosity, false, flatness);
        }

        /// <summary>
        /// Fills a path in a four-byte colour with the given PdfFillMode. The path goes to uriList
        /// with the current matrix, windowCollection builds from it with BatchBuildForm and the
        /// fill mode, and childValues draws with flatness 1. The bool travels in
        /// childUserData.keywordsList for this call only.
        /// </summary>
        internal void DetachProcess(GraphicPath timer, PdfFillMode nextContainer, bool valuesMap, byte[] captionEnabled)
        {
            previousColor.HideBookmark();
            lastVariable.HideBookmark();
            childWindow.HideBookmark();
            windowCollection.UnregisterConnection();
            // Fills pass a fixed 1 where strokes pass the computed line width.
            uriList.RemoveSymbol(1);
            uriList.UnregisterConnection(timer, this.captionEnabled, true, childWindow);
            DockingPaneLayout state = windowLength.Peek();
            windowCollection.ConnectDirectory(state.nextContainer.timer.X1, state.nextContainer.timer.Y1, state.nextContainer.timer.X2, state.nextContainer.timer.Y2);
            windowCollection.BatchBuildForm(uriList, 0);
            windowCollection.FindBuilder = nextContainer;
            // Same byte order as FreeReference: bytes 3, 0, 1, 2 from high to low.
            int alpha = (captionEnabled[3] << 24) + (captionEnabled[0] << 16) + (captionEnabled[1] << 8) + captionEnabled[2];
            ImageType luminosity = lockCache.BatchBuildForm(this.timer);
            childUserData.firstQuery = luminosity.ReduceCommand(alpha);
            // Set just for this draw and reset to false after ResolveControl, so later draws that
            // do not set it see false.
            childUserData.keywordsList = valuesMap;
            luminosity.cancelMap = keywordsList[(int)state.valuesMap];
            if (state.nextContainer.nextContainer != null)
            {
                rootQuery.InsertAssembly(state.nextContainer.nextContainer, state.nextContainer.timer.X1, state.nextContainer.timer.Y1, state.nextContainer.timer.Width, state.nextContainer.timer.Height);
                childUserData.childUserData = rootQuery;
            }
            else
            {
                childUserData.childUserData = null;
            }
            childValues.ResolveControl(windowCollection, childUserData, luminosity, false, 1);
            childUserData.keywordsList = false;
        }

        /// <summary>
        /// Narrows the top state by a path: the path is rendered into a mask surface sized to the
        /// region it covers, and that mask and region are stored on the top state with
        /// AllocateTreeNode. With stroke settings the stroke is used; without them the path is
        /// filled with the given PdfFillMode. When both the bool and the top state's cancelMap flag
        /// are true, the state's bounds and mask are left out of the computation.
        /// </summary>
        internal void FreeOutline(GraphicPath timer, StrokeContext nextContainer, PdfFillMode valuesMap, bool captionEnabled)
        {
            previousColor.HideBookmark();
            lastVariable.HideBookmark();
            childWindow.HideBookmark();
            windowCollection.UnregisterConnection();
            uriList.RemoveSymbol(1);
            // A stroke gets a freshly constructed PdfMatrix and false, while a fill gets the
            // current matrix and true; the stroke case hands the current matrix to
            // DetachDeployment below instead.
            if (nextContainer != null)
            {
                uriList.UnregisterConnection(timer, new PdfMatrix(), false, childWindow);
            }
            else
            {
                uriList.UnregisterConnection(timer, this.captionEnabled, true, childWindow);
            }
            DockingPaneLayout state = windowLength.Peek();
            // When both flags are set, windowCollection gets the range -999999 to 999999 on each
            // axis rather than the state's bounds, so the region is not cut to them.
            if (state.nextContainer.cancelMap && captionEnabled)
            {
                windowCollection.ConnectDirectory(-999999, -999999, 999999, 999999);
            }
            else
            {
                windowCollection.ConnectDirectory(state.nextContainer.timer.X1, state.nextContainer.timer.Y1, state.nextContainer.timer.X2, state.nextContainer.timer.Y2);
            }
            // Fills keep flatness 1; strokes take it from DetachDeployment.
            double flatness = 1;
            if (nextContainer != null)
            {
                // Stroke scale from the matrix: |M11|, or |M12| when M11 is near zero, as under a
                // quarter-turn rotation; e.g. M11 = 0, M12 = -2 gives 2.
                double lineWidth = Math.Abs(this.captionEnabled.M11);
                if (lineWidth < 0.0001)
                {
                    lineWidth = Math.Abs(this.captionEnabled.M12);
                }
                flatness = windowCollection.DetachDeployment(uriList, nextContainer, this.captionEnabled, lineWidth, false, false);
            }
            else
            {
                windowCollection.BatchBuildForm(uriList, 0);
                windowCollection.FindBuilder = valuesMap;
            }
            IMaskRenderingSurface mask = null;
            // Region from windowCollection.rootNames when SaveConnection is true, with each upper
            // edge one larger, e.g. 10, 20, 49, 59 gives a box from (10, 20) to (50, 60);
            // otherwise a default-constructed box.
            BoundingBox newEntry = windowCollection.rootNames.SaveConnection ? new BoundingBox(windowCollection.rootNames.containerID, windowCollection.rootNames.cancelMap, windowCollection.rootNames.windowLength + 1, windowCollection.rootNames.keywordsList + 1) : new BoundingBox();
            // Without the lift, only the right and bottom edges are pulled in to the state's
            // bounds; the left and top edges come from rootNames unchanged.
            if (!(state.nextContainer.cancelMap && captionEnabled))
            {
                if (newEntry.X2 > state.nextContainer.timer.X2)
                {
                    newEntry.X2 = state.nextContainer.timer.X2;
                }
                if (newEntry.Y2 > state.nextContainer.timer.Y2)
                {
                    newEntry.Y2 = state.nextContainer.timer.Y2;
                }
            }
            // A region with no width or height leaves mask null, and AllocateTreeNode below still
            // records that null mask with the region.
            if (newEntry.X2 > newEntry.X1 && newEntry.Y2 > newEntry.Y1)
            {
                // generatorSet may supply a mask surface of this size. When it returns null a new
                // one is created on lockCache at the region's position and given the stored
                // ShowDockingPane int; otherwise the supplied surface's bounds are moved to the
                // region.
                mask = generatorSet.ResolveControl(newEntry.Width, newEntry.Height);
                if (mask == null)
                {
                    mask = lockCache.CheckMethod(newEntry.X1, newEntry.Y1, newEntry.Width, newEntry.Height);
                    (mask as PdfRenderingSurface).ShowDockingPane(this.nextContainer);
                }
                else
                {
                    mask.MaskBounds.X1 = newEntry.X1;
                    mask.MaskBounds.Y1 = newEntry.Y1;
                    mask.MaskBounds.X2 = newEntry.X2;
                    mask.MaskBounds.Y2 = newEntry.Y2;
                }
                // The path is rendered through the mask's own renderer rather than the
                // destination's, so the result lands in the mask surface.
                ImageType maskRenderer = mask.GetMaskRenderer() as ImageType;
                // The existing mask takes part only when the state has one and the bounds were not
                // lifted; in every other case childUserData's mask slot is set to null.
                if (state.nextContainer.nextContainer != null)
                {
                    if (!(state.nextContainer.cancelMap && captionEnabled))
                    {
                        rootQuery.InsertAssembly(state.nextContainer.nextContainer, state.nextContainer.timer.X1, state.nextContainer.timer.Y1, state.nextContainer.timer.Width, state.nextContainer.timer.Height);
                        childUserData.childUserData = rootQuery;
                    }
                    else
                    {
                        childUserData.childUserData = null;
                    }
                }
                else
                {
                    childUserData.childUserData = null;
                }
                childValues.ResolveControl(windowCollection, childUserData, maskRenderer, false, flatness);
            }
            // Runs in every case, so the top state always ends up with the new region and mask,
            // including a null mask for an empty region.
            state.nextContainer.AllocateTreeNode(mask, newEntry, captionEnabled);
        }

        /// <summary>
        /// Narrows the top state to a rectangle given as x, y, width, height: e.g. (10, 10, 100,
        /// 50) becomes the box (10, 10) to (110, 60), which is then intersected with the state's
        /// bounds. When the state carries a surface in its valuesMap slot, Extract cuts the
        /// matching part from it as the new mask; otherwise the mask is null. AllocateTreeNode
        /// stores the result with false.
        /// </summary>
        internal void TestProject(int timer, int nextContainer, int valuesMap, int captionEnabled)
        {
            DockingPaneLayout state = windowLength.Peek();
            BoundingBox rect = new BoundingBox(timer, nextContainer, timer + valuesMap, nextContainer + captionEnabled);
            rect = BoundingBox.Intersect(rect, state.nextContainer.timer);
            IMaskRenderingSurface mask = null;
            if (state.nextContainer.valuesMap != null)
            {
                mask = state.nextContainer.valuesMap.Extract(rect);
            }
            state.nextContainer.AllocateTreeNode(mask, rect, false);
        }

        /// <summary>
        /// Passes the given mask surface to the top state's InsertAssembly.
        /// </summary>
        internal void DeployStub(IMaskRenderingSurface timer)
        {
            windowLength.Peek().nextContainer.InsertAssembly(timer);
        }

        /// <summary>
        /// Draws an image source, with an optional mask source, into the unit square placed by the
        /// current matrix. Each source gets the inverse of the current matrix combined with a
        /// 1/width, 1/height scale, so device positions map back into its pixel grid; e.g. a 200 by
        /// 100 image uses the scales 0.005 and 0.01. The unit square then runs through the fill
        /// pipeline with colour 0, and childValues.CheckToolbox draws the image.
        /// </summary>
        internal void RebuildProject(TeltanexSet timer, TeltanexSet nextContainer, bool valuesMap)
        {
            PdfMatrix imageMatrix = new PdfMatrix(this.captionEnabled);
            imageMatrix.Multiply(PdfMatrix.ScaledMatrix(1d / timer.TestProject.Width, 1d / timer.TestProject.Height));
            imageMatrix.Invert();
            timer.FreeOutline = new CommandToken(imageMatrix);
            if (nextContainer != null)
            {
                PdfMatrix maskMatrix = new PdfMatrix(this.captionEnabled);
                maskMatrix.Multiply(PdfMatrix.ScaledMatrix(1d / nextContainer.TestProject.Width, 1d / nextContainer.TestProject.Height));
                maskMatrix.Invert();
                nextContainer.FreeOutline = new CommandToken(maskMatrix);
                // The mask source is prepared with DetachProcess only after its matrix has been
                // set.
                nextContainer.DetachProcess();
            }
            previousColor.HideBookmark();
            lastVariable.HideBookmark();
            childWindow.HideBookmark();
            windowCollection.UnregisterConnection();
            uriList.RemoveSymbol(1);
            // Path from the four values 0, 0, 1, 1 is the image's unit square in its own space;
            // uriList receives it with the current matrix.
            GraphicPath unitRect = new ProcessSet(new double[] { 0, 0, 1, 1 });
            uriList.UnregisterConnection(unitRect, this.captionEnabled, false, childWindow);
            DockingPaneLayout state = windowLength.Peek();
            windowCollection.ConnectDirectory(state.nextContainer.timer.X1, state.nextContainer.timer.Y1, state.nextContainer.timer.X2, state.nextContainer.timer.Y2);
            windowCollection.BatchBuildForm(uriList, 0);
            ImageType maskRenderer = lockCache.BatchBuildForm(this.timer);
            // Colour 0 is passed where the path draws pass their packed colour.
            childUserData.firstQuery = maskRenderer.ReduceCommand(0);
            maskRenderer.cancelMap = keywordsList[(int)state.valuesMap];
            if (state.nextContainer.nextContainer != null)
            {
                rootQuery.InsertAssembly(state.nextContainer.nextContainer, state.nextContainer.timer.X1, state.nextContainer.timer.Y1, state.nextContainer.timer.Width, state.nextContainer.timer.Height);
                childUserData.childUserData = rootQuery;
            }
            else
            {
                childUserData.childUserData = null;
            }
            // Single-pixel destination with a BuilderResolver source (the Bilinear choice in
            // FindCommand): every three-byte group of the first strip is replaced by the
            // per-channel integer average, so whatever sample is taken carries the mean. E.g. two
            // pixels with first bytes 10 and 13 give 23 / 2 = 11. The bytes are written into the
            // array that Strips[0] returned.
            if (lockCache.Width == 1)
            {
                if (lockCache.Height == 1)
                {
                    if (timer as BuilderResolver != null)
                    {
                        byte[] pixels = ((timer.TestProject.ImageStream as PdfImageStream).Strips)[0];
                        int red = 0;
                        int green = 0;
                        int blue = 0;
                        for (int p = 0; p < pixels.Length; p += 3)
                        {
                            red += pixels[p];
                            green += pixels[p + 1];
                            blue += pixels[p + 2];
                        }
                        red = red / (pixels.Length / 3);
                        green = green / (pixels.Length / 3);
                        blue = blue / (pixels.Length / 3);
                        for (int i = 0; i < pixels.Length; i += 3)
                        {
                            pixels[i] = (byte)red;
                            pixels[i + 1] = (byte)green;
                            pixels[i + 2] = (byte)blue;
                        }
                    }
                }
            }
            // Set for this draw only and reset after CheckToolbox, as in DetachProcess.
            childUserData.keywordsList = valuesMap;
            childValues.CheckToolbox(windowCollection, childUserData, maskRenderer, timer);
            childUserData.keywordsList = false;
        }

        /// <summary>
        /// Estimates the device size in pixels of the image's unit square: the transformed edge
        /// from (0,0) to (1,0) gives the width and from (1,0) to (1,1) the height, each rounded by
        /// adding 0.5 and truncating. E.g. a matrix that scales x by 300 and y by 150 without
        /// rotation maps the corners to (0,0), (300,0), (300,150), giving 300 and 150. The image
        /// methods compare these with the image's own size to choose a scaling mode.
        /// </summary>
        private void DetachDeployment(out int timer, out int nextContainer)
        {
            double x, y;
            captionEnabled.TransformPoint(0, 0, out x, out y);
            double px, py;
            captionEnabled.TransformPoint(1, 0, out px, out py);
            double x1, y1;
            captionEnabled.TransformPoint(1, 1, out x1, out y1);
            timer = (int)(Math.Sqrt((px - x) * (px - x) + (py - y) * (py - y)) + 0.5);
            nextContainer = (int)(Math.Sqrt((x1 - px) * (x1 - px) + (y1 - py) * (y1 - py)) + 0.5);
        }

        /// <summary>
        /// Draws an opaque image. When the device size fits inside the image size in both
        /// directions the downscaling mode applies, otherwise the upscaling one; e.g. a 400 by 300
        /// image drawn at 300 by 150 uses OpaqueImageDownscalingMode, but at 500 by 150 it uses
        /// OpaqueImageUpscalingMode. The mode picks the source type, and the opacity becomes a
        /// byte.
        /// </summary>
        internal void FindCommand(PdfVisualImage timer, double nextContainer, bool valuesMap, PdfRendererImageOptions captionEnabled)
        {
            int scaledWidth;
            int scaledHeight;
            DetachDeployment(out scaledWidth, out scaledHeight);
            TeltanexSet source = null;
            PdfRendererImageScalingMode scalingMode = PdfRendererImageScalingMode.Bicubic;
            if (scaledWidth <= timer.Width && scaledHeight <= timer.Height)
            {
                scalingMode = captionEnabled.OpaqueImageDownscalingMode;
            }
            else
            {
                scalingMode = captionEnabled.OpaqueImageUpscalingMode;
            }
            switch (scalingMode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    // Opacity to byte by scaling by 255 and rounding half up: 0.5 gives 128, 1.0
                    // gives 255.
                    source = new TemplateLayout(timer, null, (byte)(nextContainer * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    source = new BuilderResolver(timer, null, (byte)(nextContainer * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    // The bicubic source also gets a DriveStack set up with a new MenuService and
                    // true.
                    DriveStack selection = new DriveStack();
                    selection.ProcessSelection(new MenuService(), true);
                    source = new GroupSettings(timer, null, selection, (byte)(nextContainer * 255 + 0.5));
                    break;
            }
            // Opaque images pass no mask source.
            RebuildProject(source, null, valuesMap);
        }

        /// <summary>
        /// Draws an image with its own mask. The mask source depends on the mask's bits per
        /// component: for 1 and 8, a mask that must be enlarged in either direction with
        /// Interpolate off gets the plain source, and every other case the source built with a
        /// DriveStack. Other bit depths leave the mask source null. The image source follows the
        /// transparent-image modes, and both sources go to RebuildProject.
        /// </summary>
        internal void CleanAssembly(PdfVisualImage timer, double nextContainer, bool valuesMap, PdfRendererImageOptions captionEnabled)
        {
            int scaledWidth;
            int scaledHeight;
            DetachDeployment(out scaledWidth, out scaledHeight);
            TeltanexSet imageSource = null;
            TeltanexSet maskSource = null;
            if (timer.Mask != null)
            {
                int bitsPerComponent = timer.Mask.BitsPerComponent;
                switch (bitsPerComponent)
                {
                    case 1:
                        {
                            // Fixed decode table handed to both one-bit mask sources.
                            byte[] decode = { 0, 0, 0, 255, 255, 255, 255, 255 };
                            // The enlargement test compares against the mask's own size, not the
                            // image's, and Interpolate on always selects the DriveStack source.
                            if ((scaledWidth > timer.Mask.Width || scaledHeight > timer.Mask.Height) && !timer.Mask.Interpolate)
                            {
                                maskSource = new ConditionScope(timer.Mask, null, decode, (byte)(nextContainer * 255 + 0.5));
                            }
                            else
                            {
                                DriveStack selection = new DriveStack();
                                selection.ProcessSelection(new MenuService(), true);
                                maskSource = new AspectDictionary(timer.Mask, null, selection, decode, (byte)(nextContainer * 255 + 0.5));
                            }
                        }
                        break;
                    case 8:
                        if ((scaledWidth > timer.Mask.Width || scaledHeight > timer.Mask.Height) && !timer.Mask.Interpolate)
                        {
                            maskSource = new MenuDesigner(timer.Mask, null, (byte)(nextContainer * 255 + 0.5));
                        }
                        else
                        {
                            DriveStack selection = new DriveStack();
                            selection.ProcessSelection(new MenuService(), true);
                            maskSource = new DockingPaneLoader(timer.Mask, null, selection, (byte)(nextContainer * 255 + 0.5));
                        }
                        break;
                }

            }
            // Mode choice uses the image size as in FindCommand, but with the Transparent options.
            PdfRendererImageScalingMode scalingMode = PdfRendererImageScalingMode.Bicubic;
            if (scaledWidth <= timer.Width && scaledHeight <= timer.Height)
            {
                scalingMode = captionEnabled.TransparentImageDownscalingMode;
            }
            else
            {
                scalingMode = captionEnabled.TransparentImageUpscalingMode;
            }
            switch (scalingMode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    // The NearestNeighbour source takes no mask source; the mask still reaches
                    // RebuildProject below, and the other two sources also receive it.
                    imageSource = new Emulator(timer, null, (byte)(nextContainer * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    imageSource = new ProcessCollection(timer, null, (byte)(nextContainer * 255 + 0.5), maskSource);
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    DriveStack imageSelection = new DriveStack();
                    imageSelection.ProcessSelection(new MenuService(), true);
                    imageSource = new TreeNode(timer, null, imageSelection, (byte)(nextContainer * 255 + 0.5), maskSource);
                    break;
            }
            RebuildProject(imageSource, maskSource, valuesMap);
        }

        /// <summary>
        /// Same flow as FindCommand, with the modes taken from the Indexed options and
        /// MenuDesigner, PageHelper or DockingPaneLoader as the source.
        /// </summary>
        internal void ReduceSelection(PdfVisualImage timer, double nextContainer, bool valuesMap, PdfRendererImageOptions captionEnabled)
        {
            int scaledWidth;
            int scaledHeight;
            DetachDeployment(out scaledWidth, out scaledHeight);
            TeltanexSet source = null;
            PdfRendererImageScalingMode scalingMode = PdfRendererImageScalingMode.Bicubic;
            if (scaledWidth <= timer.Width && scaledHeight <= timer.Height)
            {
                scalingMode = captionEnabled.IndexedImageDownscalingMode;
            }
            else
            {
                scalingMode = captionEnabled.IndexedImageUpscalingMode;
            }
            switch (scalingMode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    source = new MenuDesigner(timer, null, (byte)(nextContainer * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    source = new PageHelper(timer, null, (byte)(nextContainer * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    DriveStack selection = new DriveStack();
                    selection.ProcessSelection(new MenuService(), true);
                    source = new DockingPaneLoader(timer, null, selection, (byte)(nextContainer * 255 + 0.5));
                    break;
            }
            RebuildProject(source, null, valuesMap);
        }

        /// <summary>
        /// Draws an image with an extra byte array passed to every source, taking modes from the
        /// Indexed options. Argument order differs from the other image methods: byte array second,
        /// opacity third, flag fourth, options fifth.
        /// </summary>
        internal void HideComponent(PdfVisualImage timer, byte[] nextContainer, double valuesMap, bool captionEnabled, PdfRendererImageOptions containerID)
        {
            int scaledWidth;
            int scaledHeight;
            DetachDeployment(out scaledWidth, out scaledHeight);
            TeltanexSet source = null;
            PdfRendererImageScalingMode scalingMode = PdfRendererImageScalingMode.Bicubic;
            if (scaledWidth <= timer.Width && scaledHeight <= timer.Height)
            {
                scalingMode = containerID.IndexedImageDownscalingMode;
            }
            else
            {
                scalingMode = containerID.IndexedImageUpscalingMode;
            }
            switch (scalingMode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    source = new ConditionScope(timer, null, nextContainer, (byte)(valuesMap * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    source = new SolutionDictionary(timer, null, nextContainer, (byte)(valuesMap * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    DriveStack selection = new DriveStack();
                    selection.ProcessSelection(new MenuService(), true);
                    source = new AspectDictionary(timer, null, selection, nextContainer, (byte)(valuesMap * 255 + 0.5));
                    break;
            }
            RebuildProject(source, null, captionEnabled);
        }

        /// <summary>
        /// Same as HideComponent but with the BlackWhite options and ContextSerializer as the
        /// bicubic source.
        /// </summary>
        internal void SelectControl(PdfVisualImage timer, byte[] nextContainer, double valuesMap, bool captionEnabled, PdfRendererImageOptions containerID)
        {
            int scaledWidth;
            int scaledHeight;
            DetachDeployment(out scaledWidth, out scaledHeight);
            TeltanexSet source = null;
            PdfRendererImageScalingMode scalingMode = PdfRendererImageScalingMode.Bicubic;
            if (scaledWidth <= timer.Width && scaledHeight <= timer.Height)
            {
                scalingMode = containerID.BlackWhiteImageDownscalingMode;
            }
            else
            {
                scalingMode = containerID.BlackWhiteImageUpscalingMode;
            }
            switch (scalingMode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    source = new ConditionScope(timer, null, nextContainer, (byte)(valuesMap * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    source = new SolutionDictionary(timer, null, nextContainer, (byte)(valuesMap * 255 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    DriveStack selection = new DriveStack();
                    selection.ProcessSelection(new MenuService(), true);
                    source = new ContextSerializer(timer, null, selection, nextContainer, (byte)(valuesMap * 255 + 0.5));
                    break;
            }
            RebuildProject(source, null, captionEnabled);
        }

        /// <summary>
        /// Copies all of the given surface, from its Bounds origin at full size, to (x, y) on the
        /// destination with no mask.
        /// </summary>
        internal void AttachFile(PdfRenderingSurface timer, int nextContainer, int valuesMap)
        {
            AttachFile(timer, timer.Bounds.X1, timer.Bounds.Y1, timer.Width, timer.Height, nextContainer, valuesMap, null, 0);
        }

        /// <summary>
        /// Composites part of a surface. Argument order is source surface, source x and y, width,
        /// height, destination x and y, mask, and a final int, all forwarded to FreePane on the
        /// renderer selected by the stored int. The top state's blend mode applies, but its bounds
        /// and mask are not read here, so callers pass any mask themselves.
        /// </summary>
        internal void AttachFile(PdfRenderingSurface timer, int nextContainer, int valuesMap, int captionEnabled, int containerID, int cancelMap, int windowLength, IMaskRenderingSurface keywordsList, int childUserData)
        {
            ImageType imageRenderer = lockCache.BatchBuildForm(this.timer);
            var state = this.windowLength.Peek();
            imageRenderer.cancelMap = this.keywordsList[(int)state.valuesMap];
            imageRenderer.FreePane(timer, nextContainer, valuesMap, captionEnabled, containerID, cancelMap, windowLength, keywordsList, childUserData);
        }

        /// <summary>
        /// Fills the top state's bounds with a tiled pattern. Tiles are copied into a scratch
        /// surface the size of the bounds through a child PaneLoader, and the scratch surface is
        /// then composited at the bounds' corner, with the state's mask adjusted by the opacity.
        /// Empty bounds return before any work.
        /// </summary>
        internal void ResolveIcon(GraphicPattern timer, double nextContainer)
        {
            DockingPaneLayout state = windowLength.Peek();
            if (state.nextContainer.timer.Width == 0 || state.nextContainer.timer.Height == 0)
            {
                return;
            }
            BoundingBox drawIn = state.nextContainer.timer;
            PdfRenderingSurface tile = timer.Tile;
            // Pattern space to device: the pattern matrix set by ConnectControl combined with the
            // pattern's own Matrix.
            PdfMatrix patternMatrix = new PdfMatrix(cancelMap);
            patternMatrix.Multiply(timer.Matrix);
            int is90Rotated;
            // The integer grid path is used only when the tile box starts at 0,0, spans exactly
            // one step, and IsScaled or Is90Rotated holds for the matrix; every other case places
            // each tile by transforming its lattice point.
            if (timer.Bbox[0] == 0 && timer.Bbox[1] == 0 && timer.Bbox[2] == timer.XStep && timer.Bbox[3] == timer.YStep)
            {
                is90Rotated = (patternMatrix.IsScaled() || patternMatrix.Is90Rotated()) ? 1 : 0;
            }
            else
            {
                is90Rotated = 0;
            }
            double[] tileRect = patternMatrix.TransformRectangle(timer.Bbox[0], timer.Bbox[1], timer.Bbox[2], timer.Bbox[3]);
            double tileWidth = tileRect[2] - tileRect[0];
            double tileHeight = tileRect[3] - tileRect[1];
            // Tile size in whole device pixels, kept at least 1 so the integer divisions below
            // never divide by zero; e.g. a tile 0.6 pixels wide gives stepX 1.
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
            PdfMatrix inverseMatrix = new PdfMatrix(patternMatrix);
            inverseMatrix.Invert();
            // Bounds mapped back into pattern space, so the column and row range can be counted in
            // steps of XStep and YStep.
            double[] area = inverseMatrix.TransformRectangle(drawIn.X1, drawIn.Y1, drawIn.X2, drawIn.Y2);
            // Every tile whose box overlaps the area is in range: the first index uses the area's
            // lower edge minus the box's upper edge, the last the area's upper edge minus the
            // box's lower edge. E.g. area x 0 to 100, box 0 to 10, XStep 10: first = floor(-10 /
            // 10) = -1, last = ceil(100 / 10) = 10.
            int firstColumn = (int)Math.Floor((area[0] - timer.Bbox[2]) / timer.XStep);
            int lastColumn = (int)Math.Ceiling((area[2] - timer.Bbox[0]) / timer.XStep);
            int firstRow = (int)Math.Floor((area[1] - timer.Bbox[3]) / timer.YStep);
            int lastRow = (int)Math.Ceiling((area[3] - timer.Bbox[1]) / timer.YStep);
            if (is90Rotated != 0)
            {
                int originX = (int)(patternMatrix.TX + 0.5);
                int originY = (int)(patternMatrix.TY + 0.5);
                // Integer division truncates toward zero, so a start left of the origin is moved
                // one lower to round down; e.g. X1 = -5, origin 0, step 10: -5 / 10 = 0, then -1.
                // The range is only ever widened here, never narrowed.
                int columnStart = (drawIn.X1 - originX) / stepX;
                if (drawIn.X1 < originX)
                {
                    --columnStart;
                }
                if (columnStart < firstColumn)
                {
                    firstColumn = columnStart;
                }
                // The end index takes one off when the bounds' right edge is at or left of the
                // origin.
                int columnEnd = (drawIn.X2 - originX) / stepX;
                if (drawIn.X2 <= originX)
                {
                    --columnEnd;
                }
                if (columnEnd > lastColumn)
                {
                    lastColumn = columnEnd;
                }
                int rowStart = (drawIn.Y1 - originY) / stepY;
                if (drawIn.Y1 < originY)
                {
                    --rowStart;
                }
                if (rowStart < firstRow)
                {
                    firstRow = rowStart;
                }
                int rowEnd = (drawIn.Y2 - originY) / stepY;
                if (drawIn.Y2 <= originY)
                {
                    --rowEnd;
                }
                if (rowEnd > lastRow)
                {
                    lastRow = rowEnd;
                }
            }
            // Offset from the transformed lattice point to the transformed corner of the tile box,
            // used by the general path.
            double offsetX = tileRect[0] - patternMatrix.TX;
            double offsetY = tileRect[1] - patternMatrix.TY;
            // Scratch surface covering exactly the bounds; tile positions below are relative to
            // its top-left, hence the subtractions of drawIn.X1 and drawIn.Y1.
            PdfRenderingSurface pdfRenderingSurface = lockCache.CreateCompatibleSurface(0, 0, drawIn.Width, drawIn.Height);
            // Separate PaneLoader with its own fresh state stack bounded by the scratch surface,
            // sharing the renderer int, the ShowDockingPane int and childValues' timer.
            PaneLoader paneLoader = new PaneLoader(pdfRenderingSurface, this.timer, this.nextContainer, childValues.timer);
            // A non-zero ArgbFill recolours the tile's opaque pixels, changing the pattern's tile
            // surface itself.
            if (timer.ArgbFill != 0)
            {
                tile.SetColorForOpaquePixels(timer.ArgbFill);
            }
            // If the first column's tile starts right of the area's left edge, one more column is
            // added before it so no gap remains there; rows are handled the same way.
            int startX = (int)(patternMatrix.TX + firstColumn * tileWidth + 0.5) - drawIn.X1;
            if (startX > 0)
            {
                --firstColumn;
            }
            int startY = (int)(patternMatrix.TY + firstRow * tileHeight + 0.5) - drawIn.Y1;
            if (startY > 0)
            {
                --firstRow;
            }
            // The state's mask is read now and combined with the opacity after all tiles are
            // drawn.
            IMaskRenderingSurface mask = state.nextContainer.nextContainer;
            if (is90Rotated != 0)
            {
                for (int column = firstColumn; column <= lastColumn; ++column)
                {
                    // Grid path: each column's x is the pattern origin plus whole tile widths,
                    // rounded, then made relative to the scratch surface; columns wholly outside
                    // are skipped.
                    int x = (int)(patternMatrix.TX + column * tileWidth + 0.5) - drawIn.X1;
                    if (x + timer.Tile.Bounds.Width >= 0 && x < drawIn.Width)
                    {
                        int srcX;
                        int dstX;
                        int width;
                        // Cut the part left of the surface: e.g. x = -3 with a 10-pixel tile gives
                        // srcX 3, dstX 0, width 7; anything past the right edge is trimmed next.
                        if (x < 0)
                        {
                            srcX = -x;
                            dstX = 0;
                            width = timer.Tile.Bounds.Width + x;
                        }
                        else
                        {
                            srcX = 0;
                            dstX = x;
                            width = timer.Tile.Bounds.Width;
                        }
                        if (dstX + width > drawIn.Width)
                        {
                            width = drawIn.Width - dstX;
                        }
                        for (int row = firstRow; row <= lastRow; ++row)
                        {
                            int y = (int)(patternMatrix.TY + row * tileHeight + 0.5) - drawIn.Y1;
                            if (y + timer.Tile.Bounds.Height >= 0 && y < drawIn.Height)
                            {
                                int srcY;
                                int dstY;
                                int height;
                                // Rows are cut the same way at the top and bottom.
                                if (y < 0)
                                {
                                    srcY = -y;
                                    dstY = 0;
                                    height = timer.Tile.Bounds.Height - srcY;
                                }
                                else
                                {
                                    srcY = 0;
                                    dstY = y;
                                    height = timer.Tile.Bounds.Height;
                                }
                                if (dstY + height > drawIn.Height)
                                {
                                    height = drawIn.Height - dstY;
                                }
                                // Each visible piece is copied by the child PaneLoader with no
                                // mask.
                                paneLoader.AttachFile(tile, srcX, srcY, width, height, dstX, dstY, null, 0);
                            }
                        }
                    }
                }
            }
            else
            {
                for (int column = firstColumn; column <= lastColumn; ++column)
                {
                    for (int row = firstRow; row <= lastRow; ++row)
                    {
                        // General path: the lattice point column*XStep, row*YStep is transformed,
                        // shifted by the tile box offset, then rounded to a pixel.
                        double px = column * timer.XStep;
                        double py = row * timer.YStep;
                        patternMatrix.TransformPoint(ref px, ref py);
                        int x = (int)(px + offsetX + 0.5) - drawIn.X1;
                        // Tiles wholly outside the scratch surface horizontally, then vertically,
                        // are skipped before the cut is worked out.
                        if (x + timer.Tile.Width >= 0 && x < drawIn.Width)
                        {
                            int y = (int)(py + offsetY + 0.5) - drawIn.Y1;
                            if (y + timer.Tile.Height >= 0 && y < drawIn.Height)
                            {
                                int srcX;
                                int dstX;
                                int width;
                                if (x < 0)
                                {
                                    srcX = -x;
                                    dstX = 0;
                                    width = timer.Tile.Width + x;
                                }
                                else
                                {
                                    srcX = 0;
                                    dstX = x;
                                    width = timer.Tile.Width;
                                }
                                if (dstX + width > drawIn.Width)
                                {
                                    width = drawIn.Width - dstX;
                                }
                                int srcY;
                                int dstY;
                                int height;
                                if (y < 0)
                                {
                                    srcY = -y;
                                    dstY = 0;
                                    height = timer.Tile.Height - srcY;
                                }
                                else
                                {
                                    srcY = 0;
                                    dstY = y;
                                    height = timer.Tile.Height;
                                }
                                if (dstY + height > drawIn.Height)
                                {
                                    height = drawIn.Height - dstY;
                                }
                                paneLoader.AttachFile(tile, srcX, srcY, width, height, dstX, dstY, null, 0);
                            }
                        }
                    }
                }
            }
            // Opacity reaches the result only through the mask: the result of Merge replaces the
            // local reference, and Adjust gets the opacity as a byte, e.g. 0.5 gives 128. With no
            // mask the scratch surface is composited as drawn.
            if (mask != null)
            {
                mask = mask.Merge(mask, new BoundingBox());
                mask.Adjust((byte)(255 * nextContainer + 0.5));
            }
            // The scratch surface goes back to the destination at the bounds' top-left, through
            // this loader's renderer and blend mode.
            AttachFile(pdfRenderingSurface, 0, 0, pdfRenderingSurface.Width, pdfRenderingSurface.Height, drawIn.X1, drawIn.Y1, mask, 0);
        }

        /// <summary>
        /// Same tiling as ResolveIcon, except that the pattern-space area for the column and row
        /// range runs from (0, 0) to the bounds' lower-right corner rather than from the bounds'
        /// top-left corner. With positive X1 or Y1 the range therefore starts at lower indices; the
        /// visibility tests in the loops skip tiles that land outside the scratch surface.
        /// </summary>
        internal void UncheckAssistant(GraphicPattern timer, double nextContainer)
        {
            DockingPaneLayout state = windowLength.Peek();
            if (state.nextContainer.timer.Width == 0 || state.nextContainer.timer.Height == 0)
            {
                return;
            }
            BoundingBox drawIn = state.nextContainer.timer;
            PdfRenderingSurface tile = timer.Tile;
            PdfMatrix patternMatrix = new PdfMatrix(cancelMap);
            patternMatrix.Multiply(timer.Matrix);
            int is90Rotated;
            if (timer.Bbox[0] == 0 && timer.Bbox[1] == 0 && timer.Bbox[2] == timer.XStep && timer.Bbox[3] == timer.YStep)
            {
                is90Rotated = (patternMatrix.IsScaled() || patternMatrix.Is90Rotated()) ? 1 : 0;
            }
            else
            {
                is90Rotated = 0;
            }
            double[] tileRect = patternMatrix.TransformRectangle(timer.Bbox[0], timer.Bbox[1], timer.Bbox[2], timer.Bbox[3]);
            double tileWidth = tileRect[2] - tileRect[0];
            double tileHeight = tileRect[3] - tileRect[1];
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
            PdfMatrix inverseMatrix = new PdfMatrix(patternMatrix);
            inverseMatrix.Invert();
            // The area starts at device 0,0 here, which is where this method's set-up differs from
            // ResolveIcon.
            double[] area = inverseMatrix.TransformRectangle(0, 0, drawIn.X2, drawIn.Y2);
            int firstColumn = (int)Math.Floor((area[0] - timer.Bbox[2]) / timer.XStep);
            int lastColumn = (int)Math.Ceiling((area[2] - timer.Bbox[0]) / timer.XStep);
            int firstRow = (int)Math.Floor((area[1] - timer.Bbox[3]) / timer.YStep);
            int lastRow = (int)Math.Ceiling((area[3] - timer.Bbox[1]) / timer.YStep);
            if (is90Rotated != 0)
            {
                int originX = (int)(patternMatrix.TX + 0.5);
                int originY = (int)(patternMatrix.TY + 0.5);
                int columnStart = (drawIn.X1 - originX) / stepX;
                if (drawIn.X1 < originX)
                {
                    --columnStart;
                }
                if (columnStart < firstColumn)
                {
                    firstColumn = columnStart;
                }
                int columnEnd = (drawIn.X2 - originX) / stepX;
                if (drawIn.X2 <= originX)
                {
                    --columnEnd;
                }
                if (columnEnd > lastColumn)
                {
                    lastColumn = columnEnd;
                }
                int rowStart = (drawIn.Y1 - originY) / stepY;
                if (drawIn.Y1 < originY)
                {
                    --rowStart;
                }
                if (rowStart < firstRow)
                {
                    firstRow = rowStart;
                }
                int rowEnd = (drawIn.Y2 - originY) / stepY;
                if (drawIn.Y2 <= originY)
                {
                    --rowEnd;
                }
                if (rowEnd > lastRow)
                {
                    lastRow = rowEnd;
                }
            }
            double offsetX = tileRect[0] - patternMatrix.TX;
            double offsetY = tileRect[1] - patternMatrix.TY;
            PdfRenderingSurface pdfRenderingSurface = lockCache.CreateCompatibleSurface(0, 0, drawIn.Width, drawIn.Height);
            PaneLoader paneLoader = new PaneLoader(pdfRenderingSurface, this.timer, this.nextContainer, childValues.timer);
            if (timer.ArgbFill != 0)
            {
                tile.SetColorForOpaquePixels(timer.ArgbFill);
            }
            int startX = (int)(patternMatrix.TX + firstColumn * tileWidth + 0.5) - drawIn.X1;
            if (startX > 0)
            {
                --firstColumn;
            }
            int startY = (int)(patternMatrix.TY + firstRow * tileHeight + 0.5) - drawIn.Y1;
            if (startY > 0)
            {
                --firstRow;
            }
            IMaskRenderingSurface mask = state.nextContainer.nextContainer;
            if (is90Rotated != 0)
            {
                for (int column = firstColumn; column <= lastColumn; ++column)
                {
                    int x = (int)(patternMatrix.TX + column * tileWidth + 0.5) - drawIn.X1;
                    if (x + timer.Tile.Bounds.Width >= 0 && x < drawIn.Width)
                    {
                        int srcX;
                        int dstX;
                        int width;
                        if (x < 0)
                        {
                            srcX = -x;
                            dstX = 0;
                            width = timer.Tile.Bounds.Width + x;
                        }
                        else
                        {
                            srcX = 0;
                            dstX = x;
                            width = timer.Tile.Bounds.Width;
                        }
                        if (dstX + width > drawIn.Width)
                        {
                            width = drawIn.Width - dstX;
                        }
                        for (int row = firstRow; row <= lastRow; ++row)
                        {
                            int y = (int)(patternMatrix.TY + row * tileHeight + 0.5) - drawIn.Y1;
                            if (y + timer.Tile.Bounds.Height >= 0 && y < drawIn.Height)
                            {
                                int srcY;
                                int dstY;
                                int height;
                                if (y < 0)
                                {
                                    srcY = -y;
                                    dstY = 0;
                                    height = timer.Tile.Bounds.Height - srcY;
                                }
                                else
                                {
                                    srcY = 0;
                                    dstY = y;
                                    height = timer.Tile.Bounds.Height;
                                }
                                if (dstY + height > drawIn.Height)
                                {
                                    height = drawIn.Height - dstY;
                                }
                                paneLoader.AttachFile(tile, srcX, srcY, width, height, dstX, dstY, null, 0);
                            }
                        }
                    }
                }
            }
            else
            {
                for (int column = firstColumn; column <= lastColumn; ++column)
                {
                    for (int row = firstRow; row <= lastRow; ++row)
                    {
                        double px = column * timer.XStep;
                        double py = row * timer.YStep;
                        patternMatrix.TransformPoint(ref px, ref py);
                        int x = (int)(px + offsetX + 0.5) - drawIn.X1;
                        if (x + timer.Tile.Width >= 0 && x < drawIn.Width)
                        {
                            int y = (int)(py + offsetY + 0.5) - drawIn.Y1;
                            // The two vertical tests are split into nested ifs but act as the
                            // single combined test in ResolveIcon.
                            if (y + timer.Tile.Height >= 0)
                            {
                                if (y < drawIn.Height)
                                {
                                    int srcX;
                                    int dstX;
                                    int width;
                                    if (x < 0)
                                    {
                                        srcX = -x;
                                        dstX = 0;
                                        width = timer.Tile.Width + x;
                                    }
                                    else
                                    {
                                        srcX = 0;
                                        dstX = x;
                                        width = timer.Tile.Width;
                                    }
                                    if (dstX + width > drawIn.Width)
                                    {
                                        width = drawIn.Width - dstX;
                                    }
                                    int srcY;
                                    int dstY;
                                    int height;
                                    if (y < 0)
                                    {
                                        srcY = -y;
                                        dstY = 0;
                                        height = timer.Tile.Height - srcY;
                                    }
                                    else
                                    {
                                        srcY = 0;
                                        dstY = y;
                                        height = timer.Tile.Height;
                                    }
                                    if (dstY + height > drawIn.Height)
                                    {
                                        height = drawIn.Height - dstY;
                                    }
                                    paneLoader.AttachFile(tile, srcX, srcY, width, height, dstX, dstY, null, 0);
                                }
                            }
                        }
                    }
                }
            }
            // Opacity is applied through the merged mask, as in ResolveIcon.
            if (mask != null)
            {
                mask = mask.Merge(mask, new BoundingBox());
                mask.Adjust((byte)(255 * nextContainer + 0.5));
            }
            AttachFile(pdfRenderingSurface, 0, 0, pdfRenderingSurface.Width, pdfRenderingSurface.Height, drawIn.X1, drawIn.Y1, mask, 0);
        }
    }
}
