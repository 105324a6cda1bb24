/*
 * Keeps one pane's settings in step with nested AddinHelper tables reached through
 * BatchBuildQueue, naming the pane either by a name (activeMessage) or by an index
 * (lineAvailable). The internal constructor recovers that identity from the first stored key that
 * differs from a fixed key. PublishProcess then rebuilds six ContextSettings fields from
 * WindowType entries in three sub-tables. Each ContextSettings setter writes back through
 * RebuildConnection, so reads and writes use the same group-and-key layout. SortRegistry recreates
 * two of those settings from the current dimensions and docking style and passes them to
 * AttachSelection, which can draw through SelectionLayout calls chosen by UncheckAction.
 */
using System;
using System.Globalization;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Extends PaneConverter and overrides PublishProcess, SortRegistry and CloseSolution.
    /// BatchBuildQueue, managerHandle, UnregisterTreeNode, FindPartition and the other members used
    /// here without a declaration come from the base class.
    /// </summary>
    public class PaneEventArgs : PaneConverter
    {
        /// <summary>
        /// Index form of the identity. Both constructors start it at a SaveLine constant, and the
        /// internal one replaces it only when the recovered name parses as a number below
        /// managerInitialized.OpenQueue. ShowProject, ReduceOptions and the GenerateBuilder setter
        /// compare it with SaveLine constants to choose between name-keyed and index-keyed
        /// handling.
        /// </summary>
        private int lineAvailable;
        /// <summary>
        /// SolutionList that maps an index to a name. The internal constructor reads from it
        /// through DetachClient, and the GenerateBuilder setter writes into it. Only the internal
        /// constructor assigns this field, so it stays null for instances made with the public
        /// constructor.
        /// </summary>
        private SolutionList managerInitialized;
        /// <summary>
        /// Name form of the identity, returned by GenerateBuilder. It is protected, so derived
        /// types can read it directly. It starts at a fixed string, and the internal constructor
        /// may overwrite it with the recovered key.
        /// </summary>
        protected string activeMessage;
        /// <summary>
        /// lastPropStore, messageCollection and addressAvailable back PublishNode, DisableToolbar
        /// and EditStream, which RebuildConnection stores under the fixed key
        /// NavigateXmlFile(181790). childVariable and activeManager back RegisterProcess and
        /// ShowServer, which are stored under this pane's ShowProject key.
        /// </summary>
        private ContextSettings lastPropStore;
        private ContextSettings childVariable;
        private ContextSettings messageCollection;
        private ContextSettings activeManager;
        private ContextSettings addressAvailable;

        /// <summary>
        /// Sets the default name and index without reading any stored data.
        /// </summary>
        public PaneEventArgs()
        {
            this.activeMessage = IconConverterContextEditor.NavigateXmlFile(19588);
            this.lineAvailable = PaneManagerContextEditor.SaveLine(1634808);
        }
        /// <summary>
        /// Builds the instance through the base constructor, then looks for a saved identity. A
        /// missing table at any level leaves the defaults set on the next two lines.
        /// </summary>
        internal PaneEventArgs(AddinHelper lineAvailable, bool managerInitialized) : base(lineAvailable, managerInitialized)
        {
            this.activeMessage = IconConverterContextEditor.NavigateXmlFile(19588);
            this.lineAvailable = PaneManagerContextEditor.SaveLine(1634812);
            // PublishProcess reads this same parentSyncObject table under lastWindow to rebuild
            // managerHandle and lastPropStore; here only its keys are used.
            AddinHelper addinHelper = BatchBuildQueue[SelectionLoader.lastWindow] as AddinHelper;
            if (addinHelper != null)
            {
                AddinHelper addinHelper2 = addinHelper[SelectionLoader.parentSyncObject] as AddinHelper;
                if (addinHelper2 != null)
                {
                    string[] publishProcess = addinHelper2.PublishProcess;
                    string[] array = publishProcess;
                    // Keys equal to the fixed key NavigateXmlFile(181790) belong to the unnamed
                    // slot and are skipped. The first other key supplies the identity, and the
                    // break below ends the loop, so any later keys are ignored.
                    for (int i = PaneManagerContextEditor.SaveLine(1634816); i < array.Length; i += PaneManagerContextEditor.SaveLine(1634832))
                    {
                        string text = array[i];
                        if (text != IconConverterContextEditor.NavigateXmlFile(181790))
                        {
                            // Drops a leading part of the key, whose length comes from
                            // SaveLine(1634820); what remains is taken as the name.
                            this.activeMessage = text.Substring(PaneManagerContextEditor.SaveLine(1634820));
                            // The SolutionList is looked up at the top level first and then under
                            // the urlSet table. If neither holds one, the name stays as recovered
                            // and no index is taken.
                            this.managerInitialized = (BatchBuildQueue[SelectionLoader.outputID] as SolutionList);
                            if (this.managerInitialized == null)
                            {
                                AddinHelper addinHelper3 = BatchBuildQueue[SelectionLoader.urlSet] as AddinHelper;
                                if (addinHelper3 != null)
                                {
                                    this.managerInitialized = (addinHelper3[SelectionLoader.outputID] as SolutionList);
                                }
                            }
                            if (this.managerInitialized != null)
                            {
                                // num gets a starting value, but TryParse always assigns its out
                                // argument, so only the result of a successful parse is used.
                                int num = PaneManagerContextEditor.SaveLine(1634824);
                                if (int.TryParse(this.activeMessage, (NumberStyles)PaneManagerContextEditor.SaveLine(1634828), CultureInfo.InvariantCulture, out num))
                                {
                                    // Only the upper bound is checked. For example, a remainder
                                    // "7" with OpenQueue 10 gives index 7 and the name
                                    // DetachClient(7). With OpenQueue 5, the text "7" stays the
                                    // name and the index keeps its default.
                                    if (num < this.managerInitialized.OpenQueue)
                                    {
                                        // DetachClient turns the index into its stored name, so
                                        // activeMessage holds a name even when the key held a
                                        // number.
                                        this.activeMessage = this.managerInitialized.DetachClient(num);
                                        this.lineAvailable = num;
                                    }
                                }
                            }
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Key under which this pane's slots are stored: the prefix NavigateXmlFile(1671) followed
        /// by the name when lineAvailable matches the SaveLine constant, or by the decimal text of
        /// the index otherwise. ReduceOptions compares ClearWindow against the same two forms.
        /// </summary>
        internal string ShowProject
        {
            get
            {
                string result = "";
                if (this.lineAvailable == PaneManagerContextEditor.SaveLine(1634124))
                {
                    result = IconConverterContextEditor.NavigateXmlFile(1671) + this.GenerateBuilder;
                }
                else
                {
                    result = IconConverterContextEditor.NavigateXmlFile(1671) + this.lineAvailable.ToString();
                }
                return result;
            }
        }
        /// <summary>
        /// Reads the string stored in BatchBuildQueue under NavigateXmlFile(30617), falling back to
        /// NavigateXmlFile(181790) when none is stored.
        /// </summary>
        internal string ClearWindow
        {
            get
            {
                return BatchBuildQueue.CleanPackage(IconConverterContextEditor.NavigateXmlFile(30617), IconConverterContextEditor.NavigateXmlFile(181790));
            }
            set
            {
                // Writes only when the value changes. The value is wrapped in a DriveLoader under
                // rootLine, and also under parentVariable whenever the entry
                // NavigateXmlFile(49149) is non-empty.
                if (value != this.ClearWindow)
                {
                    BatchBuildQueue[SelectionLoader.rootLine] = new DriveLoader(value);
                    if (BatchBuildQueue.CleanPackage(IconConverterContextEditor.NavigateXmlFile(49149), "") != "")
                    {
                        BatchBuildQueue[SelectionLoader.parentVariable] = new DriveLoader(value);
                    }
                }
            }
        }
        public SelectionConverter UncheckAction
        {
            // The name stored by the setter is mapped back to its style; no entry, or a name the
            // setter does not write, reads as the first style.
            get
            {
                SelectionConverter style = SelectionConverter.lineAvailable;
                AddinHelper addinHelper = BatchBuildQueue[SelectionLoader.outputCount] as AddinHelper;
                if (addinHelper != null)
                {
                    string text = addinHelper.CleanPackage(SelectionLoader.logInitialized, "");
                    // The getter and setter use the same six name/style pairs, so each name read
                    // here maps back to the style that wrote it.
                    if (text == IconConverterContextEditor.NavigateXmlFile(181799))
                    {
                        style = (SelectionConverter)PaneManagerContextEditor.SaveLine(1634164);
                    }
                    else if (text == IconConverterContextEditor.NavigateXmlFile(35284))
                    {
                        style = (SelectionConverter)PaneManagerContextEditor.SaveLine(1634168);
                    }
                    else if (text == IconConverterContextEditor.NavigateXmlFile(181802))
                    {
                        style = (SelectionConverter)PaneManagerContextEditor.SaveLine(1634172);
                    }
                    else if (text == IconConverterContextEditor.NavigateXmlFile(35308))
                    {
                        style = (SelectionConverter)PaneManagerContextEditor.SaveLine(1634176);
                    }
                    else if (text == IconConverterContextEditor.NavigateXmlFile(35290))
                    {
                        style = (SelectionConverter)PaneManagerContextEditor.SaveLine(1634180);
                    }
                    else if (text == IconConverterContextEditor.NavigateXmlFile(35079))
                    {
                        style = (SelectionConverter)PaneManagerContextEditor.SaveLine(1634184);
                    }
                }
                return style;
            }
            set
            {
                // Styles above the SaveLine(1634160) threshold are stored by name; anything at or
                // below it clears the stored name instead. Both sides are compared as unsigned, so
                // a negative style counts as larger than any non-negative threshold.
                if ((uint)value > (uint)PaneManagerContextEditor.SaveLine(1634160))
                {
                    // The outputCount table is created on first use so the name has somewhere to
                    // go.
                    AddinHelper addinHelper = BatchBuildQueue[SelectionLoader.outputCount] as AddinHelper;
                    if (addinHelper == null)
                    {
                        addinHelper = new AddinHelper();
                        BatchBuildQueue[SelectionLoader.outputCount] = addinHelper;
                    }
                    // A style that matches none of the six cases keeps this starting name, the
                    // same one written for the first case, so it reads back as that case's style.
                    string text = IconConverterContextEditor.NavigateXmlFile(181799);
                    if ((int)value == PaneManagerContextEditor.SaveLine(1634164))
                    {
                        text = IconConverterContextEditor.NavigateXmlFile(181799);
                    }
                    else
                    {
                        if ((int)value == PaneManagerContextEditor.SaveLine(1634168))
                        {
                            text = IconConverterContextEditor.NavigateXmlFile(35284);
                        }
                        else
                        {
                            if ((int)value == PaneManagerContextEditor.SaveLine(1634172))
                            {
                                text = IconConverterContextEditor.NavigateXmlFile(181802);
                            }
                            else
                            {
                                if ((int)value == PaneManagerContextEditor.SaveLine(1634176))
                                {
                                    text = IconConverterContextEditor.NavigateXmlFile(35308);
                                }
                                else
                                {
                                    if ((int)value == PaneManagerContextEditor.SaveLine(1634180))
                                    {
                                        text = IconConverterContextEditor.NavigateXmlFile(35290);
                                    }
                                    else
                                    {
                                        if ((int)value == PaneManagerContextEditor.SaveLine(1634184))
                                        {
                                            text = IconConverterContextEditor.NavigateXmlFile(35079);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    addinHelper[SelectionLoader.logInitialized] = new BuilderResolver(text);
                }
                else
                {
                    // Clearing sets only the logInitialized entry to null. It then drops the whole
                    // outputCount table when that table's PublishBookmark equals the SaveLine
                    // constant.
                    AddinHelper addinHelper2 = BatchBuildQueue[SelectionLoader.outputCount] as AddinHelper;
                    if (addinHelper2 != null)
                    {
                        addinHelper2[SelectionLoader.logInitialized] = null;
                        if (addinHelper2.PublishBookmark == PaneManagerContextEditor.SaveLine(1634188))
                        {
                            BatchBuildQueue[SelectionLoader.outputCount] = null;
                        }
                    }
                }
                // Both branches end by calling SortRegistry, so a change of style rebuilds and
                // redraws the two settings it manages, unless UnregisterTreeNode.ReduceDialog is
                // set.
                this.SortRegistry(PaneManagerContextEditor.SaveLine(1634192) != 0);
            }
        }
        /// <summary>
        /// Getting returns the name. Setting either renames this pane's stored entries or, for an
        /// index identity, writes the new name into managerInitialized.
        /// </summary>
        public string GenerateBuilder
        {
            get
            {
                return this.activeMessage;
            }
            set
            {
                if (this.activeMessage == null ? PaneManagerContextEditor.SaveLine(1634200) != 0 : this.activeMessage.Length == PaneManagerContextEditor.SaveLine(1634196))
                {
                    throw new ArgumentException(IconConverterContextEditor.NavigateXmlFile(181811));
                }
                // Name-keyed branch. The old key is built from the current name before the next
                // line replaces it, because after that assignment the old key can no longer be
                // formed.
                if (this.lineAvailable == PaneManagerContextEditor.SaveLine(1634204))
                {
                    string text = IconConverterContextEditor.NavigateXmlFile(1671) + this.activeMessage;
                    this.activeMessage = value;
                    // The same rename runs in the parentSyncObject, outputLength and currentData
                    // tables. The entry under the old key is read, QuoteWindow is called with the
                    // old key, and the value read is stored under the new key. A missing sub-table
                    // is skipped.
                    AddinHelper addinHelper = BatchBuildQueue[SelectionLoader.lastWindow] as AddinHelper;
                    if (addinHelper != null)
                    {
                        AddinHelper addinHelper2 = addinHelper[SelectionLoader.parentSyncObject] as AddinHelper;
                        OptionsConverter optionsConverter;
                        if (addinHelper2 != null)
                        {
                            optionsConverter = addinHelper2[text];
                            addinHelper2.QuoteWindow(text);
                            addinHelper2[IconConverterContextEditor.NavigateXmlFile(1671) + this.activeMessage] = optionsConverter;
                        }
                        AddinHelper addinHelper3 = addinHelper[SelectionLoader.outputLength] as AddinHelper;
                        OptionsConverter optionsConverter2;
                        if (addinHelper3 != null)
                        {
                            optionsConverter2 = addinHelper3[text];
                            addinHelper3.QuoteWindow(text);
                            addinHelper3[IconConverterContextEditor.NavigateXmlFile(1671) + this.activeMessage] = optionsConverter2;
                        }
                        AddinHelper addinHelper4 = addinHelper[SelectionLoader.currentData] as AddinHelper;
                        if (addinHelper4 != null)
                        {
                            OptionsConverter optionsConverter3 = addinHelper4[text];
                            addinHelper4.QuoteWindow(text);
                            addinHelper4[IconConverterContextEditor.NavigateXmlFile(1671) + this.activeMessage] = optionsConverter3;
                        }
                        // Returns after the renames. When lastWindow holds no table, control falls
                        // past this block with only the new name set.
                        return;
                    }
                }
                else
                {
                    // Index branch: the name is updated in memory and written into
                    // managerInitialized at this pane's index, wrapped in a BuilderResolver.
                    this.activeMessage = value;
                    this.managerInitialized[this.lineAvailable] = new BuilderResolver(value);
                }
            }
        }
        /// <summary>
        /// True when the shared ClearWindow value equals this pane's key, built the same way as
        /// ShowProject.
        /// </summary>
        public bool ReduceOptions
        {
            get
            {
                if (this.lineAvailable == PaneManagerContextEditor.SaveLine(1634208))
                {
                    return this.ClearWindow == IconConverterContextEditor.NavigateXmlFile(1671) + this.GenerateBuilder;
                }
                return this.ClearWindow == IconConverterContextEditor.NavigateXmlFile(1671) + this.lineAvailable.ToString();
            }
            set
            {
                // The table written is RegisterMenuItem.DetachVector itself, or its urlSet
                // sub-table when the entry NavigateXmlFile(30349) in DetachVector is empty.
                AddinHelper addinHelper = RegisterMenuItem.DetachVector;
                if (addinHelper.CleanPackage(IconConverterContextEditor.NavigateXmlFile(30349), "") == "")
                {
                    addinHelper = (addinHelper[SelectionLoader.urlSet] as AddinHelper);
                }
                if (value)
                {
                    // Turning on first resets parentVariable, then walks every pane in
                    // RegisterMenuItem.QuoteComponent. Panes with the same name get ClearWindow
                    // set from VectorAttribute.ToggleDatabase of their own ShowProject, and
                    // parentVariable takes that value, so the last matching pane in the list wins.
                    // Every other pane is set to the fixed NavigateXmlFile(181790).
                    addinHelper[SelectionLoader.parentVariable] = SelectionLoader.handlerLength;
                    for (int i = PaneManagerContextEditor.SaveLine(1634212); i < RegisterMenuItem.QuoteComponent.Count; i += PaneManagerContextEditor.SaveLine(1634216))
                    {
                        PaneEventArgs sessionRootReference = RegisterMenuItem.QuoteComponent[i] as PaneEventArgs;
                        if (sessionRootReference.GenerateBuilder == this.GenerateBuilder)
                        {
                            sessionRootReference.ClearWindow = VectorAttribute.ToggleDatabase(sessionRootReference.ShowProject);
                            addinHelper[SelectionLoader.parentVariable] = new DriveLoader(sessionRootReference.ClearWindow);
                        }
                        else
                        {
                            sessionRootReference.ClearWindow = IconConverterContextEditor.NavigateXmlFile(181790);
                        }
                    }
                    return;
                }
                // Turning off touches only panes with the same name. parentVariable is reset when
                // the NavigateXmlFile(49149) entry equals that pane's ClearWindow, and the pane's
                // ClearWindow goes back to the fixed value. Panes with other names keep theirs.
                for (int j = PaneManagerContextEditor.SaveLine(1634220); j < RegisterMenuItem.QuoteComponent.Count; j += PaneManagerContextEditor.SaveLine(1634224))
                {
                    PaneEventArgs sessionRootReference2 = RegisterMenuItem.QuoteComponent[j] as PaneEventArgs;
                    if (sessionRootReference2.GenerateBuilder == this.GenerateBuilder)
                    {
                        if (addinHelper.CleanPackage(IconConverterContextEditor.NavigateXmlFile(49149), "") == sessionRootReference2.ClearWindow)
                        {
                            addinHelper[SelectionLoader.parentVariable] = SelectionLoader.handlerLength;
                        }
                        sessionRootReference2.ClearWindow = IconConverterContextEditor.NavigateXmlFile(181790);
                    }
                }
            }
        }
        /// <summary>
        /// Backed by the inherited managerHandle field rather than a field declared here.
        /// </summary>
        public ContextSettings NavigateActivity
        {
            get
            {
                return this.managerHandle;
            }
            set
            {
                // The equality result, as 1 or 0, is compared with a SaveLine constant to decide
                // whether to store the value. When the value is stored, RebuildConnection mirrors
                // it under group NavigateXmlFile(22737) and key ShowProject. The five properties
                // below follow the same pattern with their own group and key.
                if ((this.managerHandle == value ? 1 : 0) == PaneManagerContextEditor.SaveLine(1634228))
                {
                    this.managerHandle = value;
                    this.RebuildConnection(IconConverterContextEditor.NavigateXmlFile(22737), this.ShowProject, this.managerHandle);
                }
            }
        }
        public ContextSettings PublishNode
        {
            get
            {
                return this.lastPropStore;
            }
            set
            {
                if ((this.lastPropStore == value ? 1 : 0) == PaneManagerContextEditor.SaveLine(1634232))
                {
                    this.lastPropStore = value;
                    // Same group as NavigateActivity but under the fixed key
                    // NavigateXmlFile(181790), so the two slots sit side by side in one sub-table.
                    this.RebuildConnection(IconConverterContextEditor.NavigateXmlFile(22737), IconConverterContextEditor.NavigateXmlFile(181790), this.lastPropStore);
                }
            }
        }
        public ContextSettings RegisterProcess
        {
            get
            {
                return this.childVariable;
            }
            set
            {
                if ((this.childVariable == value ? 1 : 0) == PaneManagerContextEditor.SaveLine(1634236))
                {
                    this.childVariable = value;
                    // Group NavigateXmlFile(14981), keyed by this pane's ShowProject.
                    this.RebuildConnection(IconConverterContextEditor.NavigateXmlFile(14981), this.ShowProject, this.childVariable);
                }
            }
        }
        public ContextSettings DisableToolbar
        {
            get
            {
                return this.messageCollection;
            }
            set
            {
                if ((this.messageCollection == value ? 1 : 0) == PaneManagerContextEditor.SaveLine(1634240))
                {
                    this.messageCollection = value;
                    // Shares the NavigateXmlFile(14981) group with RegisterProcess, but under the
                    // fixed key.
                    this.RebuildConnection(IconConverterContextEditor.NavigateXmlFile(14981), IconConverterContextEditor.NavigateXmlFile(181790), this.messageCollection);
                }
            }
        }
        public ContextSettings ShowServer
        {
            get
            {
                return this.activeManager;
            }
            set
            {
                if ((this.activeManager == value ? 1 : 0) == PaneManagerContextEditor.SaveLine(1634244))
                {
                    this.activeManager = value;
                    // Group NavigateXmlFile(30344), keyed by ShowProject. AttachSelection passes
                    // true to SaveStub only for this group.
                    this.RebuildConnection(IconConverterContextEditor.NavigateXmlFile(30344), this.ShowProject, this.activeManager);
                }
            }
        }
        public ContextSettings EditStream
        {
            get
            {
                return this.addressAvailable;
            }
            set
            {
                if ((this.addressAvailable == value ? 1 : 0) == PaneManagerContextEditor.SaveLine(1634248))
                {
                    this.addressAvailable = value;
                    // Shares the NavigateXmlFile(30344) group with ShowServer, but under the fixed
                    // key.
                    this.RebuildConnection(IconConverterContextEditor.NavigateXmlFile(30344), IconConverterContextEditor.NavigateXmlFile(181790), this.addressAvailable);
                }
            }
        }
        /// <summary>
        /// Mirrors one setting into lastWindow, then the group table, then the key. A non-null
        /// setting stores its ClearResource, creating missing tables on the way. Null calls
        /// QuoteWindow(key) on the group table and, when that table's PublishBookmark then equals a
        /// SaveLine constant, QuoteWindow(group) on lastWindow. Null never creates tables.
        /// </summary>
        private void RebuildConnection(string lineAvailable, string managerInitialized, ContextSettings activeMessage)
        {
            if (activeMessage != null)
            {
                AddinHelper addinHelper = BatchBuildQueue[SelectionLoader.lastWindow] as AddinHelper;
                if (addinHelper == null)
                {
                    addinHelper = new AddinHelper();
                    BatchBuildQueue[SelectionLoader.lastWindow] = addinHelper;
                }
                AddinHelper addinHelper2 = addinHelper[lineAvailable] as AddinHelper;
                if (addinHelper2 == null)
                {
                    addinHelper2 = new AddinHelper();
                    addinHelper[lineAvailable] = addinHelper2;
                }
                // Stores ClearResource rather than the ContextSettings itself. PublishProcess
                // later reads entries back as WindowType and wraps each one in a new
                // ContextSettings.
                addinHelper2[managerInitialized] = activeMessage.ClearResource;
                return;
            }
            AddinHelper addinHelper3 = BatchBuildQueue[SelectionLoader.lastWindow] as AddinHelper;
            if (addinHelper3 != null)
            {
                AddinHelper addinHelper4 = addinHelper3[lineAvailable] as AddinHelper;
                if (addinHelper4 != null)
                {
                    addinHelper4.QuoteWindow(managerInitialized);
                    if (addinHelper4.PublishBookmark == PaneManagerContextEditor.SaveLine(1634252))
                    {
                        addinHelper3.QuoteWindow(lineAvailable);
                    }
                }
            }
        }
        /// <summary>
        /// Rebuilds fields from three sub-tables of lastWindow. In each table, the entry under the
        /// fixed key NavigateXmlFile(181790) fills the unnamed slot, and any other key fills the
        /// pane-keyed slot, so with several other keys the last one read wins. Non-WindowType
        /// entries are skipped, and a field without a matching entry keeps its current value.
        /// </summary>
        internal override void PublishProcess()
        {
            AddinHelper addinHelper = BatchBuildQueue[SelectionLoader.lastWindow] as AddinHelper;
            if (addinHelper != null)
            {
                AddinHelper addinHelper2 = addinHelper[SelectionLoader.parentSyncObject] as AddinHelper;
                if (addinHelper2 != null)
                {
                    string[] publishProcess = addinHelper2.PublishProcess;
                    string[] array = publishProcess;
                    for (int i = PaneManagerContextEditor.SaveLine(1634256); i < array.Length; i += PaneManagerContextEditor.SaveLine(1634268))
                    {
                        string text = array[i];
                        if (text == IconConverterContextEditor.NavigateXmlFile(181790))
                        {
                            WindowType windowType = addinHelper2[text] as WindowType;
                            if (windowType != null)
                            {
                                this.lastPropStore = new ContextSettings(windowType);
                                // FreeActivator on each rebuilt setting is set from a SaveLine
                                // constant.
                                this.lastPropStore.ClearResource.FreeActivator = (PaneManagerContextEditor.SaveLine(1634260) != 0);
                            }
                        }
                        else
                        {
                            WindowType windowType2 = addinHelper2[text] as WindowType;
                            if (windowType2 != null)
                            {
                                this.managerHandle = new ContextSettings(windowType2);
                                this.managerHandle.ClearResource.FreeActivator = (PaneManagerContextEditor.SaveLine(1634264) != 0);
                            }
                        }
                    }
                }
                // currentData feeds messageCollection from the fixed key and childVariable from
                // any other key.
                AddinHelper addinHelper3 = addinHelper[SelectionLoader.currentData] as AddinHelper;
                if (addinHelper3 != null)
                {
                    string[] publishProcess2 = addinHelper3.PublishProcess;
                    string[] array2 = publishProcess2;
                    for (int j = PaneManagerContextEditor.SaveLine(1634272); j < array2.Length; j += PaneManagerContextEditor.SaveLine(1634284))
                    {
                        string text2 = array2[j];
                        if (text2 == IconConverterContextEditor.NavigateXmlFile(181790))
                        {
                            WindowType windowType3 = addinHelper3[text2] as WindowType;
                            if (windowType3 != null)
                            {
                                this.messageCollection = new ContextSettings(windowType3);
                                this.messageCollection.ClearResource.FreeActivator = (PaneManagerContextEditor.SaveLine(1634276) != 0);
                            }
                        }
                        else
                        {
                            WindowType windowType4 = addinHelper3[text2] as WindowType;
                            if (windowType4 != null)
                            {
                                this.childVariable = new ContextSettings(windowType4);
                                this.childVariable.ClearResource.FreeActivator = (PaneManagerContextEditor.SaveLine(1634280) != 0);
                            }
                        }
                    }
                }
                // outputLength feeds addressAvailable from the fixed key and activeManager from
                // any other key.
                AddinHelper addinHelper4 = addinHelper[SelectionLoader.outputLength] as AddinHelper;
                if (addinHelper4 != null)
                {
                    string[] publishProcess3 = addinHelper4.PublishProcess;
                    string[] array3 = publishProcess3;
                    for (int k = PaneManagerContextEditor.SaveLine(1634288); k < array3.Length; k += PaneManagerContextEditor.SaveLine(1634300))
                    {
                        string text3 = array3[k];
                        if (text3 == IconConverterContextEditor.NavigateXmlFile(181790))
                        {
                            WindowType windowType5 = addinHelper4[text3] as WindowType;
                            if (windowType5 != null)
                            {
                                this.addressAvailable = new ContextSettings(windowType5);
                                this.addressAvailable.ClearResource.FreeActivator = (PaneManagerContextEditor.SaveLine(1634292) != 0);
                            }
                        }
                        else
                        {
                            WindowType windowType6 = addinHelper4[text3] as WindowType;
                            if (windowType6 != null)
                            {
                                this.activeManager = new ContextSettings(windowType6);
                                this.activeManager.ClearResource.FreeActivator = (PaneManagerContextEditor.SaveLine(1634296) != 0);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Returns at once while UnregisterTreeNode.ReduceDialog is true. Otherwise
        /// NavigateActivity and PublishNode are replaced through their property setters, so the
        /// usual change check and RebuildConnection mirroring apply to both.
        /// </summary>
        internal override void SortRegistry(bool lineAvailable)
        {
            if (this.UnregisterTreeNode.ReduceDialog)
            {
                return;
            }
            ResourceTree unregisterTreeNode = this.UnregisterTreeNode;
            int dockingStyle = (int)this.FindPartition;
            double num = unregisterTreeNode.RemoveProcess;
            double num2 = unregisterTreeNode.DisposeMethod;
            // Swaps the two dimensions for some docking styles. If the style equals one of three
            // SaveLine constants, a fourth constant decides the outcome; otherwise the swap
            // depends on equality with SaveLine(1634316). For example, with RemoveProcess 3 and
            // DisposeMethod 5, a swap builds ContextSettings(5, 3).
            if ((dockingStyle == PaneManagerContextEditor.SaveLine(1634304) || dockingStyle == PaneManagerContextEditor.SaveLine(1634308) || dockingStyle == PaneManagerContextEditor.SaveLine(1634312)) ? PaneManagerContextEditor.SaveLine(1634320) != 0 : dockingStyle == PaneManagerContextEditor.SaveLine(1634316))
            {
                double num3 = num;
                num = num2;
                num2 = num3;
            }
            this.NavigateActivity = new ContextSettings(num, num2);
            this.NavigateActivity.FindPartition.EditConfig();
            // One SolutionList from SelectTreeNode is read once and stored under cancelEnabled in
            // both settings, so both hold the same object.
            SolutionList solutionList = this.SelectTreeNode();
            this.managerHandle.ClearResource[SelectionLoader.cancelEnabled] = solutionList;
            // The first setting is fully attached, and drawn if requested, before the second one
            // is built.
            this.AttachSelection(this.managerHandle, IconConverterContextEditor.NavigateXmlFile(22737), PaneManagerContextEditor.SaveLine(1634324) != 0);
            this.PublishNode = new ContextSettings(num, num2);
            this.PublishNode.FindPartition.EditConfig();
            this.lastPropStore.ClearResource[SelectionLoader.cancelEnabled] = solutionList;
            this.AttachSelection(this.lastPropStore, IconConverterContextEditor.NavigateXmlFile(22737), PaneManagerContextEditor.SaveLine(1634328) != 0);
            // reasonPosition is set from a SaveLine constant once both settings are rebuilt.
            this.reasonPosition = (PaneManagerContextEditor.SaveLine(1634332) != 0);
        }
        /// <summary>
        /// Calls UnregisterWindow, then SaveStub, whose flag is true only for group
        /// NavigateXmlFile(30344). ListXmlFile uses the returned array when drawing is requested.
        /// FindPartition.RemoveProcess() runs last, whether or not anything was drawn.
        /// </summary>
        private void AttachSelection(ContextSettings lineAvailable, string managerInitialized, bool activeMessage)
        {
            this.UnregisterWindow(lineAvailable);
            double[] array = this.SaveStub(lineAvailable, managerInitialized == IconConverterContextEditor.NavigateXmlFile(30344));
            if (activeMessage)
            {
                this.ListXmlFile(lineAvailable, array);
            }
            lineAvailable.FindPartition.RemoveProcess();
        }
        private void ListXmlFile(ContextSettings lineAvailable, double[] managerInitialized)
        {
            // Builds a ResourceTree from four values. The first two are array entries plus
            // AttachDrive offsets; the last two subtract array entries and offsets from the
            // setting's QuoteComponent and ChangeDomain. The array must be long enough for the
            // indices that SaveLine returns.
            ResourceTree unregisterTreeNode = new ResourceTree(managerInitialized[PaneManagerContextEditor.SaveLine(1634336)] + PaneManagerContextEditor.AttachDrive(1634340), managerInitialized[PaneManagerContextEditor.SaveLine(1634348)] + PaneManagerContextEditor.AttachDrive(1634352), lineAvailable.QuoteComponent - managerInitialized[PaneManagerContextEditor.SaveLine(1634360)] - PaneManagerContextEditor.AttachDrive(1634364), lineAvailable.ChangeDomain - managerInitialized[PaneManagerContextEditor.SaveLine(1634372)] - PaneManagerContextEditor.AttachDrive(1634376));
            MenuType resolveDialog = this.ResolveDialog;
            // Nothing at all is drawn when ResolveDialog is null.
            if (resolveDialog != null)
            {
                // num, from PublishReference, goes to both FreeView and ExitToolbar. These four
                // calls run in this order on the same RemoveImage before the style-specific part.
                int num = resolveDialog.PublishReference(this.idAvailable, PaneManagerContextEditor.SaveLine(1634384));
                SelectionLayout.OrderComponent(lineAvailable.FindPartition.ReduceDialog.RemoveImage, resolveDialog.EditBuilder.SaveAspect);
                SelectionLayout.FreeView(lineAvailable.FindPartition.ReduceDialog.RemoveImage, resolveDialog.EditBuilder, this.idAvailable, PaneManagerContextEditor.SaveLine(1634388), num);
                SelectionLayout.SaveAspect(lineAvailable.FindPartition.ReduceDialog.RemoveImage, resolveDialog.EditBuilder.SaveAspect);
                SelectionLayout.ExitToolbar(lineAvailable.FindPartition.ReduceDialog.RemoveImage, resolveDialog.EditBuilder, this.idAvailable, PaneManagerContextEditor.SaveLine(1634392), num);
                SelectionConverter uncheckAction = this.UncheckAction;
                SelectionConverter selectionConverter = uncheckAction;
                // The style is shifted by a SaveLine constant so six consecutive styles land on
                // cases 0 to 5; any other style leaves only the common calls above. For example, a
                // style two above that constant runs case 2.
                switch ((int)selectionConverter - PaneManagerContextEditor.SaveLine(1634396))
                {
                    // Cases 0 and 5 make four ProcessMenu calls that mix AttachDrive constants
                    // with values of the ResourceTree, then pass a stored string to
                    // BookmarkLoader.NavigateXmlFile.
                    case 0:
                        SelectionLayout.ProcessMenu(lineAvailable.FindPartition.ReduceDialog.RemoveImage, PaneManagerContextEditor.AttachDrive(1634400), PaneManagerContextEditor.AttachDrive(1634408), PaneManagerContextEditor.AttachDrive(1634416), PaneManagerContextEditor.AttachDrive(1634424), unregisterTreeNode.SaveLine, unregisterTreeNode.ToggleDatabase);
                        SelectionLayout.ProcessMenu(lineAvailable.FindPartition.ReduceDialog.RemoveImage, unregisterTreeNode.RemoveProcess / PaneManagerContextEditor.AttachDrive(1634432), PaneManagerContextEditor.AttachDrive(1634440), PaneManagerContextEditor.AttachDrive(1634448), unregisterTreeNode.DisposeMethod / PaneManagerContextEditor.AttachDrive(1634456), PaneManagerContextEditor.AttachDrive(1634464), PaneManagerContextEditor.AttachDrive(1634472));
                        SelectionLayout.ProcessMenu(lineAvailable.FindPartition.ReduceDialog.RemoveImage, PaneManagerContextEditor.AttachDrive(1634480), PaneManagerContextEditor.AttachDrive(1634488), PaneManagerContextEditor.AttachDrive(1634496), PaneManagerContextEditor.AttachDrive(1634504), PaneManagerContextEditor.AttachDrive(1634512), PaneManagerContextEditor.AttachDrive(1634520));
                        SelectionLayout.ProcessMenu(lineAvailable.FindPartition.ReduceDialog.RemoveImage, PaneManagerContextEditor.AttachDrive(1634528), PaneManagerContextEditor.AttachDrive(1634536), PaneManagerContextEditor.AttachDrive(1634544), PaneManagerContextEditor.AttachDrive(1634552), PaneManagerContextEditor.AttachDrive(1634560), PaneManagerContextEditor.AttachDrive(1634568));
                        string fieldTreeAttribute = IconConverterContextEditor.NavigateXmlFile(181943);
                        BookmarkLoader.NavigateXmlFile(lineAvailable.FindPartition.ReduceDialog.RemoveImage, fieldTreeAttribute);
                        return;
                    case 1:
                        // Case 1 passes the tree's SaveLine, RebuildAddin, RemoveProcess and
                        // DisposeMethod plus a constant to LoadCommand, then calls SelectProcess.
                        SelectionLayout.LoadCommand(lineAvailable.FindPartition.ReduceDialog.RemoveImage, unregisterTreeNode.SaveLine, unregisterTreeNode.RebuildAddin, unregisterTreeNode.RemoveProcess, unregisterTreeNode.DisposeMethod, PaneManagerContextEditor.AttachDrive(1634576));
                        SelectionLayout.SelectProcess(lineAvailable.FindPartition.ReduceDialog.RemoveImage);
                        return;
                    case 2:
                        SelectionLayout.CopyLine(lineAvailable.FindPartition.ReduceDialog.RemoveImage, PaneManagerContextEditor.AttachDrive(1634584));
                        // Case 2: the two ResolveImage calls share their first and third values
                        // and swap the second and fourth. ShowConnection ends the sequence.
                        SelectionLayout.ResolveImage(lineAvailable.FindPartition.ReduceDialog.RemoveImage, unregisterTreeNode.SaveLine, unregisterTreeNode.RebuildAddin, unregisterTreeNode.AttachDrive, unregisterTreeNode.ToggleDatabase);
                        SelectionLayout.ResolveImage(lineAvailable.FindPartition.ReduceDialog.RemoveImage, unregisterTreeNode.SaveLine, unregisterTreeNode.ToggleDatabase, unregisterTreeNode.AttachDrive, unregisterTreeNode.RebuildAddin);
                        SelectionLayout.ShowConnection(lineAvailable.FindPartition.ReduceDialog.RemoveImage);
                        return;
                    case 3:
                        // Case 3 offsets the tree's values by DisposeMethod and RemoveProcess,
                        // each divided by an AttachDrive constant. It makes one LoadReference and
                        // three QuoteComponent calls before SelectProcess.
                        SelectionLayout.LoadReference(lineAvailable.FindPartition.ReduceDialog.RemoveImage, unregisterTreeNode.SaveLine, unregisterTreeNode.RebuildAddin + unregisterTreeNode.DisposeMethod / PaneManagerContextEditor.AttachDrive(1634592));
                        SelectionLayout.QuoteComponent(lineAvailable.FindPartition.ReduceDialog.RemoveImage, unregisterTreeNode.SaveLine + unregisterTreeNode.RemoveProcess / PaneManagerContextEditor.AttachDrive(1634600), unregisterTreeNode.ToggleDatabase);
                        SelectionLayout.QuoteComponent(lineAvailable.FindPartition.ReduceDialog.RemoveImage, unregisterTreeNode.AttachDrive, unregisterTreeNode.RebuildAddin + unregisterTreeNode.DisposeMethod / PaneManagerContextEditor.AttachDrive(1634608));
                        SelectionLayout.QuoteComponent(lineAvailable.FindPartition.ReduceDialog.RemoveImage, unregisterTreeNode.SaveLine + unregisterTreeNode.RemoveProcess / PaneManagerContextEditor.AttachDrive(1634616), unregisterTreeNode.RebuildAddin);
                        SelectionLayout.SelectProcess(lineAvailable.FindPartition.ReduceDialog.RemoveImage);
                        return;
                    case 4:
                        // Case 4 follows case 1's pattern, with SelectIcon in place of
                        // LoadCommand.
                        SelectionLayout.SelectIcon(lineAvailable.FindPartition.ReduceDialog.RemoveImage, unregisterTreeNode.SaveLine, unregisterTreeNode.RebuildAddin, unregisterTreeNode.RemoveProcess, unregisterTreeNode.DisposeMethod, PaneManagerContextEditor.AttachDrive(1634624));
                        SelectionLayout.SelectProcess(lineAvailable.FindPartition.ReduceDialog.RemoveImage);
                        return;
                    case 5:
                        SelectionLayout.ProcessMenu(lineAvailable.FindPartition.ReduceDialog.RemoveImage, PaneManagerContextEditor.AttachDrive(1634632), PaneManagerContextEditor.AttachDrive(1634640), PaneManagerContextEditor.AttachDrive(1634648), PaneManagerContextEditor.AttachDrive(1634656), unregisterTreeNode.SaveLine, unregisterTreeNode.ToggleDatabase);
                        SelectionLayout.ProcessMenu(lineAvailable.FindPartition.ReduceDialog.RemoveImage, unregisterTreeNode.RemoveProcess / PaneManagerContextEditor.AttachDrive(1634664), PaneManagerContextEditor.AttachDrive(1634672), PaneManagerContextEditor.AttachDrive(1634680), unregisterTreeNode.DisposeMethod / PaneManagerContextEditor.AttachDrive(1634688), PaneManagerContextEditor.AttachDrive(1634696), PaneManagerContextEditor.AttachDrive(1634704));
                        SelectionLayout.ProcessMenu(lineAvailable.FindPartition.ReduceDialog.RemoveImage, PaneManagerContextEditor.AttachDrive(1634712), PaneManagerContextEditor.AttachDrive(1634720), PaneManagerContextEditor.AttachDrive(1634728), PaneManagerContextEditor.AttachDrive(1634736), PaneManagerContextEditor.AttachDrive(1634744), PaneManagerContextEditor.AttachDrive(1634752));
                        SelectionLayout.ProcessMenu(lineAvailable.FindPartition.ReduceDialog.RemoveImage, PaneManagerContextEditor.AttachDrive(1634760), PaneManagerContextEditor.AttachDrive(1634768), PaneManagerContextEditor.AttachDrive(1634776), PaneManagerContextEditor.AttachDrive(1634784), PaneManagerContextEditor.AttachDrive(1634792), PaneManagerContextEditor.AttachDrive(1634800));
                        string fieldTreeAttribute2 = IconConverterContextEditor.NavigateXmlFile(183391);
                        BookmarkLoader.NavigateXmlFile(lineAvailable.FindPartition.ReduceDialog.RemoveImage, fieldTreeAttribute2);
                        return;
                    default:
                        return;
                }
            }
        }
        /// <summary>
        /// Returns the base result, prefixed with NavigateXmlFile(183823) only when no ResourceSite
        /// is given.
        /// </summary>
        internal override string CloseSolution(ResourceSite lineAvailable, string managerInitialized, MenuType activeMessage)
        {
            string text = base.CloseSolution(lineAvailable, managerInitialized, activeMessage);
            if (lineAvailable == null)
            {
                text = IconConverterContextEditor.NavigateXmlFile(183823) + text;
            }
            return text;
        }
    }
}
