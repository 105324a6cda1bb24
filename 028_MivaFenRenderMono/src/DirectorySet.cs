/*
 * Draws onto one PdfRenderingSurface and keeps a stack of drawing states on top of it. Each state
 * holds a bounding box, an optional mask and a PdfBlendMode. The constructor pushes a base state
 * that covers the whole surface. DeployPackage pushes a copy of the top state and BuildNetwork
 * pops states, but never the base one. The path, image and clip methods read the top state every
 * time they run, and they build their transform from managerHeader, which SelectSolution derives
 * from the base matrix. The pattern methods draw their tiles through a second DirectorySet on a
 * temporary surface and then copy that surface back onto this one through the top state's mask.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using System;
using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// A ready drawing context once the constructor returns: the transform fields are
    /// identity-constructed PdfMatrix objects, the state stack has exactly one entry and all
    /// per-draw helpers exist, so no other call is needed before the first draw.
    /// </summary>
    internal class DirectorySet
    {
        /// <summary>
        /// Passed to messageHandle.BuildNetwork to get the OutlineCollection renderer at every
        /// draw, and passed on to each DirectorySet that the pattern methods create.
        /// </summary>
        private int wrapper;

        /// <summary>
        /// Passed to CopyPartition on the main surface in the constructor and on each surface that
        /// DisconnectStub creates, and passed on to pattern tile renderers.
        /// </summary>
        private int pathEnabled;

        /// <summary>
        /// Only read and written through CloneAspect; no drawing method in this class touches it.
        /// </summary>
        private object sessionSet;

        /// <summary>
        /// Current transform. SelectSolution rebuilds it from previousSession and an extra matrix.
        /// Every path and image method, HideAssembly and ExitVector read it.
        /// </summary>
        private PdfMatrix managerHeader;

        /// <summary>
        /// Base matrix that SelectSolution starts from. UpdateNode replaces it with a copy, so
        /// later changes to the caller's matrix do not reach it.
        /// </summary>
        private PdfMatrix previousSession;

        /// <summary>
        /// Base matrix for tiling patterns. CloseServer replaces it with a copy. Only
        /// NavigateProcess and SaveDomain combine it with the pattern's own matrix.
        /// </summary>
        private PdfMatrix previousVersion;

        /// <summary>
        /// Stack of drawing states. The entry pushed by the constructor stays at the bottom,
        /// because BuildNetwork returns early when only one entry is left, so Peek never fails on
        /// an empty stack.
        /// </summary>
        private Stack<QueueHelper> urlList;

        /// <summary>
        /// Sixteen entries, indexed by the top state's PdfBlendMode cast to int. Entries 0, 13, 14
        /// and 15 are separate FunctionSite instances. A blend mode value outside 0..15 would throw
        /// IndexOutOfRangeException at the array access.
        /// </summary>
        private VectorEditor[] nodeToken;

        /// <summary>
        /// Reused for every draw. Its userDataID, lineInitialized and nodeToken fields are set just
        /// before each addressCache call, and nodeToken is set back to false afterwards where a
        /// method sets it.
        /// </summary>
        private DriveStack lineInitialized;

        /// <summary>
        /// Refilled from the top state's mask and bounding box before each draw that has a mask. It
        /// is then linked into lineInitialized, otherwise that link is set to null.
        /// </summary>
        private ServerDictionary firstQuery;

        /// <summary>
        /// Shared with userDataID from construction. Each draw method calls PublishTeltanex on it
        /// first.
        /// </summary>
        private ReferenceToken versionAvailable;

        private DiskSerializer userDataID;

        /// <summary>
        /// Given to propStoreInitialized at construction and reset at the start of every draw
        /// together with versionAvailable and sessionHandle.
        /// </summary>
        private MenuItemLoader lineCollection;

        private ActivityLoader sessionHandle;

        /// <summary>
        /// Receives the path for each draw. It is reset through RemoveDatabase before each draw,
        /// with the stroke expansion or 1.0.
        /// </summary>
        private GroupStream propStoreInitialized;

        /// <summary>
        /// Collects the per-draw input: it is cleared with InsertStore, bounded to the top state's
        /// box, and then handed to addressCache along with the renderer.
        /// </summary>
        private ActionToken dataCache;

        private ToolboxQueue addressCache;

        /// <summary>
        /// Receives surfaces released by BuildNetwork after they are cleared. DisconnectStub asks
        /// it for a surface of a given size before creating a new one.
        /// </summary>
        private SolutionSet messageMap;

        /// <summary>
        /// The surface being drawn on. Renderers, new mask surfaces and pattern scratch surfaces
        /// all come from it.
        /// </summary>
        private PdfRenderingSurface messageHandle;

        /// <summary>
        /// A plain store for the object in sessionSet, with no side effects.
        /// </summary>
        internal object CloneAspect
        {
            get
            {
                return sessionSet;
            }
            set
            {
                sessionSet = value;
            }
        }

        /// <summary>
        /// Returns the current previousSession object itself. After a later UpdateNode call, a
        /// reference taken earlier keeps pointing at the old matrix.
        /// </summary>
        internal PdfMatrix BatchBuildTemplate
        {
            get
            {
                return previousSession;
            }
        }

        internal PdfRenderingSurface InsertStore
        {
            get
            {
                return messageHandle;
            }
        }

        /// <summary>
        /// The int parameters are stored crosswise: the second argument goes into the wrapper field
        /// and the third into the pathEnabled field. The int array goes to ToolboxQueue, whose
        /// wrapper field the pattern methods pass back into new DirectorySet instances.
        /// </summary>
        internal DirectorySet(PdfRenderingSurface wrapper, int pathEnabled, int sessionSet, int[] managerHeader)
        {
            messageHandle = wrapper;
            this.wrapper = pathEnabled;
            this.pathEnabled = sessionSet;
            this.managerHeader = new PdfMatrix();
            previousSession = new PdfMatrix();
            previousVersion = new PdfMatrix();
            lineInitialized = new DriveStack();
            versionAvailable = new ReferenceToken();
            // userDataID and dataCache wrap versionAvailable in turn, so resetting
            // versionAvailable at the start of a draw affects both of them.
            userDataID = new DiskSerializer(versionAvailable);
            lineCollection = new MenuItemLoader();
            sessionHandle = new ActivityLoader();
            propStoreInitialized = new GroupStream(1.0, lineCollection);
            dataCache = new ActionToken(userDataID);
            addressCache = new ToolboxQueue(managerHeader);
            firstQuery = new ServerDictionary();
            messageMap = new SolutionSet();
            urlList = new Stack<QueueHelper>();
            // The surface is partitioned with the third constructor argument before the base state
            // is built from its bounds.
            wrapper.CopyPartition(sessionSet);
            ActionQueue actionQueue = new ActionQueue();
            // The base state's two boxes both start as copies of the surface bounds, so the first
            // draws are bounded by the whole surface until a pushed state changes that.
            actionQueue.managerHeader = new BoundingBox(wrapper.Bounds);
            actionQueue.wrapper = new BoundingBox(wrapper.Bounds);
            QueueHelper queueHelper = new QueueHelper();
            queueHelper.pathEnabled = actionQueue;
            // This is the entry that BuildNetwork never pops.
            urlList.Push(queueHelper);
            // Slots 13 to 15 get their own FunctionSite objects, the same type as slot 0, so those
            // blend mode values all resolve to that type.
            nodeToken = new VectorEditor[16];
            nodeToken[0] = new FunctionSite();
            nodeToken[1] = new LineSite();
            nodeToken[2] = new ProjectStream();
            nodeToken[3] = new ProcessConverter();
            nodeToken[4] = new TemplateHelper();
            nodeToken[5] = new DialogOptions();
            nodeToken[6] = new ActivatorOptions();
            nodeToken[7] = new DomainSerializer();
            nodeToken[8] = new OutlineHelper();
            nodeToken[9] = new DomainStream();
            nodeToken[10] = new TemplateToken();
            nodeToken[11] = new ConfigEditor();
            nodeToken[12] = new NetworkEditor();
            nodeToken[13] = new FunctionSite();
            nodeToken[14] = new FunctionSite();
            nodeToken[15] = new FunctionSite();
        }

        /// <summary>
        /// Returns the top state's mask, or null when the state has none. It does not pop the
        /// state.
        /// </summary>
        internal IMaskRenderingSurface ProcessRegistry()
        {
            return urlList.Peek().pathEnabled.pathEnabled;
        }

        /// <summary>
        /// managerHeader is first overwritten with previousSession and then multiplied by the
        /// argument. The result therefore always starts from the base matrix and never accumulates
        /// earlier SelectSolution arguments.
        /// </summary>
        internal void SelectSolution(PdfMatrix wrapper)
        {
            managerHeader.UpdateFrom(previousSession);
            managerHeader.Multiply(wrapper);
        }

        /// <summary>
        /// Stores a copy. managerHeader is not updated here; it changes at the next SelectSolution
        /// call.
        /// </summary>
        internal void UpdateNode(PdfMatrix wrapper)
        {
            previousSession = new PdfMatrix(wrapper);
        }

        internal void CloseServer(PdfMatrix wrapper)
        {
            previousVersion = new PdfMatrix(wrapper);
        }

        /// <summary>
        /// Reports the top state's box as origin plus size, for example X1=10, Y1=20 with width 100
        /// and height 50, rather than as two corners.
        /// </summary>
        internal void GenerateWindow(ref int wrapper, ref int pathEnabled, ref int sessionSet, ref int managerHeader)
        {
            QueueHelper queueHelper = urlList.Peek();
            wrapper = queueHelper.pathEnabled.wrapper.X1;
            pathEnabled = queueHelper.pathEnabled.wrapper.Y1;
            sessionSet = queueHelper.pathEnabled.wrapper.Width;
            managerHeader = queueHelper.pathEnabled.wrapper.Height;
        }

        /// <summary>
        /// Passes the four bytes straight to the surface's Clear. The state's box and mask are not
        /// applied.
        /// </summary>
        internal void SelectReference(byte wrapper, byte pathEnabled, byte sessionSet, byte managerHeader)
        {
            messageHandle.Clear(wrapper, pathEnabled, sessionSet, managerHeader);
        }

        /// <summary>
        /// The new entry is a QueueHelper built from the current top, so it starts with the same
        /// box, mask and blend mode. Only its string tag is set. BuildNetwork can later pop back to
        /// it by that tag.
        /// </summary>
        internal void DeployPackage(string wrapper)
        {
            QueueHelper queueHelper = new QueueHelper(urlList.Peek());
            queueHelper.wrapper = wrapper;
            urlList.Push(queueHelper);
        }

        /// <summary>
        /// Changes only the top state. When that state is popped, the blend mode of the state below
        /// applies again.
        /// </summary>
        internal void CheckToolbar(PdfBlendMode wrapper)
        {
            urlList.Peek().sessionSet = wrapper;
        }

        internal PdfBlendMode HideDockingPane()
        {
            return urlList.Peek().sessionSet;
        }

        /// <summary>
        /// Pops one state when no tag is given. With a tag, it pops entries until it has removed
        /// the one with that tag, and stops early rather than popping the base entry. If the tag is
        /// not found, every state but the base is removed.
        /// </summary>
        internal void BuildNetwork(string wrapper)
        {
            if (urlList.Count <= 1)
            {
                return;
            }
            QueueHelper queueHelper;
            if (wrapper != null)
            {
                queueHelper = urlList.Pop();
                while (queueHelper.wrapper != wrapper && urlList.Count > 1)
                {
                    queueHelper = urlList.Pop();
                }
            }
            else
            {
                queueHelper = urlList.Pop();
            }
            // A surface held by the popped state is released only when the new top does not hold
            // the same object, or when only the base is left. Releasing means clearing it to 0 and
            // giving it to messageMap for reuse. This keeps a surface that a pushed copy inherited
            // from being released while the state below still uses it.
            if (queueHelper.pathEnabled.sessionSet != null && (urlList.Count == 1 || (object)queueHelper.pathEnabled.sessionSet != (object)urlList.Peek().pathEnabled.sessionSet))
            {
                (queueHelper.pathEnabled.sessionSet as PdfRenderingSurface).Clear(0);
                messageMap.SplitImage(queueHelper.pathEnabled.sessionSet);
            }
        }

        /// <summary>
        /// Draws a path with a StrokeContext in the colour given by the four bytes. The helpers are
        /// reset, the path is loaded with the stroke expansion, the drawing is bounded to the top
        /// state's box, and then everything is handed to addressCache with the renderer, the blend
        /// entry and the top mask.
        /// </summary>
        internal void CopyConfig(GraphicPath wrapper, StrokeContext pathEnabled, bool sessionSet, byte[] managerHeader)
        {
            versionAvailable.PublishTeltanex();
            lineCollection.PublishTeltanex();
            sessionHandle.PublishTeltanex();
            dataCache.InsertStore();
            // The expansion is clamped to at least 1.0. A matrix that shrinks drawing, for example
            // with an expansion of 0.25, still loads the path with 1.0.
            double expansion = this.managerHeader.Expansion;
            if (expansion < 1.0)
            {
                expansion = 1.0;
            }
            propStoreInitialized.RemoveDatabase(expansion);
            propStoreInitialized.SelectSolution(wrapper, false, sessionHandle);
            QueueHelper queueHelper = urlList.Peek();
            dataCache.ProcessRegistry(queueHelper.pathEnabled.wrapper.X1, queueHelper.pathEnabled.wrapper.Y1, queueHelper.pathEnabled.wrapper.X2, queueHelper.pathEnabled.wrapper.Y2);
            // The scale that HideAssembly returns is passed through unchanged as the last argument
            // of the final addressCache call.
            double scale = dataCache.HideAssembly(propStoreInitialized, pathEnabled, this.managerHeader, 1.0, false, sessionSet);
            // Byte 3 becomes the top byte, followed by bytes 0, 1 and 2. For example, {10, 20, 30,
            // 255} packs to 0xFF0A141E. When byte 3 is 128 or more, the int is negative, but the
            // bit pattern is the same.
            int color = (managerHeader[3] << 24) + (managerHeader[0] << 16) + (managerHeader[1] << 8) + managerHeader[2];
            OutlineCollection renderer = messageHandle.BuildNetwork(this.wrapper);
            lineInitialized.userDataID = renderer.FindConnection(color);
            // Selects the blend entry from the top state's PdfBlendMode at draw time, so
            // CheckToolbar changes take effect at the next draw.
            renderer.previousVersion = nodeToken[(int)queueHelper.sessionSet];
            // When the top state has a mask, firstQuery is bound to it with the state's box as
            // origin and size, so the renderer gets the mask for this draw. Without a mask, the
            // link is cleared so a mask from an earlier draw is not reused.
            if (queueHelper.pathEnabled.pathEnabled != null)
            {
                firstQuery.ListActivity(queueHelper.pathEnabled.pathEnabled, queueHelper.pathEnabled.wrapper.X1, queueHelper.pathEnabled.wrapper.Y1, queueHelper.pathEnabled.wrapper.Width, queueHelper.pathEnabled.wrapper.Height);
                lineInitialized.lineInitialized = firstQuery;
            }
            else
            {
                lineInitialized.lineInitialized = null;
            }
            addressCache.ProcessBookmark(dataCache, lineInitialized, renderer, false, scale);
        }

        /// <summary>
        /// Draws a path with a PdfFillMode in a single colour, following the same steps as
        /// CopyConfig. Here the path is loaded with the current matrix and true, with a fixed 1.0
        /// reset value, and the fill mode goes into dataCache.
        /// </summary>
        internal void CheckNetwork(GraphicPath wrapper, PdfFillMode pathEnabled, bool sessionSet, byte[] managerHeader)
        {
            versionAvailable.PublishTeltanex();
            lineCollection.PublishTeltanex();
            sessionHandle.PublishTeltanex();
            dataCache.InsertStore();
            propStoreInitialized.RemoveDatabase(1.0);
            propStoreInitialized.ProcessRegistry(wrapper, this.managerHeader, true, sessionHandle);
            QueueHelper queueHelper = urlList.Peek();
            dataCache.ProcessRegistry(queueHelper.pathEnabled.wrapper.X1, queueHelper.pathEnabled.wrapper.Y1, queueHelper.pathEnabled.wrapper.X2, queueHelper.pathEnabled.wrapper.Y2);
            dataCache.HideDockingPane(propStoreInitialized, 0);
            dataCache.BatchBuildTemplate = pathEnabled;
            int color = (managerHeader[3] << 24) + (managerHeader[0] << 16) + (managerHeader[1] << 8) + managerHeader[2];
            OutlineCollection renderer = messageHandle.BuildNetwork(this.wrapper);
            lineInitialized.userDataID = renderer.FindConnection(color);
            // The bool argument is placed in lineInitialized only for this draw and set back to
            // false afterwards. Later draws that do not set it therefore see false.
            lineInitialized.nodeToken = sessionSet;
            renderer.previousVersion = nodeToken[(int)queueHelper.sessionSet];
            if (queueHelper.pathEnabled.pathEnabled != null)
            {
                firstQuery.ListActivity(queueHelper.pathEnabled.pathEnabled, queueHelper.pathEnabled.wrapper.X1, queueHelper.pathEnabled.wrapper.Y1, queueHelper.pathEnabled.wrapper.Width, queueHelper.pathEnabled.wrapper.Height);
                lineInitialized.lineInitialized = firstQuery;
            }
            else
            {
                lineInitialized.lineInitialized = null;
            }
            addressCache.ProcessBookmark(dataCache, lineInitialized, renderer, false, 1.0);
            lineInitialized.nodeToken = false;
        }

        /// <summary>
        /// Builds a mask for the top state from a path. A non-null StrokeContext makes the path act
        /// as a stroke, otherwise the PdfFillMode applies. The covered area is drawn onto a mask
        /// surface, and the result goes to the top state through SearchToolbox. The last argument
        /// together with the state's previousVersion flag selects an unbounded mode.
        /// </summary>
        internal void DisconnectStub(GraphicPath wrapper, StrokeContext pathEnabled, PdfFillMode sessionSet, bool managerHeader)
        {
            versionAvailable.PublishTeltanex();
            lineCollection.PublishTeltanex();
            sessionHandle.PublishTeltanex();
            dataCache.InsertStore();
            propStoreInitialized.RemoveDatabase(1.0);
            // With a StrokeContext, the path is loaded with a new identity-constructed PdfMatrix
            // and false, and the current matrix is applied later in HideAssembly. Without one, the
            // path is loaded directly with the current matrix and true.
            if (pathEnabled != null)
            {
                propStoreInitialized.ProcessRegistry(wrapper, new PdfMatrix(), false, sessionHandle);
            }
            else
            {
                propStoreInitialized.ProcessRegistry(wrapper, this.managerHeader, true, sessionHandle);
            }
            QueueHelper queueHelper = urlList.Peek();
            // When both the state's previousVersion flag and the bool argument are set, dataCache
            // is bounded to ±999999 instead of the state's box. This lets the covered area extend
            // past the current bounds.
            if (queueHelper.pathEnabled.previousVersion && managerHeader)
            {
                dataCache.ProcessRegistry(-999999.0, -999999.0, 999999.0, 999999.0);
            }
            else
            {
                dataCache.ProcessRegistry(queueHelper.pathEnabled.wrapper.X1, queueHelper.pathEnabled.wrapper.Y1, queueHelper.pathEnabled.wrapper.X2, queueHelper.pathEnabled.wrapper.Y2);
            }
            double scale = 1.0;
            if (pathEnabled != null)
            {
                // M11 is the stroke scale factor. When M11 is near zero (below 0.0001), as with a
                // matrix rotated by 90 degrees, M12 is used instead. For example, M11 = 0 and M12
                // = -2 gives a factor of 2.
                double factor = Math.Abs(this.managerHeader.M11);
                if (factor < 0.0001)
                {
                    factor = Math.Abs(this.managerHeader.M12);
                }
                scale = dataCache.HideAssembly(propStoreInitialized, pathEnabled, this.managerHeader, factor, false, false);
            }
            else
            {
                dataCache.HideDockingPane(propStoreInitialized, 0);
                dataCache.BatchBuildTemplate = sessionSet;
            }
            IMaskRenderingSurface maskRenderingSurface = null;
            // Uses the area that dataCache reports when IncreaseEmulator is set, adding one to its
            // last two values. Otherwise it uses a new BoundingBox.
            BoundingBox boundingBox = (dataCache.urlMap.IncreaseEmulator ? new BoundingBox(dataCache.urlMap.previousSession, dataCache.urlMap.previousVersion, dataCache.urlMap.urlList + 1, dataCache.urlMap.nodeToken + 1) : new BoundingBox());
            // Outside the unbounded mode, only the right and bottom edges are pulled in to the
            // state's box. The left and top edges are left as computed.
            if (!(queueHelper.pathEnabled.previousVersion && managerHeader))
            {
                if (boundingBox.X2 > queueHelper.pathEnabled.wrapper.X2)
                {
                    boundingBox.X2 = queueHelper.pathEnabled.wrapper.X2;
                }
                if (boundingBox.Y2 > queueHelper.pathEnabled.wrapper.Y2)
                {
                    boundingBox.Y2 = queueHelper.pathEnabled.wrapper.Y2;
                }
            }
            // A box with no width or height skips the mask surface entirely. maskRenderingSurface
            // then stays null, and that null is what SearchToolbox receives.
            if (boundingBox.X2 > boundingBox.X1 && boundingBox.Y2 > boundingBox.Y1)
            {
                // A surface of exactly this width and height is taken from messageMap when it has
                // one. Otherwise a new one is created from messageHandle at the box's position and
                // partitioned like the main surface. A reused surface only has its MaskBounds
                // moved to the box.
                maskRenderingSurface = messageMap.ProcessBookmark(boundingBox.Width, boundingBox.Height);
                if (maskRenderingSurface == null)
                {
                    maskRenderingSurface = messageHandle.CloseServer(boundingBox.X1, boundingBox.Y1, boundingBox.Width, boundingBox.Height);
                    (maskRenderingSurface as PdfRenderingSurface).CopyPartition(this.pathEnabled);
                }
                else
                {
                    maskRenderingSurface.MaskBounds.X1 = boundingBox.X1;
                    maskRenderingSurface.MaskBounds.Y1 = boundingBox.Y1;
                    maskRenderingSurface.MaskBounds.X2 = boundingBox.X2;
                    maskRenderingSurface.MaskBounds.Y2 = boundingBox.Y2;
                }
                OutlineCollection renderer = maskRenderingSurface.GetMaskRenderer() as OutlineCollection;
                // The state's current mask is applied while drawing the new mask only outside the
                // unbounded mode.
                if (queueHelper.pathEnabled.pathEnabled != null && (!queueHelper.pathEnabled.previousVersion || !managerHeader))
                {
                    firstQuery.ListActivity(queueHelper.pathEnabled.pathEnabled, queueHelper.pathEnabled.wrapper.X1, queueHelper.pathEnabled.wrapper.Y1, queueHelper.pathEnabled.wrapper.Width, queueHelper.pathEnabled.wrapper.Height);
                    lineInitialized.lineInitialized = firstQuery;
                }
                else
                {
                    lineInitialized.lineInitialized = null;
                }
                addressCache.ProcessBookmark(dataCache, lineInitialized, renderer, false, scale);
            }
            // Always called, even when the box was empty. The top state therefore always receives
            // the new mask surface, or null, together with the box.
            queueHelper.pathEnabled.SearchToolbox(maskRenderingSurface, boundingBox, managerHeader);
        }

        /// <summary>
        /// Shrinks the top state's mask to a rectangle given as x, y, width and height. For
        /// example, (10, 10, 50, 20) becomes the box 10,10 to 60,30, which is then intersected with
        /// the state's box.
        /// </summary>
        internal void ProcessOutline(int wrapper, int pathEnabled, int sessionSet, int managerHeader)
        {
            QueueHelper queueHelper = urlList.Peek();
            BoundingBox boundingBox = new BoundingBox(wrapper, pathEnabled, wrapper + sessionSet, pathEnabled + managerHeader);
            boundingBox = BoundingBox.Intersect(boundingBox, queueHelper.pathEnabled.wrapper);
            IMaskRenderingSurface mask = null;
            // When the state holds no surface in sessionSet, a null mask is passed on with the
            // intersected box.
            if (queueHelper.pathEnabled.sessionSet != null)
            {
                mask = queueHelper.pathEnabled.sessionSet.Extract(boundingBox);
            }
            queueHelper.pathEnabled.SearchToolbox(mask, boundingBox, false);
        }

        /// <summary>
        /// Passes the mask to the top state's ListActivity. No other state is changed.
        /// </summary>
        internal void FindIcon(IMaskRenderingSurface wrapper)
        {
            urlList.Peek().pathEnabled.ListActivity(wrapper);
        }

        /// <summary>
        /// Draws an image from a prepared image loader and an optional mask loader, by filling the
        /// unit square transformed by managerHeader. Each loader gets the inverse of the
        /// image-to-device mapping in a NodeInfo. The bool is held in lineInitialized only for the
        /// duration of the addressCache call.
        /// </summary>
        internal void ExitVector(OptionsLoader wrapper, OptionsLoader pathEnabled, bool sessionSet)
        {
            PdfMatrix imageMatrix = new PdfMatrix(managerHeader);
            // The current matrix is combined with a scaling by the reciprocal of the image size,
            // then inverted. For a 200 by 100 image, the scaling factors are 0.005 and 0.01.
            imageMatrix.Multiply(PdfMatrix.ScaledMatrix(1.0 / wrapper.ProcessOutline.Width, 1.0 / wrapper.ProcessOutline.Height));
            imageMatrix.Invert();
            wrapper.DisconnectStub = new NodeInfo(imageMatrix);
            if (pathEnabled != null)
            {
                // The mask loader gets its own matrix built from its own size, because the mask
                // can have different pixel dimensions from the image. Only the mask loader gets a
                // CheckNetwork call.
                PdfMatrix maskMatrix = new PdfMatrix(managerHeader);
                maskMatrix.Multiply(PdfMatrix.ScaledMatrix(1.0 / pathEnabled.ProcessOutline.Width, 1.0 / pathEnabled.ProcessOutline.Height));
                maskMatrix.Invert();
                pathEnabled.DisconnectStub = new NodeInfo(maskMatrix);
                pathEnabled.CheckNetwork();
            }
            versionAvailable.PublishTeltanex();
            lineCollection.PublishTeltanex();
            sessionHandle.PublishTeltanex();
            dataCache.InsertStore();
            propStoreInitialized.RemoveDatabase(1.0);
            // The path is the unit square, so the area drawn is exactly where managerHeader places
            // the image.
            XmlFileInfo unitRect = new XmlFileInfo(new double[4] { 0.0, 0.0, 1.0, 1.0 });
            propStoreInitialized.ProcessRegistry(unitRect, managerHeader, false, sessionHandle);
            QueueHelper queueHelper = urlList.Peek();
            dataCache.ProcessRegistry(queueHelper.pathEnabled.wrapper.X1, queueHelper.pathEnabled.wrapper.Y1, queueHelper.pathEnabled.wrapper.X2, queueHelper.pathEnabled.wrapper.Y2);
            dataCache.HideDockingPane(propStoreInitialized, 0);
            OutlineCollection renderer = messageHandle.BuildNetwork(this.wrapper);
            // The renderer colour is 0 here, because the pixels come from the image loader rather
            // than a flat colour.
            lineInitialized.userDataID = renderer.FindConnection(0);
            renderer.previousVersion = nodeToken[(int)queueHelper.sessionSet];
            if (queueHelper.pathEnabled.pathEnabled != null)
            {
                firstQuery.ListActivity(queueHelper.pathEnabled.pathEnabled, queueHelper.pathEnabled.wrapper.X1, queueHelper.pathEnabled.wrapper.Y1, queueHelper.pathEnabled.wrapper.Width, queueHelper.pathEnabled.wrapper.Height);
                lineInitialized.lineInitialized = firstQuery;
            }
            else
            {
                lineInitialized.lineInitialized = null;
            }
            // Special case for a 1 by 1 target with a MemoryInvoker loader. The first strip of the
            // image stream is read as three bytes per pixel. Every pixel in it is overwritten in
            // place with the integer mean of each channel. For example, pixels (10,20,30) and
            // (30,40,50) both become (20,30,40).
            if (messageHandle.Width == 1 && messageHandle.Height == 1 && wrapper is MemoryInvoker)
            {
                byte[] pixels = (wrapper.ProcessOutline.ImageStream as PdfImageStream).Strips[0];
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
                for (int j = 0; j < pixels.Length; j += 3)
                {
                    pixels[j] = (byte)red;
                    pixels[j + 1] = (byte)green;
                    pixels[j + 2] = (byte)blue;
                }
            }
            lineInitialized.nodeToken = sessionSet;
            addressCache.SplitImage(dataCache, lineInitialized, renderer, wrapper);
            lineInitialized.nodeToken = false;
        }

        /// <summary>
        /// Computes the pixel size of the unit square under managerHeader. Width is the distance
        /// from the image of (0,0) to the image of (1,0), and height is the distance from the image
        /// of (1,0) to the image of (1,1), each rounded to the nearest integer. A scale of 300 by
        /// 150 gives 300 and 150. A 90 degree rotation of the same matrix gives the same two
        /// values.
        /// </summary>
        private void HideAssembly(out int wrapper, out int pathEnabled)
        {
            double originX, originY;
            managerHeader.TransformPoint(0.0, 0.0, out originX, out originY);
            double rightX, rightY;
            managerHeader.TransformPoint(1.0, 0.0, out rightX, out rightY);
            double cornerX, cornerY;
            managerHeader.TransformPoint(1.0, 1.0, out cornerX, out cornerY);
            wrapper = (int)(Math.Sqrt((rightX - originX) * (rightX - originX) + (rightY - originY) * (rightY - originY)) + 0.5);
            pathEnabled = (int)(Math.Sqrt((cornerX - rightX) * (cornerX - rightX) + (cornerY - rightY) * (cornerY - rightY)) + 0.5);
        }

        /// <summary>
        /// Draws an opaque image. The scaling mode is chosen by comparing the target size from
        /// HideAssembly with the image size, and that mode picks one of three loaders, which
        /// ExitVector then draws without a mask.
        /// </summary>
        internal void RebuildBitmap(PdfVisualImage wrapper, double pathEnabled, bool sessionSet, PdfRendererImageOptions managerHeader)
        {
            int targetWidth, targetHeight;
            HideAssembly(out targetWidth, out targetHeight);
            OptionsLoader optionsLoader = null;
            PdfRendererImageScalingMode scalingMode = PdfRendererImageScalingMode.Bicubic;
            // Upscaling applies when the target is larger than the image in either dimension, even
            // if the other dimension shrinks. For example, a 50 by 10 image drawn at 40 by 20 uses
            // OpaqueImageUpscalingMode.
            scalingMode = ((targetWidth > wrapper.Width || targetHeight > wrapper.Height) ? managerHeader.OpaqueImageUpscalingMode : managerHeader.OpaqueImageDownscalingMode);
            switch (scalingMode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    // The alpha argument becomes a byte rounded to the nearest value: 1.0 gives
                    // 255 and 0.5 gives 128.
                    optionsLoader = new ResourceDesigner(wrapper, null, (byte)(pathEnabled * 255.0 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    optionsLoader = new MemoryInvoker(wrapper, null, (byte)(pathEnabled * 255.0 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    // Only the Bicubic case builds a NodeLayout, set up through CheckCommand with
                    // a new BuilderList, and passes it to its loader.
                    NodeLayout layout = new NodeLayout();
                    layout.CheckCommand(new BuilderList(), true);
                    optionsLoader = new ResourceToken(wrapper, null, layout, (byte)(pathEnabled * 255.0 + 0.5));
                    break;
            }
            ExitVector(optionsLoader, null, sessionSet);
        }

        /// <summary>
        /// Draws an image that carries a mask. A mask loader is built first from the mask's bit
        /// depth. The image loader is then picked from the transparent scaling modes, and both are
        /// passed to ExitVector.
        /// </summary>
        internal void CopyTeltanex(PdfVisualImage wrapper, double pathEnabled, bool sessionSet, PdfRendererImageOptions managerHeader)
        {
            int targetWidth, targetHeight;
            HideAssembly(out targetWidth, out targetHeight);
            OptionsLoader optionsLoader = null;
            OptionsLoader maskLoader = null;
            if (wrapper.Mask != null)
            {
                // Only bit depths of 8 and 1 produce a mask loader. Any other value leaves
                // maskLoader null, and the image is drawn with no mask loader.
                switch (wrapper.Mask.BitsPerComponent)
                {
                    case 8:
                        // The layout-based mask loader is used when the mask is not being enlarged
                        // in either dimension, or when the mask asks for interpolation. Otherwise
                        // the loader without a layout is used.
                        if ((targetWidth <= wrapper.Mask.Width && targetHeight <= wrapper.Mask.Height) || wrapper.Mask.Interpolate)
                        {
                            NodeLayout maskLayout = new NodeLayout();
                            maskLayout.CheckCommand(new BuilderList(), true);
                            maskLoader = new ComponentOptions(wrapper.Mask, null, maskLayout, (byte)(pathEnabled * 255.0 + 0.5));
                            break;
                        }
                        maskLoader = new ComponentStream(wrapper.Mask, null, (byte)(pathEnabled * 255.0 + 0.5));
                        break;
                    case 1:
                        {
                            // The same fixed 8-byte table goes to whichever 1-bit mask loader is
                            // built.
                            byte[] mask = new byte[8] { 0, 0, 0, 255, 255, 255, 255, 255 };
                            if ((targetWidth <= wrapper.Mask.Width && targetHeight <= wrapper.Mask.Height) || wrapper.Mask.Interpolate)
                            {
                                NodeLayout maskLayout = new NodeLayout();
                                maskLayout.CheckCommand(new BuilderList(), true);
                                maskLoader = new ConditionStream(wrapper.Mask, null, maskLayout, mask, (byte)(pathEnabled * 255.0 + 0.5));
                            }
                            else
                            {
                                maskLoader = new ComponentService(wrapper.Mask, null, mask, (byte)(pathEnabled * 255.0 + 0.5));
                            }
                            break;
                        }
                }
            }
            PdfRendererImageScalingMode scalingMode = PdfRendererImageScalingMode.Bicubic;
            scalingMode = ((targetWidth > wrapper.Width || targetHeight > wrapper.Height) ? managerHeader.TransparentImageUpscalingMode : managerHeader.TransparentImageDownscalingMode);
            switch (scalingMode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    // In the NearestNeighbour case the image loader is built without the mask
                    // loader. ExitVector still receives the mask loader and sets up its matrix.
                    optionsLoader = new EditorSite(wrapper, null, (byte)(pathEnabled * 255.0 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    optionsLoader = new GroupType(wrapper, null, (byte)(pathEnabled * 255.0 + 0.5), maskLoader);
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    NodeLayout layout = new NodeLayout();
                    layout.CheckCommand(new BuilderList(), true);
                    optionsLoader = new TextFileList(wrapper, null, layout, (byte)(pathEnabled * 255.0 + 0.5), maskLoader);
                    break;
            }
            ExitVector(optionsLoader, maskLoader, sessionSet);
        }

        /// <summary>
        /// Draws an image using the IndexedImage scaling options. The upscale and downscale choice
        /// follows the same size comparison as RebuildBitmap.
        /// </summary>
        internal void UncheckPage(PdfVisualImage wrapper, double pathEnabled, bool sessionSet, PdfRendererImageOptions managerHeader)
        {
            int targetWidth, targetHeight;
            HideAssembly(out targetWidth, out targetHeight);
            OptionsLoader optionsLoader = null;
            PdfRendererImageScalingMode scalingMode = PdfRendererImageScalingMode.Bicubic;
            scalingMode = ((targetWidth > wrapper.Width || targetHeight > wrapper.Height) ? managerHeader.IndexedImageUpscalingMode : managerHeader.IndexedImageDownscalingMode);
            switch (scalingMode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    optionsLoader = new ComponentStream(wrapper, null, (byte)(pathEnabled * 255.0 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    optionsLoader = new Menu(wrapper, null, (byte)(pathEnabled * 255.0 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    NodeLayout layout = new NodeLayout();
                    layout.CheckCommand(new BuilderList(), true);
                    optionsLoader = new ComponentOptions(wrapper, null, layout, (byte)(pathEnabled * 255.0 + 0.5));
                    break;
            }
            ExitVector(optionsLoader, null, sessionSet);
        }

        /// <summary>
        /// Draws an image with an extra byte array that each loader receives, using the
        /// IndexedImage scaling options. The alpha is the double argument here and the bool comes
        /// fourth.
        /// </summary>
        internal void AttachToolbox(PdfVisualImage wrapper, byte[] pathEnabled, double sessionSet, bool managerHeader, PdfRendererImageOptions previousSession)
        {
            int targetWidth, targetHeight;
            HideAssembly(out targetWidth, out targetHeight);
            OptionsLoader optionsLoader = null;
            PdfRendererImageScalingMode scalingMode = PdfRendererImageScalingMode.Bicubic;
            scalingMode = ((targetWidth > wrapper.Width || targetHeight > wrapper.Height) ? previousSession.IndexedImageUpscalingMode : previousSession.IndexedImageDownscalingMode);
            switch (scalingMode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    optionsLoader = new ComponentService(wrapper, null, pathEnabled, (byte)(sessionSet * 255.0 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    optionsLoader = new TreeNodeCollection(wrapper, null, pathEnabled, (byte)(sessionSet * 255.0 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    NodeLayout layout = new NodeLayout();
                    layout.CheckCommand(new BuilderList(), true);
                    optionsLoader = new ConditionStream(wrapper, null, layout, pathEnabled, (byte)(sessionSet * 255.0 + 0.5));
                    break;
            }
            ExitVector(optionsLoader, null, managerHeader);
        }

        /// <summary>
        /// Same shape as AttachToolbox, but it reads the BlackWhiteImage scaling options and uses
        /// ActivityOptions in the Bicubic case.
        /// </summary>
        internal void Show(PdfVisualImage wrapper, byte[] pathEnabled, double sessionSet, bool managerHeader, PdfRendererImageOptions previousSession)
        {
            int targetWidth, targetHeight;
            HideAssembly(out targetWidth, out targetHeight);
            OptionsLoader optionsLoader = null;
            PdfRendererImageScalingMode scalingMode = PdfRendererImageScalingMode.Bicubic;
            scalingMode = ((targetWidth > wrapper.Width || targetHeight > wrapper.Height) ? previousSession.BlackWhiteImageUpscalingMode : previousSession.BlackWhiteImageDownscalingMode);
            switch (scalingMode)
            {
                case PdfRendererImageScalingMode.NearestNeighbour:
                    optionsLoader = new ComponentService(wrapper, null, pathEnabled, (byte)(sessionSet * 255.0 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bilinear:
                    optionsLoader = new TreeNodeCollection(wrapper, null, pathEnabled, (byte)(sessionSet * 255.0 + 0.5));
                    break;
                case PdfRendererImageScalingMode.Bicubic:
                    NodeLayout layout = new NodeLayout();
                    layout.CheckCommand(new BuilderList(), true);
                    optionsLoader = new ActivityOptions(wrapper, null, layout, pathEnabled, (byte)(sessionSet * 255.0 + 0.5));
                    break;
            }
            ExitVector(optionsLoader, null, managerHeader);
        }

        /// <summary>
        /// Copies the whole source surface, from its bounds' top-left corner at its full width and
        /// height, to the given position, with no mask and 0 as the last argument.
        /// </summary>
        internal void UncheckWindow(PdfRenderingSurface wrapper, int pathEnabled, int sessionSet)
        {
            UncheckWindow(wrapper, wrapper.Bounds.X1, wrapper.Bounds.Y1, wrapper.Width, wrapper.Height, pathEnabled, sessionSet, null, 0);
        }

        /// <summary>
        /// Copies a region of a source surface onto this surface. The argument order is source x,
        /// source y, width, height, destination x, destination y, then an optional mask and an int.
        /// The top state's blend entry is applied, but its box and mask are not added here.
        /// </summary>
        internal void UncheckWindow(PdfRenderingSurface wrapper, int pathEnabled, int sessionSet, int managerHeader, int previousSession, int previousVersion, int urlList, IMaskRenderingSurface nodeToken, int lineInitialized)
        {
            OutlineCollection outlineCollection = messageHandle.BuildNetwork(this.wrapper);
            QueueHelper queueHelper = this.urlList.Peek();
            outlineCollection.previousVersion = this.nodeToken[(int)queueHelper.sessionSet];
            outlineCollection.SelectToolbox(wrapper, pathEnabled, sessionSet, managerHeader, previousSession, previousVersion, urlList, nodeToken, lineInitialized);
        }

        /// <summary>
        /// Fills the top state's box with a tiling pattern. Tiles are copied onto a scratch surface
        /// the size of the box, then that surface is copied back at the box's corner through the
        /// top state's mask, scaled by the alpha argument. Nothing is drawn when the box has zero
        /// width or height.
        /// </summary>
        internal void NavigateProcess(GraphicPattern wrapper, double pathEnabled)
        {
            QueueHelper queueHelper = urlList.Peek();
            if (queueHelper.pathEnabled.wrapper.Width != 0 && queueHelper.pathEnabled.wrapper.Height != 0)
            {
                BoundingBox boundingBox = queueHelper.pathEnabled.wrapper;
                PdfRenderingSurface tile = wrapper.Tile;
                PdfMatrix patternMatrix = new PdfMatrix(previousVersion);
                patternMatrix.Multiply(wrapper.Matrix);
                // The fast path requires the pattern's box to be exactly (0, 0, XStep, YStep) and
                // the combined matrix to be only scaled or rotated by 90 degrees. In that case
                // tiles are placed by integer offsets instead of transforming each grid point.
                bool axisAligned = wrapper.Bbox[0] == 0.0 && wrapper.Bbox[1] == 0.0 && wrapper.Bbox[2] == wrapper.XStep && wrapper.Bbox[3] == wrapper.YStep && (patternMatrix.IsScaled() || patternMatrix.Is90Rotated());
                double[] tileRect = patternMatrix.TransformRectangle(wrapper.Bbox[0], wrapper.Bbox[1], wrapper.Bbox[2], wrapper.Bbox[3]);
                double tileWidth = tileRect[2] - tileRect[0];
                double tileHeight = tileRect[3] - tileRect[1];
                // The tile's device size is truncated to get whole-pixel steps. A zero step is
                // raised to 1 so that the integer divisions below never divide by zero, for
                // example when a tile is 0.4 pixels wide.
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
                // The box is mapped back into pattern space to find which grid cells can touch it.
                // With XStep 10, a pattern box of 0..10 and a pattern-space span of 25 to 47,
                // columns run from floor((25-10)/10) = 1 to ceil(47/10) = 5.
                double[] area = inverseMatrix.TransformRectangle(boundingBox.X1, boundingBox.Y1, boundingBox.X2, boundingBox.Y2);
                int firstColumn = (int)Math.Floor((area[0] - wrapper.Bbox[2]) / wrapper.XStep);
                int lastColumn = (int)Math.Ceiling((area[2] - wrapper.Bbox[0]) / wrapper.XStep);
                int firstRow = (int)Math.Floor((area[1] - wrapper.Bbox[3]) / wrapper.YStep);
                int lastRow = (int)Math.Ceiling((area[3] - wrapper.Bbox[1]) / wrapper.YStep);
                if (axisAligned)
                {
                    int originX = (int)(patternMatrix.TX + 0.5);
                    int originY = (int)(patternMatrix.TY + 0.5);
                    // The ranges are widened using device integers. Division in C# truncates
                    // toward zero, so a start left of the origin is decremented to floor it. For
                    // example, X1 = -5 with origin 0 and step 10 gives 0, which becomes -1.
                    int startColumn = (boundingBox.X1 - originX) / stepX;
                    if (boundingBox.X1 < originX)
                    {
                        startColumn--;
                    }
                    if (startColumn < firstColumn)
                    {
                        firstColumn = startColumn;
                    }
                    // An end at or left of the origin is decremented the same way. The ranges only
                    // ever grow here, never shrink.
                    int endColumn = (boundingBox.X2 - originX) / stepX;
                    if (boundingBox.X2 <= originX)
                    {
                        endColumn--;
                    }
                    if (endColumn > lastColumn)
                    {
                        lastColumn = endColumn;
                    }
                    int startRow = (boundingBox.Y1 - originY) / stepY;
                    if (boundingBox.Y1 < originY)
                    {
                        startRow--;
                    }
                    if (startRow < firstRow)
                    {
                        firstRow = startRow;
                    }
                    int endRow = (boundingBox.Y2 - originY) / stepY;
                    if (boundingBox.Y2 <= originY)
                    {
                        endRow--;
                    }
                    if (endRow > lastRow)
                    {
                        lastRow = endRow;
                    }
                }
                double offsetX = tileRect[0] - patternMatrix.TX;
                double offsetY = tileRect[1] - patternMatrix.TY;
                // The scratch surface is the size of the box at (0, 0), so tile positions below
                // are measured from the box's top-left corner.
                PdfRenderingSurface surface = messageHandle.CreateCompatibleSurface(0, 0, boundingBox.Width, boundingBox.Height);
                // The tile renderer shares this instance's int settings and the ToolboxQueue
                // array, but has its own state stack with a base state covering the scratch
                // surface.
                DirectorySet tileRenderer = new DirectorySet(surface, this.wrapper, this.pathEnabled, addressCache.wrapper);
                // A non-zero ArgbFill recolours the tile's opaque pixels in place before any copy,
                // so the tile object itself is changed.
                if (wrapper.ArgbFill != 0)
                {
                    tile.SetColorForOpaquePixels(wrapper.ArgbFill);
                }
                // When the first column still starts right of the box's left edge, one more column
                // is added in front so that no gap is left. The same check is then made for the
                // first row.
                int left = (int)(patternMatrix.TX + (double)firstColumn * tileWidth + 0.5) - boundingBox.X1;
                if (left > 0)
                {
                    firstColumn--;
                }
                int top = (int)(patternMatrix.TY + (double)firstRow * tileHeight + 0.5) - boundingBox.Y1;
                if (top > 0)
                {
                    firstRow--;
                }
                IMaskRenderingSurface mask = queueHelper.pathEnabled.pathEnabled;
                if (axisAligned)
                {
                    for (int i = firstColumn; i <= lastColumn; i++)
                    {
                        left = (int)(patternMatrix.TX + (double)i * tileWidth + 0.5) - boundingBox.X1;
                        // Tiles lying wholly left of, or at or past the right of, the scratch
                        // surface are skipped.
                        if (left + wrapper.Tile.Bounds.Width < 0 || left >= boundingBox.Width)
                        {
                            continue;
                        }
                        int sourceX;
                        int targetX;
                        int width;
                        // A tile that starts left of the surface is clipped: the source starts
                        // -left pixels in and the width shrinks by the same amount. For example,
                        // left = -3 with a 10 pixel tile copies 7 pixels from source x 3 to target
                        // x 0. The width is then cut to the surface's right edge.
                        if (left < 0)
                        {
                            sourceX = -left;
                            targetX = 0;
                            width = wrapper.Tile.Bounds.Width + left;
                        }
                        else
                        {
                            sourceX = 0;
                            targetX = left;
                            width = wrapper.Tile.Bounds.Width;
                        }
                        if (targetX + width > boundingBox.Width)
                        {
                            width = boundingBox.Width - targetX;
                        }
                        // Rows are clipped the same way as columns, with the height reduced by the
                        // source offset and by the surface's bottom edge.
                        for (int j = firstRow; j <= lastRow; j++)
                        {
                            top = (int)(patternMatrix.TY + (double)j * tileHeight + 0.5) - boundingBox.Y1;
                            if (top + wrapper.Tile.Bounds.Height < 0 || top >= boundingBox.Height)
                            {
                                continue;
                            }
                            int sourceY;
                            int targetY;
                            int height;
                            if (top < 0)
                            {
                                sourceY = -top;
                                targetY = 0;
                                height = wrapper.Tile.Bounds.Height - sourceY;
                            }
                            else
                            {
                                sourceY = 0;
                                targetY = top;
                                height = wrapper.Tile.Bounds.Height;
                            }
                            if (targetY + height > boundingBox.Height)
                            {
                                height = boundingBox.Height - targetY;
                            }
                            tileRenderer.UncheckWindow(tile, sourceX, sourceY, width, height, targetX, targetY, null, 0);
                        }
                    }
                }
                else
                {
                    for (int k = firstColumn; k <= lastColumn; k++)
                    {
                        for (int l = firstRow; l <= lastRow; l++)
                        {
                            // Off the fast path, each grid point is transformed through the
                            // pattern matrix, and the tile's transformed box offset is added to
                            // find its device corner. Each tile is rounded to the nearest pixel
                            // independently.
                            double pointX = (double)k * wrapper.XStep;
                            double pointY = (double)l * wrapper.YStep;
                            patternMatrix.TransformPoint(ref pointX, ref pointY);
                            left = (int)(pointX + offsetX + 0.5) - boundingBox.X1;
                            if (left + wrapper.Tile.Width < 0 || left >= boundingBox.Width)
                            {
                                continue;
                            }
                            top = (int)(pointY + offsetY + 0.5) - boundingBox.Y1;
                            if (top + wrapper.Tile.Height < 0 || top >= boundingBox.Height)
                            {
                                continue;
                            }
                            int sourceX;
                            int targetX;
                            int width;
                            if (left < 0)
                            {
                                sourceX = -left;
                                targetX = 0;
                                width = wrapper.Tile.Width + left;
                            }
                            else
                            {
                                sourceX = 0;
                                targetX = left;
                                width = wrapper.Tile.Width;
                            }
                            if (targetX + width > boundingBox.Width)
                            {
                                width = boundingBox.Width - targetX;
                            }
                            int sourceY;
                            int targetY;
                            int height;
                            if (top < 0)
                            {
                                sourceY = -top;
                                targetY = 0;
                                height = wrapper.Tile.Height - sourceY;
                            }
                            else
                            {
                                sourceY = 0;
                                targetY = top;
                                height = wrapper.Tile.Height;
                            }
                            if (targetY + height > boundingBox.Height)
                            {
                                height = boundingBox.Height - targetY;
                            }
                            tileRenderer.UncheckWindow(tile, sourceX, sourceY, width, height, targetX, targetY, null, 0);
                        }
                    }
                }
                // The alpha is applied by adjusting the top state's mask object itself, scaled by
                // 255 and rounded. The change therefore stays on that mask after this call.
                // Without a mask, the alpha is not applied.
                if (mask != null)
                {
                    mask.Adjust((byte)(255.0 * pathEnabled + 0.5));
                }
                UncheckWindow(surface, 0, 0, surface.Width, surface.Height, boundingBox.X1, boundingBox.Y1, mask, 0);
            }
        }

        /// <summary>
        /// Same tiling as NavigateProcess, with two differences. Pattern space is found from (0, 0)
        /// to the box's bottom-right corner, and on the fast path tile positions are measured from
        /// the device origin instead of the box's top-left corner. The off-fast-path loop still
        /// subtracts the box corner, and the result is copied back at the box corner through the
        /// mask.
        /// </summary>
        internal void SaveDomain(GraphicPattern wrapper, double pathEnabled)
        {
            QueueHelper queueHelper = urlList.Peek();
            if (queueHelper.pathEnabled.wrapper.Width != 0 && queueHelper.pathEnabled.wrapper.Height != 0)
            {
                BoundingBox boundingBox = queueHelper.pathEnabled.wrapper;
                PdfRenderingSurface tile = wrapper.Tile;
                PdfMatrix patternMatrix = new PdfMatrix(previousVersion);
                patternMatrix.Multiply(wrapper.Matrix);
                bool axisAligned = wrapper.Bbox[0] == 0.0 && wrapper.Bbox[1] == 0.0 && wrapper.Bbox[2] == wrapper.XStep && wrapper.Bbox[3] == wrapper.YStep && (patternMatrix.IsScaled() || patternMatrix.Is90Rotated());
                double[] tileRect = patternMatrix.TransformRectangle(wrapper.Bbox[0], wrapper.Bbox[1], wrapper.Bbox[2], wrapper.Bbox[3]);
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
                // The span starts at (0, 0) rather than at the box's top-left corner, so the
                // column and row ranges also cover the area between the origin and the box.
                double[] area = inverseMatrix.TransformRectangle(0.0, 0.0, boundingBox.X2, boundingBox.Y2);
                int firstColumn = (int)Math.Floor((area[0] - wrapper.Bbox[2]) / wrapper.XStep);
                int lastColumn = (int)Math.Ceiling((area[2] - wrapper.Bbox[0]) / wrapper.XStep);
                int firstRow = (int)Math.Floor((area[1] - wrapper.Bbox[3]) / wrapper.YStep);
                int lastRow = (int)Math.Ceiling((area[3] - wrapper.Bbox[1]) / wrapper.YStep);
                if (axisAligned)
                {
                    int originX = (int)(patternMatrix.TX + 0.5);
                    int originY = (int)(patternMatrix.TY + 0.5);
                    int startColumn = (boundingBox.X1 - originX) / stepX;
                    if (boundingBox.X1 < originX)
                    {
                        startColumn--;
                    }
                    if (startColumn < firstColumn)
                    {
                        firstColumn = startColumn;
                    }
                    int endColumn = (boundingBox.X2 - originX) / stepX;
                    if (boundingBox.X2 <= originX)
                    {
                        endColumn--;
                    }
                    if (endColumn > lastColumn)
                    {
                        lastColumn = endColumn;
                    }
                    int startRow = (boundingBox.Y1 - originY) / stepY;
                    if (boundingBox.Y1 < originY)
                    {
                        startRow--;
                    }
                    if (startRow < firstRow)
                    {
                        firstRow = startRow;
                    }
                    int endRow = (boundingBox.Y2 - originY) / stepY;
                    if (boundingBox.Y2 <= originY)
                    {
                        endRow--;
                    }
                    if (endRow > lastRow)
                    {
                        lastRow = endRow;
                    }
                }
                double offsetX = tileRect[0] - patternMatrix.TX;
                double offsetY = tileRect[1] - patternMatrix.TY;
                PdfRenderingSurface surface = messageHandle.CreateCompatibleSurface(0, 0, boundingBox.Width, boundingBox.Height);
                DirectorySet tileRenderer = new DirectorySet(surface, this.wrapper, this.pathEnabled, addressCache.wrapper);
                if (wrapper.ArgbFill != 0)
                {
                    tile.SetColorForOpaquePixels(wrapper.ArgbFill);
                }
                // Unlike NavigateProcess, the box's left and top edges are not subtracted here.
                // The extra-column and extra-row checks therefore compare against device
                // coordinate 0.
                int left = (int)(patternMatrix.TX + (double)firstColumn * tileWidth - 0.0 + 0.5);
                if (left > 0)
                {
                    firstColumn--;
                }
                int top = (int)(patternMatrix.TY + (double)firstRow * tileHeight - 0.0 + 0.5);
                if (top > 0)
                {
                    firstRow--;
                }
                IMaskRenderingSurface mask = queueHelper.pathEnabled.pathEnabled;
                if (axisAligned)
                {
                    for (int i = firstColumn; i <= lastColumn; i++)
                    {
                        // On the fast path, tile positions are device coordinates used directly as
                        // scratch-surface coordinates. Tiles are then skipped or clipped against
                        // the scratch surface's width and height.
                        left = (int)(patternMatrix.TX + (double)i * tileWidth - 0.0 + 0.5);
                        if (left + wrapper.Tile.Bounds.Width < 0 || left >= boundingBox.Width)
                        {
                            continue;
                        }
                        int sourceX;
                        int targetX;
                        int width;
                        if (left < 0)
                        {
                            sourceX = -left;
                            targetX = 0;
                            width = wrapper.Tile.Bounds.Width + left;
                        }
                        else
                        {
                            sourceX = 0;
                            targetX = left;
                            width = wrapper.Tile.Bounds.Width;
                        }
                        if (targetX + width > boundingBox.Width)
                        {
                            width = boundingBox.Width - targetX;
                        }
                        for (int j = firstRow; j <= lastRow; j++)
                        {
                            top = (int)(patternMatrix.TY + (double)j * tileHeight - 0.0 + 0.5);
                            if (top + wrapper.Tile.Bounds.Height < 0 || top >= boundingBox.Height)
                            {
                                continue;
                            }
                            int sourceY;
                            int targetY;
                            int height;
                            if (top < 0)
                            {
                                sourceY = -top;
                                targetY = 0;
                                height = wrapper.Tile.Bounds.Height - sourceY;
                            }
                            else
                            {
                                sourceY = 0;
                                targetY = top;
                                height = wrapper.Tile.Bounds.Height;
                            }
                            if (targetY + height > boundingBox.Height)
                            {
                                height = boundingBox.Height - targetY;
                            }
                            tileRenderer.UncheckWindow(tile, sourceX, sourceY, width, height, targetX, targetY, null, 0);
                        }
                    }
                }
                else
                {
                    for (int k = firstColumn; k <= lastColumn; k++)
                    {
                        for (int l = firstRow; l <= lastRow; l++)
                        {
                            double pointX = (double)k * wrapper.XStep;
                            double pointY = (double)l * wrapper.YStep;
                            patternMatrix.TransformPoint(ref pointX, ref pointY);
                            // This loop does subtract the box's corner, so its tiles are
                            // positioned relative to the box, as in NavigateProcess.
                            left = (int)(pointX + offsetX + 0.5) - boundingBox.X1;
                            if (left + wrapper.Tile.Width < 0 || left >= boundingBox.Width)
                            {
                                continue;
                            }
                            top = (int)(pointY + offsetY + 0.5) - boundingBox.Y1;
                            if (top + wrapper.Tile.Height < 0 || top >= boundingBox.Height)
                            {
                                continue;
                            }
                            int sourceX;
                            int targetX;
                            int width;
                            if (left < 0)
                            {
                                sourceX = -left;
                                targetX = 0;
                                width = wrapper.Tile.Width + left;
                            }
                            else
                            {
                                sourceX = 0;
                                targetX = left;
                                width = wrapper.Tile.Width;
                            }
                            if (targetX + width > boundingBox.Width)
                            {
                                width = boundingBox.Width - targetX;
                            }
                            int sourceY;
                            int targetY;
                            int height;
                            if (top < 0)
                            {
                                sourceY = -top;
                                targetY = 0;
                                height = wrapper.Tile.Height - sourceY;
                            }
                            else
                            {
                                sourceY = 0;
                                targetY = top;
                                height = wrapper.Tile.Height;
                            }
                            if (targetY + height > boundingBox.Height)
                            {
                                height = boundingBox.Height - targetY;
                            }
                            tileRenderer.UncheckWindow(tile, sourceX, sourceY, width, height, targetX, targetY, null, 0);
                        }
                    }
                }
                // As in NavigateProcess, the alpha changes the top state's shared mask in place
                // before the scratch surface is copied back at the box corner.
                if (mask != null)
                {
                    mask.Adjust((byte)(255.0 * pathEnabled + 0.5));
                }
                UncheckWindow(surface, 0, 0, surface.Width, surface.Height, boundingBox.X1, boundingBox.Y1, mask, 0);
            }
        }
    }
}
