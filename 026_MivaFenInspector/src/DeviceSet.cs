/*
 * Keeps a backing AddinHelper dictionary and a set of typed wrapper objects in step. The internal
 * constructor reads entries under SelectionLoader keys and wraps those of the expected type. Each
 * public setter stores the new wrapper and writes its underlying object back under the matching
 * key, or null. ReplaceTextFile records StreamService values against AddinHelper keys taken from
 * three kinds of token. HidePartition hands out numbers in steps of 16, starting from the counter
 * kept under SelectionLoader.logAvailable: first to those recorded keys, then to nodes reached
 * from the ContextConverter set through DisposeMethod. It saves results in the ReferenceOptions
 * and writes the next free number back to the counter.
 */
namespace MivaFen.Inspector
{
    using System;
    using System.Collections.Generic;

    public class DeviceSet
    {
        /// <summary>
        /// Registrations made by ReplaceTextFile; a repeated key keeps only the last StreamService,
        /// and HidePartition numbers the keys in enumeration order.
        /// </summary>
        private Dictionary<AddinHelper, StreamService> lineAvailable;
        /// <summary>
        /// Backing dictionary that the wrapper properties mirror; RemoveProcess exposes it.
        /// </summary>
        private AddinHelper managerInitialized;
        /// <summary>
        /// Set only through DisposeMethod; HidePartition reads it without a null check, so it must
        /// be assigned before that call.
        /// </summary>
        private ContextConverter activeMessage;
        private StreamDictionary lastPropStore;
        private RegistryStack childVariable;
        private ReferenceOptions messageCollection;
        private ReferenceHelper activeManager;
        private ResourceDesigner addressAvailable;

        public DeviceSet()
        {
            // Seeds a fresh dictionary with a category value, the numbering counter and the object
            // behind a new ReferenceOptions, so AttachNetwork is not null after this constructor.
            this.managerInitialized = new AspectStack();
            this.managerInitialized[SelectionLoader.categoryHandle] = SelectionLoader.previousAddress;
            // Initial value of the counter read by ReduceDialog; the getter falls back to the same
            // number when the entry is absent.
            this.managerInitialized[SelectionLoader.logAvailable] = new Component(0x10687bL);
            this.messageCollection = new ReferenceOptions();
            this.managerInitialized[SelectionLoader.nextPath] = this.messageCollection.NavigateXmlFile;
            this.lineAvailable = new Dictionary<AddinHelper, StreamService>();
        }

        /// <summary>
        /// Wraps an existing dictionary: the first parameter is the dictionary and the second is
        /// only passed on to the store wrapper. Entries that are missing or of another type leave
        /// the matching field null.
        /// </summary>
        internal DeviceSet(AddinHelper lineAvailable, ContextConverter managerInitialized)
        {
            this.managerInitialized = lineAvailable;
            this.lineAvailable = new Dictionary<AddinHelper, StreamService>();
            // The store entry may be a single AddinHelper, giving a StreamService, or a
            // SolutionList, giving a DirectorySet; any other type leaves ExitAssistant null.
            OptionsConverter managerCollection = lineAvailable[SelectionLoader.variableLength];
            if (managerCollection != null)
            {
                AddinHelper innerProperties = managerCollection as AddinHelper;
                if (innerProperties != null)
                {
                    // Assigned to the field directly, bypassing the ExitAssistant setter, because
                    // the entry already sits in the dictionary.
                    this.lastPropStore = new StreamService(innerProperties, managerInitialized);
                }
                else
                {
                    SolutionList arrayProperties = managerCollection as SolutionList;
                    if (arrayProperties != null)
                    {
                        this.lastPropStore = new DirectorySet(arrayProperties, managerInitialized);
                    }
                }
            }
            AddinHelper diagnosticsLog = lineAvailable[SelectionLoader.nextPath] as AddinHelper;
            if (diagnosticsLog != null)
            {
                this.messageCollection = new ReferenceOptions(diagnosticsLog);
            }
            AddinHelper logContextJava = lineAvailable[SelectionLoader.uriLength] as AddinHelper;
            if (logContextJava != null)
            {
                this.childVariable = new RegistryStack(logContextJava);
            }
            AddinHelper errorLogContextJava = lineAvailable[SelectionLoader.optionsPosition] as AddinHelper;
            if (errorLogContextJava != null)
            {
                this.activeManager = new ReferenceHelper(errorLogContextJava);
            }
            AddinHelper apsLogHeader = lineAvailable[SelectionLoader.logHeader] as AddinHelper;
            if (apsLogHeader != null)
            {
                this.addressAvailable = new ResourceDesigner(apsLogHeader);
            }
        }

        internal AddinHelper RemoveProcess =>
            this.managerInitialized;

        internal ContextConverter DisposeMethod
        {
            get => 
                this.activeMessage;
            set => 
                this.activeMessage = value;
        }

        public StreamDictionary ExitAssistant
        {
            get => 
                this.lastPropStore;
            // Only StreamService and DirectorySet values are written back; another
            // StreamDictionary subtype is stored in the field while the dictionary entry keeps its
            // previous value.
            set
            {
                this.lastPropStore = value;
                if (this.lastPropStore != null)
                {
                    StreamService innerProperties = value as StreamService;
                    if (innerProperties != null)
                    {
                        this.managerInitialized[SelectionLoader.variableLength] = innerProperties.ProcessMenu;
                        // Points the wrapper back at this dictionary.
                        innerProperties.DisableAssistant = this.managerInitialized;
                    }
                    else
                    {
                        DirectorySet arrayProperties = value as DirectorySet;
                        if (arrayProperties != null)
                        {
                            this.managerInitialized[SelectionLoader.variableLength] = arrayProperties.QuoteComponent;
                            arrayProperties.DisableAssistant = this.managerInitialized;
                            // Every element of the list gets the same back-reference, not just the
                            // list wrapper.
                            for (int i = 0; i < arrayProperties.Count; i++)
                            {
                                arrayProperties[i].DisableAssistant = this.managerInitialized;
                            }
                        }
                    }
                }
                else
                {
                    // A null store is removed by nulling its dictionary entry.
                    this.managerInitialized[SelectionLoader.variableLength] = null;
                }
            }
        }

        public RegistryStack EditSymbol
        {
            get => 
                this.childVariable;
            set
            {
                this.childVariable = value;
                this.managerInitialized[SelectionLoader.uriLength] = (this.childVariable != null) ? this.childVariable.SaveLine : null;
            }
        }

        internal ReferenceOptions AttachNetwork =>
            this.messageCollection;

        /// <summary>
        /// Numbering counter stored as a Component built from a double; the getter returns the
        /// constructor's initial value when the entry is missing.
        /// </summary>
        internal int ReduceDialog
        {
            get => 
                this.managerInitialized.AttachConnection(SelectionLoader.logAvailable, 0x10687b);
            set => 
                this.managerInitialized[SelectionLoader.logAvailable] = new Component((double) value);
        }

        public ReferenceHelper JoinEmulator
        {
            get => 
                this.activeManager;
            set
            {
                this.activeManager = value;
                this.managerInitialized[SelectionLoader.optionsPosition] = (this.activeManager != null) ? this.activeManager.NavigateXmlFile : null;
            }
        }

        public ResourceDesigner CopyLine
        {
            get => 
                this.addressAvailable;
            set
            {
                this.addressAvailable = value;
                this.managerInitialized[SelectionLoader.logHeader] = (this.addressAvailable != null) ? this.addressAvailable.NavigateXmlFile : null;
            }
        }

        /// <summary>
        /// The overloads differ only in which token member supplies the key; all three write into
        /// the same map, overwriting any earlier value for that key.
        /// </summary>
        public void ReplaceTextFile(PluginToken lineAvailable, StreamService managerInitialized)
        {
            this.lineAvailable[lineAvailable.CopyMethod] = managerInitialized;
        }

        public void ReplaceTextFile(DeviceConverter lineAvailable, StreamService managerInitialized)
        {
            this.lineAvailable[lineAvailable.PublishBookmark] = managerInitialized;
        }

        public void ReplaceTextFile(SymbolStack lineAvailable, StreamService managerInitialized)
        {
            this.lineAvailable[lineAvailable.ChangeDeployment] = managerInitialized;
        }

        /// <summary>
        /// Example: with ReduceDialog at 100 and two registered keys, those keys get 100 and 116
        /// under sessionSet; a first unnumbered node then gets 132 and ReduceDialog ends at 148. A
        /// later call starts from the saved counter.
        /// </summary>
        internal void HidePartition()
        {
            int num = this.ReduceDialog;
            foreach (KeyValuePair<AddinHelper, StreamService> pair in this.lineAvailable)
            {
                AddinHelper lineAvailable = pair.Key;
                lineAvailable[SelectionLoader.sessionSet] = new Component((double) num);
                // The registered StreamService's object is saved in the ReferenceOptions under the
                // same number as its key.
                this.messageCollection.SaveLine(num, pair.Value.ProcessMenu);
                num += 0x10;
            }
            // One visited set is shared across all roots, so a node reachable from several roots
            // or through a cycle is processed once.
            HashSet<AddinHelper> networkLogHeader = new HashSet<AddinHelper>();
            for (int i = 0; i < this.activeMessage.NavigateAssembly.Count; i++)
            {
                this.DetachStore(this.activeMessage.NavigateAssembly[i].PublishBookmark, ref num, networkLogHeader);
            }
            this.ReduceDialog = num;
        }

        /// <summary>
        /// Depth-first walk: numbers a node's SolutionList entry and moves it into the
        /// ReferenceOptions, then recurses into qualifying children. The counter is passed by ref
        /// so allocations made deep in the recursion carry back to the caller.
        /// </summary>
        private void DetachStore(AddinHelper lineAvailable, ref int managerInitialized, HashSet<AddinHelper> activeMessage)
        {
            if (activeMessage.Contains(lineAvailable))
            {
                return;
            }
            else
            {
                activeMessage.Add(lineAvailable);
                SolutionList managerCollection = lineAvailable[ViewTree.managerInitialized] as SolutionList;
                if (managerCollection != null)
                {
                    // The list is removed from the node once read, so a later walk finds nothing
                    // to move from this node.
                    lineAvailable[ViewTree.managerInitialized] = null;
                    int num2 = 0;
                    // A node keeps a number once given: an existing firstSession value is reused,
                    // and the counter only advances for nodes without one.
                    if (lineAvailable[SelectionLoader.firstSession] == null)
                    {
                        num2 = managerInitialized;
                        managerInitialized += 0x10;
                        lineAvailable[SelectionLoader.firstSession] = new Component((double) num2);
                    }
                    else
                    {
                        num2 = lineAvailable.AttachConnection(SelectionLoader.firstSession, 0x10687b);
                    }
                    // Merges into a list already saved under that number, else starts a new one.
                    SolutionList arrayProperties = this.messageCollection.ReplaceComponent(num2) as SolutionList;
                    if (arrayProperties == null)
                    {
                        arrayProperties = new SolutionList();
                    }
                    // The source is read as pairs: slot i holds a Component whose AddMethod gives
                    // the target index, and slot i+8 holds the value. With OpenQueue 32 this
                    // copies slots 0 and 8, then 16 and 24.
                    for (int i = 0; i < managerCollection.OpenQueue; i += 0x10)
                    {
                        Component component = managerCollection[i] as Component;
                        arrayProperties.ListControl((int) component.AddMethod, managerCollection[i + 8], true);
                    }
                    this.messageCollection.SaveLine(num2, arrayProperties);
                }
                // Children are found under previousKeywords, then valuesCollection. Each key from
                // PublishProcess is looked up and recursed into only when its messageID equals
                // categoryInitialized's AddMethod, with an empty string as the fallback.
                AddinHelper localFiles = lineAvailable[SelectionLoader.previousKeywords] as AddinHelper;
                if (localFiles != null)
                {
                    AddinHelper uris = localFiles[SelectionLoader.valuesCollection] as AddinHelper;
                    if (uris != null)
                    {
                        string[] publishProcess = uris.PublishProcess;
                        string[] textFileScope = publishProcess;
                        int index = 0;
                        while (true)
                        {
                            if (index >= textFileScope.Length)
                            {
                                break;
                            }
                            AddinHelper arg = uris[textFileScope[index]] as AddinHelper;
                            if ((arg != null) && (arg.CleanPackage(SelectionLoader.messageID, "") == SelectionLoader.categoryInitialized.AddMethod))
                            {
                                this.DetachStore(arg, ref managerInitialized, activeMessage);
                            }
                            index++;
                        }
                    }
                }
            }
        }
    }
}
