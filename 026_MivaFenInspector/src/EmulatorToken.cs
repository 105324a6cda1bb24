/*
 * Builds a tree of content-stream entries from a series of operator callbacks. lastPropStore is
 * the group that receives new entries, and childVariable is the stack of open groups; a root group
 * sits at the bottom and is never popped. The opener methods (BT, BX, q, BDC, BMC) create a
 * FunctionContext, add it to the current group's CopyResource list, push it and make it current.
 * For most openers the opener entry is stored as the new group's SaveToolbox header. The closer
 * methods (ET, EX, EMC, Q) pop back to the parent and record the closing entry there, and most
 * other methods append one leaf entry to the current group. Calls must come in stream order,
 * because each entry lands wherever lastPropStore points at the moment of the call.
 */
using System.Collections.Generic;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Each override opens a group, closes one, appends a leaf, or does nothing; no shown method
    /// reads an entry back out of the tree.
    /// </summary>
    internal class EmulatorToken : OptionsResolver
    {

        /// <summary>
        /// The group that receives new entries. After any call returns it is the same object as
        /// childVariable.Peek(), because every assignment is paired with a push or follows a pop
        /// and a Peek.
        /// </summary>
        private FunctionContext lastPropStore;
        /// <summary>
        /// Open groups, innermost on top. The closers pop only while Count &gt; 1, so the root
        /// pushed in the constructor stays at the bottom and the depth never drops below one.
        /// </summary>
        private Stack<FunctionContext> childVariable;

        internal EmulatorToken()
        {
            // The root is tagged BeginCompatibilitySection but gets no SaveToolbox header and is
            // never added to any list. Its only job is to hold the top-level entries.
            lastPropStore = new FunctionContext(Graphics.Operators.PdfContentStreamOperatorType.BeginCompatibilitySection);
            childVariable = new Stack<FunctionContext>();
            // Pushing the root makes the bottom of the stack the same object as lastPropStore, and
            // the Count > 1 guard in the closers depends on that.
            childVariable.Push(lastPropStore);
        }

        public override void EditView()
        {
            if (lineAvailable is PaneInvoker r)
            { }
        }

        public override void PublishBookmark()
        {
            if (lineAvailable is PaneInvoker r)
            { }
        }

        /// <summary>
        /// Returns the current group's list, not the root's. It is the top-level list only after
        /// every opened group has been closed; while a BT is still open it returns the BT node's
        /// children.
        /// </summary>
        public List<PartitionInfo> FindPartition => lastPropStore.CopyResource;

        /// <summary>
        /// Opens a BT group. Example: with only the root open, this adds a BT node to the root's
        /// list and leaves the stack two deep, so later leaf calls land in the BT node's list.
        /// </summary>
        public override void ToggleDatabase()
        {

            // The previous context is captured before lastPropStore is replaced, so the new BT
            // node can be attached under its parent.
            var previousRenderContext = lastPropStore;
            lastPropStore = new FunctionContext(Graphics.Operators.PdfContentStreamOperatorType.BeginText);
            childVariable.Push(lastPropStore);
            // The BT entry becomes the node's header, not its first child, so the node's list
            // holds only what arrives after the opener.
            PartitionInfo renderText = new PartitionInfo(Graphics.Operators.PdfContentStreamOperatorType.BeginText);
            lastPropStore.SaveToolbox = renderText;
            // The parent comes from previousRenderContext because lastPropStore already points at
            // the new node; adding to lastPropStore here would attach the node to itself.
            previousRenderContext.CopyResource.Add(lastPropStore);
        }

        /// <summary>
        /// A closer with no open group leaves the root in place. The ET entry still lands in the
        /// root's list, so a stray closer is recorded and never throws.
        /// </summary>
        public override void EditConfig()
        {
            // Count includes the root, so 1 means no group is open. Example: after one BT the
            // count is 2, the pop brings it back to 1 and the root becomes current.
            if (childVariable.Count > 1)
            {
                _ = childVariable.Pop();
                // Peek, not a second Pop: the parent stays open and becomes current again.
                lastPropStore = childVariable.Peek();
            }
            // The closing entry is added after the pop, so it sits in the parent's list as a
            // sibling after the group node, not inside it. For example, BT … ET gives the parent
            // [BT-node, ET].
            PartitionInfo textRender = new PartitionInfo(Graphics.Operators.PdfContentStreamOperatorType.EndText);
            lastPropStore.CopyResource.Add(textRender);
        }

        /// <summary>
        /// Opens a BX group in the same way as ToggleDatabase. Every open needs a later pop from
        /// EditConfig, DisposeMethod, ExitAssistant or ReduceDialog to return to the parent.
        /// </summary>
        public override void RemoveProcess()
        {
            // The parent must be captured here, because the next line overwrites lastPropStore.
            FunctionContext renderContext = lastPropStore;
            lastPropStore = new FunctionContext(Graphics.Operators.PdfContentStreamOperatorType.BeginCompatibilitySection);
            childVariable.Push(lastPropStore);
            PartitionInfo textOperator = new PartitionInfo(Graphics.Operators.PdfContentStreamOperatorType.BeginCompatibilitySection);
            lastPropStore.SaveToolbox = textOperator;
            renderContext.CopyResource.Add(lastPropStore);
        }

        /// <summary>
        /// Closes the innermost open group, whatever operator opened it. No check ties EX to a BX
        /// opener.
        /// </summary>
        public override void DisposeMethod()
        {
            // Example: after BX then q, an EX call pops the q group, not the BX group, and records
            // EX in the BX group's list.
            if (childVariable.Count > 1)
            {
                _ = childVariable.Pop();
                lastPropStore = childVariable.Peek();
            }
            // Recorded after the pop, so EX sits next to the closed group in its parent, the same
            // layout EditConfig produces.
            PartitionInfo textContext = new PartitionInfo(Graphics.Operators.PdfContentStreamOperatorType.EndCompatibilitySection);
            lastPropStore.CopyResource.Add(textContext);
        }

        /// <summary>
        /// Pops the innermost group, then records EMC in the parent's list.
        /// </summary>
        public override void ExitAssistant()
        {
            // Same guarded pop as EditConfig. With only the root open, the EMC entry goes straight
            // into the root's list.
            if (childVariable.Count > 1)
            {
                _ = childVariable.Pop();
                lastPropStore = childVariable.Peek();
            }
            PartitionInfo textContext = new PartitionInfo(Graphics.Operators.PdfContentStreamOperatorType.EndMarkedContent);
            lastPropStore.CopyResource.Add(textContext);
        }

        /// <summary>
        /// h is added as a plain leaf and opens no group, while AttachNetwork opens a q group,
        /// so nesting follows the calls made here.
        /// </summary>
        public override void EditSymbol()
        {
            // The entry goes to whichever group is current, for example inside a q group when
            // AttachNetwork ran earlier and no Q has followed yet.
            PartitionInfo textContext = new PartitionInfo(Graphics.Operators.PdfContentStreamOperatorType.CloseSubpath);
            lastPropStore.CopyResource.Add(textContext);
        }

        /// <summary>
        /// Opens a group tagged q. Its children are everything added until the next pop.
        /// </summary>
        public override void AttachNetwork()
        {
            // Example: with BT open, q nests under the BT node, giving root [BT-node] and BT-node
            // [q-node], with the stack three deep.
            FunctionContext renderContext = lastPropStore;
            lastPropStore = new FunctionContext(Graphics.Operators.PdfContentStreamOperatorType.SaveGraphicsState);
            childVariable.Push(lastPropStore);
            PartitionInfo textContext = new PartitionInfo(Graphics.Operators.PdfContentStreamOperatorType.SaveGraphicsState);
            lastPropStore.SaveToolbox = textContext;
            renderContext.CopyResource.Add(lastPropStore);
        }

        /// <summary>
        /// Closes the innermost group and records Q in the parent's list.
        /// </summary>
        public override void ReduceDialog()
        {
            // Example: q, BT, ET, Q gives root [q-node, Q] and q-node [BT-node, ET], and the stack
            // ends with only the root.
            if (childVariable.Count > 1)
            {
                _ = childVariable.Pop();
                lastPropStore = childVariable.Peek();
            }
            PartitionInfo textContext = new PartitionInfo(Graphics.Operators.PdfContentStreamOperatorType.RestoreGraphicsState);
            lastPropStore.CopyResource.Add(textContext);
        }

        /// <summary>
        /// Apart from ListControl, ExtractSelection and the two empty overrides, each override from
        /// here on appends one entry to the current group and leaves the stack alone.
        /// </summary>
        public override void JoinEmulator()
        {
            PartitionInfo textContext = new PartitionInfo(Graphics.Operators.PdfContentStreamOperatorType.MoveStartNextTextLine);
            lastPropStore.CopyResource.Add(textContext);
        }

        public override void CopyLine(DialogLayout lineAvailable)
        {
            // In this run of path-painting and clipping leaves, the entries differ only in the
            // operator type passed to PartitionInfo.
            PartitionInfo textContext = new PartitionInfo(Graphics.Operators.PdfContentStreamOperatorType.CloseFillNonZeroStroke);
            lastPropStore.CopyResource.Add(textContext);
        }

        public override void ReplaceTextFile(DialogLayout lineAvailable)
        {
            PartitionInfo textContext = new PartitionInfo(Graphics.Operators.PdfContentStreamOperatorType.CloseFillEvenOddStroke);
            lastPropStore.CopyResource.Add(textContext);
        }

        public override void HidePartition(DialogLayout lineAvailable)
        {
            PartitionInfo textContext = new PartitionInfo(Graphics.Operators.PdfContentStreamOperatorType.FillNonZeroStroke);
            lastPropStore.CopyResource.Add(textContext);
        }

        public override void DetachStore(DialogLayout lineAvailable)
        {
            PartitionInfo textContext = new PartitionInfo(Graphics.Operators.PdfContentStreamOperatorType.FillEvenOddStroke);
            lastPropStore.CopyResource.Add(textContext);
        }

        public override void PublishReference(DialogLayout lineAvailable)
        {
            PartitionInfo textContext = new PartitionInfo(Graphics.Operators.PdfContentStreamOperatorType.FillNonZero);
            lastPropStore.CopyResource.Add(textContext);
        }

        public override void ProcessMenu(DialogLayout lineAvailable)
        {
            PartitionInfo textContext = new PartitionInfo(Graphics.Operators.PdfContentStreamOperatorType.FillNonZero2);
            lastPropStore.CopyResource.Add(textContext);
        }

        public override void SelectMenuItem(DialogLayout lineAvailable)
        {
            PartitionInfo textContext = new PartitionInfo(Graphics.Operators.PdfContentStreamOperatorType.FillOddEven);
            lastPropStore.CopyResource.Add(textContext);
        }

        public override void DisableAssistant(DialogLayout lineAvailable)
        {
            PartitionInfo textContext = new PartitionInfo(Graphics.Operators.PdfContentStreamOperatorType.EndPath);
            lastPropStore.CopyResource.Add(textContext);
        }

        public override void AddAssembly(DialogLayout lineAvailable)
        {
            PartitionInfo textContext = new PartitionInfo(Graphics.Operators.PdfContentStreamOperatorType.Stroke);
            lastPropStore.CopyResource.Add(textContext);
        }

        public override void CopyMethod(DialogLayout lineAvailable)
        {
            PartitionInfo textContext = new PartitionInfo(Graphics.Operators.PdfContentStreamOperatorType.CloseStroke);
            lastPropStore.CopyResource.Add(textContext);
        }

        public override void DisposeGroup(DialogLayout lineAvailable)
        {
            PartitionInfo textContext = new PartitionInfo(Graphics.Operators.PdfContentStreamOperatorType.SetClipNonZero);
            lastPropStore.CopyResource.Add(textContext);
        }

        public override void SaveAspect(DialogLayout lineAvailable)
        {
            PartitionInfo textContext = new PartitionInfo(Graphics.Operators.PdfContentStreamOperatorType.SetClipEvenOdd);
            lastPropStore.CopyResource.Add(textContext);
        }

        /// <summary>
        /// The parameters named lastPropStore and childVariable hide the fields of the same name.
        /// The field has to be reached as this.lastPropStore; without this. the name would refer to
        /// a double, and CopyResource would not compile.
        /// </summary>
        public override void OrderComponent(double lineAvailable, double managerInitialized, double activeMessage, double lastPropStore, double childVariable, double messageCollection)
        {
            TreeNodeHelper textContext = new TreeNodeHelper(lineAvailable, managerInitialized, activeMessage, lastPropStore, childVariable, messageCollection);
            this.lastPropStore.CopyResource.Add(textContext);
        }

        public override void ExitToolbar(double lineAvailable, double managerInitialized, double activeMessage, double lastPropStore)
        {
            QueueInfo textContext = new QueueInfo(lineAvailable, managerInitialized, activeMessage, lastPropStore);
            // this. again picks the field over the fourth parameter, which has the same name.
            this.lastPropStore.CopyResource.Add(textContext);
        }

        public override void EditBuilder(double lineAvailable, double managerInitialized, double activeMessage, double lastPropStore)
        {
            TeltanexInfo textContext = new TeltanexInfo(lineAvailable, managerInitialized, activeMessage, lastPropStore);
            // The fourth parameter hides the field here as well, so the this. prefix is required.
            this.lastPropStore.CopyResource.Add(textContext);
        }

        public override void FreeView(double lineAvailable, double managerInitialized, double activeMessage, double lastPropStore, double childVariable, double messageCollection)
        {
            ClientQueue textContext = new ClientQueue(lineAvailable, managerInitialized, activeMessage, lastPropStore, childVariable, messageCollection);
            // Six parameters, two of which hide fields, as in OrderComponent.
            this.lastPropStore.CopyResource.Add(textContext);
        }

        public override void RemoveGroup(double lineAvailable, double managerInitialized)
        {

        }

        public override void ShowConnection(double lineAvailable, double managerInitialized, double activeMessage, double lastPropStore, double childVariable, double messageCollection)
        {

        }

        /// <summary>
        /// No parameter here is named lastPropStore, so this. is optional in this and the other
        /// one-value leaves.
        /// </summary>
        public override void SelectProcess(double lineAvailable)
        {
            MethodManager textContext = new MethodManager(lineAvailable);
            this.lastPropStore.CopyResource.Add(textContext);
        }

        public override void DetachVector(double lineAvailable)
        {
            FileOptions textContext = new FileOptions(lineAvailable);
            this.lastPropStore.CopyResource.Add(textContext);
        }

        public override void BuildBitmap(double lineAvailable, double managerInitialized, double activeMessage)
        {
            ServerSettings textContext = new ServerSettings(lineAvailable, managerInitialized, activeMessage);
            this.lastPropStore.CopyResource.Add(textContext);
        }

        public override void CloneMenuItem(double lineAvailable, double managerInitialized, double activeMessage)
        {
            ActivityEventArgs textContext = new ActivityEventArgs(lineAvailable, managerInitialized, activeMessage);
            this.lastPropStore.CopyResource.Add(textContext);
        }

        public override void DetachRegistry(double lineAvailable, double managerInitialized, double activeMessage, double lastPropStore)
        {
            PartitionDesigner textContext = new PartitionDesigner(lineAvailable, managerInitialized, activeMessage, lastPropStore);
            this.lastPropStore.CopyResource.Add(textContext);
        }

        public override void ResolveNetwork(double lineAvailable, double managerInitialized, double activeMessage, double lastPropStore)
        {
            WindowToken textContext = new WindowToken(lineAvailable, managerInitialized, activeMessage, lastPropStore);
            this.lastPropStore.CopyResource.Add(textContext);
        }

        public override void ViewVector(double lineAvailable)
        {
            ControlLayout textContext = new ControlLayout(lineAvailable);
            this.lastPropStore.CopyResource.Add(textContext);
        }

        public override void LoadReference(int lineAvailable)
        {
            // An explicit conversion turns the int into the DomainCollection that the TextFileType
            // constructor takes.
            TextFileType textContext = new TextFileType((DomainCollection)lineAvailable);
            this.lastPropStore.CopyResource.Add(textContext);
        }

        public override void QuoteComponent(int lineAvailable)
        {
            AssistantList textContext = new AssistantList((FunctionSettings)lineAvailable);
            this.lastPropStore.CopyResource.Add(textContext);
        }

        public override void ChangeDomain(double lineAvailable)
        {
            MenuItemStream textContext = new MenuItemStream(lineAvailable);
            this.lastPropStore.CopyResource.Add(textContext);
        }

        public override void CleanComponent(double lineAvailable)
        {
            WindowAttribute textContext = new WindowAttribute(lineAvailable);
            this.lastPropStore.CopyResource.Add(textContext);
        }

        public override void ClearResource(double[] lineAvailable, double managerInitialized)
        {
            ConditionInfo textContext = new ConditionInfo(lineAvailable, managerInitialized);
            this.lastPropStore.CopyResource.Add(textContext);
        }

        public override void ResolveImage(double lineAvailable, double managerInitialized)
        {
            LineAttribute textContext = new LineAttribute(lineAvailable, managerInitialized);
            this.lastPropStore.CopyResource.Add(textContext);
        }

        public override void SelectIcon(double lineAvailable, double managerInitialized)
        {
            PaneFactory textContext = new PaneFactory(lineAvailable, managerInitialized);
            this.lastPropStore.CopyResource.Add(textContext);
        }

        public override void SaveDevice(double lineAvailable, double managerInitialized, double activeMessage, double lastPropStore)
        {
            DockingPaneStream textContext = new DockingPaneStream(lineAvailable, managerInitialized, activeMessage, lastPropStore);
            this.lastPropStore.CopyResource.Add(textContext);
        }

        public override void ExtractStub(double lineAvailable)
        {
            MenuService textContext = new MenuService(lineAvailable);
            this.lastPropStore.CopyResource.Add(textContext);
        }

        public override void AttachCommand(double lineAvailable)
        {
            StoreEditor textContext = new StoreEditor(lineAvailable);
            this.lastPropStore.CopyResource.Add(textContext);
        }

        public override void FormatTeltanex(double lineAvailable)
        {
            NodeService textContext = new NodeService(lineAvailable);
            this.lastPropStore.CopyResource.Add(textContext);
        }

        public override void LoadCommand(double lineAvailable)
        {
            IconStream textContext = new IconStream(lineAvailable);
            this.lastPropStore.CopyResource.Add(textContext);
        }

        public override void IncreaseDockingPane(double lineAvailable)
        {
            SymbolDictionary textContext = new SymbolDictionary(lineAvailable);
            this.lastPropStore.CopyResource.Add(textContext);
        }

        public override void CheckAddin(int lineAvailable)
        {
            // Unlike LoadReference and QuoteComponent, the int is passed to the constructor
            // without a cast.
            PageDesigner textContext = new PageDesigner(lineAvailable);
            this.lastPropStore.CopyResource.Add(textContext);
        }

        public override void NavigateAssembly(double lineAvailable, double managerInitialized)
        {
            AssemblyTree textContext = new AssemblyTree(lineAvailable, managerInitialized);
            this.lastPropStore.CopyResource.Add(textContext);
        }

        public override void FreeActivator(double lineAvailable, double managerInitialized)
        {
            ConditionSet textContext = new ConditionSet(lineAvailable, managerInitialized);
            this.lastPropStore.CopyResource.Add(textContext);
        }

        public override void ExtractTemplate(double lineAvailable, double managerInitialized, double activeMessage, double lastPropStore, double childVariable, double messageCollection)
        {
            DeviceTable textContext = new DeviceTable(lineAvailable, managerInitialized, activeMessage, lastPropStore, childVariable, messageCollection);
            this.lastPropStore.CopyResource.Add(textContext);
        }

        public override void OpenQueue(DriveLoader lineAvailable, double managerInitialized, AddinHelper activeMessage)
        {
            MemoryLayout textContext = new MemoryLayout(lineAvailable, managerInitialized);
            this.lastPropStore.CopyResource.Add(textContext);
        }

        public override void TestOutline(BuilderResolver lineAvailable, ClientInfo managerInitialized)
        {
            ContextManager textContext = new ContextManager(lineAvailable, managerInitialized);
            this.lastPropStore.CopyResource.Add(textContext);
        }

        public override void ExtractOutline(SolutionList lineAvailable, ClientInfo managerInitialized)
        {
            ConfigEventArgs textContext = new ConfigEventArgs(lineAvailable, managerInitialized);
            this.lastPropStore.CopyResource.Add(textContext);
        }

        public override void ExitImage(BuilderResolver lineAvailable, ClientInfo managerInitialized)
        {
            ToolbarSet textContext = new ToolbarSet(lineAvailable, managerInitialized);
            this.lastPropStore.CopyResource.Add(textContext);
        }

        /// <summary>
        /// The fourth parameter, a ClientInfo, hides the field, so this.lastPropStore is needed to
        /// reach the current group.
        /// </summary>
        public override void AddAspect(BuilderResolver lineAvailable, double managerInitialized, double activeMessage, ClientInfo lastPropStore)
        {
            AspectLoader textContext = new AspectLoader(lineAvailable, managerInitialized, activeMessage, lastPropStore);
            this.lastPropStore.CopyResource.Add(textContext);
        }

        public override void DeployNode(double[] lineAvailable)
        {
            BuilderCollection textContext = new BuilderCollection(lineAvailable);
            this.lastPropStore.CopyResource.Add(textContext);
        }

        public override void TestSelection(double[] lineAvailable)
        {
            TemplateContext textContext = new TemplateContext(lineAvailable);
            this.lastPropStore.CopyResource.Add(textContext);
        }

        public override void QuoteWindow(double[] lineAvailable, DriveLoader managerInitialized)
        {
            ClientProvider textContext = new ClientProvider(lineAvailable, managerInitialized);
            this.lastPropStore.CopyResource.Add(textContext);
        }

        public override void AttachBitmap(double[] lineAvailable, DriveLoader managerInitialized)
        {
            PackageScope textContext = new PackageScope(lineAvailable, managerInitialized);
            this.lastPropStore.CopyResource.Add(textContext);
        }

        public override void PublishPane(DriveLoader lineAvailable, SolutionOptions managerInitialized)
        {
            GroupSet textContext = new GroupSet(lineAvailable, managerInitialized);
            this.lastPropStore.CopyResource.Add(textContext);
        }

        public override void BatchBuildNetwork(DriveLoader lineAvailable, SolutionOptions managerInitialized)
        {
            ClientService textContext = new ClientService(lineAvailable, managerInitialized);
            this.lastPropStore.CopyResource.Add(textContext);
        }

        public override void AddStub(DriveLoader lineAvailable, AddinHelper managerInitialized)
        {
            GroupCollection textContext = new GroupCollection(lineAvailable);
            this.lastPropStore.CopyResource.Add(textContext);
        }

        public override void DetachClient(DriveLoader lineAvailable, AddinHelper managerInitialized)
        {
            DomainQueue textContext = new DomainQueue(lineAvailable);
            this.lastPropStore.CopyResource.Add(textContext);
        }

        public override void ViewPane(DriveLoader lineAvailable)
        {
            ToolboxStack textContext = new ToolboxStack(lineAvailable);
            this.lastPropStore.CopyResource.Add(textContext);
        }

        /// <summary>
        /// A BDC node is opened as a group, with its ActivityConverter as the header. Later entries
        /// nest under it until something pops. The AddinHelper must be an OptionsConverter, or the
        /// cast throws InvalidCastException before any state changes.
        /// </summary>
        public override void ListControl(DriveLoader lineAvailable, AddinHelper managerInitialized)
        {
            // The parent is captured before lastPropStore is replaced, as in the other openers.
            FunctionContext renderContext = lastPropStore;
            lastPropStore = new FunctionContext(Graphics.Operators.PdfContentStreamOperatorType.BeginMarkedContentPropertyList);
            childVariable.Push(lastPropStore);
            // The cast runs after the push. If it throws, the new BDC group is already current on
            // the stack, but it has no header and is not in its parent's list.
            ActivityConverter textContext = new ActivityConverter(lineAvailable, (OptionsConverter)managerInitialized);
            lastPropStore.SaveToolbox = textContext;
            renderContext.CopyResource.Add(lastPropStore);
        }

        /// <summary>
        /// Opens a BMC group, as ListControl does, with a TextFileInfo header.
        /// </summary>
        public override void ExtractSelection(DriveLoader lineAvailable)
        {
            FunctionContext renderContext = lastPropStore;
            lastPropStore = new FunctionContext(Graphics.Operators.PdfContentStreamOperatorType.BeginMarkedContent);
            childVariable.Push(lastPropStore);
            // The header is a TextFileInfo built from the DriveLoader alone, so there is no second
            // argument to cast.
            TextFileInfo textContext = new TextFileInfo(lineAvailable);
            lastPropStore.SaveToolbox = textContext;
            renderContext.CopyResource.Add(lastPropStore);
        }

        public override void SavePage(DriveLoader lineAvailable, AddinHelper managerInitialized)
        {
            // Same OptionsConverter cast as ListControl. Here a failed cast throws before anything
            // is added, so the tree is unchanged, and the entry is a leaf, not a group.
            DeviceFactory textContext = new DeviceFactory(lineAvailable, (OptionsConverter)managerInitialized);
            this.lastPropStore.CopyResource.Add(textContext);
        }

        public override void AddMethod(DriveLoader lineAvailable)
        {
            DomainInfo textContext = new DomainInfo(lineAvailable);
            this.lastPropStore.CopyResource.Add(textContext);
        }

        public override void SaveEmulator(DriveLoader lineAvailable, WindowType managerInitialized, ControlDesigner activeMessage)
        {
            ConditionLoader textContext = new ConditionLoader(lineAvailable, managerInitialized, activeMessage);
            this.lastPropStore.CopyResource.Add(textContext);
        }

        public override void FindIcon(DriveLoader lineAvailable, WindowType managerInitialized)
        {
            // The object initializer sets GenerateBuilder after the constructor returns and before
            // the entry is added, so the list never holds the entry without it.
            StreamProvider textContext = new StreamProvider(lineAvailable)
            {
                GenerateBuilder = new DeviceConverter(managerInitialized)
            };
            this.lastPropStore.CopyResource.Add(textContext);
        }

        public override void ProcessControl(AddinHelper lineAvailable, ControlDesigner managerInitialized)
        {
            // Casting null to byte[] fixes which constructor overload is called for the second
            // argument.
            ReferenceProvider textContext = new ReferenceProvider(lineAvailable, (byte[])null, managerInitialized);
            this.lastPropStore.CopyResource.Add(textContext);
        }
    }
}
