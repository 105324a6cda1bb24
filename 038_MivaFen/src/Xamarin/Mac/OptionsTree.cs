/*
 * Abstract base that wraps a ResourceType and a DatabaseStack. It forwards the CleanAssistant,
 * AllocatePlugin and GenerateDrive overrides to the wrapped ResourceType and, at construction,
 * builds arrays sized to that ResourceType's DeleteServer count. The static ClearToolbox chooses
 * which concrete implementation wraps a ResourceType. EnableImage and UpdateDrive prepare
 * StreamLoader buffers, and the nested MenuSettings records and compares six StreamLoader fields.
 */
using System;
namespace MivaFen.Xamarin.Mac
{
    internal abstract class OptionsTree : PaneList
    {
        internal const char namesInitialized = '_';
        internal OptionsTree.MenuSettings rootLock;
        internal DatabaseStack keywordsToken;
        internal double[][] namesDisposed;
        internal int[][] queryDisposed;
        internal int[] activeLine;
        internal ActionSettings[] containerDisposed;
        internal ResourceTree[] variableAvailable;
        internal int[] childAddress;
        internal int wrapperEnabled;
        internal MenuScope categoryInstance;
        internal int[] categorySet;
        internal ResourceType parentOutput;
        internal StreamLoader[] lineCount;
        internal double[][] currentOptions;
        internal int[][] nameAvailable;
        internal ActionSettings[] addressCount;
        internal ResourceTree[] timerEnabled;
        /// <summary>
        /// MembershipSet runs before the arguments are stored, which works because MenuSettings
        /// only keeps the reference. RemoveProperty must run last because it reads both
        /// parentOutput and keywordsToken.
        /// </summary>
        protected internal OptionsTree(ResourceType ListHelper, DatabaseStack MemberCompact) : base(ListHelper)
        {
            MembershipSet();
            parentOutput = ListHelper;
            keywordsToken = MemberCompact;
            RemoveProperty();
        }
        protected internal static readonly string managerInstance = System.Environment.NewLine;
        /// <summary>
        /// This property can only be set: setting it makes sure value.DeleteFile can hold
        /// currentNames × nextOptions elements. Example: 640 × 3 needs 1920. An existing array that
        /// is large enough is kept, and only a smaller or null one is replaced.
        /// </summary>
        protected internal static StreamLoader EnableImage
        {
            set
            {
                switch (value.OrderView)
                {
                    case 3:
                    {
                        // An OrderView of 3 means an int[] buffer and 4 means a double[] buffer.
                        if (value.DeleteFile == null || ((int[])value.DeleteFile).Length < value.currentNames * value.nextOptions)
                        {
                            value.DeleteFile = new int[value.currentNames * value.nextOptions];
                        }
                        break;
                    }
                    case 4:
                    {
                        if (value.DeleteFile == null || ((double[])value.DeleteFile).Length < value.currentNames * value.nextOptions)
                        {
                            value.DeleteFile = new double[value.currentNames * value.nextOptions];
                        }
                        break;
                    }
                    // Any other OrderView throws ArgumentException, and no buffer is assigned.
                    default:
                    {
                        throw new ArgumentException(BookmarkSet.RegisterOutline(519545));
                    }
                }
            }
        }
        /// <summary>
        /// A DeleteFile of 0 always selects StreamList. Otherwise DisableMethod's result picks the
        /// wrapper: 0 and childData give CommandToken, addressDisposed gives MenuItemScope, and
        /// sessionList gives BookmarkEditor.
        /// </summary>
        internal static ResourceType ClearToolbox(ResourceType ListHelper, DatabaseStack MemberCompact)
        {
            if (MemberCompact.DeleteFile == 0)
            {
                return StreamList.ClearToolbox(ListHelper, MemberCompact);
            }
            DeviceScope templateAvailable = MemberCompact.DisableMethod();
            switch (templateAvailable)
            {
                case 0:
                {
                    return CommandToken.ClearToolbox(ListHelper, MemberCompact);
                }
                case DeviceScope.childData:
                {
                    return CommandToken.ClearToolbox(ListHelper, MemberCompact);
                }
                case DeviceScope.addressDisposed:
                {
                    return MenuItemScope.ClearToolbox(ListHelper, MemberCompact);
                }
                case DeviceScope.sessionList:
                {
                    return BookmarkEditor.ClearToolbox(ListHelper, MemberCompact);
                }
                // currentNames returns null rather than a wrapper, so callers must handle a null
                // result.
                case DeviceScope.currentNames:
                {
                    return null;
                }
            }
            // Reached for any DisableMethod value not listed above.
            throw new Exception();
        }
        /// <summary>
        /// The three overrides only pass calls through to the wrapped ResourceType.
        /// </summary>
        internal override int CleanAssistant(int ListHelper)
        {
            return parentOutput.CleanAssistant(ListHelper);
        }
        internal override StreamLoader AllocatePlugin(StreamLoader ListHelper, int MemberCompact)
        {
            return parentOutput.AllocatePlugin(ListHelper, MemberCompact);
        }
        internal override StreamLoader GenerateDrive(StreamLoader ListHelper, int MemberCompact)
        {
            return parentOutput.GenerateDrive(ListHelper, MemberCompact);
        }
        /// <summary>
        /// Copies size fields from MemberCompact into ListHelper and resets childManager to 0.
        /// OrderView is not copied, so the target's own OrderView decides the buffer type.
        /// </summary>
        protected internal static void UpdateDrive(StreamLoader ListHelper, StreamLoader MemberCompact)
        {
            ListHelper.childManager = 0;
            ListHelper.nextOptions = MemberCompact.nextOptions;
            ListHelper.currentNames = MemberCompact.currentNames;
            ListHelper.captionID = MemberCompact.captionID;
            ListHelper.lineToken = MemberCompact.lineToken;
            // nextVariable starts equal to currentNames.
            ListHelper.nextVariable = MemberCompact.currentNames;
            // This must come after the copies, because the buffer size is computed from the
            // currentNames and nextOptions just copied.
            EnableImage = ListHelper;
        }
        private void MembershipSet()
        {
            rootLock = new OptionsTree.MenuSettings(this);
        }
        /// <summary>
        /// Each per-component array gets one slot per component, wrapperEnabled =
        /// parentOutput.DeleteServer. The jagged arrays get only their outer dimension here, and
        /// their rows stay null.
        /// </summary>
        private void RemoveProperty()
        {
            categoryInstance = keywordsToken.addressDisposed;
            wrapperEnabled = parentOutput.DeleteServer;
            categorySet = new int[wrapperEnabled];
            childAddress = new int[wrapperEnabled];
            activeLine = new int[wrapperEnabled];
            lineCount = new StreamLoader[wrapperEnabled];
            variableAvailable = new ResourceTree[wrapperEnabled];
            containerDisposed = new ActionSettings[wrapperEnabled];
            timerEnabled = new ResourceTree[wrapperEnabled];
            addressCount = new ActionSettings[wrapperEnabled];
            queryDisposed = new int[wrapperEnabled][];
            namesDisposed = new double[wrapperEnabled][];
            nameAvailable = new int[wrapperEnabled][];
            currentOptions = new double[wrapperEnabled][];
            queryDisposed = new int[wrapperEnabled][];
            namesDisposed = new double[wrapperEnabled][];
            for (int k = 0; k < wrapperEnabled; k++)
            {
                // Because shift binds looser than subtraction, this is 1 << (bits − 1). Example: 8
                // bits gives 128.
                categorySet[k] = 1 << parentOutput.ToggleConnection(k) - 1;
                // This gives an all-ones mask of the component's bit width. Example: 8 bits gives
                // 255.
                childAddress[k] = (1 << parentOutput.ToggleConnection(k)) - 1;
                activeLine[k] = parentOutput.CleanAssistant(k);
                variableAvailable[k] = new ResourceTree();
                containerDisposed[k] = new ActionSettings();
                timerEnabled[k] = new ResourceTree();
                // Each second-set entry takes its rootMessage from the matching first-set entry
                // made in the same pass.
                timerEnabled[k].rootMessage = variableAvailable[k].rootMessage;
                addressCount[k] = new ActionSettings();
                addressCount[k].rootMessage = containerDisposed[k].rootMessage;
            }
        }
        /// <summary>
        /// Records six StreamLoader fields so that two states can be compared. The value -1 in
        /// every field means nothing has been recorded.
        /// </summary>
        protected internal sealed class MenuSettings
        {
            private OptionsTree SettingToken;
            private int MemberCompact = -1;
            private int KeyName = -1;
            private int CategoryMode = -1;
            private int DragUrl = -1;
            private int MethodSite = -1;
            private int TemplateValue = -1;
            /// <summary>
            /// This constructor leaves all fields at -1, while the next one records a StreamLoader
            /// straight away.
            /// </summary>
            internal MenuSettings(OptionsTree ListHelper)
            {
                BuilderView(ListHelper);
                ToggleNode();
            }
            internal MenuSettings(OptionsTree ListHelper, StreamLoader MemberCompact)
            {
                BuilderView(ListHelper);
                DeleteProcess(MemberCompact);
            }
            internal OptionsTree OrderBuilder
            {
                get
                {
                    return SettingToken;
                }
            }
            internal void DeleteProcess(StreamLoader ListHelper)
            {
                MemberCompact = ListHelper.nextOptions;
                TemplateValue = ListHelper.currentNames;
                DragUrl = ListHelper.captionID;
                MethodSite = ListHelper.lineToken;
                KeyName = ListHelper.childManager;
                CategoryMode = ListHelper.nextVariable;
            }
            internal void ToggleNode()
            {
                MemberCompact = TemplateValue = DragUrl = MethodSite = KeyName = CategoryMode = -1;
            }
            /// <summary>
            /// Returns true only when all six recorded fields are equal. Two instances that were
            /// never recorded therefore also compare equal.
            /// </summary>
            internal bool QuoteBookmark(OptionsTree.MenuSettings ListHelper)
            {
                if (MemberCompact == ListHelper.MemberCompact && TemplateValue == ListHelper.TemplateValue && CategoryMode == ListHelper.CategoryMode && MethodSite == ListHelper.MethodSite && KeyName == ListHelper.KeyName)
                {
                    return DragUrl == ListHelper.DragUrl;
                }
                return false;
            }
            private void BuilderView(OptionsTree ListHelper)
            {
                SettingToken = ListHelper;
            }
        }
    }
}
