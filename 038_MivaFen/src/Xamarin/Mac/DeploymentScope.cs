/*
 * Holds the working state for one pass over a sequence of code points, with each field exposed
 * through a property that has a plain getter and setter. OpenStream is the entry point. It builds
 * one VectorConverter per input code point through CreateItems and sets the rest of the state to
 * starting values. CreateItems reads a packed property byte for each code point and unpacks it
 * into a category, an optional signed paired code point and two category flags. OutlineService
 * reads CheckDatabase to cap its stack depth.
 */
namespace MivaFen.Xamarin.Mac
{
    internal class DeploymentScope
    {
        private TreeNodeToken direction;
        private int position;
        private long mask;
        private Pane source;
        private int outputCount;
        private int itemCount;
        private VectorConverter[] items;
        private ComponentSettings firstSettings;
        private ComponentSettings secondSettings;
        private AspectManager firstAspect;
        private AspectManager secondAspect;
        /// <summary>
        /// OpenStream starts this at -1, a value that no item index can take.
        /// </summary>
        private int selection;
        private string text;
        /// <summary>
        /// OpenStream does not assign this, so it stays 0 until set. OutlineService caps its stack
        /// at this value plus 2.
        /// </summary>
        private int nestingLevel;
        public DeploymentScope()
        {
        }
        internal TreeNodeToken TestStub
        {
            get { return direction; }
            set { direction = value; }
        }
        internal int ToggleForm
        {
            get { return position; }
            set { position = value; }
        }
        internal long AllocateResource
        {
            get { return mask; }
            set { mask = value; }
        }
        internal Pane AllocateReference
        {
            get { return source; }
            set { source = value; }
        }
        internal int EnableMemory
        {
            get { return outputCount; }
            set { outputCount = value; }
        }
        internal int BatchBuildTemplate
        {
            get { return itemCount; }
            set { itemCount = value; }
        }
        internal VectorConverter[] NavigateConnection
        {
            get { return items; }
            set { items = value; }
        }
        internal ComponentSettings CloseResource
        {
            get { return firstSettings; }
            set { firstSettings = value; }
        }
        internal ComponentSettings ProcessMenu
        {
            get { return secondSettings; }
            set { secondSettings = value; }
        }
        internal AspectManager BuildConnection
        {
            get { return firstAspect; }
            set { firstAspect = value; }
        }
        internal AspectManager ReduceMenu
        {
            get { return secondAspect; }
            set { secondAspect = value; }
        }
        internal int ReplaceMenuItem
        {
            get { return selection; }
            set { selection = value; }
        }
        internal string LoadImage
        {
            get { return text; }
            set { text = value; }
        }
        internal int CheckDatabase
        {
            get { return nestingLevel; }
            set { nestingLevel = value; }
        }
        /// <summary>
        /// codePoints must not be null. Its length becomes BatchBuildTemplate and the item count,
        /// and position and EnableMemory start at 0.
        /// </summary>
        internal static DeploymentScope OpenStream(int[] codePoints, Pane source)
        {
            DeploymentScope result = new DeploymentScope();
            VectorConverter[] created = CreateItems(codePoints);
            result.direction = TreeNodeToken.queryHeader;
            result.mask = 0L;
            result.position = 0;
            result.source = source;
            result.outputCount = 0;
            result.itemCount = codePoints.Length;
            result.items = created;
            result.firstSettings = null;
            result.secondSettings = null;
            result.firstAspect = null;
            result.secondAspect = null;
            result.selection = -1;
            result.text = null;
            return result;
        }
        private static VectorConverter[] CreateItems(int[] codePoints)
        {
            VectorConverter[] created = new VectorConverter[codePoints.Length];
            for (int i = 0; i < created.Length; i++)
            {
                created[i] = new VectorConverter();
                created[i].DisconnectPlugin = codePoints[i];
                // The low 5 bits give the category, bits 5 and 6 give an offset of 0 to 3, and bit
                // 7 gives its sign. For example, a byte of 163 (binary 10100011) gives category 3
                // and offset 1 with the sign set, so code point 40 pairs with 39 under
                // queryHeader.
                byte properties = AssistantFactory.AllocateResource(codePoints[i]);
                created[i].ListDatabase = (PaneStream)(properties & 31);
                int offset = (properties >> 5) & 3;
                // With an offset of 0, the paired code point and the pairing stay at their
                // defaults.
                if (offset != 0)
                {
                    int negative = (properties >> 7) & 1;
                    int sign = 1;
                    BookmarkOptions pairing = BookmarkOptions.addressInstance;
                    if (negative == 1)
                    {
                        sign = -1;
                        pairing = BookmarkOptions.queryHeader;
                    }
                    // A clear sign bit keeps the offset positive and pairs the item under
                    // addressInstance.
                    offset = sign * offset;
                    created[i].AllocateResource = codePoints[i] + offset;
                    created[i].AllocateReference = pairing;
                }
                // PrintActivity starts equal to the category read from the property byte.
                created[i].PrintActivity = created[i].ListDatabase;
                created[i].TestStub = false;
                created[i].ToggleForm = false;
                // The two flags never both end up true. namesCount and parentManager set TestStub,
                // three other categories set ToggleForm, and every other category leaves both
                // false.
                if (created[i].ListDatabase == PaneStream.namesCount || created[i].ListDatabase == PaneStream.parentManager)
                {
                    created[i].TestStub = true;
                }
                else
                {
                    if (created[i].ListDatabase == PaneStream.lockInitialized || created[i].ListDatabase == PaneStream.idPosition || created[i].ListDatabase == PaneStream.currentPropStore)
                    {
                        created[i].ToggleForm = true;
                    }
                }
                // Both counters start at zero for each new item.
                created[i].EnableMemory = 0;
                created[i].BatchBuildTemplate = 0;
                // Both index fields start as the item's own position in the input.
                created[i].NavigateConnection = i;
                created[i].CloseResource = i;
            }
            return created;
        }
    }
}
