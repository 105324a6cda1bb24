/*
 * Turns an array of integer codes into descriptor objects and keeps two small bounded collections
 * alongside them. AssistantLayout.EditBuilder passes the codes to FreeView, which makes one
 * NetworkDesigner slot per code and fills each visited slot from a byte that
 * ToolboxSettings.HidePartition looks up for that code. FreeView splits that byte into bit fields
 * that set a kind, an optional scaled offset and two flags. ProcessConverter is a stack of
 * TemplateAttribute entries whose depth limit comes from an AssistantLayout. OptionsContext stores
 * PageSet pairs in a fixed array through a cursor that can be moved back. ToolboxSettings fills
 * sixteen byte tables once and serves every lookup from them.
 */
namespace MivaFen.Inspector
{
    using System;

    /// <summary>
    /// Holds the result of one EditBuilder call: the designer array, the input count, the resolver
    /// passed in, and values taken from SaveLine constants. Several fields are left null or unset,
    /// so callers must assign them through the properties before using them.
    /// </summary>
    internal class AssistantLayout
    {
        private DeviceScope lineAvailable;
        private int managerInitialized;
        private long activeMessage;
        /// <summary>
        /// The DirectoryResolver given to EditBuilder, stored as the same reference and not
        /// inspected here.
        /// </summary>
        private DirectoryResolver lastPropStore;
        private int childVariable;
        /// <summary>
        /// Length of the code array given to EditBuilder, which is also the length of
        /// activeManager.
        /// </summary>
        private int messageCollection;
        /// <summary>
        /// Designers built by FreeView, in the same order as the input codes.
        /// </summary>
        private NetworkDesigner[] activeManager;
        private CommandLayout addressAvailable;
        private CommandLayout lockMap;
        private ActivityProvider rootUri;
        private ActivityProvider currentName;
        private int categoryEnabled;
        private string childAddress;
        /// <summary>
        /// EditBuilder never assigns this, so it stays 0 until ExitToolbar is set.
        /// ProcessConverter.ReplaceComponent adds a constant to it to get its stack depth limit.
        /// </summary>
        private int logHeader;

        internal DeviceScope CopyLine
        {
            get
            {
                return this.lineAvailable;
            }

            set
            {
                this.lineAvailable = value;
            }
        }

        internal int ReplaceTextFile
        {
            get
            {
                return this.managerInitialized;
            }

            set
            {
                this.managerInitialized = value;
            }
        }

        internal long HidePartition
        {
            get
            {
                return this.activeMessage;
            }

            set
            {
                this.activeMessage = value;
            }
        }

        internal DirectoryResolver DetachStore
        {
            get
            {
                return this.lastPropStore;
            }

            set
            {
                this.lastPropStore = value;
            }
        }

        internal int PublishReference
        {
            get
            {
                return this.childVariable;
            }

            set
            {
                this.childVariable = value;
            }
        }

        internal int ProcessMenu
        {
            get
            {
                return this.messageCollection;
            }

            set
            {
                this.messageCollection = value;
            }
        }

        /// <summary>
        /// Returns the stored array reference, so changes made through it are seen by every holder
        /// of this layout.
        /// </summary>
        internal NetworkDesigner[] SelectMenuItem
        {
            get
            {
                return this.activeManager;
            }

            set
            {
                this.activeManager = value;
            }
        }

        internal CommandLayout DisableAssistant
        {
            get
            {
                return this.addressAvailable;
            }

            set
            {
                this.addressAvailable = value;
            }
        }

        internal CommandLayout AddAssembly
        {
            get
            {
                return this.lockMap;
            }

            set
            {
                this.lockMap = value;
            }
        }

        internal ActivityProvider CopyMethod
        {
            get
            {
                return this.rootUri;
            }

            set
            {
                this.rootUri = value;
            }
        }

        internal ActivityProvider DisposeGroup
        {
            get
            {
                return this.currentName;
            }

            set
            {
                this.currentName = value;
            }
        }

        internal int SaveAspect
        {
            get
            {
                return this.categoryEnabled;
            }

            set
            {
                this.categoryEnabled = value;
            }
        }

        internal string OrderComponent
        {
            get
            {
                return this.childAddress;
            }

            set
            {
                this.childAddress = value;
            }
        }

        /// <summary>
        /// Raising this lets ProcessConverter.ReplaceComponent push more entries. Lowering it does
        /// not remove entries already pushed.
        /// </summary>
        internal int ExitToolbar
        {
            get
            {
                return this.logHeader;
            }

            set
            {
                this.logHeader = value;
            }
        }

        /// <summary>
        /// Builds the designers first so that their array and the input length can be stored
        /// together. A null code array fails at FreeView when it reads Length. An empty array gives
        /// an empty designer array and a ProcessMenu of 0.
        /// </summary>
        internal static AssistantLayout EditBuilder(int[] lineAvailable, DirectoryResolver managerInitialized)
        {
            AssistantLayout layout = new AssistantLayout();
            NetworkDesigner[] designers = FreeView(lineAvailable);
            layout.lineAvailable = (DeviceScope)PaneManagerContextEditor.SaveLine(1500117);
            layout.activeMessage = PaneManagerContextEditor.SaveLine(1500121);
            layout.managerInitialized = PaneManagerContextEditor.SaveLine(1500125);
            // Stored as given, with no null check.
            layout.lastPropStore = managerInitialized;
            layout.childVariable = PaneManagerContextEditor.SaveLine(1500129);
            layout.messageCollection = lineAvailable.Length;
            layout.activeManager = designers;
            // The two CommandLayout fields, the two ActivityProvider fields and the string are
            // left null here. logHeader is not assigned at all.
            layout.addressAvailable = null;
            layout.lockMap = null;
            layout.rootUri = null;
            layout.currentName = null;
            layout.categoryEnabled = PaneManagerContextEditor.SaveLine(1500133);
            layout.childAddress = null;
            return layout;
        }

        /// <summary>
        /// Makes a designer array as long as the input, then visits indexes from a constant start
        /// by a constant step. Each visited slot gets a new NetworkDesigner built from the code at
        /// the same index, and slots the loop skips stay null. Each code is looked up once through
        /// ToolboxSettings.HidePartition, and the fields below come from that single byte plus the
        /// code itself.
        /// </summary>
        private static NetworkDesigner[] FreeView(int[] lineAvailable)
        {
            NetworkDesigner[] designers = new NetworkDesigner[lineAvailable.Length];
            for (int index = PaneManagerContextEditor.SaveLine(1500137); index < designers.Length; index += PaneManagerContextEditor.SaveLine(1500237))
            {
                designers[index] = new NetworkDesigner();
                // Keeps the raw code so the designer can be matched back to its input.
                designers[index].EditSymbol = lineAvailable[index];
                // The packed byte read here holds the kind in its masked low bits and an offset
                // field and a flag bit higher up.
                byte info = ToolboxSettings.HidePartition(lineAvailable[index]);
                // The kind is the byte masked with a constant and cast to DatabaseOptions. Later
                // steps branch on this value.
                designers[index].AttachNetwork = (DatabaseOptions)(info & PaneManagerContextEditor.SaveLine(1500141));
                // The offset field comes from shifting the byte right and masking it. Because the
                // byte is never negative, the field is never negative either.
                int offset = (info >> PaneManagerContextEditor.SaveLine(1500145)) & PaneManagerContextEditor.SaveLine(1500149);
                // Offset fields at or below the constant skip the block, which leaves
                // ReplaceTextFile and HidePartition at whatever the new designer starts with.
                if ((uint)offset > (uint)PaneManagerContextEditor.SaveLine(1500153))
                {
                    // A flag bit picks between two scale and MemoryContext pairs. The defaults
                    // come first and are replaced when the flag matches.
                    int flag = (info >> PaneManagerContextEditor.SaveLine(1500157)) & PaneManagerContextEditor.SaveLine(1500161);
                    int scale = PaneManagerContextEditor.SaveLine(1500165);
                    MemoryContext memory = (MemoryContext)PaneManagerContextEditor.SaveLine(1500169);
                    if (flag == PaneManagerContextEditor.SaveLine(1500173))
                    {
                        scale = PaneManagerContextEditor.SaveLine(1500177);
                        memory = (MemoryContext)PaneManagerContextEditor.SaveLine(1500181);
                    }

                    // The field is multiplied into a byte distance from the code. For example, a
                    // scale of 4 and a field of 3 give 12, so a code of 100 gets a ReplaceTextFile
                    // of 112. The addition is unchecked int arithmetic.
                    offset = scale * offset;
                    designers[index].ReplaceTextFile = lineAvailable[index] + offset;
                    designers[index].HidePartition = memory;
                }

                // ReduceDialog starts equal to the kind, so both hold the same value when the
                // designer leaves this method.
                designers[index].ReduceDialog = designers[index].AttachNetwork;
                // Both flags first get constant defaults. At most one of them is then overridden,
                // depending on the kind.
                designers[index].JoinEmulator = PaneManagerContextEditor.SaveLine(1500185) != 0;
                designers[index].CopyLine = PaneManagerContextEditor.SaveLine(1500189) != 0;
                // The condition is true when the kind equals the first constant and a further
                // constant is nonzero, or when the kind equals the second constant. Then only
                // JoinEmulator is overwritten.
                if ((byte)((int)designers[index].AttachNetwork == PaneManagerContextEditor.SaveLine(1500193) ? PaneManagerContextEditor.SaveLine(1500201) : ((int)designers[index].AttachNetwork == PaneManagerContextEditor.SaveLine(1500197) ? 1 : 0)) != 0)
                {
                    designers[index].JoinEmulator = PaneManagerContextEditor.SaveLine(1500205) != 0;
                }
                else
                {
                    int matches;
                    // The kind is compared against three more constants. Matching either of the
                    // first two takes its result from a constant, and matching the third counts as
                    // a match. A match replaces CopyLine.
                    if ((int)designers[index].AttachNetwork != PaneManagerContextEditor.SaveLine(1500209) && (int)designers[index].AttachNetwork != PaneManagerContextEditor.SaveLine(1500213))
                    {
                        matches = (int)designers[index].AttachNetwork == PaneManagerContextEditor.SaveLine(1500217) ? 1 : 0;
                    }
                    else
                    {
                        matches = PaneManagerContextEditor.SaveLine(1500221);
                    }

                    if ((byte)matches != 0)
                    {
                        designers[index].CopyLine = PaneManagerContextEditor.SaveLine(1500225) != 0;
                    }
                }

                // These two fields get the same constants for every designer, whatever its code.
                designers[index].DetachStore = PaneManagerContextEditor.SaveLine(1500229);
                designers[index].PublishReference = PaneManagerContextEditor.SaveLine(1500233);
                // ProcessMenu and SelectMenuItem both record the designer's position in the array.
                designers[index].ProcessMenu = index;
                designers[index].SelectMenuItem = index;
            }

            return designers;
        }
    }

    /// <summary>
    /// Wraps a Stack of TemplateAttribute entries. The two factory methods only build entries.
    /// ReplaceComponent pushes, and AttachDrive and ToggleDatabase read the top entry.
    /// </summary>
    internal class ProcessConverter
    {
        private readonly System.Collections.Generic.Stack<TemplateAttribute> lineAvailable;

        internal ProcessConverter()
        {
            this.lineAvailable = new System.Collections.Generic.Stack<TemplateAttribute>();
        }

        /// <summary>
        /// Current stack depth. It changes only through ReplaceComponent and AttachDrive.
        /// </summary>
        internal int NavigateXmlFile => this.lineAvailable.Count;

        /// <summary>
        /// Builds an entry whose flag comes from a constant. It does not push the entry, so the
        /// caller has to pass it to ReplaceComponent.
        /// </summary>
        internal TemplateAttribute SaveLine(int lineAvailable, ReferenceToken managerInitialized)
        {
            TemplateAttribute item = new TemplateAttribute();
            item.RebuildAddin = lineAvailable;
            item.ReplaceComponent = managerInitialized;
            item.AttachDrive = PaneManagerContextEditor.SaveLine(1500241) != 0;
            return item;
        }

        /// <summary>
        /// Same as SaveLine but with the flag given by the caller. It does not push either.
        /// </summary>
        internal TemplateAttribute RebuildAddin(int lineAvailable, ReferenceToken managerInitialized, bool activeMessage)
        {
            TemplateAttribute item = new TemplateAttribute();
            item.RebuildAddin = lineAvailable;
            item.ReplaceComponent = managerInitialized;
            item.AttachDrive = activeMessage;
            return item;
        }

        /// <summary>
        /// Pushes only while the depth is below the layout's ExitToolbar plus a constant. Past that
        /// limit the entry is dropped with no error or return value. A null layout fails when
        /// ExitToolbar is read, and a null entry is pushed as is.
        /// </summary>
        internal void ReplaceComponent(AssistantLayout lineAvailable, TemplateAttribute managerInitialized)
        {
            if (this.lineAvailable.Count < lineAvailable.ExitToolbar + PaneManagerContextEditor.SaveLine(1500245))
            {
                this.lineAvailable.Push(managerInitialized);
            }
        }

        /// <summary>
        /// Removes and returns the top entry when the depth is above the constant, and returns null
        /// otherwise. Callers must handle null instead of relying on Stack's exception for an empty
        /// stack.
        /// </summary>
        internal TemplateAttribute AttachDrive()
        {
            TemplateAttribute item = null;
            if (this.lineAvailable.Count > PaneManagerContextEditor.SaveLine(1500249))
            {
                item = this.lineAvailable.Pop();
            }

            return item;
        }

        /// <summary>
        /// Like AttachDrive but leaves the entry on the stack, so repeated calls return the same
        /// entry until the next push or pop.
        /// </summary>
        internal TemplateAttribute ToggleDatabase()
        {
            TemplateAttribute item = null;
            if (this.lineAvailable.Count > PaneManagerContextEditor.SaveLine(1500253))
            {
                item = this.lineAvailable.Peek();
            }

            return item;
        }
    }

    /// <summary>
    /// Carries an int, a ReferenceToken and a flag for ProcessConverter. The class does no checks
    /// of its own.
    /// </summary>
    internal class TemplateAttribute
    {
        private int lineAvailable;
        private ReferenceToken managerInitialized;
        private bool activeMessage;

        internal int RebuildAddin
        {
            get
            {
                return this.lineAvailable;
            }

            set
            {
                this.lineAvailable = value;
            }
        }

        internal ReferenceToken ReplaceComponent
        {
            get
            {
                return this.managerInitialized;
            }

            set
            {
                this.managerInitialized = value;
            }
        }

        internal bool AttachDrive
        {
            get
            {
                return this.activeMessage;
            }

            set
            {
                this.activeMessage = value;
            }
        }
    }

    /// <summary>
    /// A fixed-capacity list of PageSet pairs indexed by a cursor. SaveLine writes at the cursor
    /// and advances it, RebuildAddin moves it back, and ReplaceComponent reads relative to it.
    /// </summary>
    internal class OptionsContext
    {
        /// <summary>
        /// Its size is fixed by a constant at construction and never grows. Slots are created
        /// lazily and then reused.
        /// </summary>
        private PageSet[] lineAvailable;
        /// <summary>
        /// Cursor: the index of the next slot SaveLine will write. Entries below it are the current
        /// ones.
        /// </summary>
        private int managerInitialized;

        internal OptionsContext()
        {
            this.lineAvailable = new PageSet[PaneManagerContextEditor.SaveLine(1500293)];
            this.managerInitialized = PaneManagerContextEditor.SaveLine(1500297);
        }

        /// <summary>
        /// Stores the pair at the cursor and advances the cursor when it is below the limit
        /// constant, returning one status constant. At or past the limit nothing is stored and a
        /// different status is returned. An existing slot object is updated in place, so a PageSet
        /// handed out earlier by ReplaceComponent sees the new values.
        /// </summary>
        internal int SaveLine(int lineAvailable, int managerInitialized)
        {
            if (this.managerInitialized < PaneManagerContextEditor.SaveLine(1500257))
            {
                if (this.lineAvailable[this.managerInitialized] == null)
                {
                    this.lineAvailable[this.managerInitialized] = new PageSet();
                }

                this.lineAvailable[this.managerInitialized].SaveLine = lineAvailable;
                this.lineAvailable[this.managerInitialized].RebuildAddin = managerInitialized;
                this.managerInitialized += PaneManagerContextEditor.SaveLine(1500261);
                return PaneManagerContextEditor.SaveLine(1500265);
            }
            else
            {
                return PaneManagerContextEditor.SaveLine(1500269);
            }
        }

        /// <summary>
        /// Moves the cursor back by the given count. For example, a cursor of 5 with a count of 2
        /// becomes 3. A count equal to or above the cursor, such as 7, resets it to a constant
        /// instead of going negative. Slots past the new cursor keep their old objects until
        /// SaveLine writes over them.
        /// </summary>
        internal void RebuildAddin(int lineAvailable)
        {
            if (this.managerInitialized > lineAvailable)
            {
                this.managerInitialized -= lineAvailable;
            }
            else
            {
                this.managerInitialized = PaneManagerContextEditor.SaveLine(1500273);
            }
        }

        /// <summary>
        /// Counts back from the cursor. With a cursor of 5, a depth of 1 gives slot 4, the most
        /// recent entry. The slot is returned through the ref argument only when the position check
        /// passes, and the return value reports which path was taken. On the other path the ref
        /// argument is left unchanged.
        /// </summary>
        internal int ReplaceComponent(ref PageSet lineAvailable, int managerInitialized)
        {
            int position = this.managerInitialized - managerInitialized;
            if ((position < PaneManagerContextEditor.SaveLine(1500277) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1500281))
            {
                // This hands out the stored object itself, not a copy, so later writes through
                // SaveLine to this slot change it.
                lineAvailable = this.lineAvailable[position];
                return PaneManagerContextEditor.SaveLine(1500285);
            }
            else
            {
                return PaneManagerContextEditor.SaveLine(1500289);
            }
        }
    }

    /// <summary>
    /// An int pair kept by OptionsContext. Its objects are reused across writes, so its values can
    /// change after it is read.
    /// </summary>
    internal class PageSet
    {
        private int lineAvailable;
        private int managerInitialized;

        internal int SaveLine
        {
            get
            {
                return this.lineAvailable;
            }

            set
            {
                this.lineAvailable = value;
            }
        }

        internal int RebuildAddin
        {
            get
            {
                return this.managerInitialized;
            }

            set
            {
                this.managerInitialized = value;
            }
        }
    }

    /// <summary>
    /// Sixteen byte tables, filled once by the static constructor and only read afterwards through
    /// HidePartition.
    /// </summary>
    internal class ToolboxSettings
    {
        private static readonly byte[] lineAvailable;
        private static readonly byte[] managerInitialized;
        private static readonly byte[] activeMessage;
        private static readonly byte[] lastPropStore;
        private static readonly byte[] childVariable;
        private static readonly byte[] messageCollection;
        private static readonly byte[] activeManager;
        private static readonly byte[] addressAvailable;
        private static readonly byte[] lockMap;
        private static readonly byte[] rootUri;
        private static readonly byte[] currentName;
        private static readonly byte[] categoryEnabled;
        private static readonly byte[] childAddress;
        private static readonly byte[] logHeader;
        private static readonly byte[] sessionEnabled;
        private static readonly byte[] dataHeader;

        /// <summary>
        /// Runs once before the first use of the class. Each table gets a length from one constant
        /// and its contents from ToggleDatabase with another constant, so the tables are ready
        /// before HidePartition runs.
        /// </summary>
        static ToolboxSettings()
        {
            byte[] table1 = new byte[PaneManagerContextEditor.SaveLine(1500629)];
            PaneManagerContextEditor.ToggleDatabase(table1, 1500633);
            lineAvailable = table1;
            byte[] table2 = new byte[PaneManagerContextEditor.SaveLine(1507291)];
            PaneManagerContextEditor.ToggleDatabase(table2, 1507295);
            managerInitialized = table2;
            byte[] table3 = new byte[PaneManagerContextEditor.SaveLine(1513953)];
            PaneManagerContextEditor.ToggleDatabase(table3, 1513957);
            activeMessage = table3;
            byte[] table4 = new byte[PaneManagerContextEditor.SaveLine(1514022)];
            PaneManagerContextEditor.ToggleDatabase(table4, 1514026);
            lastPropStore = table4;
            byte[] table5 = new byte[PaneManagerContextEditor.SaveLine(1522220)];
            PaneManagerContextEditor.ToggleDatabase(table5, 1522224);
            childVariable = table5;
            byte[] table6 = new byte[PaneManagerContextEditor.SaveLine(1530418)];
            PaneManagerContextEditor.ToggleDatabase(table6, 1530422);
            messageCollection = table6;
            byte[] table7 = new byte[PaneManagerContextEditor.SaveLine(1538616)];
            PaneManagerContextEditor.ToggleDatabase(table7, 1538620);
            activeManager = table7;
            byte[] table8 = new byte[PaneManagerContextEditor.SaveLine(1546814)];
            PaneManagerContextEditor.ToggleDatabase(table8, 1546818);
            addressAvailable = table8;
            byte[] table9 = new byte[PaneManagerContextEditor.SaveLine(1555012)];
            PaneManagerContextEditor.ToggleDatabase(table9, 1555016);
            lockMap = table9;
            byte[] table10 = new byte[PaneManagerContextEditor.SaveLine(1563210)];
            PaneManagerContextEditor.ToggleDatabase(table10, 1563214);
            rootUri = table10;
            byte[] table11 = new byte[PaneManagerContextEditor.SaveLine(1571408)];
            PaneManagerContextEditor.ToggleDatabase(table11, 1571412);
            currentName = table11;
            byte[] table12 = new byte[PaneManagerContextEditor.SaveLine(1579606)];
            PaneManagerContextEditor.ToggleDatabase(table12, 1579610);
            categoryEnabled = table12;
            byte[] table13 = new byte[PaneManagerContextEditor.SaveLine(1587804)];
            PaneManagerContextEditor.ToggleDatabase(table13, 1587808);
            childAddress = table13;
            byte[] table14 = new byte[PaneManagerContextEditor.SaveLine(1596002)];
            PaneManagerContextEditor.ToggleDatabase(table14, 1596006);
            logHeader = table14;
            byte[] table15 = new byte[PaneManagerContextEditor.SaveLine(1604200)];
            PaneManagerContextEditor.ToggleDatabase(table15, 1604204);
            sessionEnabled = table15;
            byte[] table16 = new byte[PaneManagerContextEditor.SaveLine(1606254)];
            PaneManagerContextEditor.ToggleDatabase(table16, 1606258);
            dataHeader = table16;
        }

        /// <summary>
        /// Maps a code to a byte by testing it against bounds in order, and the first branch that
        /// matches decides the result. Each branch compares whether the code is above a bound with
        /// a constant. Table branches subtract a branch-specific base and index into their table,
        /// and other branches return a fixed byte. Because matching stops at the first hit,
        /// reordering branches or changing a bound changes results for every code after that point.
        /// </summary>
        internal static byte HidePartition(int lineAvailable)
        {
            if ((lineAvailable > PaneManagerContextEditor.SaveLine(1500301) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1500305))
            {
                // The first table is indexed by the code directly, with no base subtracted.
                return ToolboxSettings.lineAvailable[lineAvailable];
            }
            else if ((lineAvailable > PaneManagerContextEditor.SaveLine(1500309) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1500313))
            {
                return managerInitialized[lineAvailable - PaneManagerContextEditor.SaveLine(1500317)];
            }
            else if ((lineAvailable > PaneManagerContextEditor.SaveLine(1500321) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1500325))
            {
                // This range returns a fixed byte with no table lookup, and so do the other
                // branches that return a cast constant.
                return (byte)PaneManagerContextEditor.SaveLine(1500329);
            }
            else if ((lineAvailable > PaneManagerContextEditor.SaveLine(1500333) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1500337))
            {
                return activeMessage[lineAvailable - PaneManagerContextEditor.SaveLine(1500341)];
            }
            else if ((lineAvailable > PaneManagerContextEditor.SaveLine(1500345) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1500349))
            {
                return (byte)PaneManagerContextEditor.SaveLine(1500353);
            }
            else if ((lineAvailable > PaneManagerContextEditor.SaveLine(1500357) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1500361))
            {
                return lastPropStore[lineAvailable - PaneManagerContextEditor.SaveLine(1500365)];
            }
            else if ((lineAvailable > PaneManagerContextEditor.SaveLine(1500369) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1500373))
            {
                return childVariable[lineAvailable - PaneManagerContextEditor.SaveLine(1500377)];
            }
            else if ((lineAvailable > PaneManagerContextEditor.SaveLine(1500381) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1500385))
            {
                return messageCollection[lineAvailable - PaneManagerContextEditor.SaveLine(1500389)];
            }
            else if ((lineAvailable > PaneManagerContextEditor.SaveLine(1500393) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1500397))
            {
                return activeManager[lineAvailable - PaneManagerContextEditor.SaveLine(1500401)];
            }
            else if ((lineAvailable > PaneManagerContextEditor.SaveLine(1500405) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1500409))
            {
                return addressAvailable[lineAvailable - PaneManagerContextEditor.SaveLine(1500413)];
            }
            else if ((lineAvailable > PaneManagerContextEditor.SaveLine(1500417) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1500421))
            {
                return lockMap[lineAvailable - PaneManagerContextEditor.SaveLine(1500425)];
            }
            else if ((lineAvailable > PaneManagerContextEditor.SaveLine(1500429) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1500433))
            {
                return rootUri[lineAvailable - PaneManagerContextEditor.SaveLine(1500437)];
            }
            else if ((lineAvailable > PaneManagerContextEditor.SaveLine(1500441) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1500445))
            {
                return currentName[lineAvailable - PaneManagerContextEditor.SaveLine(1500449)];
            }
            else if ((lineAvailable > PaneManagerContextEditor.SaveLine(1500453) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1500457))
            {
                return categoryEnabled[lineAvailable - PaneManagerContextEditor.SaveLine(1500461)];
            }
            else if ((lineAvailable > PaneManagerContextEditor.SaveLine(1500465) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1500469))
            {
                return childAddress[lineAvailable - PaneManagerContextEditor.SaveLine(1500473)];
            }
            else if ((lineAvailable > PaneManagerContextEditor.SaveLine(1500477) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1500481))
            {
                return logHeader[lineAvailable - PaneManagerContextEditor.SaveLine(1500485)];
            }
            else if ((lineAvailable > PaneManagerContextEditor.SaveLine(1500489) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1500493))
            {
                return (byte)PaneManagerContextEditor.SaveLine(1500497);
            }
            else if ((lineAvailable > PaneManagerContextEditor.SaveLine(1500501) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1500505))
            {
                return (byte)PaneManagerContextEditor.SaveLine(1500509);
            }
            else if ((lineAvailable > PaneManagerContextEditor.SaveLine(1500513) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1500517))
            {
                return (byte)PaneManagerContextEditor.SaveLine(1500521);
            }
            else if ((lineAvailable > PaneManagerContextEditor.SaveLine(1500525) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1500529))
            {
                return (byte)PaneManagerContextEditor.SaveLine(1500533);
            }
            else if ((lineAvailable > PaneManagerContextEditor.SaveLine(1500537) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1500541))
            {
                return (byte)PaneManagerContextEditor.SaveLine(1500545);
            }
            else if ((lineAvailable > PaneManagerContextEditor.SaveLine(1500549) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1500553))
            {
                return (byte)PaneManagerContextEditor.SaveLine(1500557);
            }
            else if ((byte)(lineAvailable < PaneManagerContextEditor.SaveLine(1500561) ? PaneManagerContextEditor.SaveLine(1500573) : ((lineAvailable > PaneManagerContextEditor.SaveLine(1500565) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1500569) ? 1 : 0)) != 0)
            {
                return sessionEnabled[lineAvailable - PaneManagerContextEditor.SaveLine(1500577)];
            }
            else if ((lineAvailable > PaneManagerContextEditor.SaveLine(1500581) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1500585))
            {
                return (byte)PaneManagerContextEditor.SaveLine(1500589);
            }
            else if ((lineAvailable > PaneManagerContextEditor.SaveLine(1500593) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1500597))
            {
                return (byte)PaneManagerContextEditor.SaveLine(1500601);
            }
            else if ((byte)(lineAvailable < PaneManagerContextEditor.SaveLine(1500605) ? PaneManagerContextEditor.SaveLine(1500617) : ((lineAvailable > PaneManagerContextEditor.SaveLine(1500609) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1500613) ? 1 : 0)) != 0)
            {
                return dataHeader[lineAvailable - PaneManagerContextEditor.SaveLine(1500621)];
            }
            else
            {
                // A code that matches no branch gets this fixed byte.
                return (byte)PaneManagerContextEditor.SaveLine(1500625);
            }
        }
    }
}
