/*
 * TeltanexAttribute turns each entry of a ClientDictionary into a rule object chosen by its format
 * number, and applies those rules in order until one succeeds. MethodManager holds per-run state,
 * and its ReducePackage factory builds one character record for each code point from a property
 * byte looked up through TreeNodeConverter. DriveSite only stores an int, a ResourceSet and a
 * bool.
 */
namespace MivaFen.Xamarin.Android
{
    internal class TeltanexAttribute: AspectInfo
    {
        private ServerLoader[] subtables;

        public TeltanexAttribute(ClientDictionary lookup)
        {
            // currentHandler is the inherited field that holds the lookup; ReduceOutline tests
            // items with its SplitDisk.
            currentHandler = lookup;
            this.subtables = new ServerLoader[lookup.ExitRegistry.Length];
            for (int i = 0; i < this.subtables.Length; i++)
            {
                // HidePage values 1 to 6 choose the wrapper, and value 6 is dispatched a second
                // time by BuilderDictionary.CloneDomain. Any other value leaves the slot null.
                switch (lookup.ExitRegistry[i].HidePage)
                {
                    case 1:
                        this.subtables[i] = new DomainDictionary((PluginContext)(object)lookup.ExitRegistry[i]);
                        break;
                    case 2:
                        this.subtables[i] = new CommandToken((TeltanexLayout)(object)lookup.ExitRegistry[i]);
                        break;
                    case 3:
                        this.subtables[i] = new DiskDictionary((ActivatorToken)(object)lookup.ExitRegistry[i]);
                        break;
                    case 4:
                        this.subtables[i] = new GroupList((TreeNodeSettings)(object)lookup.ExitRegistry[i]);
                        break;
                    case 5:
                        this.subtables[i] = new PartitionManager((PackageFactory)(object)lookup.ExitRegistry[i]);
                        break;
                    case 6:
                        this.subtables[i] = BuilderDictionary.CloneDomain((ViewToken)(object)lookup.ExitRegistry[i]);
                        break;
                }
            }
        }

        /// <summary>
        /// The first subtable whose ChangePage returns true wins, and later ones are not tried. An
        /// empty array returns false.
        /// </summary>
        internal override bool JoinImage(MemoryQueue context)
        {
            bool applied = false;
            for (int i = 0; i < this.subtables.Length; i++)
            {
                applied = this.subtables[i].ChangePage(context);
                if (applied)
                {
                    break;
                }
            }

            return applied;
        }

        internal override bool ConnectServer(TextFileCollection glyphs)
        {
            bool applies = false;
            // An empty collection, or one whose first item fails ReduceOutline, returns false
            // before any subtable is asked.
            if (glyphs.FindCommand == 0)
            {
                return false;
            }

            if (!ReduceOutline(glyphs.PrintDockingPane[0]))
            {
                return false;
            }

            for (int i = 0; i < this.subtables.Length; i++)
            {
                applies = this.subtables[i].EditComponent(glyphs);
                if (applies)
                {
                    break;
                }
            }

            return applies;
        }

        internal override bool ReduceOutline(int glyph)
        {
            return currentHandler.SplitDisk(glyph);
        }
    }

    /// <summary>
    /// Each property below is a plain get/set over one field, paired in declaration order despite
    /// the names. RemoveServer maps to state, CloneDomain to position, SplitXmlFile to offset,
    /// UncheckPane to table, SortResource to start, CleanMethod to length, ReduceIcon to
    /// characters, ViewLine to firstSymbol, SortClient to lastSymbol, PrintTreeNode to firstLayout,
    /// RebuildToolbox to lastLayout, RegisterWindow to selectedIndex, RegisterContext to text and
    /// PublishActivity to count.
    /// </summary>
    internal class MethodManager
    {
        private MenuLoader state;
        private int position;
        private long offset;
        private ActivatorTable table;
        private int start;
        private int length;
        private RegistryOptions[] characters;
        private SymbolDesigner firstSymbol;
        private SymbolDesigner lastSymbol;
        private ActivityLayout firstLayout;
        private ActivityLayout lastLayout;
        private int selectedIndex;
        private string text;
        private int count;

        public MethodManager()
        {}

        internal MenuLoader RemoveServer
        {
            get
            {
                return state;
            }
            set
            {
                state = value;
            }
        }

        internal int CloneDomain
        {
            get
            {
                return position;
            }
            set
            {
                position = value;
            }
        }

        internal long SplitXmlFile
        {
            get
            {
                return offset;
            }
            set
            {
                offset = value;
            }
        }

        internal ActivatorTable UncheckPane
        {
            get
            {
                return table;
            }
            set
            {
                table = value;
            }
        }

        internal int SortResource
        {
            get
            {
                return start;
            }
            set
            {
                start = value;
            }
        }

        internal int CleanMethod
        {
            get
            {
                return length;
            }
            set
            {
                length = value;
            }
        }

        internal RegistryOptions[] ReduceIcon
        {
            get
            {
                return characters;
            }
            set
            {
                characters = value;
            }
        }

        internal SymbolDesigner ViewLine
        {
            get
            {
                return firstSymbol;
            }
            set
            {
                firstSymbol = value;
            }
        }

        internal SymbolDesigner SortClient
        {
            get
            {
                return lastSymbol;
            }
            set
            {
                lastSymbol = value;
            }
        }

        internal ActivityLayout PrintTreeNode
        {
            get
            {
                return firstLayout;
            }
            set
            {
                firstLayout = value;
            }
        }

        internal ActivityLayout RebuildToolbox
        {
            get
            {
                return lastLayout;
            }
            set
            {
                lastLayout = value;
            }
        }

        internal int RegisterWindow
        {
            get
            {
                return selectedIndex;
            }
            set
            {
                selectedIndex = value;
            }
        }

        internal string RegisterContext
        {
            get
            {
                return text;
            }
            set
            {
                text = value;
            }
        }

        internal int PublishActivity
        {
            get
            {
                return count;
            }
            set
            {
                count = value;
            }
        }

        /// <summary>
        /// Starts from MenuLoader.currentHandler state, zero offset and position, a length equal to
        /// the number of code points, no symbols, layouts or text, and selectedIndex -1. count is
        /// not set, so it keeps its default of 0.
        /// </summary>
        internal static MethodManager ReducePackage(int[] codePoints, ActivatorTable table)
        {
            MethodManager result = new MethodManager();
            RegistryOptions[] characters = CreateCharacters(codePoints);
            result.state = MenuLoader.currentHandler;
            result.offset = 0L;
            result.position = 0;
            result.table = table;
            result.start = 0;
            result.length = codePoints.Length;
            result.characters = characters;
            result.firstSymbol = null;
            result.lastSymbol = null;
            result.firstLayout = null;
            result.lastLayout = null;
            result.selectedIndex = -1;
            result.text = null;
            return result;
        }

        private static RegistryOptions[] CreateCharacters(int[] codePoints)
        {
            RegistryOptions[] characters = new RegistryOptions[codePoints.Length];
            for (int i = 0; i < characters.Length; i++)
            {
                characters[i] = new RegistryOptions();
                characters[i].FindDisk = codePoints[i];
                // Bits 0 to 4 of the property byte give the DriveSerializer category, bits 5 and 6
                // a pair distance from 0 to 3, and bit 7 the direction. Example: 163 (binary
                // 10100011) gives category 3 and distance 1, and bit 7 is set, so the partner is
                // codePoint - 1 with type currentHandler.
                byte properties = TreeNodeConverter.SplitXmlFile(codePoints[i]);
                characters[i].OpenPackage = (DriveSerializer)(properties & 31);
                int pairOffset = (properties >> 5) & 3;
                // A distance of 0 leaves CloneDomain and SplitXmlFile at their defaults.
                if (pairOffset != 0)
                {
                    int isClosing = (properties >> 7) & 1;
                    int sign = 1;
                    WindowConverter pairType = WindowConverter.versionCache;
                    if (isClosing == 1)
                    {
                        sign = -1;
                        pairType = WindowConverter.currentHandler;
                    }

                    pairOffset = sign * pairOffset;
                    characters[i].CloneDomain = codePoints[i] + pairOffset;
                    characters[i].SplitXmlFile = pairType;
                }

                // RebuildIcon starts equal to the category. Two categories set DisconnectCommand
                // and three others set RemoveServer; because of the else-if, no record gets both.
                characters[i].RebuildIcon = characters[i].OpenPackage;
                characters[i].DisconnectCommand = false;
                characters[i].RemoveServer = false;
                if (characters[i].OpenPackage == DriveSerializer.containerPosition || characters[i].OpenPackage == DriveSerializer.nodeCache)
                {
                    characters[i].DisconnectCommand = true;
                }
                else if (characters[i].OpenPackage == DriveSerializer.parentFont || characters[i].OpenPackage == DriveSerializer.lockLength || characters[i].OpenPackage == DriveSerializer.childOutput)
                {
                    characters[i].RemoveServer = true;
                }

                characters[i].UncheckPane = 0;
                characters[i].SortResource = 0;
                // CleanMethod and ReduceIcon both start as the record's own index i.
                characters[i].CleanMethod = i;
                characters[i].ReduceIcon = i;
            }

            return characters;
        }
    }

    /// <summary>
    /// Plain holder with no logic: ReduceOutline wraps an int, ConnectServer a ResourceSet and
    /// ChangePage a bool.
    /// </summary>
    internal class DriveSite
    {
        private int value;
        private ResourceSet resource;
        private bool flag;

        public DriveSite()
        {}

        internal int ReduceOutline
        {
            get
            {
                return this.value;
            }
            set
            {
                this.value = value;
            }
        }

        internal ResourceSet ConnectServer
        {
            get
            {
                return resource;
            }
            set
            {
                resource = value;
            }
        }

        internal bool ChangePage
        {
            get
            {
                return flag;
            }
            set
            {
                flag = value;
            }
        }
    }
}
