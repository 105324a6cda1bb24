/*
 * Keeps a list of options and their selection in sync with a shared dictionary, DetachVector.
 * DriveFactory loads the options array at SelectionLoader.outputID into categorySet as
 * DialogConverter items (ViewPane). It tracks the selection as nextWrapper, the first selected
 * index or -1, plus managerEnabled, every selected index. Selection changes are written back to
 * the dictionary under parentKeywords and, from BatchBuildNetwork, parentVariable. Incoming values
 * from SaveAspect, FreeView and PartitionOptions.DisposeGroup are matched to options by export
 * value and routed through the DetachClient, PublishPane and BatchBuildNetwork setters, while
 * flags are kept as bits 0x80, 0x2000 and 0x4000 of DetachRegistry.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Adds to DriveFactory two constructors, the 0x80 flag bit, and the handling of an incoming
    /// MenuAttribute, which includes the 0x40 and 0x20 flag bits.
    /// </summary>
    public class PartitionOptions : DriveFactory
    {
        /// <summary>
        /// Builds a new dictionary of defaults; the options list at outputID starts empty, so there
        /// are no options to load and ViewPane is not called here.
        /// </summary>
        public PartitionOptions(string lineAvailable)
            : base(lineAvailable)
        {
            ExtractTemplate(lineAvailable);
            ChangeDomain = (ResourceType)PaneManagerContextEditor.SaveLine(1637808);

            // Fills DetachVector with default entries; the entry stored at timerHandle is itself a
            // nested AddinHelper holding two entries.
            DetachVector[SelectionLoader.valuesLength] = SelectionLoader.idHandle;
            DetachVector[SelectionLoader.categoryHandle] = SelectionLoader.firstVersion;
            DetachVector[SelectionLoader.messageID] = SelectionLoader.parentCategory;
            DetachVector[SelectionLoader.activePropStore] = new SolutionList(new double[] { PaneManagerContextEditor.AttachDrive(1637820), PaneManagerContextEditor.AttachDrive(1637832) });
            DetachVector[SelectionLoader.uriCache] = new Component(PaneManagerContextEditor.AttachDrive(1637840));
            DetachVector[SelectionLoader.previousTimer] = new BuilderResolver(lineAvailable);
            // The options list that ViewPane reads and ConfigSerializer writes; it starts empty.
            DetachVector[SelectionLoader.outputID] = new SolutionList();
            AddinHelper entryMap = new AddinHelper();
            entryMap[SelectionLoader.userDataPosition] = SelectionLoader.userDataPosition;
            entryMap[SelectionLoader.lastVariable] = new Component(PaneManagerContextEditor.AttachDrive(1637848));
            DetachVector[SelectionLoader.timerHandle] = entryMap;
            // BuildBitmap is derived from the finished dictionary, so it comes after every entry
            // above has been set.
            BuildBitmap = PluginList.ToggleDatabase(DetachVector);

            OpenQueue(PaneManagerContextEditor.SaveLine(1637856) != 0);

            QuoteComponent[PaneManagerContextEditor.SaveLine(1637860)].ChangeNetwork = new TeltanexConverter((ConfigDesigner)PaneManagerContextEditor.SaveLine(1637864), PaneManagerContextEditor.AttachDrive(1637868));
            QuoteComponent[PaneManagerContextEditor.SaveLine(1637876)].ResolveDialog = new PackageSerializer((byte)PaneManagerContextEditor.SaveLine(1637880), (byte)PaneManagerContextEditor.SaveLine(1637884), (byte)PaneManagerContextEditor.SaveLine(1637888));
        }

        /// <summary>
        /// Wraps an existing dictionary instead of creating one; activeMessage decides whether
        /// nameCount and BuildBitmap are set, and lastPropStore goes to OpenQueue.
        /// </summary>
        internal PartitionOptions(string lineAvailable, AddinHelper managerInitialized, bool activeMessage, bool lastPropStore)
            : base(lineAvailable)
        {
            ChangeDomain = (ResourceType)PaneManagerContextEditor.SaveLine(1637892);

            // The as cast yields null both when the entry is missing and when it holds another
            // type, so either case is replaced by a new empty list; ConfigSerializer dereferences
            // this list once ViewPane turns its SaveLine flag on, so the list has to exist.
            SolutionList attrList = managerInitialized[SelectionLoader.outputID] as SolutionList;
            if (attrList == null)
            {
                attrList = new SolutionList();
                managerInitialized[SelectionLoader.outputID] = attrList;
            }
            // DetachVector must be assigned before ViewPane, which reads the options and the
            // selected values from it.
            DetachVector = managerInitialized;
            if (activeMessage == true)
            {
                nameCount = lineAvailable;
                BuildBitmap = PluginList.ToggleDatabase(DetachVector);
            }
           
            OpenQueue(lastPropStore);
            // Runs last, so the options list is guaranteed to exist and categorySet is filled from
            // it with write-back switched on afterwards.
            ViewPane();
        }

        /// <summary>
        /// Bit 0x80 of DetachRegistry; setting or clearing it leaves every other bit as it was.
        /// Example: options 0x2080 with value false gives 0x2000.
        /// </summary>
        public bool AddAspect
        {
            get
            {
                int options = DetachRegistry;
                return ((options & 0x80) == 0x80);
            }
            set
            {
                int options = DetachRegistry;
                if (value == true)
                {
                    options |= 0x80;
                }
                else
                {
                    options &= ~0x80;
                }
                DetachRegistry = options;
            }
        }

        internal override void DisposeGroup(MenuAttribute lineAvailable)
        {
            // ExtractStub is forced on because the DetachClient setter ignores values while it is
            // off; the previous value is restored before the base call.
            bool resetAttr = ExtractStub;
            ExtractStub = true;
            if (lineAvailable.AttachNetwork == null)
            {
                DetachClient = lineAvailable.EditSymbol;
            }
            else
            {
                // Each name is matched by export value; names with no matching option are dropped,
                // and if none match, the current selection is left unchanged.
                List<int> selList = new List<int>();
                int ndx = 0;
                for (int descriptor = 0; descriptor < lineAvailable.AttachNetwork.Length; descriptor += 1)
                {
                    ndx = categorySet.RebuildAddin(lineAvailable.AttachNetwork[descriptor]);
                    if (ndx != -1)
                    {
                        selList.Add(ndx);
                    }
                }
                if (selList.Count > 0)
                {
                    BatchBuildNetwork = selList.ToArray();
                }
            }
            ExtractStub = resetAttr;
            base.DisposeGroup(lineAvailable);
            // ReduceDialog is used whenever it differs from its reference value: bit 0x40 gives
            // TestSelection and bit 0x20 gives QuoteWindow. Example: 0x60 sets both, 0x20 sets
            // only QuoteWindow.
            if (lineAvailable.ReduceDialog != PaneManagerContextEditor.RebuildAddin(1637716))
            {
                TestSelection = (lineAvailable.ReduceDialog & 0x40) == 0x40;
                QuoteWindow = (lineAvailable.ReduceDialog & 0x20) == 0x20;
            }
            else
            {
                if (lineAvailable.JoinEmulator != PaneManagerContextEditor.RebuildAddin(1637744))
                {
                    TestSelection = (lineAvailable.JoinEmulator & 0x40) == 0x40;
                    QuoteWindow = (lineAvailable.JoinEmulator & 0x20) == 0x20;
                }
                // Checked after JoinEmulator, so when both differ from their reference values
                // CopyLine decides; here a flag is set when its bit is clear, e.g. CopyLine 0x40
                // gives TestSelection false and QuoteWindow true.
                if (lineAvailable.CopyLine != PaneManagerContextEditor.RebuildAddin(1637772))
                {
                    TestSelection = (lineAvailable.CopyLine & 0x40) != 0x40;
                    QuoteWindow = (lineAvailable.CopyLine & 0x20) != 0x20;
                }
            }
        }
    }

    /// <summary>
    /// Base for fields whose options live in categorySet and whose selection is kept both in fields
    /// and in DetachVector.
    /// </summary>
    public abstract class DriveFactory : NodeProvider
    {
        /// <summary>
        /// DetachClient sets this true for a null value, or for an unmatched value when dataHeader
        /// is on; PublishPane, BatchBuildNetwork and AddStub set it false.
        /// </summary>
        protected bool sessionEnabled;
        /// <summary>
        /// When true, a value with no matching option is still stored through base.AddAssembly.
        /// </summary>
        protected bool dataHeader;
        internal ConfigSerializer categorySet;
        /// <summary>
        /// First selected index, or -1 when nothing is selected; AddStub and DetachClient read it.
        /// </summary>
        protected int nextWrapper;
        /// <summary>
        /// All selected indices, ascending where ViewPane or BatchBuildNetwork sets them, a single
        /// index from AttachBitmap, or null.
        /// </summary>
        protected int[] managerEnabled;
        internal DriveFactory(string lineAvailable)
            : base(lineAvailable)
        {
            // Both comparisons are false, so the raw value is not reported and unmatched values
            // are not stored.
            dataHeader = 0x4f4 == 0;
            sessionEnabled = 0x294 == 0;
            categorySet = new ConfigSerializer(this);
            nextWrapper = -1;
            managerEnabled = null;
        }

        public ConfigSerializer DeployNode
        {
            get { return categorySet; }
        }

        /// <summary>
        /// Loads a read field's options and selection: each entry of the options array is an
        /// (export, display) pair, a pair missing one string using the other for both, or a single
        /// string, which is rewritten in the array as a pair. The options are added without being
        /// written back. A single value selects the first option with that export value; a list of
        /// values selects every option holding one of them.
        /// </summary>
        protected void ViewPane()
        {
            // Without this, ConfigSerializer would also add every option to the options list that
            // is being read here.
            categorySet.SaveLine = false;
            SolutionList options = DetachVector[SelectionLoader.outputID] as SolutionList;
            // The index follows the array, so an entry that yields no item is skipped; a null
            // options list means no options.
            for (int index = 0; options != null && index < options.OpenQueue; index++)
            {
                DialogConverter item = null;
                SolutionList pair = options[index] as SolutionList;
                if (pair != null)
                {
                    BuilderResolver first = pair.OpenQueue > 0 ? pair[0] as BuilderResolver : null;
                    BuilderResolver second = pair.OpenQueue > 1 ? pair[1] as BuilderResolver : null;
                    // Example: pair ("a") gives export and display "a"; pair (null, "b") gives "b"
                    // for both; a pair with neither string gives no option.
                    string export = first != null ? first.AddMethod : (second != null ? second.AddMethod : null);
                    string display = second != null ? second.AddMethod : export;
                    if (export != null)
                    {
                        item = new DialogConverter(display, export);
                    }
                }
                else
                {
                    BuilderResolver text = options[index] as BuilderResolver;
                    if (text != null)
                    {
                        item = new DialogConverter(text.AddMethod, text.AddMethod);
                        pair = new SolutionList();
                        pair.ExtractOutline(new BuilderResolver(text.AddMethod));
                        pair.ExtractOutline(new BuilderResolver(text.AddMethod));
                        options[index] = pair;
                    }
                }
                if (item != null)
                {
                    categorySet.Add(item);
                }
            }

            // At most one of these two casts succeeds; a single value selects at most one option,
            // a list may select several.
            BuilderResolver single = DetachVector[SelectionLoader.parentVariable] as BuilderResolver;
            SolutionList values = DetachVector[SelectionLoader.parentVariable] as SolutionList;
            List<int> selected = new List<int>();
            for (int index = 0; index < categorySet.Count; index++)
            {
                string export = categorySet[index].ReplaceComponent;
                if (single != null && single.AddMethod == export)
                {
                    selected.Add(index);
                    break;
                }
                // Example: exports a, b, c with values (c, a) select indices 0 and 2; the inner
                // break adds an index only once even when several values match it.
                for (int v = 0; values != null && v < values.OpenQueue; v++)
                {
                    BuilderResolver value = values[v] as BuilderResolver;
                    if (value != null && value.AddMethod == export)
                    {
                        selected.Add(index);
                        break;
                    }
                }
            }
            // With no match, nextWrapper and managerEnabled keep their previous values.
            if (selected.Count > 0)
            {
                nextWrapper = selected[0];
                managerEnabled = selected.ToArray();
            }
            // Turned back on so later changes to categorySet are mirrored into the options list.
            categorySet.SaveLine = true;
        }

        /// <summary>
        /// Bit 0x2000 of DetachRegistry, changed without touching the other bits.
        /// </summary>
        public bool TestSelection
        {
            get
            {
                int options = DetachRegistry;
                return ((options & 0x2000) == 0x2000);
            }
            set
            {
                int options = DetachRegistry;
                if (value == true)
                {
                    options |= 0x2000;
                }
                else
                {
                    options &= ~0x2000;
                }
                DetachRegistry = options;
            }
        }

        /// <summary>
        /// Bit 0x4000 of DetachRegistry, set and cleared the same way as TestSelection.
        /// </summary>
        public bool QuoteWindow
        {
            get
            {
                int options = DetachRegistry;
                return ((options & 0x4000) == 0x4000);
            }
            set
            {
                int options = DetachRegistry;
                if (value == true)
                {
                    options |= 0x4000;
                }
                else
                {
                    options &= ~0x4000;
                }
                DetachRegistry = options;
            }
        }

        /// <summary>
        /// Selects one index without a range check and without writing parentKeywords; DetachClient
        /// and AddAssembly use it, and so does PublishPane after checking the range itself.
        /// </summary>
        private int AttachBitmap
        {
            get { return nextWrapper; }
            set
            {
                // An equal value returns at once, so setting -1 when nothing is selected has no
                // effect.
                if (nextWrapper != value)
                {
                    nextWrapper = value;
                    managerEnabled = (value == -1 ? null : new int[] { value });
                    // nextWrapper is assigned first because AddStub reads it; base is called
                    // directly so the AddAssembly override, which routes values back into these
                    // setters, is bypassed.
                    base.AddAssembly(nextWrapper != -1 ? AddStub.ReplaceComponent : null);
                    int index = 0;
                    while (index < QuoteComponent.Count)
                    {
                        // 0x8db != 0 is true, so every QuoteComponent entry gets
                        // SortRegistry(true).
                        QuoteComponent[index].SortRegistry(0x8db != 0);
                        index += 1;
                    }
                }
            }
        }

        /// <summary>
        /// Selects one option by index, or none with -1, and records it in parentKeywords as a
        /// one-element number list, or null for -1. Example: with Count 3, values -1 to 2 are
        /// accepted and 3 throws ArgumentOutOfRangeException.
        /// </summary>
        public int PublishPane
        {
            get { return nextWrapper; }
            set
            {
                if (value < -1 || value >= categorySet.Count)
                {
                    throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(186559), IconConverterContextEditor.NavigateXmlFile(186586));
                }
                // The comparison is false, so from here on DetachClient reports the selected
                // option.
                sessionEnabled = 0x7b4 == 0;
                AttachBitmap = value;
                SolutionList index = null;
                if (nextWrapper >= 0)
                {
                    index = new SolutionList(new double[] { nextWrapper });
                }
                DetachVector[SelectionLoader.parentKeywords] = index;
            }
        }

        /// <summary>
        /// Sets several selected indices and writes both the index list (parentKeywords) and their
        /// export values (parentVariable).
        /// </summary>
        public int[] BatchBuildNetwork
        {
            get { return managerEnabled; }
            set
            {
                sessionEnabled = 0x693 == 0;
                SolutionList idxList = null;
                SolutionList objList = null;
                List<int> selList = new List<int>();
                if (value != null)
                {
                    // Array.Sort orders the caller's array in place, so both lists and nextWrapper
                    // follow ascending index order.
                    Array.Sort(value);
                    idxList = new SolutionList();
                    objList = new SolutionList();
                    for (int index = 0; index < value.Length; index += 1)
                    {
                        // Out-of-range indices are dropped and duplicates are kept. Example: Count
                        // 3 and value (5, 2, 0) sorts to (0, 2, 5), keeps 0 and 2, and sets
                        // nextWrapper 0 and managerEnabled (0, 2).
                        if (value[index] >= 0 && value[index] < categorySet.Count)
                        {
                            idxList.ExtractOutline(new Component((double)value[index]));
                            objList.ExtractOutline(new BuilderResolver(categorySet[value[index]].ReplaceComponent));
                            selList.Add(value[index]);
                        }
                    }
                    // Empty lists become null, so the keys are cleared rather than left holding
                    // empty lists.
                    if (idxList.OpenQueue == 0)
                    {
                        idxList = null;
                    }
                    if (objList.OpenQueue == 0)
                    {
                        objList = null;
                    }
                    if (selList.Count > 0)
                    {
                        nextWrapper = selList[0];
                        managerEnabled = selList.ToArray();
                    }
                    else
                    {
                        nextWrapper = -1;
                        managerEnabled = null;
                    }
                }
                DetachVector[SelectionLoader.parentKeywords] = idxList;
                DetachVector[SelectionLoader.parentVariable] = objList;
                // As in AttachBitmap, every QuoteComponent entry gets SortRegistry(true), but
                // base.AddAssembly is not called here.
                for (int spaceChar = 0; spaceChar < QuoteComponent.Count; spaceChar += 1)
                {
                    QuoteComponent[spaceChar].SortRegistry(0x125 != 0);
                }
            }
        }

        /// <summary>
        /// The selected option, or null when there is none; setting null clears the selection, and
        /// setting an option that is not in categorySet throws.
        /// </summary>
        public DialogConverter AddStub
        {
            get
            {
                if (nextWrapper == -1)
                {
                    return null;
                }
                else
                {
                    return categorySet[nextWrapper];
                }
            }
            set
            {
                // For null, IndexOf finds no option, and PublishPane(-1) then clears the
                // selection.
                int index = categorySet.IndexOf(value);
                if (index == -1 && value != null)
                {
                    throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(186744), IconConverterContextEditor.NavigateXmlFile(186769));
                }
                sessionEnabled = 0x58a == 0;
                PublishPane = index;
            }
        }

        /// <summary>
        /// Selection by export value; the setter acts only while ExtractStub is true, which
        /// SaveAspect, FreeView and DisposeGroup force on.
        /// </summary>
        internal string DetachClient
        {
            get
            {
                // When sessionEnabled is true the raw value in nameCardinality is returned, not the
                // selected option's export value.
                if (sessionEnabled == true)
                {
                    return nameCardinality != null ? nameCardinality.ToString() : "";
                }
                else if (nextWrapper == -1)
                {
                    return null;
                }
                else
                {
                    return categorySet[nextWrapper].ReplaceComponent;
                }
            }
            set
            {
                if (ExtractStub == true)
                {
                    if (value == null)
                    {
                        // 0xbce != 0 is true, so after a null value the getter returns the
                        // nameCardinality text, or an empty string when that is null.
                        sessionEnabled = 0xbce != 0;
                        AttachBitmap = -1;
                    }
                    else
                    {
                        bool retEngineState = false;
                        for (int index = 0; index < categorySet.Count; index += 1)
                        {
                            // The first option whose export value equals the value is selected;
                            // string == compares ordinally and is case-sensitive.
                            if (categorySet[index].ReplaceComponent == value)
                            {
                                PublishPane = index;
                                retEngineState = true;
                                break;
                            }
                        }
                        // No option matched: with dataHeader on, the raw value is kept through
                        // base.AddAssembly and reported by the getter; the selection is cleared
                        // either way.
                        if (retEngineState != true)
                        {
                            if (dataHeader == true)
                            {
                                sessionEnabled = 0x531 != 0;
                                base.AddAssembly(value);
                            }
                            AttachBitmap = -1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Routes a value by its runtime type: null clears, an int selects one index without a
        /// range check, an int array selects several, and anything else is matched as text through
        /// DetachClient, which ignores it while ExtractStub is false.
        /// </summary>
        protected override void AddAssembly(object lineAvailable)
        {
            if (lineAvailable == null)
            {
                AttachBitmap = -1;
                managerEnabled = null;
            }
            else if (lineAvailable is int)
            {
                AttachBitmap = (int)lineAvailable;
            }
            else if (lineAvailable is int[])
            {
                BatchBuildNetwork = (int[])lineAvailable;
            }
            else
            {
                DetachClient = lineAvailable.ToString();
            }
        }

        /// <summary>
        /// Applies an incoming ToolboxTree: a single value when ToggleDatabase is null, otherwise
        /// each name in it matched to an option.
        /// </summary>
        internal override void SaveAspect(ToolboxTree lineAvailable)
        {
            bool reset = ExtractStub;
            // The comparison is true; ExtractStub is forced on so DetachClient accepts the value,
            // and it is restored at the end.
            ExtractStub = 0xa76 != 0;
            if (lineAvailable.ToggleDatabase == null)
            {
                DetachClient = lineAvailable.AttachDrive;
            }
            else
            {
                List<int> selList = new List<int>();
                int index = 0;
                for (int descriptor = 0; descriptor < lineAvailable.ToggleDatabase.Length; descriptor += 1)
                {
                    // Names with no option are skipped; when nothing matches, BatchBuildNetwork is
                    // not called and the selection stays as it was.
                    index = categorySet.RebuildAddin(lineAvailable.ToggleDatabase[descriptor]);
                    if (index != -1)
                    {
                        selList.Add(index);
                    }
                }
                if (selList.Count > 0)
                {
                    BatchBuildNetwork = selList.ToArray();
                }
            }
            ExtractStub = reset;
        }

        /// <summary>
        /// Uses the same matching as SaveAspect, but takes a plain array of export values; a null
        /// array throws NullReferenceException at Length.
        /// </summary>
        internal override void FreeView(string[] lineAvailable)
        {
            bool reset = ExtractStub;
            ExtractStub = 0xba4 != 0;
            List<int> selList = new List<int>();
            int index = 0;
            for (int descriptor = 0; descriptor < lineAvailable.Length; descriptor += 1)
            {
                index = categorySet.RebuildAddin(lineAvailable[descriptor]);
                if (index != -1)
                {
                    selList.Add(index);
                }
            }
            if (selList.Count > 0)
            {
                BatchBuildNetwork = selList.ToArray();
            }
            
            ExtractStub = reset;
        }
    }
}
