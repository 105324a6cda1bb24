/*
 * Holds the working state for processing a sequence of code points. It keeps one DriveStream per
 * input element, a start and end range, an offset, a PathToken, two pairs of stacks, a selected
 * index, text and a depth, each exposed through a read-write property. OpenPath is the way to
 * build a ready state: it derives the items from the code points and sets the range to span the
 * whole input. BuilderSerializer reads ReduceOutline to cap its stack size.
 */
namespace MivaFen.Xamarin.iOS
{
    internal class GroupSerializer
    {
        private OptionsDesigner designer;
        private int controlIndex;
        private long offset;
        private PathToken pathToken;
        private int start;
        private int end;
        private DriveStream[] glyphs;
        private EmulatorStack firstStack;
        private EmulatorStack secondStack;
        private NodeStack firstNodeStack;
        private NodeStack secondNodeStack;
        private int selectedIndex;
        private string text;
        private int depth;

        public GroupSerializer()
        {
        }

        internal OptionsDesigner ExitGroup
        {
            get => designer;
            set => designer = value;
        }

        internal int PrintControl
        {
            get => controlIndex;
            set => controlIndex = value;
        }

        internal long OrderForm
        {
            get => offset;
            set => offset = value;
        }

        internal PathToken ChangeResource
        {
            get => pathToken;
            set => pathToken = value;
        }

        internal int FreeAddin
        {
            get => start;
            set => start = value;
        }

        internal int ConnectDeployment
        {
            get => end;
            set => end = value;
        }

        internal DriveStream[] NavigateForm
        {
            get => glyphs;
            set => glyphs = value;
        }

        internal EmulatorStack InsertWindow
        {
            get => firstStack;
            set => firstStack = value;
        }

        internal EmulatorStack ViewTreeNode
        {
            get => secondStack;
            set => secondStack = value;
        }

        internal NodeStack CopyPartition
        {
            get => firstNodeStack;
            set => firstNodeStack = value;
        }

        internal NodeStack DisposeServer
        {
            get => secondNodeStack;
            set => secondNodeStack = value;
        }

        internal int HideTextFile
        {
            get => selectedIndex;
            set => selectedIndex = value;
        }

        internal string SortContext
        {
            get => text;
            set => text = value;
        }

        internal int ReduceOutline
        {
            get => depth;
            set => depth = value;
        }

        /// <summary>
        /// Fields this method does not assign, such as depth, keep their default of zero. A
        /// BuilderSerializer used with a fresh state therefore accepts only two entries.
        /// </summary>
        internal static GroupSerializer OpenPath(int[] codePoints, PathToken token)
        {
            GroupSerializer state;
            state = new GroupSerializer();
            DriveStream[] items;
            items = CreateItems(codePoints);
            state.designer = OptionsDesigner.nextData;
            state.offset = 0;
            state.controlIndex = 0;
            state.pathToken = token;
            state.start = 0;
            state.end = codePoints.Length;
            state.glyphs = items;
            state.firstStack = null;
            state.secondStack = null;
            state.firstNodeStack = null;
            state.secondNodeStack = null;
            // The selected index starts at -1 instead of the int default of 0, and all stacks and
            // the text start as null.
            state.selectedIndex = -1;
            state.text = null;
            return state;
        }

        /// <summary>
        /// For each code point, fetches a byte of packed properties from PackageType.OrderForm and
        /// unpacks it. Bits 0 to 4 give the ProcessScope category, bits 5 and 6 give a distance
        /// from 0 to 3, and bit 7 gives the direction. A nonzero distance records a second code
        /// point at that offset, together with a StoreManager kind.
        /// </summary>
        private static DriveStream[] CreateItems(int[] codePoints)
        {
            DriveStream[] items;
            items = new DriveStream[codePoints.Length];

            for (var index = 0; index < items.Length; index++)
            {
                items[index] = new DriveStream();
                items[index].CloseMenuItem = codePoints[index];
                byte info;
                info = PackageType.OrderForm(codePoints[index]);
                // Masking with 31 keeps bits 0 to 4, so the category cast covers the values 0 to
                // 31.
                items[index].BuildFile = (ProcessScope)(info & 31);
                int distance;
                // Worked example: info 197 has bits 0 to 4 equal to 5, (197 >> 5) & 3 = 2, and bit
                // 7 set. The item gets category 5, OrderForm set to the code point minus 2, and
                // kind nextData.
                distance = info >> 5 & 3;

                // When the distance is zero, OrderForm and ChangeResource are not assigned here.
                if (distance != 0)
                {
                    int reversed;
                    reversed = info >> 7 & 1;
                    int sign;
                    sign = 1;
                    StoreManager kind;
                    kind = StoreManager.nodeInitialized;

                    if (reversed == 1)
                    {
                        sign = -1;
                        kind = StoreManager.nextData;
                    }

                    distance = sign * distance;
                    items[index].OrderForm = codePoints[index] + distance;
                    items[index].ChangeResource = kind;
                }

                // UpdateGroup starts equal to the looked-up category. Because it is a separate
                // field, it can be changed without touching BuildFile.
                items[index].UpdateGroup = items[index].BuildFile;
                items[index].ExitGroup = false;
                items[index].PrintControl = false;

                // The two flags are exclusive. parentCancel and syncObjectSet set ExitGroup, the
                // three categories below set PrintControl, and every other category leaves both
                // false.
                if (items[index].BuildFile == ProcessScope.parentCancel || items[index].BuildFile == ProcessScope.syncObjectSet)
                {
                    items[index].ExitGroup = true;
                }
                else if (items[index].BuildFile == ProcessScope.reason || items[index].BuildFile == ProcessScope.nodeDisposed || items[index].BuildFile == ProcessScope.firstGenerator)
                {
                    items[index].PrintControl = true;
                }

                items[index].FreeAddin = 0;
                items[index].ConnectDeployment = 0;
                // Both index fields start at the item's own position in the input.
                items[index].NavigateForm = index;
                items[index].InsertWindow = index;
            }

            return items;
        }
    }
}
