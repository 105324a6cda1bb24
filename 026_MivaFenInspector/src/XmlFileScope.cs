/*
 * Keeps the text-drawing state for an interpreter: a stack of states held in the base field
 * syncObjectID, a name-keyed cache of resolved objects, and a shared buffer for font metrics.
 * ClearWindow takes a string, or an array of strings and numbers. It decodes each string into
 * codes in UncheckAction, places each glyph in ReduceOptions and moves the text position in
 * GenerateBuilder, then hands the state to lastSyncObject. DetachForm and ResolveXmlFile resolve a
 * named entry into one of two slot groups of the top state. CleanSolution builds an
 * ActionDictionary and its matrices from a dictionary, and NavigateActivity with PublishNode
 * decides visibility from string flags in nested dictionaries.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Inspector
{
    partial class XmlFileScope : MemoryLoader
    {
        /// <summary>
        /// Filled from each constructor's int argument; the first constructor's BookmarkQueue
        /// parameter with this same name goes to categoryEnabled instead.
        /// </summary>
        int messageCollection = 0;
        /// <summary>
        /// Pool of spare OptionsInvoker objects that SaveComponent pops before it allocates a new
        /// one; the pool must exist before SaveComponent runs.
        /// </summary>
        Stack<OptionsInvoker> activeManager;
        List<ReferenceInvoker> addressAvailable;
        /// <summary>
        /// The first constructor fills this from its bool parameter addressAvailable, while its int
        /// parameter lockMap goes to rootUri.
        /// </summary>
        bool lockMap;
        /// <summary>
        /// Passed to SolutionOptions.ViewVector and ActionDictionary.ExitToolbar each time an
        /// object is resolved from a dictionary.
        /// </summary>
        int rootUri;
        /// <summary>
        /// When null, NavigateActivity returns false without reading its argument.
        /// </summary>
        AddinHelper currentName;

        /// <summary>
        /// Builds a scope whose top state is a fresh OptionsInvoker with nothing copied into it, so
        /// CleanPackage and SaveMemory start at 0. Parameter names do not match the fields they
        /// fill: managerInitialized goes to messageCollection, activeMessage to addressAvailable,
        /// messageCollection to categoryEnabled, activeManager to currentName, addressAvailable to
        /// lockMap and lockMap to rootUri.
        /// </summary>
        internal XmlFileScope(Dictionary<long, object> lineAvailable,
            int managerInitialized, List<ReferenceInvoker> activeMessage,
            byte[] lastPropStore, BuilderSerializer childVariable,
            BookmarkQueue messageCollection, AddinHelper activeManager,
            bool addressAvailable, int lockMap)
            : base(null, lastPropStore)
        {
            // Both constructors give each instance its own random identifier.
            this.sessionEnabled = Guid.NewGuid().ToString();

            // Replaces the state the base constructor left on top of syncObjectID instead of
            // stacking a second one.
            this.syncObjectID.Pop();
            this.syncObjectID.Push(new OptionsInvoker());
            // A caller-supplied builder is reused after AddAssembly is called on it; without one,
            // a new builder is created and AddAssembly is not called.
            if (childVariable == null)
            {
                this.categorySet = new BuilderSerializer();
            }
            else
            {
                this.categorySet = childVariable;
                this.categorySet.AddAssembly();
            }
            this.variableAvailable = new Dictionary<string, SolutionOptions>();
            this.currentUrl = new Dictionary<string, object>();
            this.variableCollection = lineAvailable;
            // ReduceOptions reads only slots 2 to 4 of this metric buffer, so six slots are
            // enough.
            this.dataHeader = new double[6];
            this.idAvailable = 0;
            this.rootWindow = 0;
            this.firstPath = OutlineContext.activeMessage;

            this.messageCollection = managerInitialized;
            this.addressAvailable = activeMessage;
            this.categoryEnabled = messageCollection;
            this.currentName = activeManager;
            this.childAddress = new Stack<bool>();
            this.logHeader = 0 != 0;
            this.lockMap = addressAvailable;
            this.activeManager = new Stack<OptionsInvoker>();
            rootUri = lockMap;
        }


        /// <summary>
        /// Builds a scope whose top state is derived from an existing OptionsInvoker, which also
        /// supplies the starting CleanPackage (its AttachSymbol) and SaveMemory (its OpenQueue).
        /// Here the int parameters map by name: activeMessage to messageCollection, lockMap to
        /// lockMap and rootUri to rootUri.
        /// </summary>
        internal XmlFileScope(OptionsInvoker lineAvailable,
            Dictionary<long, object> managerInitialized, int activeMessage,
            List<ReferenceInvoker> lastPropStore, byte[] childVariable,
            BuilderSerializer messageCollection, BookmarkQueue activeManager,
            AddinHelper addressAvailable, bool lockMap, int rootUri)
            : base(null, lineAvailable, childVariable)
        {
            // This has to come before SaveComponent below, because SaveComponent reads
            // activeManager.Count; the first constructor can create it last because it never calls
            // SaveComponent.
            this.activeManager = new Stack<OptionsInvoker>();

            this.sessionEnabled = Guid.NewGuid().ToString();


            this.syncObjectID.Pop();
            // The new top state comes from the pool, or is allocated, and is then filled from
            // lineAvailable by AttachCommand.
            this.syncObjectID.Push(this.SaveComponent(lineAvailable));

            if (messageCollection == null)
            {
                this.categorySet = new BuilderSerializer();
            }
            else
            {
                this.categorySet = messageCollection;
                this.categorySet.AddAssembly();
            }

            this.variableAvailable = new Dictionary<string, SolutionOptions>();
            this.currentUrl = new Dictionary<string, object>();
            this.variableCollection = managerInitialized;
            this.dataHeader = new double[18];
            this.idAvailable = lineAvailable.AttachSymbol;
            this.rootWindow = lineAvailable.OpenQueue;
            this.firstPath = OutlineContext.activeMessage;

            this.messageCollection = activeMessage;
            this.addressAvailable = lastPropStore;
            this.categoryEnabled = activeManager;
            this.currentName = addressAvailable;
            this.childAddress = new Stack<bool>();
            this.logHeader = 0 != 0;
            this.lockMap = lockMap;
            this.rootUri = rootUri;
        }


        /// <summary>
        /// Exposes idAvailable, which the constructors set to 0 or to the source state's
        /// AttachSymbol.
        /// </summary>
        internal int CleanPackage
        {
            get
            {
                return this.idAvailable;
            }
            set
            {
                this.idAvailable = value;
            }
        }

        /// <summary>
        /// Exposes rootWindow, which the constructors set to 0 or to the source state's OpenQueue.
        /// </summary>
        internal int SaveMemory
        {
            get
            {
                return this.rootWindow;
            }
            set
            {
                this.rootWindow = value;
            }
        }

        /// <summary>
        /// Exposes the protected field sessionDisposed, which neither constructor sets.
        /// </summary>
        internal ConfigEditor AttachSymbol
        {
            get
            {
                return this.sessionDisposed;
            }
            set
            {
                this.sessionDisposed = value;
            }
        }

        /// <summary>
        /// Exposes firstPath, which both constructors set to OutlineContext.activeMessage.
        /// </summary>
        internal OutlineContext CleanOptions
        {
            get
            {
                return this.firstPath;
            }
            set
            {
                this.firstPath = value;
            }
        }

        /// <summary>
        /// Returns an OptionsInvoker filled from lineAvailable by AttachCommand. It reuses the most
        /// recently pushed object in the activeManager pool and allocates only when the pool is
        /// empty.
        /// </summary>
        OptionsInvoker SaveComponent(OptionsInvoker lineAvailable)
        {
            OptionsInvoker queueHelper;
            if (activeManager.Count == 0)
            {
                queueHelper = new OptionsInvoker();
            }
            else
            {
                queueHelper = activeManager.Pop();
            }
            queueHelper.AttachCommand(lineAvailable);
            return queueHelper;
        }

        /// <summary>
        /// Forwards to DisableAssistant on the shared builder categorySet.
        /// </summary>
        void CleanAssistant()
        {
            this.categorySet.DisableAssistant();
        }

        /// <summary>
        /// Left empty, so calling it on this type has no effect.
        /// </summary>
        public override void UncheckDirectory()
        {
        }

        /// <summary>
        /// Resolves the name in lineAvailable.AddMethod into the PublishPane slot of the top state,
        /// then sets AddStub and FormatTeltanex from the kind of the resolved object. The lookup
        /// order is the variableAvailable cache, then four reserved names that each get a new
        /// object of a fixed type, then resolution through currentPropStore and ViewVector.
        /// </summary>
        void DetachForm(DriveLoader lineAvailable)
        {
            DatabaseProvider emPage = this.syncObjectID.Peek();
            // On a cache hit, the stored object is used as is, even when it is null, and nothing
            // is resolved again.
            if (this.variableAvailable.ContainsKey(lineAvailable.AddMethod))
            {
                emPage.PublishPane = this.variableAvailable[lineAvailable.AddMethod];
            }
            else
            {
                if (lineAvailable.AddMethod == "last-page")
                {
                    emPage.PublishPane = new PartitionLayout();
                }
                else if (lineAvailable.AddMethod == "first-page")
                {
                    emPage.PublishPane = new StubSite();
                }
                else if (lineAvailable.AddMethod == "parent")
                {
                    emPage.PublishPane = new DialogDictionary();
                }
                else if (lineAvailable.AddMethod == "document-root")
                {
                    emPage.PublishPane = new EditorProvider((MenuItemTree)null);
                }
                else
                {
                    // Any other name is resolved through currentPropStore, which must be a
                    // TextFileStack, and turned into a SolutionOptions using rootUri.
                    OptionsConverter prevPageHandle = (this.currentPropStore as TextFileStack).ExitImage(lineAvailable);
                    emPage.PublishPane = SolutionOptions.ViewVector(prevPageHandle, this.rootUri);
                }
            }

            if (emPage.PublishPane != null)
            {
                // The name and the array length depend only on the kind. For example, a resolved
                // object of kind activeMessage gives AddStub "first-page" and a one-element
                // FormatTeltanex. The addressAvailable kind sizes the array from its inner
                // CleanComponent and leaves AddStub unchanged.
                switch (emPage.PublishPane.ResolveNetwork)
                {
                    case PaneLoader.managerInitialized:
                    case PaneLoader.messageCollection:
                        emPage.AddStub = "last-page";
                        emPage.FormatTeltanex = new double[3];
                        break;
                    case PaneLoader.activeMessage:
                        emPage.AddStub = "first-page";
                        emPage.FormatTeltanex = new double[] { 0.0 };
                        break;
                    case PaneLoader.lastPropStore:
                    case PaneLoader.childVariable:
                        emPage.AddStub = "parent";
                        emPage.FormatTeltanex = new double[3];
                        break;
                    case PaneLoader.lockMap:
                        (emPage.PublishPane as ControlAttribute).OrderComponent();
                        break;
                    case PaneLoader.addressAvailable:
                        EditorManager tree = emPage.PublishPane as EditorManager;
                        // CleanComponent must be non-null here; an inner kind other than the three
                        // tested leaves FormatTeltanex as it was.
                        if (tree.CleanComponent.ResolveNetwork == PaneLoader.managerInitialized)
                        {
                            emPage.FormatTeltanex = new double[3];
                        }
                        else if (tree.CleanComponent.ResolveNetwork == PaneLoader.activeMessage)
                        {
                            emPage.FormatTeltanex = new double[] { 0.0 };
                        }
                        else if (tree.CleanComponent.ResolveNetwork == PaneLoader.lastPropStore)
                        {
                            emPage.FormatTeltanex = new double[3];
                        }
                        break;
                    default:
                        break;
                }
            }
            // The result is cached even when it is null, so a name that resolved to null once
            // gives null from the cache on every later call.
            this.variableAvailable[lineAvailable.AddMethod] = emPage.PublishPane;
        }

        /// <summary>
        /// Uses the same resolution and kind mapping as DetachForm but fills DetachClient,
        /// ListControl and LoadCommand. Both methods share the variableAvailable cache, so a name
        /// resolved by either one is reused by the other.
        /// </summary>
        void ResolveXmlFile(DriveLoader lineAvailable)
        {
            DatabaseProvider notes = this.syncObjectID.Peek();
            if (this.variableAvailable.ContainsKey(lineAvailable.AddMethod))
            {
                notes.DetachClient = this.variableAvailable[lineAvailable.AddMethod];
            }
            else
            {
                if (lineAvailable.AddMethod == "document-root")
                {
                    notes.DetachClient = new EditorProvider((MenuItemTree)null);
                }
                else if (lineAvailable.AddMethod == "last-page")
                {
                    notes.DetachClient = new PartitionLayout();
                }
                else if (lineAvailable.AddMethod == "first-page")
                {
                    notes.DetachClient = new StubSite();
                }
                else if (lineAvailable.AddMethod == "parent")
                {
                    notes.DetachClient = new DialogDictionary();
                }
                else
                {
                    OptionsConverter nextPageHandle = (this.currentPropStore as TextFileStack).ExitImage(lineAvailable);
                    notes.DetachClient = SolutionOptions.ViewVector(nextPageHandle, this.rootUri);
                }
            }

            if (notes.DetachClient != null)
            {
                switch (notes.DetachClient.ResolveNetwork)
                {
                    case PaneLoader.managerInitialized:
                    case PaneLoader.messageCollection:
                        notes.ListControl = "last-page";
                        notes.LoadCommand = new double[3];
                        break;
                    case PaneLoader.activeMessage:
                        notes.ListControl = "first-page";
                        notes.LoadCommand = new double[] { 0.0 };
                        break;
                    case PaneLoader.lastPropStore:
                    case PaneLoader.childVariable:
                        notes.ListControl = "parent";
                        notes.LoadCommand = new double[3];
                        break;
                    case PaneLoader.lockMap:
                        (notes.DetachClient as ControlAttribute).OrderComponent();
                        break;
                    case PaneLoader.addressAvailable:
                        EditorManager tree = notes.DetachClient as EditorManager;
                        if (tree.CleanComponent.ResolveNetwork == PaneLoader.managerInitialized)
                        {
                            notes.LoadCommand = new double[3];
                        }
                        else if (tree.CleanComponent.ResolveNetwork == PaneLoader.activeMessage)
                        {
                            notes.LoadCommand = new double[] { 0.0 };
                        }
                        else if (tree.CleanComponent.ResolveNetwork == PaneLoader.lastPropStore)
                        {
                            notes.LoadCommand = new double[3];
                        }
                        break;
                    default:
                        break;
                }

            }
            this.variableAvailable[lineAvailable.AddMethod] = notes.DetachClient;
        }

        /// <summary>
        /// Resolves the DriveLoader into a dictionary through currentPropStore and delegates to the
        /// AddinHelper overload, which returns null when that dictionary is null.
        /// </summary>
        ActionDictionary CleanSolution(DatabaseProvider lineAvailable, DriveLoader managerInitialized)
        {
            AddinHelper entry = (this.currentPropStore as TextFileStack).DeployNode(managerInitialized);
            return this.CleanSolution(lineAvailable, entry);
        }

        /// <summary>
        /// Builds an ActionDictionary from a dictionary and sets its two matrices. A dictionary
        /// with an outputEnabled entry acts as a wrapper: its cancelEnabled entry, if it is a
        /// SolutionList, gives the matrix, and its firstPropStore entry replaces the dictionary
        /// that ExitToolbar reads. Returns null when there is no dictionary or ExitToolbar returns
        /// none.
        /// </summary>
        ActionDictionary CleanSolution(DatabaseProvider lineAvailable,
            AddinHelper managerInitialized)
        {
            ActionDictionary keyboardShortcut = null;
            ActionEventArgs keyboardEvent = null;

            if (managerInitialized != null)
            {

                if (managerInitialized[SelectionLoader.outputEnabled] != null)
                {
                    SolutionList symbolTable = managerInitialized[SelectionLoader.cancelEnabled] as SolutionList;
                    if (symbolTable != null)
                    {
                        // NavigateXmlFile must return at least six numbers; they become the matrix
                        // components in order.
                        double[] prevKeyboard = PackageManager.NavigateXmlFile(symbolTable);
                        keyboardEvent =
                            new ActionEventArgs(prevKeyboard[0], prevKeyboard[1],
                                    prevKeyboard[2], prevKeyboard[3], prevKeyboard[4], prevKeyboard[5]);
                    }
                    // If firstPropStore is missing or is not an AddinHelper, managerInitialized
                    // becomes null and no ActionDictionary is built, even when a matrix was read.
                    managerInitialized =
                        managerInitialized[SelectionLoader.firstPropStore] as AddinHelper;
                }

                if (managerInitialized != null)
                {
                    keyboardShortcut =
                        ActionDictionary.ExitToolbar(
                            managerInitialized, this.rootUri);
                }

            }

            if (keyboardShortcut != null)
            {
                // When the wrapper supplied a matrix, it takes precedence over the state's
                // SortRegistry for both properties.
                if (keyboardEvent != null)
                {
                    keyboardShortcut.PublishReference = keyboardEvent;
                    keyboardShortcut.ProcessMenu = keyboardEvent;
                }
                else
                {
                    keyboardShortcut.PublishReference = new ActionEventArgs();
                    keyboardShortcut.ProcessMenu =
                        new ActionEventArgs(lineAvailable.SortRegistry);
                }

            }

            return keyboardShortcut;
        }

        /// <summary>
        /// Runs one show operation on the top state, where lineAvailable is a single string or an
        /// array mixing strings and numbers. Nothing happens, not even the lastSyncObject callback,
        /// when the state has no font in TestOutline. Otherwise the glyph list restarts, glyphs are
        /// placed, and the state is passed on. A lineAvailable of any other kind still triggers the
        /// callback, with an empty list.
        /// </summary>
        void ClearWindow(OptionsConverter lineAvailable)
        {
            OptionsInvoker state = this.syncObjectID.Peek() as OptionsInvoker;
            if (state.TestOutline == null)
            {
                return;
            }
            // A new list on each call means the callback sees only this operation's glyphs;
            // ReduceOptions also uses an empty list to detect the first glyph.
            state.ExtractOutline = new List<AspectSerializer>();

            if (lineAvailable.ShowServer == ProcessDesigner.childVariable)
            {
                SolutionList symbolTable = lineAvailable as SolutionList;

                // Array elements of kinds other than string or number are skipped.
                for (int n = 0; n < symbolTable.OpenQueue; n += 1)
                {
                    if (symbolTable[n].ShowServer == ProcessDesigner.activeManager)
                    {
                        this.UncheckAction(state, symbolTable[n] as BuilderResolver);
                    }
                    else if (symbolTable[n].ShowServer == ProcessDesigner.messageCollection)
                    {
                        // A number moves the position against the writing direction, in
                        // thousandths of the font size. For example, an entry of 250 with size 12
                        // gives -250 * 12 * 0.001 = -3.0, which GenerateBuilder applies along x
                        // (scaled) or along y.
                        this.GenerateBuilder(state, -(symbolTable[n] as Component).AddMethod * state.UnregisterTreeNode * 0.001);
                    }
                }

            }
            else if (lineAvailable.ShowServer == ProcessDesigner.activeManager)
            {
                BuilderResolver tagKeyword = lineAvailable as BuilderResolver;
                this.UncheckAction(state, tagKeyword);
            }

            // The callback runs before AddAssembly, and it also runs when no glyph was placed
            // because the array held no strings.
            this.lastSyncObject.Invoke(state);
            this.categorySet.AddAssembly();
        }

        /// <summary>
        /// Walks the string bytes one code at a time. ReplaceTextFile reads the code starting at i
        /// and reports through tokenSkipped how many bytes it used, so i advances by that code's
        /// length. TestOutline must be set, which ClearWindow checks before calling.
        /// </summary>
        void UncheckAction(OptionsInvoker lineAvailable,
            BuilderResolver managerInitialized)
        {
            byte[] s = managerInitialized.FindProcess;
            int i = 0;
            int tokenStatus = 0;
            int tokenSkipped = 0;
            int tokenLength = 0;

            for (; i < s.Length;)
            {
                tokenStatus = lineAvailable.TestOutline.FreeView.ReplaceTextFile(s, i, out tokenSkipped);
                tokenLength = lineAvailable.TestOutline.FreeView.HidePartition(tokenStatus);
                // A non-negative value from the width lookup is passed on to move the position;
                // negative values are not applied here.
                if ((tokenLength < 0 ? 0 : 1) == 1)
                {
                    this.ReduceOptions(lineAvailable, tokenLength);
                }

                // The SaveStub spacing is added only for code 32 read from a single byte, so a
                // multi-byte code whose value is 32 gets none; it is applied after the glyph
                // itself has advanced the position.
                if (tokenStatus == 32 && tokenSkipped == 1)
                {
                    this.GenerateBuilder(lineAvailable, lineAvailable.SaveStub);
                }
                i += tokenSkipped;
            }
        }

        /// <summary>
        /// Places one glyph: its position is the text matrix times the font matrix (size scaled by
        /// the horizontal factor, raised by the text rise); in vertical mode the glyph is first
        /// moved back by its vertical origin and the matrix is restored afterwards. The first glyph
        /// of a show operation also keeps that matrix, without its translation, on the state. The
        /// glyph record gets the outline built by the font program (none for a Type 3 font, and
        /// none for a space code that maps to glyph 0), and the text position then advances by the
        /// glyph's width plus the character spacing. dataHeader is the metric buffer: slot 2 holds
        /// the advance, slots 3 and 4 the vertical origin, in thousandths of a text unit.
        /// </summary>
        void ReduceOptions(OptionsInvoker lineAvailable, int managerInitialized)
        {
            ActivatorResolver font = lineAvailable.TestOutline;
            double size = lineAvailable.UnregisterTreeNode;
            // Example: size 10, horizontal factor 0.9 and rise 2 give the font matrix (9, 0, 0,
            // 10, 0, 2).
            ActionEventArgs fontMatrix = new ActionEventArgs(size * lineAvailable.AttachConnection, 0.0, 0.0, size, 0.0, lineAvailable.SaveMemory);
            int glyphIndex = font.ChangeDomain(managerInitialized);

            ActionEventArgs savedMatrix = null;
            // EditBuilder false means vertical mode. The current matrix is copied so it can be
            // restored at the end, and the vertical origin is read into dataHeader. With an origin
            // of (500, 880) and size 10, the position first moves by (-5, -8.8).
            if (!font.EditBuilder)
            {
                savedMatrix = new ActionEventArgs(lineAvailable.DeployNode);
                font.LoadReference(managerInitialized, this.dataHeader);
                lineAvailable.DeployNode.PublishReference(-this.dataHeader[3] * 0.001 * size, -this.dataHeader[4] * 0.001 * size);
            }

            ActionEventArgs glyphMatrix = new ActionEventArgs(lineAvailable.DeployNode);
            glyphMatrix.DetachStore(fontMatrix, true);
            if (lineAvailable.ExtractOutline.Count == 0)
            {
                lineAvailable.AddAspect = new ActionEventArgs(glyphMatrix);
                lineAvailable.AddAspect.ExitAssistant = 0.0;
                lineAvailable.AddAspect.EditSymbol = 0.0;
            }

            AspectSerializer glyph = new AspectSerializer();
            glyph.DisposeMethod = glyphIndex;
            // The record keeps only the translation of the glyph matrix, which is where the glyph
            // starts.
            glyph.EditConfig = glyphMatrix.ExitAssistant;
            glyph.RemoveProcess = glyphMatrix.EditSymbol;
            lineAvailable.ExtractOutline.Add(glyph);

            // This fills dataHeader with the horizontal metrics and overwrites the vertical origin
            // read above; glyphWidth copies slot 2 before the buffer is reused.
            font.ViewVector(managerInitialized, this.dataHeader);
            double glyphWidth = this.dataHeader[2];
            IconToken program = font.OrderComponent != null ? font.OrderComponent.RemoveProcess : null;
            // Code 32 mapping to glyph 0 is skipped, so a space without a glyph gets no outline;
            // any other code that maps to glyph 0 still gets one.
            if (program != null && !(program is PluginProvider) && (managerInitialized != 32 || glyphIndex != 0))
            {
                this.categorySet.AddAssembly();
                glyph.AttachDrive = program.JoinPlugin(glyphIndex, font, glyphWidth, this.categorySet);
            }

            // In horizontal mode the advance is the width in thousandths times the size, plus the
            // character spacing. For example, 600 * 0.001 * 10 + 0.5 = 6.5.
            if (font.EditBuilder)
            {
                this.GenerateBuilder(lineAvailable, this.dataHeader[2] * 0.001 * size + lineAvailable.UnregisterWindow);
                return;
            }

            // Vertical mode reloads the vertical metrics because ViewVector overwrote dataHeader;
            // slot 2 now holds the vertical advance.
            font.LoadReference(managerInitialized, this.dataHeader);
            double verticalAdvance = this.dataHeader[2] * 0.001 * size + lineAvailable.UnregisterWindow;
            // Restoring the saved matrix undoes the origin shift before advancing, so the shift
            // affects only where this glyph is placed.
            lineAvailable.DeployNode = savedMatrix;
            this.GenerateBuilder(lineAvailable, verticalAdvance);
        }

        /// <summary>
        /// Moves the text position by managerInitialized: along x, scaled by AttachConnection, in
        /// horizontal mode, and along y, unscaled, otherwise. For example, 6.5 with a factor of 0.9
        /// moves x by 5.85.
        /// </summary>
        void GenerateBuilder(OptionsInvoker lineAvailable, double managerInitialized)
        {
            if (lineAvailable.TestOutline.EditBuilder)
            {
                lineAvailable.DeployNode.PublishReference(managerInitialized * lineAvailable.AttachConnection, 0.0);
            }
            else
            {
                lineAvailable.DeployNode.PublishReference(0.0, managerInitialized);
            }
        }

        /// <summary>
        /// Decides whether a dictionary marks content visible under mode managerInitialized. Type
        /// "simple" is judged by PublishNode. Type "array" judges every member of its nodeHeader
        /// entry and combines the results by the addressDisposed policy. Any other type, or a null
        /// currentName, gives false.
        /// </summary>
        internal bool NavigateActivity(
            AddinHelper lineAvailable, BookmarkQueue managerInitialized)
        {
            bool result = false;
            if (this.currentName != null)
            {
                string currentCyc = lineAvailable.CleanPackage(SelectionLoader.categoryHandle, string.Empty);
                if (currentCyc == "simple")
                {
                    result = this.PublishNode(lineAvailable, managerInitialized);
                }
                else if (currentCyc == "array")
                {
                    SolutionList lastCyc = lineAvailable[SelectionLoader.nodeHeader] as SolutionList;
                    // A single dictionary given in place of a list is wrapped in a new one-element
                    // SolutionList, so both forms are evaluated the same way.
                    if (lastCyc == null)
                    {
                        AddinHelper nextCyc = lineAvailable[SelectionLoader.nodeHeader] as AddinHelper;
                        if (nextCyc != null)
                        {
                            lastCyc = new SolutionList();
                            lastCyc.ExtractOutline(nextCyc);
                        }
                    }
                    if (lastCyc != null)
                    {
                        bool[] rstCyc =
                            new bool[lastCyc.OpenQueue];

                        for (int s = 0; s < lastCyc.OpenQueue; s += 1)
                        {
                            rstCyc[s] =
                                this.PublishNode(lastCyc[s] as AddinHelper, managerInitialized);
                        }
                        string oldCyc = lineAvailable.CleanPackage(SelectionLoader.addressDisposed, "");
                        // Example with results [true, false]: "all" gives false, while "" and
                        // "any" give true. "none" also gives true, because it negates "all" and so
                        // is true whenever at least one member is false. For an empty list, "all"
                        // gives true and "any" gives false; an unknown policy leaves false.
                        switch (oldCyc)
                        {
                            case "all":
                                result = 1 != 0;

                                for (int n = 0; n < rstCyc.Length; n += 1)
                                {
                                    result = result && rstCyc[n];
                                }
                                break;
                            case "":
                                result = 0 != 0;
                                for (int m = 0; m < rstCyc.Length; m += 1)
                                {
                                    result = result || rstCyc[m];
                                }
                                break;
                            case "any":
                                result = 0 != 0;
                                for (int e = 0; e < rstCyc.Length; e += 1)
                                {
                                    result = result || rstCyc[e];
                                }
                                result = result == true;
                                break;
                            case "none":
                                result = 1 != 0;
                                for (int t = 0; t < rstCyc.Length; t += 1)
                                {
                                    result = result && rstCyc[t];
                                }
                                result = result == false;
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Mode BookmarkQueue.lineAvailable always yields false. Otherwise the base flag is true
        /// only when ViewTree.lineAvailable is "true". The optionsHeader flag can override it, and
        /// then, for modes activeMessage and lastPropStore, a mode-specific flag can override it
        /// again, with the later override winning. Values other than "true" or "false" change
        /// nothing. Example: base "true", optionsHeader "false", and mode activeMessage with
        /// cancelHeader "true" gives true.
        /// </summary>
        bool PublishNode(AddinHelper lineAvailable,
            BookmarkQueue managerInitialized)
        {
            if (managerInitialized == BookmarkQueue.lineAvailable)
            {
                return 0 != 0;
            }

            string s = lineAvailable.CleanPackage(ViewTree.lineAvailable, string.Empty);
            bool visible = s == "true";
            AddinHelper tokenStatus = lineAvailable[SelectionLoader.variableInstance] as AddinHelper;
            if (tokenStatus != null)
            {
                AddinHelper tokenSkipped = tokenStatus[SelectionLoader.optionsHandle] as AddinHelper;
                if (tokenSkipped != null)
                {
                    string b = tokenSkipped.CleanPackage(SelectionLoader.optionsHeader, string.Empty);
                    if (b == "true")
                    {
                        visible = 1 != 0;
                    }
                    else if (b == "false")
                    {
                        visible = 0 != 0;
                    }
                }
                switch (managerInitialized)
                {
                    case BookmarkQueue.activeMessage:
                        AddinHelper tokenAttribute = tokenStatus[SelectionLoader.cancelCollection] as AddinHelper;
                        if (tokenAttribute != null)
                        {
                            string l = tokenAttribute.CleanPackage(SelectionLoader.cancelHeader, string.Empty);
                            if (l == "true")
                            {
                                visible = 1 != 0;
                            }
                            else if (l == "false")
                            {
                                visible = 0 != 0;
                            }
                        }
                        break;
                    case BookmarkQueue.lastPropStore:
                        AddinHelper tokenValue = tokenStatus[SelectionLoader.versionSet] as AddinHelper;
                        if (tokenValue != null)
                        {
                            string arg = tokenValue.CleanPackage(SelectionLoader.variablePosition, string.Empty);
                            if (arg == "true")
                            {
                                visible = 1 != 0;
                            }
                            else if (arg == "false")
                            {
                                visible = 0 != 0;
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            return visible;
        }

        /// <summary>
        /// Cache from name to resolved object, shared by DetachForm and ResolveXmlFile; entries may
        /// be null.
        /// </summary>
        Dictionary<string, SolutionOptions> variableAvailable;
        Dictionary<string, object> currentUrl;
        Stack<bool> childAddress;
        bool logHeader;
        string sessionEnabled;
        Dictionary<long, object> variableCollection;
        /// <summary>
        /// Scratch buffer that every font metric lookup in ReduceOptions overwrites, so its
        /// contents are valid only right after a lookup.
        /// </summary>
        double[] dataHeader;
        /// <summary>
        /// Builder handed to glyph programs in ReduceOptions; AddAssembly is called on it before
        /// each outline is built and at the end of each ClearWindow that has a font.
        /// </summary>
        BuilderSerializer categorySet;
        BuilderSerializer nextWrapper;
        MenuLoader managerEnabled;
        int idAvailable;
        int rootWindow;
        protected ConfigEditor sessionDisposed;
        OutlineContext firstPath;
        internal PluginDesigner lineHeader;
        internal OptionsType reasonPosition;
        internal ToolboxStream nameCount;
        internal ActivatorInvoker currentCategory;
        internal NetworkCollection currentSyncObject;
        internal ReferenceSettings pathCount;
        internal FormScope windowSet;
        internal BuilderLoader captionCache;
        internal ConnectionResolver lastUrl;
        internal ReferenceTable childContainer;
        internal OptionsSite keywordsLength;
        internal OptionsSite generatorSet;
        internal PartitionTable nextVariable;
        internal RegistryDesigner managerHandle;
        /// <summary>
        /// Receives the top state once per ClearWindow call whose state has a font.
        /// </summary>
        internal TextFileResolver lastSyncObject;
        BookmarkQueue categoryEnabled;
    }
}
