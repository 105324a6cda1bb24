/*
 * Draws one PDF annotation into a document view. It splits the annotation's pixel box into tiles
 * of at most 512 by 512, caches the rendered tiles per int partition in the inherited
 * parentVersion table, and paints them at native size or stretched by two scale factors.
 * SelectBookmark must run first: it fixes the pixel size, the reference size and the screen offset
 * that every later hit test, tiling and drawing call reads. DeleteSolution works out which tiles
 * the view needs and fetches the missing ones; DetachActivator, PublishPath and PrintAspect paint
 * them and can finish with a selection overlay. ProcessEmulator picks a subclass by annotation
 * type.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using MivaFen;
using MivaFen.Annotations;
using MivaFen.Forms;
using MivaFen.Graphics;
using MivaFen.View.Annotations;
using MivaFen.View.Forms;

namespace MivaFen.View.Win
{
    /// <summary>
    /// Keeps two sets of geometry for the annotation. One is the current pixel size and screen
    /// offset, which SelectBookmark sets. The other is a reference size, against which ShowWindow
    /// measures the horizontal and vertical scale factors that the scaled branch of PrintAspect
    /// uses.
    /// </summary>
    internal class EmulatorInvoker : MemoryContext
    {
        #region Fields

        /// <summary>
        /// When true, the next DetachActivator that reaches the drawing stage repaints the whole
        /// annotation rectangle through ProcessForm.PrintAspect instead of drawing tile by tile,
        /// and then clears the flag. EnableDrive and FormatPlugin set it.
        /// </summary>
        private bool syncObjectDisposed;

        #endregion

        #region Constructors
        /// <summary>
        /// Stores the serializer before the annotation. The scale factors start at 1, so scaled
        /// drawing matches native size until ShowWindow changes them.
        /// </summary>
        protected EmulatorInvoker(PdfVisualAnnotation activeManager, PluginSerializer dataPosition)
        {
            ProcessForm = dataPosition;
            BatchBuildAssistant = activeManager;

            firstGenerator = currentCaption = 1;

            syncObjectDisposed = false;
            // The aspect ratio is width over height of the visual rectangle. For example, 200 by
            // 100 gives 2.
            rootUrl = activeManager.VisualRectangle.Width / activeManager.VisualRectangle.Height;
        }
        #endregion
        #region Properties
        internal PluginSerializer ProcessForm
        {
            get
            {
                return captionID;
            }
            set
            {
                captionID = value;
            }
        }
        internal PdfVisualAnnotation BatchBuildAssistant
        {
            get
            {
                return lastCancel;
            }
            set
            {
                lastCancel = value;
            }
        }
        /// <summary>
        /// Returns the ratio computed in the constructor. No other member assigns rootUrl, so later
        /// geometry changes never update it.
        /// </summary>
        internal double GenerateSolution
        {
            get
            {
                return rootUrl;
            }
        }
        /// <summary>
        /// Gives the screen X of the annotation's left edge. It is the same sum that ExitProject,
        /// SelectDockingPane and the tile methods use as the left bound.
        /// </summary>
        internal int AddCommand
        {
            get
            {
                return filterHandle + ProcessForm.ToggleStub;
            }
        }
        /// <summary>
        /// Gives the screen Y of the annotation's top edge. It is the vertical counterpart of
        /// AddCommand.
        /// </summary>
        internal int DisposeToolbox
        {
            get
            {
                return dataSet + ProcessForm.CheckPage;
            }
        }
        /// <summary>
        /// Moves the annotation's standard rectangle so that it starts at the origin and keeps only
        /// its size. For example, LLX 100, LLY 200, URX 300, URY 260 becomes (0, 0, 200, 60).
        /// </summary>
        internal override PdfStandardRectangle SaveDomain
        {
            get
            {
                PdfStandardRectangle bounds = BatchBuildAssistant.Annotation.Page.ConvertVisualRectangleToStandardRectangle(BatchBuildAssistant.Annotation.VisualRectangle);
                bounds = new PdfStandardRectangle(0, 0, bounds.URX - bounds.LLX, bounds.URY - bounds.LLY);
                return bounds;
            }
        }
        internal override int CheckDevice
        {
            get
            {
                return BatchBuildAssistant.Annotation.Page.Rotation;
            }
        }

        /// <summary>
        /// When true, PublishPath and PrintAspect end by drawing the selection overlay through
        /// ReduceAspect. DetachActivator does so only when SaveForm is also true.
        /// </summary>
        internal bool ShowPage
        {
            get
            {
                return timerDisposed;
            }
            set
            {
                timerDisposed = value;
            }
        }

        /// <summary>
        /// When true, ReduceAspect asks ExtractXmlFile which overlay renderer index to use;
        /// otherwise it uses index 0.
        /// </summary>
        internal bool FindPath
        {
            get
            {
                return lockAvailable;
            }
            set
            {
                lockAvailable = value;
            }
        }

        /// <summary>
        /// Holds an arbitrary object for callers. No other member of this class reads it.
        /// </summary>
        internal object CloneTextFile
        {
            get
            {
                return previousContainer;
            }
            set
            {
                previousContainer = value;
            }
        }
        #endregion
        /// <summary>
        /// Sets each scale to the current size divided by the reference size. For example, a width
        /// of 200 over a reference of 100 gives 2.0. The casts to double keep the integer sizes
        /// from truncating the ratio.
        /// </summary>
        internal void ShowWindow(bool activeManager)
        {
            firstGenerator = (double)previousCaption / (double)queryInstance;
            currentCaption = (double)optionsLength / (double)versionCollection;

            // Passing true makes the current size the new reference, so the next call measures
            // change from this point and starts at 1.0.
            if (activeManager == true)
            {
                queryInstance = previousCaption;
                versionCollection = optionsLength;
            }

        }

        /// <summary>
        /// Schedules a full repaint through the serializer on the next DetachActivator draw.
        /// </summary>
        internal void EnableDrive()
        {
            syncObjectDisposed = true;
        }
        /// <summary>
        /// Tests the annotation's screen rectangle against a view of the given size anchored at (0,
        /// 0). It does this through the static MemoryContext helper.
        /// </summary>
        internal override bool SelectDockingPane(int activeManager, int dataPosition)
        {
            return MemoryContext.SelectDockingPane(ProcessForm.ToggleStub + filterHandle, ProcessForm.CheckPage + dataSet, previousCaption, optionsLength, 0, 0, activeManager, dataPosition);
        }

        /// <summary>
        /// Paints every cached tile of the current partition at native size. The inherited
        /// nextFilter flag must be true, or nothing is drawn.
        /// </summary>
        internal override void PublishPath(System.Drawing.Graphics activeManager)
        {
            if (nextFilter == false)
            {
                return;
            }

            int collection = SortPartition();

            foreach (var dataPosition in parentVersion[collection])
            {
                GroupInfo folderList = dataPosition.Value;

                if (dataPosition.Value.SortIcon != null)
                {
                    // This position adds the inherited ToggleStub and CheckPage. PrintAspect and
                    // DetachActivator add filterHandle and dataSet at this point instead.
                    activeManager.DrawImageUnscaled(dataPosition.Value.SortIcon.BuildPage, ProcessForm.ToggleStub + ToggleStub + folderList.PublishPlugin, ProcessForm.CheckPage + CheckPage + folderList.ViewOutline);
                }
            }

            if (ShowPage == true)
            {
                ReduceAspect(activeManager, FindPath);
            }

        }

        /// <summary>
        /// Delivers newly rendered tiles for one partition. When the bool is true, it first lets
        /// DisposePage release the tiles the lock does not keep. It then stops if drawing is off or
        /// if the given partition is no longer the one SortPartition reports, so stale results are
        /// never painted.
        /// </summary>
        internal override void DetachActivator(IEnumerable<GroupInfo> activeManager, bool dataPosition, int nextFilter)
        {
            if (dataPosition == true)
            {
                DisposePage(activeManager, true, nextFilter);
            }
            if (this.nextFilter == false)
            {
                return;
            }

            int collection = SortPartition();



            if (collection != nextFilter)
            {
                return;
            }
            NavigateOutline(activeManager);

            // When there is no serializer, no view is available to paint into. In that case both
            // the incoming tiles and every cached tile of that partition are disposed, and that
            // partition's cache is emptied.
            if (ProcessForm != null)
            {
                PdfDocumentView documentView = ProcessForm.CopyLine;

                if (documentView != null)
                {
                    if (!documentView.IsDisposed)
                    {
                        Size viewSize = documentView.AllocateProcess;

                        // Paints only when the annotation's screen rectangle passes the visibility
                        // test against the view's current size.
                        if (SelectDockingPane(viewSize.Width, viewSize.Height))
                        {
                            using (System.Drawing.Graphics listChapter = documentView.CreateGraphics())
                            {
                                if (this.syncObjectDisposed == true)
                                {
                                    ProcessForm.PrintAspect(listChapter, new Rectangle(ProcessForm.ToggleStub + filterHandle, ProcessForm.CheckPage + dataSet, previousCaption, optionsLength), false, null);
                                    this.syncObjectDisposed = false;
                                }
                                else
                                {
                                    // Clips to the visible view area so that tiles reaching past
                                    // the edge are cut off.
                                    listChapter.SetClip(new Rectangle(0, 0, viewSize.Width, viewSize.Height));


                                    foreach (GroupInfo viewXmlChanges in activeManager)
                                    {
                                        // Skips incoming tiles that DeleteSolution did not keep in
                                        // the cache. It also skips tiles whose PrintMenu differs
                                        // from RegisterCommand.
                                        if (parentVersion[nextFilter].ContainsKey(viewXmlChanges.RegisterLine))
                                        {
                                            if (viewXmlChanges.PrintMenu == RegisterCommand)
                                            {
                                                listChapter.DrawImageUnscaled(viewXmlChanges.SortIcon.BuildPage, ProcessForm.ToggleStub + ToggleStub + viewXmlChanges.PublishPlugin, ProcessForm.CheckPage + CheckPage + viewXmlChanges.ViewOutline);
                                            }
                                        }
                                    }



                                }
                                if (SaveForm == true && ShowPage == true)
                                {
                                    int collectionFar = ExtractXmlFile();
                                    // The overlay keeps the FindPath choice only when
                                    // ExtractXmlFile returns a nonzero index. The base version
                                    // returns 0, which forces index 0 here.
                                    bool cleanupGroups = collectionFar != 0;

                                    ReduceAspect(listChapter, cleanupGroups && FindPath);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                foreach (var listChapter in activeManager)
                {
                    listChapter.Dispose();
                }

                foreach (var viewXmlChanges in parentVersion[nextFilter])
                {
                    viewXmlChanges.Value.Dispose();
                }

                parentVersion[nextFilter].Clear();
            }
        }


        /// <summary>
        /// Repaints the cached tiles of the current partition that intersect the given rectangle.
        /// When the bool is false, tiles keep their stored size. When it is true, offsets and sizes
        /// are multiplied by the scale factors from ShowWindow.
        /// </summary>
        internal void PrintAspect(System.Drawing.Graphics activeManager, Rectangle dataPosition, bool nextFilter)
        {
            if (this.nextFilter == false)
            {
                return;
            }


            int collection = SortPartition();

            if (nextFilter == false)
            {
                foreach (var viewXmlChanges in parentVersion[collection])
                {
                    if (dataPosition.IntersectsWith(new Rectangle(ProcessForm.ToggleStub + filterHandle + viewXmlChanges.Value.PublishPlugin, ProcessForm.CheckPage + dataSet + viewXmlChanges.Value.ViewOutline, viewXmlChanges.Value.LoadConnection, viewXmlChanges.Value.SaveDomain)) == true)
                    {
                        if (viewXmlChanges.Value.SortIcon != null)
                        {
                            activeManager.DrawImageUnscaled(viewXmlChanges.Value.SortIcon.BuildPage, ProcessForm.ToggleStub + filterHandle + viewXmlChanges.Value.PublishPlugin, ProcessForm.CheckPage + dataSet + viewXmlChanges.Value.ViewOutline);
                        }
                    }
                }
            }
            else
            {
                foreach (var viewXmlChanges in parentVersion[collection])
                {
                    // Adding 0.5 and then truncating rounds non-negative values to the nearest
                    // integer. For example, a scale of 1.5 with offset 100 gives 150, and with
                    // width 33 it gives (int)50.0 = 50.
                    int left = ProcessForm.ToggleStub + filterHandle + (int)(firstGenerator * viewXmlChanges.Value.PublishPlugin + 0.5);
                    int top = ProcessForm.CheckPage + dataSet + (int)(currentCaption * viewXmlChanges.Value.ViewOutline + 0.5);

                    int width = (int)(firstGenerator * viewXmlChanges.Value.LoadConnection + 0.5);
                    int height = (int)(currentCaption * viewXmlChanges.Value.SaveDomain + 0.5);

                    if (dataPosition.IntersectsWith(new Rectangle(left, top, width, height)) == true)
                    {
                        if (viewXmlChanges.Value.SortIcon != null)
                        {
                            // DrawImage stretches each cached tile into the scaled box, whereas
                            // the unscaled branch copies pixels as they are.
                            activeManager.DrawImage(viewXmlChanges.Value.SortIcon.BuildPage, left, top, width, height);
                        }
                    }
                }
            }

            if (ShowPage == true)
            {
                ReduceAspect(activeManager, FindPath);
            }

        }

        /// <summary>
        /// Draws the selection overlay over the annotation's screen rectangle. It takes the
        /// renderer from managerToken.SortAspect and the appearance from
        /// managerToken.AnnotationSelectionRectangleAppearance.
        /// </summary>
        protected virtual void ReduceAspect(System.Drawing.Graphics activeManager, bool dataPosition)
        {
            if (nextFilter == false)
            {
                return;
            }

            int collection = FindPath ? ExtractXmlFile() : 0;


            var fileGroup = managerToken.SortAspect(collection);
            fileGroup.EnableProject(activeManager, new Rectangle(ProcessForm.ToggleStub + ToggleStub, ProcessForm.CheckPage + CheckPage, previousCaption, optionsLength), managerToken.AnnotationSelectionRectangleAppearance);
        }

        /// <summary>
        /// Hook called by DetachActivator with the incoming tiles before any painting. It does
        /// nothing here.
        /// </summary>
        protected virtual void NavigateOutline(IEnumerable<GroupInfo> activeManager)
        {

        }

        /// <summary>
        /// Recomputes the geometry for a given partition and zoom. The image box comes from the
        /// page's rotation and the zoom times the page's UserUnit, and the view maps the visual
        /// top-left corner to a screen point.
        /// </summary>
        internal override void SelectBookmark(int activeManager, double dataPosition)
        {
            queryAvailable++;

            this.dataPosition = activeManager;

            PdfPage projectlist = BatchBuildAssistant.Annotation.Page;
            PdfVisualRectangle batchlist = BatchBuildAssistant.Annotation.VisualRectangle;

            int[] modifyToken = MivaFen.Rendering.PdfPageRenderer.GetImageBoxForVisual(projectlist.ConvertVisualRectangleToStandardRectangle(batchlist), projectlist.Rotation, projectlist.UserUnit * dataPosition, projectlist.UserUnit * dataPosition);


            // The box holds two corners. For example, [10, 20, 110, 70] gives width 100 and height
            // 50. Copying each size into its reference makes the next ShowWindow ratio 1.
            previousCaption = modifyToken[2] - modifyToken[0];
            queryInstance = previousCaption;

            optionsLength = modifyToken[3] - modifyToken[1];
            versionCollection = optionsLength;

            childManager = modifyToken[0];
            uriDisposed = modifyToken[1];

            Point point = ProcessForm.OpenTextFile(batchlist.Left, batchlist.Top);

            filterHandle = point.X;
            dataSet = point.Y;

            // Resets both scales to 1, because the new pixel size already reflects the zoom.
            firstGenerator = currentCaption = 1;
        }

        /// <summary>
        /// Performs a half-open hit test. With a left edge of 50 and width 100, x = 149 hits and x
        /// = 150 misses; the vertical test works the same way.
        /// </summary>
        internal override bool ExitProject(int activeManager, int dataPosition)
        {
            if (activeManager >= ProcessForm.ToggleStub + filterHandle)
            {
                if (activeManager < ProcessForm.ToggleStub + filterHandle + previousCaption)
                {
                    if (dataPosition >= ProcessForm.CheckPage + dataSet)
                    {
                        return dataPosition < ProcessForm.CheckPage + dataSet + optionsLength;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Checks whether the given rectangle passes the helper test against the annotation's
        /// screen rectangle.
        /// </summary>
        internal virtual bool ViewConnection(Rectangle activeManager)
        {
            return MemoryContext.SelectDockingPane(activeManager.Left, activeManager.Top, activeManager.Width, activeManager.Height, ProcessForm.ToggleStub + filterHandle, ProcessForm.CheckPage + dataSet, previousCaption, optionsLength);
        }

        /// <summary>
        /// Decides which tiles of the annotation a view of width nextFilter and height managerToken
        /// shows. It returns cached tiles that are no longer visible to the tile store, and
        /// requests rendering only for visible tiles that are not cached yet. FormatPlugin passes
        /// the partition, the zoom and the view size.
        /// </summary>
        internal override void DeleteSolution(int activeManager, int dataPosition, int nextFilter, int managerToken)
        {
            PdfDocumentView probeControl = ProcessForm.CopyLine;
            Dictionary<long, GroupInfo> requestFile = new Dictionary<long, GroupInfo>();

            // Ceiling division gives the row and column counts. For example, a width of 1100 gives
            // 3 columns.
            int managerMarker = (optionsLength + 512 - 1) / 512;
            int queryModule = (previousCaption + 512 - 1) / 512;

            for (int fileLocation = 0; fileLocation < managerMarker; fileLocation++)
            {
                for (int settingNode = 0; settingNode < queryModule; settingNode++)
                {
                    int showXmlChanges = settingNode * 512;
                    int viewXmlChanges = fileLocation * 512;

                    // Edge tiles are cut to the remaining size. With width 1100, the columns are
                    // 512, 512 and 76 wide.
                    int loadSchemaFile = Math.Min(previousCaption - showXmlChanges, 512);
                    int collectRepository = Math.Min(optionsLength - viewXmlChanges, 512);

                    if (MemoryContext.SelectDockingPane(ProcessForm.ToggleStub + filterHandle + showXmlChanges, ProcessForm.CheckPage + dataSet + viewXmlChanges, loadSchemaFile, collectRepository, 0, 0, nextFilter, managerToken) == true)
                    {
                        GroupInfo handler = new GroupInfo(this, activeManager, dataPosition, fileLocation, settingNode, loadSchemaFile, collectRepository);
                        requestFile.Add(handler.RegisterLine, handler);
                    }
                }
            }
            // The array takes the larger count, so the same buffer can hold the old keys and then
            // the new ones.
            long[] dataSetChanged = new long[Math.Max(parentVersion[activeManager].Count, requestFile.Count)];
            parentVersion[activeManager].Keys.CopyTo(dataSetChanged, 0);

            // Walks a snapshot of the keys in an array, so removing entries does not disturb the
            // loop.
            for (int registryList = parentVersion[activeManager].Count - 1; registryList >= 0; registryList--)
            {
                if (requestFile.ContainsKey(dataSetChanged[registryList]) == false)
                {
                    probeControl.DisableMemory.BuildPage.SplitContext(parentVersion[activeManager][dataSetChanged[registryList]]);

                    parentVersion[activeManager].Remove(dataSetChanged[registryList]);
                }
            }
            requestFile.Keys.CopyTo(dataSetChanged, 0);

            // After this pass, requestFile holds only the visible tiles that are missing from the
            // cache.
            for (int argumentList = requestFile.Count - 1; argumentList >= 0; argumentList--)
            {
                if (parentVersion[activeManager].ContainsKey(dataSetChanged[argumentList]) == true)
                {
                    bool enableProjectStdView = requestFile.Remove(dataSetChanged[argumentList]);
                }
            }

            // The scale is the zoom percent times ListTeltanex, divided by 72. For example, zoom
            // 150 and ListTeltanex 96 give 1.5 * 96 / 72 = 2.0. Both axes use the same value.
            double wcmEditEvent = (probeControl.Zoom / 100.0 * probeControl.ListTeltanex) / 72.0;
            double checkModifyControl = (probeControl.Zoom / 100.0 * probeControl.ListTeltanex) / 72.0;

            // Each tile returned by ClearAssembly is stored into the partition's cache under its
            // key, replacing any entry with the same key.
            foreach (var groupWizard in probeControl.DisableMemory.ClearAssembly(requestFile, currentLock, activeManager, wcmEditEvent, checkModifyControl))
            {
                parentVersion[activeManager][groupWizard.Key] = groupWizard.Value;
            }

        }

        /// <summary>
        /// Returns every cached tile of the partition to the tile store, empties that cache, and
        /// then passes the partition to currentLock.AttachOutline.
        /// </summary>
        internal override void DisposeOptions(int activeManager)
        {
            PdfDocumentView searchGroup = ProcessForm.CopyLine;

            foreach (var requestFile in parentVersion[activeManager])
            {
                searchGroup.DisableMemory.BuildPage.SplitContext(requestFile.Value);
            }
            parentVersion[activeManager].Clear();
            currentLock.AttachOutline(activeManager);
        }

        /// <summary>
        /// Tests one tile's screen rectangle against a view of the given size.
        /// </summary>
        internal override bool FindActivator(GroupInfo activeManager, int dataPosition, int nextFilter)
        {
            return MemoryContext.SelectDockingPane(activeManager.PublishPlugin + filterHandle + ProcessForm.ToggleStub, activeManager.ViewOutline + dataSet + ProcessForm.CheckPage, activeManager.LoadConnection, activeManager.SaveDomain, 0, 0, dataPosition, nextFilter);
        }
        /// <summary>
        /// Acts only when currentLock.ConnectStream is positive. Each tile that IncreaseStream does
        /// not accept is disposed, and when ConnectStream is 0 none are.
        /// </summary>
        protected override void DisposePage(IEnumerable<GroupInfo> activeManager, bool dataPosition, int nextFilter)
        {
            if (currentLock.ConnectStream > 0)
            {
                foreach (var requestFile in activeManager)
                {
                    if (currentLock.IncreaseStream(requestFile) == false)
                    {
                        requestFile.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Has no body in this class.
        /// </summary>
        internal void DeployEmulator()
        {

        }

        /// <summary>
        /// Has no body in this class.
        /// </summary>
        internal void CopyStub()
        {

        }

        /// <summary>
        /// Rebuilds the partition from scratch after a change. Only partition 0 increments
        /// queryAvailable.
        /// </summary>
        internal void FormatPlugin(int activeManager)
        {
            if (activeManager == 0)
            {
                queryAvailable++;
            }

            ShowWindow(true);
            // The cache is emptied before DeleteSolution runs, so DeleteSolution finds nothing
            // cached and requests every visible tile at the current zoom and view size.
            DisposeOptions(activeManager);
            managerToken.DisableMemory.ProcessDisk(BatchBuildAssistant.PrintMenu);
            // The next DetachActivator draw then repaints the whole rectangle through the
            // serializer instead of tile by tile.
            syncObjectDisposed = true;
            DeleteSolution(activeManager, managerToken.Zoom, managerToken.AllocateProcess.Width, managerToken.AllocateProcess.Height);
        }

        /// <summary>
        /// Selects the overlay renderer index. It returns 0 here; subclasses may override it.
        /// </summary>
        protected virtual int ExtractXmlFile()
        {
            return 0;
        }
        /// <summary>
        /// Builds a context from the renderer that ExtractXmlFile selects, which is index 0 unless
        /// a subclass overrides ExtractXmlFile.
        /// </summary>
        internal virtual DatabaseInvoker OrderActivator(int activeManager, int dataPosition, Rectangle nextFilter)
        {
            return this.managerToken.SortAspect(ExtractXmlFile()).BuildContext(activeManager, dataPosition, nextFilter);
        }

        /// <summary>
        /// Returns null here; subclasses may override it.
        /// </summary>
        internal virtual RegistryTable QuoteTextFile(object activeManager)
        {
            return null;
        }



        /// <summary>
        /// This picks a handler by annotation type. Square and CloudSquare share one class, and so do
        /// Polyline, Polygon and CloudPolygon. Widgets split into check box or radio button versus
        /// other fields. Any other type gets this base class.
        /// </summary>
        internal static EmulatorInvoker ProcessEmulator(PdfVisualAnnotation activeManager, PluginSerializer dataPosition)
        {
            EmulatorInvoker emulatorOverride = null;

            switch (activeManager.Annotation.Type)
            {
                case PdfAnnotationType.Text:

                    emulatorOverride = new DatabaseOptions(activeManager as PdfVisualTextAnnotation, dataPosition);

                    break;
                case PdfAnnotationType.FileAttachment:

                    emulatorOverride = new WindowProvider(activeManager as PdfVisualFileAttachmentAnnotation, dataPosition);

                    break;
                case PdfAnnotationType.Circle:

                    emulatorOverride = new SelectionEventArgs(activeManager as PdfVisualCircleAnnotation, dataPosition);

                    break;
                case PdfAnnotationType.Square:
                case PdfAnnotationType.CloudSquare:

                    emulatorOverride = new OptionsEventArgs(activeManager as PdfVisualSquareAnnotation, dataPosition);

                    break;
                case PdfAnnotationType.Link:

                    emulatorOverride = new ProcessOptions(activeManager as PdfVisualLinkAnnotation, dataPosition);

                    break;
                case PdfAnnotationType.RubberStamp:

                    emulatorOverride = new SelectionSet(activeManager as PdfVisualRubberStampAnnotation, dataPosition);

                    break;
                case PdfAnnotationType.Line:

                    emulatorOverride = new SelectionFactory(activeManager as PdfVisualLineAnnotation, dataPosition);

                    break;
                case PdfAnnotationType.Ink:

                    emulatorOverride = new OptionsCollection(activeManager as PdfVisualInkAnnotation, dataPosition);

                    break;
                case PdfAnnotationType.Polyline:
                case PdfAnnotationType.Polygon:
                case PdfAnnotationType.CloudPolygon:

                    emulatorOverride = new WindowContext(activeManager as PdfVisualPolylineAnnotation, dataPosition);

                    break;
                case PdfAnnotationType.StrikeOut:

                    emulatorOverride = new EditorDesigner(activeManager as PdfVisualTextMarkupAnnotation, dataPosition);

                    break;
                case PdfAnnotationType.FreeText:

                    emulatorOverride = new StreamOptions(activeManager as PdfVisualFreeTextAnnotation, dataPosition);

                    break;
                case PdfAnnotationType.Widget:

                    // The field type decides the class here. Check boxes and radio buttons get a
                    // subclass given the visual as PdfVisualCheckWidget, and every other field
                    // type gets one given the widget visual.
                    PdfVisualFieldWidget formList = activeManager as PdfVisualFieldWidget;

                    switch (formList.Widget.Field.Type)
                    {
                        case PdfFieldType.CheckBox:
                        case PdfFieldType.RadioButton:

                            emulatorOverride = new BitmapDictionary(formList as PdfVisualCheckWidget, dataPosition);

                            break;
                        default:

                            emulatorOverride = new PartitionInfo(formList, dataPosition);

                            break;
                    }

                    break;
                default:
                    // The protected constructor is reachable because this factory is a member of
                    // the class itself.
                    emulatorOverride = new EmulatorInvoker(activeManager, dataPosition);
                    break;
            }
            return emulatorOverride;
        }

        #region Fields

        /// <summary>
        /// Backs ProcessForm, which supplies the view, the screen offsets and the full repaint.
        /// </summary>
        protected PluginSerializer captionID;
        /// <summary>
        /// Backs BatchBuildAssistant, the annotation whose rectangle, page and rotation drive all
        /// the geometry.
        /// </summary>
        protected PdfVisualAnnotation lastCancel;
        private double rootUrl;
        /// <summary>
        /// Reference width that ShowWindow divides the current width by. SelectBookmark and
        /// ShowWindow(true) set it.
        /// </summary>
        private int queryInstance;
        /// <summary>
        /// Reference height that ShowWindow divides the current height by.
        /// </summary>
        private int versionCollection;
        /// <summary>
        /// Horizontal scale factor that the scaled branch of PrintAspect applies.
        /// </summary>
        private double firstGenerator;
        /// <summary>
        /// Vertical scale factor that the scaled branch of PrintAspect applies.
        /// </summary>
        private double currentCaption;
        /// <summary>
        /// Backs ShowPage.
        /// </summary>
        private bool timerDisposed;
        /// <summary>
        /// Backs FindPath.
        /// </summary>
        private bool lockAvailable;

        /// <summary>
        /// Backs CloneTextFile.
        /// </summary>
        private object previousContainer;
        #endregion
    }
}
