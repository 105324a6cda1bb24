/*
 * Keeps an embedded byte payload, its two timestamps and some descriptive strings in a nested
 * QueueQueue → ActivitySettings → TextFileSite chain, and keeps two numeric arrays and other
 * settings in the inherited BatchBuildQueue dictionary. Building a new instance, or changing
 * either array, calls SortRegistry. SortRegistry regenerates a DirectoryContext stream from those
 * settings and stores it under the lastWindow key and in managerHandle. XML output runs through
 * CleanAssistant (start element), SelectMenu (attributes) and DetachForm (a child element carrying
 * the encoded payload). ResolveXmlFile reads the attributes back and passes the child element to
 * ResolveStructure.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Xml;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Relies on the base ToolbarTree for BatchBuildQueue, managerHandle, SearchControl and the XML
    /// write/read hooks. The payload itself is held in variableAvailable, not in BatchBuildQueue.
    /// </summary>
    public class WindowSerializer : ToolbarTree
    {
        /// <summary>
        /// Root of the payload chain: its AttachDrive holds an ActivitySettings whose RebuildAddin
        /// is the TextFileSite carrying the bytes and timestamps. After the internal constructor it
        /// can be null, so several members test each link before use.
        /// </summary>
        private QueueQueue variableAvailable;

        /// <summary>
        /// Builds a fresh instance. The empty payload chain is created first so the
        /// previousSyncObject entry can take its SaveLine. Then default arrays, flags and
        /// sessionDisposed are stored, and SortRegistry runs last.
        /// </summary>
        public WindowSerializer()
        {
            TextFileSite fileData = new TextFileSite();
            ActivitySettings embeddedFiles = new ActivitySettings();
            embeddedFiles.RebuildAddin = fileData;
            variableAvailable = new QueueQueue();
            variableAvailable.AttachDrive = embeddedFiles;

            BatchBuildQueue[SelectionLoader.messageID] = SelectionLoader.childHandler;
            BatchBuildQueue[SelectionLoader.variableList] = SelectionLoader.fontCollection;
            // This entry is whatever variableAvailable.SaveLine returns at this point, which links
            // the dictionary to the payload chain just built.
            BatchBuildQueue[SelectionLoader.previousSyncObject] = variableAvailable.SaveLine;

            // Default array for activePropStore. Its length and the two filled slots come from
            // stored constants, and any slot not set stays 0.0, as in every new double array.
            double[] defaultValues = new double[PaneManagerContextEditor.SaveLine(2644999)];
            defaultValues[PaneManagerContextEditor.SaveLine(2645003)] = PaneManagerContextEditor.AttachDrive(2645007);
            defaultValues[PaneManagerContextEditor.SaveLine(2645015)] = PaneManagerContextEditor.AttachDrive(2645019);
            BatchBuildQueue[SelectionLoader.activePropStore] = new SolutionList(defaultValues);

            // Default array for valuesSet, the entry AttachOptions decodes. It goes through
            // ToggleDatabase before wrapping, so whatever that call writes into the array becomes
            // the default.
            double[] optionValues = new double[PaneManagerContextEditor.SaveLine(2645027)];
            PaneManagerContextEditor.ToggleDatabase(optionValues, 2645031);
            BatchBuildQueue[SelectionLoader.valuesSet] = new SolutionList(optionValues);

            ProcessBookmark = PaneManagerContextEditor.SaveLine(2645056) != 0;
            AllocateConfig = PaneManagerContextEditor.SaveLine(2645060) != 0;
            Rebuild = PaneManagerContextEditor.SaveLine(2645064) != 0;
            sessionDisposed = (StoreContext)PaneManagerContextEditor.SaveLine(2645068);
            // Runs last so that SearchPage, AttachOptions and ViewResource already hold their
            // defaults when the first stream is generated.
            SortRegistry(PaneManagerContextEditor.SaveLine(2645072) != 0);
        }

        /// <summary>
        /// Restores an instance from an existing dictionary handed to the base constructor. Only
        /// the payload link is rewrapped here, and SortRegistry is not called, so the stream is
        /// kept as loaded.
        /// </summary>
        internal WindowSerializer(AddinHelper lineAvailable) : base(lineAvailable)
        {
            sessionDisposed = (StoreContext)PaneManagerContextEditor.SaveLine(2645076);

            // The "as" cast turns a missing or differently typed entry into null. In that case
            // variableAvailable stays null instead of the constructor throwing.
            AddinHelper fileSpecification = lineAvailable[SelectionLoader.previousSyncObject] as AddinHelper;
            if (fileSpecification != null)
                variableAvailable = new QueueQueue(fileSpecification);
        }

        /// <summary>
        /// Fixed text fragments that SortRegistry writes into the stream around OrderPartition
        /// output. ViewResource picks which ones are written, and the parts of one choice are
        /// written in order: part 1, then 2, then 3.
        /// </summary>
        private static string firstIconPart1 = IconConverterContextEditor.NavigateXmlFile(655576);
        private static string firstIconPart2 = IconConverterContextEditor.NavigateXmlFile(655778);
        private static string firstIconPart3 = IconConverterContextEditor.NavigateXmlFile(656330);
        private static string secondIconContent = IconConverterContextEditor.NavigateXmlFile(656880);
        private static string thirdIconContent = IconConverterContextEditor.NavigateXmlFile(658942);
        private static string fourthIconPart1 = IconConverterContextEditor.NavigateXmlFile(659772);
        private static string fourthIconPart2 = IconConverterContextEditor.NavigateXmlFile(661506);

        /// <summary>
        /// Setting this only updates the dictionary and does not call SortRegistry. A new name
        /// therefore changes the generated stream only when something else, such as an array
        /// setter, rebuilds it later.
        /// </summary>
        public string ViewResource
        {
            get
            {
                // The second argument to CleanPackage serves as the value when the key is absent.
                // Substring then removes the leading prefix the setter adds; that prefix's length
                // is a stored constant.
                string gesture = BatchBuildQueue.CleanPackage(IconConverterContextEditor.NavigateXmlFile(30570), IconConverterContextEditor.NavigateXmlFile(1671))
                    .Substring(PaneManagerContextEditor.SaveLine(2644499));

                return VectorAttribute.ToggleDatabase(gesture);
            }
            set
            {
                // Stored prefixed and escaped, the form the getter strips and unescapes.
                BatchBuildQueue[IconConverterContextEditor.NavigateXmlFile(30570)] = new DriveLoader(IconConverterContextEditor.NavigateXmlFile(1671) + VectorAttribute.AttachDrive(value));
            }
        }

        /// <summary>
        /// Raw payload bytes. The getter returns null when the chain holds no file data. The setter
        /// builds any missing link first, then stores the array and stamps both timestamps.
        /// </summary>
        public byte[] SplitToolbox
        {
            get
            {
                byte[] codeID = null;

                bool hasFileData;
                // When the chain is incomplete, the flag falls back to a stored constant instead
                // of coming from a null test on the file data.
                if (variableAvailable != null && variableAvailable.AttachDrive != null)
                    hasFileData = variableAvailable.AttachDrive.RebuildAddin != null;
                else
                    hasFileData = PaneManagerContextEditor.SaveLine(2644511) != 0;

                if (hasFileData)
                    codeID = variableAvailable.AttachDrive.RebuildAddin.SaveLine;

                return codeID;
            }
            set
            {
                // Each missing link is created in turn, so assigning bytes also works after the
                // internal constructor left variableAvailable null.
                if (variableAvailable == null)
                    variableAvailable = new QueueQueue();

                if (variableAvailable.AttachDrive == null)
                    variableAvailable.AttachDrive = new ActivitySettings();

                if (variableAvailable.AttachDrive.RebuildAddin == null)
                    variableAvailable.AttachDrive.RebuildAddin = new TextFileSite();

                // The array reference is stored as given, so DetachForm later writes the stream's
                // bytes, not this array.
                variableAvailable.AttachDrive.RebuildAddin.SaveLine = value;
                // The two timestamps come from separate DateTime.Now calls and can differ
                // slightly. SelectMenu writes each of them only when it is not DateTime.MinValue.
                variableAvailable.AttachDrive.RebuildAddin.ReplaceComponent = DateTime.Now;
                variableAvailable.AttachDrive.RebuildAddin.AttachDrive = DateTime.Now;
            }
        }

        /// <summary>
        /// Passes straight through to variableAvailable.RebuildAddin. The setter skips the write
        /// when the new string equals the current one; C# string != compares by value, not by
        /// reference.
        /// </summary>
        public string PublishDeployment
        {
            get
            {
                return variableAvailable.RebuildAddin;
            }
            set
            {
                if (value != PublishDeployment)
                    variableAvailable.RebuildAddin = value;
            }
        }

        /// <summary>
        /// Payload length in bytes, or 0 when there is no payload. For example, a 2,048-byte array
        /// gives 2048. SplitToolbox is read twice, so the chain is walked twice.
        /// </summary>
        public int ClearDialog
        {
            get
            {
                return SplitToolbox != null ? SplitToolbox.Length : 0;
            }
        }

        /// <summary>
        /// Passes through to variableAvailable.ReplaceComponent, and like PublishDeployment it
        /// skips a write of an equal string.
        /// </summary>
        public string InsertToolbar
        {
            get
            {
                return variableAvailable.ReplaceComponent;
            }
            set
            {
                if (value != InsertToolbar)
                    variableAvailable.ReplaceComponent = value;
            }
        }

        public MenuType AttachOptions
        {
            get
            {
                MenuType cleanContext = null;
                // A missing entry, or one that is not a SolutionList, leaves the result null.
                SolutionList vectorLength = BatchBuildQueue[SelectionLoader.valuesSet] as SolutionList;

                if (vectorLength != null)
                {
                    double[] removeChild = vectorLength.SavePage();
                    int memberPool = removeChild.Length;

                    // The array length minus a stored constant picks the MenuType kind. Offset 0
                    // wraps one element in a ReferenceFactory. Offset 2 builds a PackageSerializer
                    // from three elements. Offset 3 passes four elements to SolutionDictionary.
                    // Any other length returns null.
                    switch (memberPool - PaneManagerContextEditor.SaveLine(2644515))
                    {
                        case 0:
                            cleanContext = new ReferenceFactory(removeChild[PaneManagerContextEditor.SaveLine(2644519)]);
                            break;
                        case 2:
                            // Each of the three bytes is scale × element + offset, with constants
                            // for both, then cast to byte. The cast truncates toward zero, so a
                            // result of 127.9 becomes 127.
                            cleanContext = new PackageSerializer((byte)(PaneManagerContextEditor.AttachDrive(2644523) * removeChild[PaneManagerContextEditor.SaveLine(2644531)] + PaneManagerContextEditor.AttachDrive(2644535)), (byte)(PaneManagerContextEditor.AttachDrive(2644543) * removeChild[PaneManagerContextEditor.SaveLine(2644551)] + PaneManagerContextEditor.AttachDrive(2644555)), (byte)(PaneManagerContextEditor.AttachDrive(2644563) * removeChild[PaneManagerContextEditor.SaveLine(2644571)] + PaneManagerContextEditor.AttachDrive(2644575)));
                            break;
                        case 3:
                            cleanContext = new SolutionDictionary(removeChild[PaneManagerContextEditor.SaveLine(2644583)], removeChild[PaneManagerContextEditor.SaveLine(2644587)], removeChild[PaneManagerContextEditor.SaveLine(2644591)], removeChild[PaneManagerContextEditor.SaveLine(2644595)]);
                            break;
                    }
                }

                return cleanContext;
            }
            set
            {
                // Null removes the valuesSet entry. A non-null value is first checked by its
                // EditBuilder.ResolveNetwork kind and can throw before anything is stored. Both
                // paths end by calling SortRegistry.
                if (value != null)
                {
                    int colorSpace = (int)value.EditBuilder.ResolveNetwork;
                    bool unsupported;
                    // When the kind equals either of two constants, the flag comes from a third
                    // constant. Otherwise it depends on whether the kind equals yet another
                    // constant.
                    if (colorSpace != PaneManagerContextEditor.SaveLine(2644599) && colorSpace != PaneManagerContextEditor.SaveLine(2644603))
                        unsupported = (colorSpace == PaneManagerContextEditor.SaveLine(2644607) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2644611);
                    else
                        unsupported = PaneManagerContextEditor.SaveLine(2644615) != 0;

                    if (unsupported)
                    {
                        throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(654867), IconConverterContextEditor.NavigateXmlFile(654894));
                    }

                    // FreeView is wrapped as it is, so its length decides which MenuType kind the
                    // getter builds when it reads the entry back.
                    double[] rgb = value.FreeView;
                    BatchBuildQueue[SelectionLoader.valuesSet] = new SolutionList(rgb);
                }
                else
                {
                    BatchBuildQueue[SelectionLoader.valuesSet] = null;
                }

                SortRegistry(PaneManagerContextEditor.SaveLine(2644619) != 0);
            }
        }

        /// <summary>
        /// Uses the same length-based decoding as AttachOptions, but the entry is keyed by a name
        /// string. It never returns null: with no entry, or a length that matches no case, it
        /// yields a PackageSerializer built from three constant bytes.
        /// </summary>
        public MenuType SearchPage
        {
            get
            {
                MenuType cleanContext = new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(2644623), (byte)PaneManagerContextEditor.SaveLine(2644627), (byte)PaneManagerContextEditor.SaveLine(2644631));
                SolutionList vectorLength = BatchBuildQueue[IconConverterContextEditor.NavigateXmlFile(655290)] as SolutionList;

                if (vectorLength != null)
                {
                    double[] removeChild = vectorLength.SavePage();
                    int memberPool = removeChild.Length;

                    switch (memberPool - PaneManagerContextEditor.SaveLine(2644635))
                    {
                        case 0:
                            cleanContext = new ReferenceFactory(removeChild[PaneManagerContextEditor.SaveLine(2644639)]);
                            break;
                        case 2:
                            cleanContext = new PackageSerializer((byte)(PaneManagerContextEditor.AttachDrive(2644643) * removeChild[PaneManagerContextEditor.SaveLine(2644651)] + PaneManagerContextEditor.AttachDrive(2644655)), (byte)(PaneManagerContextEditor.AttachDrive(2644663) * removeChild[PaneManagerContextEditor.SaveLine(2644671)] + PaneManagerContextEditor.AttachDrive(2644675)), (byte)(PaneManagerContextEditor.AttachDrive(2644683) * removeChild[PaneManagerContextEditor.SaveLine(2644691)] + PaneManagerContextEditor.AttachDrive(2644695)));
                            break;
                        case 3:
                            cleanContext = new SolutionDictionary(removeChild[PaneManagerContextEditor.SaveLine(2644703)], removeChild[PaneManagerContextEditor.SaveLine(2644707)], removeChild[PaneManagerContextEditor.SaveLine(2644711)], removeChild[PaneManagerContextEditor.SaveLine(2644715)]);
                            break;
                    }
                }

                return cleanContext;
            }
            set
            {
                // Null is refused here, while the AttachOptions setter treats null as removing the
                // entry.
                if (value == null)
                    throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(19830));

                int colorSpace = (int)value.EditBuilder.ResolveNetwork;
                bool unsupported;
                if (colorSpace != PaneManagerContextEditor.SaveLine(2644719) && colorSpace != PaneManagerContextEditor.SaveLine(2644723))
                    unsupported = (colorSpace == PaneManagerContextEditor.SaveLine(2644727) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2644731);
                else
                    unsupported = PaneManagerContextEditor.SaveLine(2644735) != 0;

                if (unsupported)
                {
                    throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(19830), IconConverterContextEditor.NavigateXmlFile(655309));
                }

                double[] rgb = value.FreeView;
                // Stored under the same name string the getter reads. SortRegistry then rebuilds
                // the stream so the new value appears in it.
                BatchBuildQueue[IconConverterContextEditor.NavigateXmlFile(655290)] = new SolutionList(rgb);
                SortRegistry(PaneManagerContextEditor.SaveLine(2644739) != 0);
            }
        }

        public override ContextSettings CleanPackage
        {
            get
            {
                return managerHandle;
            }
            set
            {
                // The setter acts only when the reference-equality result matches a stored
                // constant, so this test decides whether assigning the same object does anything.
                if ((ReferenceEquals(managerHandle, value) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2644743))
                {
                    managerHandle = value;

                    if (managerHandle != null)
                    {
                        // A non-null value is wrapped in a new AddinHelper under lastWindow. This
                        // replaces whatever SortRegistry last stored there.
                        AddinHelper addinHelper = new AddinHelper();
                        addinHelper[SelectionLoader.parentSyncObject] = managerHandle.ClearResource;
                        BatchBuildQueue[SelectionLoader.lastWindow] = addinHelper;
                        reasonPosition = PaneManagerContextEditor.SaveLine(2644747) != 0;

                        NetworkScope searchControl = SearchControl;
                        if (searchControl != null)
                        {
                            // Updates the existing SearchControl object in place. Going through
                            // the SearchControl setter would instead replace it with a new
                            // NetworkScope.
                            searchControl.ToggleDatabase = managerHandle.QuoteComponent;
                            searchControl.EditConfig = managerHandle.ChangeDomain;

                            // When keywordsLength is set, OutlineSite.RebuildAddin recomputes
                            // activePropStore from the updated control, overwriting the
                            // constructor's default array.
                            if (keywordsLength != null)
                            {
                                ResourceTree packageSet = OutlineSite.RebuildAddin(searchControl, keywordsLength);
                                BatchBuildQueue[SelectionLoader.activePropStore] = packageSet.NavigateXmlFile;
                            }
                        }
                    }
                    else
                    {
                        // Null clears only lastWindow. activePropStore and SearchControl keep
                        // their last values.
                        BatchBuildQueue[SelectionLoader.lastWindow] = null;
                    }
                }
            }
        }

        public ActionList ConnectAction
        {
            get
            {
                NetworkScope searchControl = SearchControl;
                // Returns a new ActionList built from SearchControl each time, so changing the
                // returned object does not change the control.
                return searchControl == null ? null : new ActionList(SearchControl.ReplaceComponent, SearchControl.AttachDrive);
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(21662));

                // Assigns on the base directly, skipping this class's SearchControl override. The
                // last two NetworkScope arguments are stored constants.
                base.SearchControl = new NetworkScope(value.SaveLine, value.RebuildAddin, PaneManagerContextEditor.AttachDrive(2644751), PaneManagerContextEditor.AttachDrive(2644759));
            }
        }

        /// <summary>
        /// The setter never keeps the caller's object. It builds a new NetworkScope from the
        /// value's ReplaceComponent and AttachDrive, with the last two arguments taken from stored
        /// constants. Null throws ArgumentNullException.
        /// </summary>
        public override NetworkScope SearchControl
        {
            get
            {
                return base.SearchControl;
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(21631));

                base.SearchControl = new NetworkScope(value.ReplaceComponent, value.AttachDrive, PaneManagerContextEditor.AttachDrive(2644767), PaneManagerContextEditor.AttachDrive(2644775));
            }
        }

        internal override void SortRegistry(bool lineAvailable)
        {
            // Nothing is regenerated when rootWindow is set, so setters that call this method only
            // store their values in that state.
            if (rootWindow)
                return;

            // Collects the stream's settings: fixed type markers, a Component from a constant, a
            // nested dictionary, and an array of doubles. The stream content itself is written
            // after that.
            WindowType windowType = new WindowType();
            windowType[SelectionLoader.categoryHandle] = SelectionLoader.valuesCollection;
            windowType[SelectionLoader.messageID] = SelectionLoader.categoryInitialized;
            windowType[SelectionLoader.nameInstance] = new Component(PaneManagerContextEditor.AttachDrive(2644783));

            SolutionList solutionList1 = new SolutionList();
            solutionList1.ExtractOutline(SelectionLoader.filterInstance);

            AddinHelper addinHelper1 = new AddinHelper();
            addinHelper1[SelectionLoader.previousVariable] = solutionList1;

            // Stays empty unless the CleanSolution test below sets useGraphicsState. Only then is
            // a fixed prefix written at the start of the stream.
            string wrapper = "";

            bool useGraphicsState;
            // CleanSolution is compared with two stored bounds. Below the first bound, the flag
            // depends on whether it is also below the second. Otherwise the flag comes from a
            // constant.
            if (CleanSolution < PaneManagerContextEditor.AttachDrive(2644791))
                useGraphicsState = (CleanSolution >= PaneManagerContextEditor.AttachDrive(2644799) ? 0 : 1) == PaneManagerContextEditor.SaveLine(2644807);
            else
                useGraphicsState = PaneManagerContextEditor.SaveLine(2644811) != 0;

            if (useGraphicsState)
            {
                AspectStack aspectStack = new AspectStack();
                aspectStack[SelectionLoader.categoryHandle] = SelectionLoader.namesDisposed;
                // Both entries take the same CleanSolution value.
                aspectStack[SelectionLoader.logInitialized] = new Component(CleanSolution);
                aspectStack[SelectionLoader.outputDisposed] = new Component(CleanSolution);

                AddinHelper addinHelper2 = new AddinHelper();
                addinHelper2[IconConverterContextEditor.NavigateXmlFile(654975)] = aspectStack;
                addinHelper1[SelectionLoader.namesDisposed] = addinHelper2;

                // wrapper is set only on this path, so the prefix is written to the stream only
                // when the namesDisposed entry exists.
                wrapper = IconConverterContextEditor.NavigateXmlFile(654992);
            }

            windowType[SelectionLoader.previousKeywords] = addinHelper1;

            double[] rgb = new double[PaneManagerContextEditor.SaveLine(2644815)];
            rgb[PaneManagerContextEditor.SaveLine(2644819)] = PaneManagerContextEditor.AttachDrive(2644823);
            rgb[PaneManagerContextEditor.SaveLine(2644831)] = PaneManagerContextEditor.AttachDrive(2644835);
            SolutionList solutionList2 = new SolutionList(rgb);

            windowType[SelectionLoader.namesCache] = solutionList2;
            // A new empty stream on each call, so earlier content is discarded rather than
            // appended to.
            windowType.RemoveImage = new DirectoryContext();

            // The prefix, which may be empty, goes first. Every OrderPartition and fragment write
            // after it appends in program order.
            BookmarkLoader.NavigateXmlFile(windowType.RemoveImage, wrapper);

            // PublishReference turns SearchPage into an integer relative to idAvailable.
            // OrderPartition writes that integer into the stream, and the same pair of calls
            // repeats for AttachOptions and inside the branches below.
            int imageScaler = SearchPage.PublishReference(idAvailable, PaneManagerContextEditor.SaveLine(2644843));
            BookmarkLoader.OrderPartition(windowType.RemoveImage, idAvailable, PaneManagerContextEditor.SaveLine(2644847), imageScaler, PaneManagerContextEditor.SaveLine(2644851) != 0);

            // AttachOptions is read again for each use, and each read decodes the stored array
            // again.
            if (AttachOptions != null)
            {
                imageScaler = AttachOptions.PublishReference(idAvailable, PaneManagerContextEditor.SaveLine(2644855));
                BookmarkLoader.OrderPartition(windowType.RemoveImage, idAvailable, PaneManagerContextEditor.SaveLine(2644859), imageScaler, PaneManagerContextEditor.SaveLine(2644863) != 0);
            }

            // Only four names add further content. Any other name adds nothing after the two
            // writes above.
            string iconName = ViewResource;

            // This choice writes three fixed fragments, separated by two SearchPage writes and an
            // optional AttachOptions write, in exactly this order.
            if (iconName == IconConverterContextEditor.NavigateXmlFile(20702))
            {
                imageScaler = SearchPage.PublishReference(idAvailable, PaneManagerContextEditor.SaveLine(2644867));
                BookmarkLoader.NavigateXmlFile(windowType.RemoveImage, firstIconPart1);
                BookmarkLoader.OrderPartition(windowType.RemoveImage, idAvailable, PaneManagerContextEditor.SaveLine(2644871), imageScaler, PaneManagerContextEditor.SaveLine(2644875) != 0);
                BookmarkLoader.NavigateXmlFile(windowType.RemoveImage, firstIconPart2);
                BookmarkLoader.OrderPartition(windowType.RemoveImage, idAvailable, PaneManagerContextEditor.SaveLine(2644879), imageScaler, PaneManagerContextEditor.SaveLine(2644883) != 0);

                if (AttachOptions != null)
                {
                    imageScaler = AttachOptions.PublishReference(idAvailable, PaneManagerContextEditor.SaveLine(2644887));
                    BookmarkLoader.OrderPartition(windowType.RemoveImage, idAvailable, PaneManagerContextEditor.SaveLine(2644891), imageScaler, PaneManagerContextEditor.SaveLine(2644895) != 0);
                }

                BookmarkLoader.NavigateXmlFile(windowType.RemoveImage, firstIconPart3);
            }
            else if (iconName == IconConverterContextEditor.NavigateXmlFile(20683))
            {
                BookmarkLoader.NavigateXmlFile(windowType.RemoveImage, secondIconContent);
            }
            else if (iconName == IconConverterContextEditor.NavigateXmlFile(20713))
            {
                BookmarkLoader.NavigateXmlFile(windowType.RemoveImage, thirdIconContent);
            }
            else if (iconName == IconConverterContextEditor.NavigateXmlFile(20728))
            {
                imageScaler = SearchPage.PublishReference(idAvailable, PaneManagerContextEditor.SaveLine(2644899));
                BookmarkLoader.NavigateXmlFile(windowType.RemoveImage, fourthIconPart1);
                BookmarkLoader.OrderPartition(windowType.RemoveImage, idAvailable, PaneManagerContextEditor.SaveLine(2644903), imageScaler, PaneManagerContextEditor.SaveLine(2644907) != 0);
                BookmarkLoader.NavigateXmlFile(windowType.RemoveImage, fourthIconPart2);
            }

            // DisposeMethod returns a stream that replaces the one just built. That happens before
            // windowType is wrapped, so the stored result holds the processed stream.
            windowType.RemoveImage = StubService.DisposeMethod(windowType.RemoveImage);

            windowType[SelectionLoader.queryHandle] = SelectionLoader.activeOutput;

            AddinHelper addinHelper3 = new AddinHelper();
            addinHelper3[SelectionLoader.parentSyncObject] = windowType;
            // The result is stored under lastWindow and assigned to managerHandle directly. This
            // skips the CleanPackage setter and its update of SearchControl.
            BatchBuildQueue[SelectionLoader.lastWindow] = addinHelper3;

            managerHandle = new ContextSettings(windowType);
        }

        /// <summary>
        /// Opens the element whose attributes SelectMenu writes and whose child DetachForm writes.
        /// The returned flag comes from a stored constant.
        /// </summary>
        protected override bool CleanAssistant(System.Xml.XmlWriter lineAvailable)
        {
            lineAvailable.WriteStartElement(IconConverterContextEditor.NavigateXmlFile(654725));
            return PaneManagerContextEditor.SaveLine(2644911) != 0;
        }

        protected override void SelectMenu(System.Xml.XmlWriter lineAvailable)
        {
            // The base attributes go first. Everything written here is an attribute, which
            // XmlWriter accepts only before any element content.
            base.SelectMenu(lineAvailable);

            if (AttachOptions != null)
                lineAvailable.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(655048), AttachOptions.ProcessMenu().IncreaseDrive());

            lineAvailable.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(655388), ViewResource);

            byte[] seen = SplitToolbox;
            // Payload length as text, for example "512" for a 512-byte array, or a fixed string
            // when there is no payload.
            lineAvailable.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(655397), seen != null ? seen.Length.ToString() : IconConverterContextEditor.NavigateXmlFile(1305));

            // Timestamps and strings are written only when the full chain exists. Each date is
            // skipped when it still equals DateTime.MinValue.
            if (variableAvailable != null && variableAvailable.AttachDrive != null && variableAvailable.AttachDrive.RebuildAddin != null)
            {
                DateTime lo = variableAvailable.AttachDrive.RebuildAddin.AttachDrive;

                if (lo != DateTime.MinValue)
                {
                    lineAvailable.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(655406), AssistantEditor.ExitAssistant(lo));
                }

                DateTime hi = variableAvailable.AttachDrive.RebuildAddin.ReplaceComponent;

                if (hi != DateTime.MinValue)
                {
                    lineAvailable.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(655431), AssistantEditor.ExitAssistant(hi));
                }

                string memberEnter = PublishDeployment;

                // Whether PublishDeployment is written depends on comparing its null-or-empty
                // state with a stored constant.
                if ((string.IsNullOrEmpty(memberEnter) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2644915))
                {
                    lineAvailable.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(655448), memberEnter);
                }

                lineAvailable.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(655457), variableAvailable.AttachDrive.RebuildAddin.RebuildAddin);
            }
        }

        /// <summary>
        /// Adds one child element after the base content. It always gets two fixed attributes, and
        /// the second one is what ResolveStructure reads to choose a decoding. It then gets either
        /// the payload length, a list of names and the encoded bytes as text, or only a fixed
        /// length string. The element is closed at the end in both cases.
        /// </summary>
        protected override void DetachForm(System.Xml.XmlWriter lineAvailable, int managerInitialized)
        {
            base.DetachForm(lineAvailable, managerInitialized);

            lineAvailable.WriteStartElement(IconConverterContextEditor.NavigateXmlFile(1364));
            lineAvailable.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(655474), IconConverterContextEditor.NavigateXmlFile(533546));
            lineAvailable.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(655483), IconConverterContextEditor.NavigateXmlFile(655500));

            if (variableAvailable != null && variableAvailable.AttachDrive != null && variableAvailable.AttachDrive.RebuildAddin != null)
            {
                // The bytes come from the nested dictionary's stream via DetachVector, not from
                // SplitToolbox, so the length written is that of the stream.
                byte[] seen = variableAvailable.AttachDrive.RebuildAddin.NavigateXmlFile.RemoveImage.DetachVector();
                lineAvailable.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(655507), seen.Length.ToString());

                string value = "";

                // The queryHandle entry may be a single DriveLoader or a SolutionList of them.
                // Each name loses a leading prefix of constant length.
                DriveLoader valuePile = variableAvailable.AttachDrive.RebuildAddin.NavigateXmlFile[SelectionLoader.queryHandle] as DriveLoader;
                if (valuePile != null)
                {
                    value = valuePile.AddMethod.Substring(PaneManagerContextEditor.SaveLine(2644919));
                }
                else
                {
                    SolutionList typeGroup = variableAvailable.AttachDrive.RebuildAddin.NavigateXmlFile[SelectionLoader.queryHandle] as SolutionList;

                    if (typeGroup != null)
                    {
                        // The start index and step come from stored constants. Items that are not
                        // DriveLoader are skipped, and each kept name is followed by a separator,
                        // so a non-empty result ends with that separator.
                        for (int memberStructure = PaneManagerContextEditor.SaveLine(2644923); memberStructure < typeGroup.OpenQueue; memberStructure += PaneManagerContextEditor.SaveLine(2644931))
                        {
                            valuePile = typeGroup[memberStructure] as DriveLoader;

                            if (valuePile != null)
                            {
                                value += valuePile.AddMethod.Substring(PaneManagerContextEditor.SaveLine(2644927)) + IconConverterContextEditor.NavigateXmlFile(21356);
                            }
                        }
                    }
                }

                lineAvailable.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(655520), value);

                System.Text.StringBuilder output = new System.Text.StringBuilder();
                // Encodes the byte range starting at a constant offset into output. The text is
                // written after the last attribute, as XmlWriter requires.
                AssistantEditor.ToggleDatabase(seen, PaneManagerContextEditor.SaveLine(2644935), seen.Length, output);

                lineAvailable.WriteString(output.ToString());
            }
            else
            {
                lineAvailable.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(655507), IconConverterContextEditor.NavigateXmlFile(1305));
            }

            lineAvailable.WriteEndElement();
        }

        internal override void ResolveXmlFile(XmlNode lineAvailable, XmlNameCache managerInitialized)
        {
            // Attributes are applied in a fixed order. AttachOptions goes through its setter and
            // so calls SortRegistry at once, while ViewResource still holds its earlier value;
            // assigning ViewResource afterwards does not rebuild the stream.
            base.ResolveXmlFile(lineAvailable, managerInitialized);

            string value;

            if (lineAvailable.Attributes.TryGetValue(managerInitialized.GetName(IconConverterContextEditor.NavigateXmlFile(655048)), out value))
            {
                AttachOptions = PackageSerializer.QuoteStore(value);
            }

            string drag;

            if (lineAvailable.Attributes.TryGetValue(managerInitialized.GetName(IconConverterContextEditor.NavigateXmlFile(655388)), out drag))
            {
                ViewResource = drag;
            }

            string setCategory;

            if (lineAvailable.Attributes.TryGetValue(managerInitialized.GetName(IconConverterContextEditor.NavigateXmlFile(655406)), out setCategory))
            {
                // The two dates read back are assigned to the inherited RemoveDockingPane and
                // CheckLine, not written straight into the payload timestamps.
                RemoveDockingPane = AssistantEditor.EditSymbol(setCategory);
            }

            string addContainer;

            if (lineAvailable.Attributes.TryGetValue(managerInitialized.GetName(IconConverterContextEditor.NavigateXmlFile(655431)), out addContainer))
            {
                CheckLine = AssistantEditor.EditSymbol(addContainer);
            }

            string insert;

            if (lineAvailable.Attributes.TryGetValue(managerInitialized.GetName(IconConverterContextEditor.NavigateXmlFile(655448)), out insert))
            {
                PublishDeployment = insert;
            }

            string keys;

            if (lineAvailable.Attributes.TryGetValue(managerInitialized.GetName(IconConverterContextEditor.NavigateXmlFile(655457)), out keys))
            {
                variableAvailable.AttachDrive.RebuildAddin.RebuildAddin = keys;
            }

            // The child element is handled last, after all attributes of this node.
            ResolveStructure(lineAvailable, managerInitialized);
        }

        /// <summary>
        /// Finds the child element DetachForm wrote and decodes its text into bytes using the
        /// encoding named in its attribute. It then replaces the nested stream with those bytes and
        /// rebuilds the queryHandle list from the names attribute. Nothing changes when the child
        /// element is absent.
        /// </summary>
        private void ResolveStructure(XmlNode lineAvailable, XmlNameCache managerInitialized)
        {
            string[] structurePath = new string[PaneManagerContextEditor.SaveLine(2644939)];
            structurePath[PaneManagerContextEditor.SaveLine(2644943)] = IconConverterContextEditor.NavigateXmlFile(1364);
            XmlNode cltrl = lineAvailable.SelectSingleNode(structurePath);

            if (cltrl != null)
            {
                string value;
                cltrl.Attributes.TryGetValue(managerInitialized.GetName(IconConverterContextEditor.NavigateXmlFile(655474)), out value);

                // The first attribute has an alternative name, tried only when the primary name is
                // missing.
                if (value == null)
                    cltrl.Attributes.TryGetValue(managerInitialized.GetName(IconConverterContextEditor.NavigateXmlFile(655533)), out value);

                string formatProvider;
                cltrl.Attributes.TryGetValue(managerInitialized.GetName(IconConverterContextEditor.NavigateXmlFile(655483)), out formatProvider);

                string content = cltrl.Content;
                byte[] testLength = null;

                // For the encoding that DetachForm writes, three substrings are removed first. The
                // remaining text is cut into fixed-width chunks, each parsed as one byte. Integer
                // division drops a trailing partial chunk, and a chunk that fails to parse leaves
                // 0, because byte.TryParse sets its out value to 0 on failure.
                if (formatProvider == IconConverterContextEditor.NavigateXmlFile(655500))
                {
                    content = content.Replace(IconConverterContextEditor.NavigateXmlFile(31324), "");
                    content = content.Replace(IconConverterContextEditor.NavigateXmlFile(92707), "");
                    content = content.Replace(IconConverterContextEditor.NavigateXmlFile(1317), "");

                    testLength = new byte[content.Length / PaneManagerContextEditor.SaveLine(2644947)];

                    for (int memberDraw = PaneManagerContextEditor.SaveLine(2644951); memberDraw < testLength.Length; memberDraw += PaneManagerContextEditor.SaveLine(2644967))
                    {
                        byte.TryParse(content.Substring(PaneManagerContextEditor.SaveLine(2644955) * memberDraw, PaneManagerContextEditor.SaveLine(2644959)), (System.Globalization.NumberStyles)PaneManagerContextEditor.SaveLine(2644963), System.Globalization.CultureInfo.InvariantCulture, out testLength[memberDraw]);
                    }
                }
                else if (formatProvider == IconConverterContextEditor.NavigateXmlFile(655542))
                {
                    // The other recognised encoding is decoded by AssistantEditor.RebuildAddin.
                    // Any other format value leaves testLength null.
                    testLength = AssistantEditor.RebuildAddin(content);
                }

                // The stream is replaced even when no bytes were decoded, so an unknown format
                // yields an empty stream rather than keeping the old content.
                variableAvailable.AttachDrive.RebuildAddin.NavigateXmlFile.RemoveImage = new DirectoryContext();

                if (testLength != null)
                {
                    // Position is set before Write so the decoded bytes land at a constant offset
                    // in the new stream.
                    variableAvailable.AttachDrive.RebuildAddin.NavigateXmlFile.RemoveImage.Position = PaneManagerContextEditor.SaveLine(2644971);
                    variableAvailable.AttachDrive.RebuildAddin.NavigateXmlFile.RemoveImage.Write(testLength, PaneManagerContextEditor.SaveLine(2644975), testLength.Length);
                }

                string drag;

                // Splits on one separator character. Only tokens equal to one fixed name add
                // activeOutput; the rest are skipped. The list replaces the queryHandle entry even
                // when it ends up empty.
                if (cltrl.Attributes.TryGetValue(managerInitialized.GetName(IconConverterContextEditor.NavigateXmlFile(655520)), out drag))
                {
                    SolutionList values = new SolutionList();

                    char[] separators = new char[PaneManagerContextEditor.SaveLine(2644979)];
                    separators[PaneManagerContextEditor.SaveLine(2644983)] = (char)PaneManagerContextEditor.SaveLine(2644987);

                    foreach (string allMetadata in drag.Split(separators))
                    {
                        if (allMetadata == IconConverterContextEditor.NavigateXmlFile(655553))
                            values.ExtractOutline(SelectionLoader.activeOutput);
                    }

                    variableAvailable.AttachDrive.RebuildAddin.NavigateXmlFile[SelectionLoader.queryHandle] = values;
                }
            }
        }
    }
}
