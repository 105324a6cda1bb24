/*
 * Keeps form-level settings in the key-value store inherited from AspectCollection, so most
 * properties only read and write PublishReference under SelectionLoader keys. The public
 * constructor writes defaults: the value 2 under versionLength, a FormCollection, two MenuType
 * entries and a six-number list. The internal constructor rebuilds an instance from an existing
 * store by reading back what the setters wrote. ToggleDatabase, ExitAssistant and EditSymbol are
 * also cached in fields. The two MenuType setters require ToggleDatabase to be a FormCollection,
 * so it must be set first.
 */
#region

using System;

#endregion

namespace MivaFen.Inspector
{
    /// <summary>
    /// Represents pdf acro form.
    /// </summary>
    public class ProcessProvider : AspectCollection
    {
        /// <summary>
        /// Cached copy of the entry under previousFont. The ToggleDatabase setter updates both
        /// together.
        /// </summary>
        private ResourceSerializer lineAvailable;
        /// <summary>
        /// Filled from FormCollection.RemoveProcess when loading, and written back there by
        /// ExitAssistant. The next field pairs the same way with DisposeMethod and EditSymbol.
        /// </summary>
        private MenuType managerInitialized;
        private MenuType activeMessage;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProcessProvider" /> class.
        /// </summary>
        public ProcessProvider()
        {
            // Writing 2 under versionLength makes DisableAssistant build a ProcessProvider when it
            // later reads this store.
            PublishReference[SelectionLoader.versionLength] = new Component(2);
            // This must come before the next two lines, because the ExitAssistant and EditSymbol
            // setters throw ArgumentException unless ToggleDatabase is a FormCollection.
            ToggleDatabase = new FormCollection { ReduceDialog = new double[] { 612, 792 }, ExitAssistant = 0 };
            // Each of these setters also replaces ProcessMenu with the value's EditBuilder. After
            // construction, ProcessMenu therefore comes from EditSymbol, not from the
            // PartitionLayout set by the base constructor.
            ExitAssistant = new PackageSerializer(0, 0, 0);
            EditSymbol = new PackageSerializer(0x80, 0x80, 0x80);
            // Six zeros are stored here, so the getters below can read indexes 0 to 5.
            PublishReference[SelectionLoader.versionCount] = new SolutionList(new double[6]);
        }

        internal ProcessProvider(AddinHelper lineAvailable)
            : base(lineAvailable)
        {
            // Reads back the entry that the ToggleDatabase setter writes. A missing entry, or one
            // that is not an AddinHelper, leaves ToggleDatabase null.
            var lib = lineAvailable[SelectionLoader.previousFont] as AddinHelper;

            if (lib != null)
            {
                this.lineAvailable = ResourceSerializer.CopyLine(lib);
            }

            // Resolving the two MenuType fields needs both ProcessMenu (restored by the base
            // constructor from firstMessage) and a FormCollection. Without either, both fields
            // stay null.
            if (ProcessMenu != null && this.lineAvailable != null)
            {
                var import = this.lineAvailable as FormCollection;

                if (import != null)
                {
                    // DisposeGroup resolves the values that the ExitAssistant and EditSymbol
                    // setters store in RemoveProcess and DisposeMethod.
                    managerInitialized = ProcessMenu.DisposeGroup(import.RemoveProcess);
                    activeMessage = ProcessMenu.DisposeGroup(import.DisposeMethod);
                }
            }
        }

        /// <summary>
        /// Gets or sets the document catalog associated with the acro form.
        /// </summary>
        /// <value>
        /// The document catalog.
        /// </value>
        /// <exception cref="ArgumentNullException">
        /// value
        /// or
        /// value
        /// </exception>
        public ResourceSerializer ToggleDatabase
        {
            get => lineAvailable;

            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value), @"value cannot be null.");
                }

                lineAvailable = value;

                // Keeps the store entry under previousFont in step with the field, so the internal
                // constructor can read it back.
                PublishReference[SelectionLoader.previousFont] = lineAvailable.EditSymbol;
            }
        }

        /// <summary>
        /// Gets or sets widgets z-order.
        /// Null value means widget annotations are associated with a page by reference.
        /// </summary>
        /// <exception cref="ArgumentNullException">value</exception>
        public ActionList CopyLine
        {
            get
            {
                ActionList value = null;

                // The six-number list under versionCount is laid out as follows: 0 and 1 hold
                // CopyLine, 2 holds ReplaceTextFile, 3 and 4 hold HidePartition, and 5 holds
                // DetachStore. Without the list this getter returns null.
                var lib = PublishReference[SelectionLoader.versionCount] as SolutionList;

                if (lib != null)
                {
                    var data = lib.SavePage();

                    // The pair at indexes 0 and 1 becomes the ActionList, in the same order the
                    // setter writes SaveLine and RebuildAddin.
                    value = new ActionList(data[0], data[1]);
                }

                return value;
            }

            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value));
                }

                var container = PublishReference[SelectionLoader.versionCount] as SolutionList;

                // Only indexes 0 and 1 are replaced; the other four numbers in the list keep their
                // values.
                container[0] = new Component(value.SaveLine);
                container[1] = new Component(value.RebuildAddin);
            }
        }

        /// <summary>
        /// Gets or sets vertical alignment.
        /// </summary>
        public double ReplaceTextFile
        {
            get
            {
                // When no list is stored under versionCount, this returns 0, the same as a stored
                // zero.
                double value = 0;

                var container = PublishReference[SelectionLoader.versionCount] as SolutionList;

                if (container != null)
                {
                    var data = container.SavePage();

                    value = data[2];
                }

                return value;
            }

            set
            {
                // Negative values are stored as 0; for example, -2.5 reads back as 0.
                if (value < 0)
                {
                    value = 0;
                }

                var container = PublishReference[SelectionLoader.versionCount] as SolutionList;

                container[2] = new Component(value);
            }
        }

        /// <summary>
        /// Gets or sets fixed size in text space units.
        /// </summary>
        public ActionList HidePartition
        {
            get
            {
                ActionList value = null;

                var lib = PublishReference[SelectionLoader.versionCount] as SolutionList;

                if (lib != null)
                {
                    var data = lib.SavePage();

                    // Indexes 3 and 4 form this pair, in the same SaveLine-then-RebuildAddin order
                    // the setter uses.
                    value = new ActionList(data[3], data[4]);
                }

                return value;
            }

            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value));
                }

                var container = PublishReference[SelectionLoader.versionCount] as SolutionList;

                container[3] = new Component(value.SaveLine);
                container[4] = new Component(value.RebuildAddin);
            }
        }

        /// <summary>
        /// Gets or sets the leading.
        /// </summary>
        public double DetachStore
        {
            get
            {
                double value = 0;

                var lib = PublishReference[SelectionLoader.versionCount] as SolutionList;

                if (lib != null)
                {
                    var data = lib.SavePage();

                    value = data[5];
                }

                return value;
            }

            set
            {
                //check non negative
                if (value < 0)
                {
                    // Same clamp as ReplaceTextFile: -1 is stored as 0.
                    value = 0;
                }

                var container = PublishReference[SelectionLoader.versionCount] as SolutionList;

                container[5] = new Component(value);
            }
        }

        /// <summary>
        /// Gets or sets radio buttons group colors setting.
        /// </summary>
        public double[] DisposeMethod
        {
            get
            {
                double[] value = null;

                // This array is stored under its own key, syncObjectCollection, not in the
                // six-number list. A missing entry gives null.
                var container = PublishReference[SelectionLoader.syncObjectCollection] as SolutionList;

                if (container != null)
                {
                    value = container.SavePage();
                }

                return value;
            }

            set
            {
                // Setting null removes the setting by storing null under the key.
                if (value != null)
                {
                    // Only a five-number array is accepted. Indexes 1 and 3 are raised to at least
                    // 0, indexes 2 and 4 are cut to at most 1, and index 0 is not checked. The
                    // clamps change the caller's own array: {1,-2,1.5,0.3,2} becomes {1,0,1,0.3,1}
                    // before it is stored.
                    if (value.Length != 5)
                    {
                        throw new ArgumentOutOfRangeException(nameof(value), @"Array must have 5 numeric elements.");
                    }

                    if (value[1] < 0)
                    {
                        value[1] = 0;
                    }

                    if (value[2] > 1)
                    {
                        value[2] = 1;
                    }

                    if (value[3] < 0)
                    {
                        value[3] = 0;
                    }

                    if (value[4] > 1)
                    {
                        value[4] = 1;
                    }

                    PublishReference[SelectionLoader.syncObjectCollection] = new SolutionList(value);
                }
                else
                {
                    PublishReference[SelectionLoader.syncObjectCollection] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets form field collection for the acro form.
        /// </summary>
        /// <value>
        /// The form field collection.
        /// </value>
        /// <exception cref="ArgumentNullException">
        /// value
        /// or
        /// value
        /// </exception>
        /// <exception cref="ArgumentException"></exception>
        public MenuType ExitAssistant
        {
            get => managerInitialized;

            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value), @"value cannot be null.");
                }

                managerInitialized = value;

                // Replacing ProcessMenu also writes its CloneMenuItem to the store through the
                // base setter.
                ProcessMenu = managerInitialized.EditBuilder;

                // This check runs after the field and ProcessMenu have been assigned, so those two
                // have already changed when it throws.
                if (!(ToggleDatabase is FormCollection dict))
                {
                    throw new ArgumentException(@"Element must be dictionary.");
                }

                // FreeView goes into the slot that the internal constructor resolves back into
                // this property through DisposeGroup.
                dict.RemoveProcess = managerInitialized.FreeView;
            }
        }

        /// <summary>
        /// Gets or sets widget annotations master display form field collection for the acro form.
        /// Master display form field cannot be null, but master form can.
        /// </summary>
        /// <value>
        ///     The form field collection.
        /// </value>
        /// <exception cref="ArgumentNullException">
        ///     value
        ///     or
        ///     value
        /// </exception>
        /// <exception cref="ArgumentException"></exception>
        public MenuType EditSymbol
        {
            get => activeMessage;

            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value), @"value cannot be null.");
                }

                activeMessage = value;

                ProcessMenu = activeMessage.EditBuilder;

                if (!(ToggleDatabase is FormCollection dict))
                {
                    throw new ArgumentException(@"Element must be dictionary.");
                }

                // This fills DisposeMethod, the slot the internal constructor reads to restore
                // EditSymbol.
                dict.DisposeMethod = activeMessage.FreeView;
            }
        }

        /// <summary>
        /// Gets or sets if field value modified by user is less or greater than predefined value.
        /// </summary>
        public bool AttachNetwork
        {
            get
            {
                var value = false;

                // This flag is index 0 of the list under containerCollection; ReduceDialog shares
                // the same list.
                var info = PublishReference[SelectionLoader.containerCollection] as SolutionList;

                // Fewer than two elements counts as false.
                if (info != null && info.OpenQueue >= 2)
                {
                    // AttachNetwork reads and writes index 0 and ReduceDialog index 1.
                    if (info[0] is StubResolver container)
                    {
                        value = container.AddMethod;
                    }
                }

                return value;
            }

            set
            {
                // When no list exists, a new one is created with two false flags, so setting one
                // flag leaves the other false.
                if (!(PublishReference[SelectionLoader.containerCollection] is SolutionList info))
                {
                    info = new SolutionList();
                    info.ExtractOutline(new StubResolver(false));
                    info.ExtractOutline(new StubResolver(false));
                    PublishReference[SelectionLoader.containerCollection] = info;
                }

                // An existing empty list gets one false entry before index 0 is written.
                if (info.OpenQueue == 0)
                {
                    info.ExtractOutline(new StubResolver(false));
                }

                if (info != null)
                {
                    info[0] = new StubResolver(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets if field popped up on hover over field rectangle area.
        /// </summary>
        public bool ReduceDialog
        {
            get
            {
                var value = false;

                var info = PublishReference[SelectionLoader.containerCollection] as SolutionList;

                // Both getters need at least two entries. A shorter list, or an entry that is not
                // a StubResolver, reads as false.
                if (info != null && info.OpenQueue >= 2)
                {
                    if (info[1] is StubResolver container)
                    {
                        value = container.AddMethod;
                    }
                }

                return value;
            }

            set
            {
                if (!(PublishReference[SelectionLoader.containerCollection] is SolutionList info))
                {
                    info = new SolutionList();
                    info.ExtractOutline(new StubResolver(false));
                    info.ExtractOutline(new StubResolver(false));
                    PublishReference[SelectionLoader.containerCollection] = info;
                }

                if (info.OpenQueue == 0)
                {
                    info.ExtractOutline(new StubResolver(false));
                }

                if (info != null)
                {
                    info[1] = new StubResolver(value);
                }
            }
        }

        internal override void AttachDrive()
        {
            // Only resources whose ResolveNetwork equals PaneLoader.managerInitialized are passed
            // to ToggleDatabase.EditConfig and replaced with a new DialogDictionary. Because the
            // replacement goes through the ProcessMenu setter, the store entry changes as well.
            switch (ProcessMenu.ResolveNetwork)
            {
                case PaneLoader.managerInitialized:
                    lineAvailable.EditConfig(ProcessMenu);

                    ProcessMenu = new DialogDictionary();

                    break;
            }
        }
    }
}
