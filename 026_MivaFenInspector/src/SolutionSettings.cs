/*
 * Stores this element's two colors, its AllocateBookmark number and an optional DeviceConverter as
 * BatchBuildQueue entries, and turns them into generated WindowType appearance objects. A setter
 * that changes drawing state writes its entry and then calls SortRegistry. SortRegistry rebuilds a
 * main WindowType, stores it with a secondary one from AllocateAspect under lastWindow, and wraps
 * it in managerHandle. Colors are kept as raw double arrays and rebuilt into typed objects by
 * array length on each read. The XML overrides write the element, its color and number attributes,
 * the activeKeywords text and, when a converter is set, its content bytes as encoded text.
 */
using System;
using System.Globalization;
using System.Text;
using System.Xml;
using MivaFen.Core;
using MivaFen.Core.Xml;
using MivaFen.Inspector.Properties;

namespace MivaFen.Inspector {
    public class SolutionSettings : ToolbarTree {
        /// <summary>
        /// Optional DeviceConverter whose ClearResource LoadPartition mirrors into the childLog
        /// entry; when set, AllocateAspect draws from it instead of the background color.
        /// </summary>
        private DeviceConverter keywordsCollection;

        /// <summary>
        /// Both color arrays start empty, so SaveMenu and ExitBitmap read null; the appearance is
        /// built once at the end, after every entry it reads is in place.
        /// </summary>
        public SolutionSettings() {
            BatchBuildQueue[SelectionLoader.messageID] = SelectionLoader.idSet;
            BatchBuildQueue[SelectionLoader.activePropStore] = new SolutionList(new double[] {0, 0, 0, 0});
            BatchBuildQueue[SelectionLoader.valuesSet] = new SolutionList(new double[0]);
            BatchBuildQueue[SelectionLoader.wrapperMap] = new SolutionList(new double[0]);
            sessionDisposed = StoreContext.managerEnabled;
            SortRegistry(false);
        }

        /// <summary>
        /// Loading path: a WindowType found under childLog is wrapped as the DeviceConverter and
        /// its FreeActivator is cleared; no appearance is rebuilt here.
        /// </summary>
        internal SolutionSettings(AddinHelper lineAvailable):base(lineAvailable) {
            sessionDisposed = StoreContext.managerEnabled;
            var wrapper = lineAvailable[SelectionLoader.childLog] as WindowType;
            if (wrapper != null) {
                keywordsCollection = new DeviceConverter(wrapper);
                wrapper.FreeActivator = false;
            }
        }

        public PackageSerializer ExitBitmap {
            get {
                PackageSerializer inlinedLayer = null;

                var range = BatchBuildQueue[SelectionLoader.wrapperMap] as SolutionList;
                if (range != null) {

                    double[] shapeDispose = range.SavePage();
                    int gitModule = shapeDispose.Length;

                    // Only an array of length 3 produces a value; any other length, or a
                    // missing array, yields null.
                    switch (gitModule) {
                        case 3:

                            // Each component is scaled by 200 and has 0.5 added before the byte
                            // cast, e.g. {1.0, 0.5, 0.25} gives 200, 100 and 50 (50.5 truncates to
                            // 50).
                            inlinedLayer = new PackageSerializer((byte)(200*shapeDispose[0] + 0.5), (byte)(200*shapeDispose[1] + 0.5), (byte)(200*shapeDispose[2] + 0.5));



                            break;
                    }
                }

                return inlinedLayer;
            }
            set {
                // Compares with an object freshly built from the stored array; only when !=
                // reports a difference is the entry replaced (or removed for null) and the
                // appearance rebuilt.
                if (ExitBitmap != value) {
                    if (value != null) {
                        double[] instanceQueue = value.FreeView;
                        BatchBuildQueue[SelectionLoader.wrapperMap] = new SolutionList(instanceQueue);
                    } else {
                        BatchBuildQueue[SelectionLoader.wrapperMap] = null;
                    }

                    SortRegistry(false);
                }
            }
        }

        public MenuType SaveMenu {
            get {
                MenuType passMerge = null;

                var extract = BatchBuildQueue[SelectionLoader.valuesSet] as SolutionList;
                if (extract != null) {
                    double[] requestSent = extract.SavePage();
                    int tunnel = requestSent.Length;

                    // The array length picks the color type: 1 value gives a ReferenceFactory, 3 a
                    // PackageSerializer scaled as in ExitBitmap, 4 a SolutionDictionary; other
                    // lengths, including the constructor's empty array, give null.
                    switch (tunnel) {
                        case 1:

                            passMerge = new ReferenceFactory(requestSent[0]);



                            break;
                        case 3:

                            passMerge = new PackageSerializer((byte)(200*requestSent[0] + 0.5), (byte)(200*requestSent[1] + 0.5), (byte)(200*requestSent[2] + 0.5));

                            break;
                        case 4:

                            passMerge = new SolutionDictionary(requestSent[0], requestSent[1], requestSent[2], requestSent[3]);
                            break;
                    }
                }

                return passMerge;
            }
            set {
                if (value != null) {
                    // A color is accepted only if its EditBuilder.ResolveNetwork is one of the
                    // three PaneLoader values; anything else throws before the entry is touched.
                    if (value.EditBuilder.ResolveNetwork != PaneLoader.lastPropStore && value.EditBuilder.ResolveNetwork != PaneLoader.managerInitialized && value.EditBuilder.ResolveNetwork != PaneLoader.activeMessage) {

                        throw new ArgumentOutOfRangeException(nameof(value), Resources.PropMustBeDeviceBasedColor);
                    }
                    double[] instanceQueue = value.FreeView;
                    BatchBuildQueue[SelectionLoader.valuesSet] = new SolutionList(instanceQueue);
                } else {
                    BatchBuildQueue[SelectionLoader.valuesSet] = null;
                }

                // Unlike ExitBitmap, this setter rebuilds on every assignment, even when the color
                // is unchanged.
                SortRegistry(false);
            }
        }

        public double AllocateBookmark {
            get {
                // 0.02 is returned when no timerHandle dictionary exists, and is also passed to
                // UnregisterWindow as its second argument.
                double normalView = 0.02;
                var followSearch = BatchBuildQueue[SelectionLoader.timerHandle] as AddinHelper;
                if (followSearch != null) {
                    normalView = followSearch.UnregisterWindow(Resources.OpacityKey, 0.02);
                }
                return normalView;
            }
            set {
                // Negative values throw; an unchanged value returns without creating the
                // dictionary or rebuilding.
                if (value < 0) {
                    throw new ArgumentOutOfRangeException(nameof(value));
                }
                if (value != AllocateBookmark) {
                    var settingsGroup = BatchBuildQueue[SelectionLoader.timerHandle] as AddinHelper;
                    if (settingsGroup == null) {
                        // The dictionary is created on the first change and has its
                        // userDataPosition key mapped to itself before the value is written.
                        settingsGroup = new AddinHelper();
                        BatchBuildQueue[SelectionLoader.timerHandle] = settingsGroup;
                        settingsGroup[SelectionLoader.userDataPosition] = SelectionLoader.userDataPosition;
                    }
                    settingsGroup[SelectionLoader.lastVariable] = new Component(value);
                    SortRegistry(false);
                }
            }
        }

        public DeviceConverter LoadPartition {
            get {
                return keywordsCollection;
            }
            set {
                // Only mirrors ClearResource into childLog and does not call SortRegistry, so
                // AllocateAspect uses the new converter only at the next rebuild.
                keywordsCollection = value;

                if (keywordsCollection != null) {
                    BatchBuildQueue[SelectionLoader.childLog] = keywordsCollection.ClearResource;
                } else {
                    BatchBuildQueue[SelectionLoader.childLog] = null;
                }
            }
        }

        internal override ResourceTree UnregisterTreeNode {
            get {
                return base.UnregisterTreeNode;
            }
            set {
                // Both appearance objects are sized from these bounds, so a new rectangle always
                // triggers a rebuild.
                base.UnregisterTreeNode = value;
                SortRegistry(false);
            }
        }

        /// <summary>
        /// Rebuilds the main appearance, doing nothing while rootWindow is true. The result is a
        /// WindowType holding a resource dictionary, bounds and a generated content stream.
        /// </summary>
        internal override void SortRegistry(bool lineAvailable) {
            if (rootWindow) {
            } else {
                var fontGroup = new WindowType();
                fontGroup[SelectionLoader.categoryHandle] = SelectionLoader.valuesCollection;
                fontGroup[SelectionLoader.messageID] = SelectionLoader.categoryInitialized;
                fontGroup[SelectionLoader.nameInstance] = new Component(1);
                var maskDispose = new SolutionList();
                maskDispose.ExtractOutline(SelectionLoader.filterInstance);
                var extractView = new AddinHelper();
                extractView[SelectionLoader.previousVariable] = maskDispose;


                var factoryWrapper = "";
                // A CleanSolution of 1 to 3 adds an AspectStack resource that carries the number
                // twice, and starts the content with PdfHandle; other values leave that prefix
                // empty.
                if (CleanSolution >= 1 && CleanSolution <= 3) {

                    var inlinedDispose = new AspectStack();
                    inlinedDispose[SelectionLoader.categoryHandle] = SelectionLoader.namesDisposed;
                    inlinedDispose[SelectionLoader.logInitialized] = new Component(CleanSolution);
                    inlinedDispose[SelectionLoader.outputDisposed] = new Component(CleanSolution);

                    var longestHandle = new AddinHelper();
                    longestHandle[Resources.ParentHandle] = inlinedDispose;
                    extractView[SelectionLoader.namesDisposed] = longestHandle;

                    factoryWrapper = Resources.PdfHandle;
                }



                fontGroup[SelectionLoader.previousKeywords] = extractView;

                var repeatBuilder = UnregisterTreeNode;
                double serverAdapter = repeatBuilder.RemoveProcess;
                double searchResize = repeatBuilder.DisposeMethod;
                var pipeAllocated = FindPartition;
                // Width and height are swapped for FindPartition values 90, 180 and 270, e.g. a
                // 100 by 20 rectangle at 90 gives {20, 100}; any other value, 0 included, keeps
                // {100, 20}.
                if (pipeAllocated == 90 || pipeAllocated == 180 || pipeAllocated == 270) {
                    serverAdapter = repeatBuilder.DisposeMethod;
                    searchResize = repeatBuilder.RemoveProcess;


                }

                var diskModified = new[] {serverAdapter, searchResize};
                fontGroup[SelectionLoader.namesCache] = new SolutionList(diskModified);


                // namesCache keeps the plain size, and cancelEnabled holds
                // SelectionLayout.SaveLine's result for that size and the FindPartition value.
                var bitmapSearch = SelectionLayout.SaveLine(diskModified, pipeAllocated);
                fontGroup[SelectionLoader.cancelEnabled] = new SolutionList(bitmapSearch);


                fontGroup.RemoveImage = new DirectoryContext();
                BookmarkLoader.NavigateXmlFile(fontGroup.RemoveImage, factoryWrapper);

                double redrawData = AllocateBookmark;
                string[] geHandle = {"", Resources.SetProbe, Resources.SetBranch, Resources.SetNamed};
                int metricTitle = 2;
                // geHandle index 3 is chosen only when the SaveMenu color is written, which needs
                // a positive AllocateBookmark; otherwise index 2 is used.
                if (SaveMenu != null && redrawData > 0) {
                    var updateOrder = SaveMenu.PublishReference(idAvailable, 12);
                    BookmarkLoader.OrderPartition(fontGroup.RemoveImage, idAvailable, 3, updateOrder, true);
                    metricTitle = 3;
                }

                if (redrawData > 0) {
                    BookmarkLoader.SaveLine(fontGroup.RemoveImage, new[] {redrawData});
                    BookmarkLoader.NavigateXmlFile(fontGroup.RemoveImage, Resources.dpi200);
                }

                // The rectangle is inset by half the AllocateBookmark value on each side: with 2
                // and a 100 by 20 size it is {1, 1, 98, 18}; with the default 0.02 it is {0.01,
                // 0.01, 99.98, 19.98}.
                BookmarkLoader.SaveLine(fontGroup.RemoveImage, new[] {redrawData/2, redrawData/2, serverAdapter - redrawData, searchResize - redrawData});
                BookmarkLoader.NavigateXmlFile(fontGroup.RemoveImage, Resources.SetTextMatrix);
                BookmarkLoader.NavigateXmlFile(fontGroup.RemoveImage, geHandle[metricTitle] + Resources.OpTj);

                // Once every operator is written, the stream is replaced by whatever
                // StubService.DisposeMethod returns.
                fontGroup.RemoveImage = StubService.DisposeMethod(fontGroup.RemoveImage);

                fontGroup[SelectionLoader.queryHandle] = SelectionLoader.activeOutput;


                var markHandle = new AddinHelper();
                markHandle[SelectionLoader.parentSyncObject] = fontGroup;
                // One AllocateAspect object is stored under both currentData and outputLength, so
                // both keys share the same instance.
                var thresholdChain = AllocateAspect();
                markHandle[SelectionLoader.currentData] = thresholdChain;
                markHandle[SelectionLoader.outputLength] = thresholdChain;
                BatchBuildQueue[SelectionLoader.lastWindow] = markHandle;



                managerHandle = new ContextSettings(fontGroup);
            }
        }

        /// <summary>
        /// Builds the secondary appearance with the same header, resources and bounds as
        /// SortRegistry; its content depends on whether a DeviceConverter is set.
        /// </summary>
        internal WindowType AllocateAspect() {

            var fontGroup = new WindowType();
            fontGroup[SelectionLoader.categoryHandle] = SelectionLoader.valuesCollection;
            fontGroup[SelectionLoader.messageID] = SelectionLoader.categoryInitialized;
            fontGroup[SelectionLoader.nameInstance] = new Component(1);
            var requestCollection = new SolutionList();
            requestCollection.ExtractOutline(SelectionLoader.filterInstance);
            var markHandle = new AddinHelper();
            markHandle[SelectionLoader.previousVariable] = requestCollection;
            fontGroup[SelectionLoader.previousKeywords] = markHandle;


            var thresholdRender = UnregisterTreeNode;
            double destinationGroup = thresholdRender.RemoveProcess;
            double hiddenAssistant = thresholdRender.DisposeMethod;
            var sessionOrder = FindPartition;
            if (sessionOrder == 90 || sessionOrder == 180 || sessionOrder == 270) {
                destinationGroup = thresholdRender.DisposeMethod;
                hiddenAssistant = thresholdRender.RemoveProcess;


            }


            var carrierModified = new[] {destinationGroup, hiddenAssistant};
            fontGroup[SelectionLoader.namesCache] = new SolutionList(carrierModified);


            var cacheSearch = SelectionLayout.SaveLine(carrierModified, sessionOrder);
            fontGroup[SelectionLoader.cancelEnabled] = new SolutionList(cacheSearch);
            fontGroup.RemoveImage = new DirectoryContext();

            // With a converter, its ClearResource becomes a resource under ResPartition, and the
            // content divides the bounds by QuoteComponent and ChangeDomain before ResourceName is
            // written; the color branch is skipped.
            if (keywordsCollection != null) {
                var nameMarks = new AddinHelper();
                markHandle[SelectionLoader.valuesCollection] = nameMarks;
                nameMarks[Resources.ResPartition] = keywordsCollection.ClearResource;

                BookmarkLoader.SaveLine(fontGroup.RemoveImage, new[] {destinationGroup/keywordsCollection.QuoteComponent, hiddenAssistant/keywordsCollection.ChangeDomain});
                BookmarkLoader.NavigateXmlFile(fontGroup.RemoveImage, Resources.ResourceName);




            } else {
                // Without a converter, the inset is fixed at 2, so a 100 by 20 size gives {1, 1,
                // 98, 18} whatever AllocateBookmark is. ExitBitmap's color is written with false,
                // where SortRegistry passes true.
                double t = 2;
                string[] supportAllocated = {"", Resources.SetProbe, Resources.SetBranch, Resources.SetNamed};
                int tableKeywords = 2;
                if (ExitBitmap != null) {
                    var diskSessions = ExitBitmap.PublishReference(idAvailable, 12);
                    BookmarkLoader.OrderPartition(fontGroup.RemoveImage, idAvailable, 3, diskSessions, false);
                    tableKeywords += 1;
                }

                BookmarkLoader.SaveLine(fontGroup.RemoveImage, new[] {t/2, t/2, destinationGroup - t, hiddenAssistant - t});

                BookmarkLoader.NavigateXmlFile(fontGroup.RemoveImage, Resources.SetTextMatrix);
                BookmarkLoader.NavigateXmlFile(fontGroup.RemoveImage, supportAllocated[tableKeywords] + Resources.OpTj);
            }

            fontGroup.RemoveImage = StubService.DisposeMethod(fontGroup.RemoveImage);

            fontGroup[SelectionLoader.queryHandle] = SelectionLoader.activeOutput;


            return fontGroup;
        }

        protected override bool CleanAssistant(XmlWriter lineAvailable) {
            lineAvailable.WriteStartElement(Resources.Caption);
            return true;
        }

        protected override void SelectMenu(XmlWriter lineAvailable) {
            base.SelectMenu(lineAvailable);


            var backgroundGroup = SaveMenu;
            if (backgroundGroup != null) {
                // Each color attribute is written only when its getter returns a value, so an
                // array of any other length leaves the attribute out.
                lineAvailable.WriteAttributeString(Resources.PropColor, backgroundGroup.ProcessMenu().IncreaseDrive());
            }

            var extractReference = ExitBitmap;
            if (extractReference != null) {
                lineAvailable.WriteAttributeString(Resources.PropBackground, extractReference.ProcessMenu().IncreaseDrive());
            }

            // The invariant culture keeps the number's format independent of the current thread
            // culture.
            lineAvailable.WriteAttributeString(Resources.PropOpacity, string.Format(CultureInfo.InvariantCulture, Resources.FormatFloat, AllocateBookmark));
        }

        protected override void DetachForm(XmlWriter lineAvailable, int managerInitialized) {
            base.DetachForm(lineAvailable, managerInitialized);

            lineAvailable.WriteStartElement(Resources.Document);
            // The activeKeywords entry is read with an empty string as CleanPackage's second
            // argument and written as the Document text.
            var stackSettings = BatchBuildQueue.CleanPackage(SelectionLoader.activeKeywords, "");
            lineAvailable.WriteString(stackSettings);
            lineAvailable.WriteEndElement();

            if (LoadPartition != null) {
                // ClearResource must be a WindowType here, or the cast throws; its content bytes
                // are written below as encoded text, with their count under WindowWidth.
                byte[] callNotes = ((WindowType)LoadPartition.ClearResource).RemoveImage.DetachVector();

                lineAvailable.WriteStartElement(Resources.Code);

                lineAvailable.WriteAttributeString(Resources.PropFilter, Resources.ValAsciiHexDecode);
                lineAvailable.WriteAttributeString(Resources.PropType, Resources.ValXObject);
                lineAvailable.WriteAttributeString(Resources.WindowWidth, callNotes.Length.ToString());


                string stackGroup = "";

                // Filter names come from queryHandle: a single DriveLoader gives its AddMethod
                // minus the first character. For a SolutionList, each DriveLoader item gives its
                // name that way followed by Resources.Of, so the string ends with that separator;
                // other items are skipped.
                var titleAspect = LoadPartition.ClearResource[SelectionLoader.queryHandle] as DriveLoader;
                if (titleAspect != null) {
                    stackGroup = titleAspect.AddMethod.Substring(1);
                } else {
                    var polygonShape = LoadPartition.ClearResource[SelectionLoader.queryHandle] as SolutionList;
                    if (polygonShape != null) {
                        for (int pageFilter = 0; pageFilter < polygonShape.OpenQueue; pageFilter = pageFilter + 1) {
                            titleAspect = polygonShape[pageFilter] as DriveLoader;
                            if (titleAspect != null) {
                                stackGroup = stackGroup + titleAspect.AddMethod.Substring(1) + Resources.Of;
                            }
                        }
                    }
                }

                lineAvailable.WriteAttributeString(Resources.PropFilters, stackGroup);

                var aspectBuffer = new StringBuilder();
                // AssistantEditor.ToggleDatabase appends the text form of all callNotes bytes to
                // the builder, which becomes the element's content.
                AssistantEditor.ToggleDatabase(callNotes, 0, callNotes.Length, aspectBuffer);
                lineAvailable.WriteString(aspectBuffer.ToString());

                lineAvailable.WriteEndElement();
            }
        }
    }
}
