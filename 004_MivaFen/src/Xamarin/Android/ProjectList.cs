/*
 * Abstract base that wraps a ClientType and an AspectDictionary and keeps per-component working
 * arrays for them. The constructor creates a ToolboxToken bound to this instance, stores both
 * arguments, and then sizes every per-component array from the ClientType's FreeSymbol count.
 * BatchBuildFunction, Register and ReplaceConfig forward straight to the wrapped ClientType, so
 * subclasses override only what they change. RemoveXmlFile picks the concrete wrapper for a
 * dictionary. PublishCondition, together with the HideNode setter, copies one FormToken's shape
 * into another and makes sure its sample buffer is large enough.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Android
{
	internal abstract class ProjectList : SelectionDesigner
    {
        internal const char rootColor = '_';
        protected internal static readonly string propStoreInstance = System.Environment.NewLine;

        /// <summary>
        /// SortOutline replaces this during construction with a snapshot bound to this instance.
        /// </summary>
        internal ProjectList.ToolboxToken uriAvailable = null;

        internal AspectDictionary rootUri;
        internal double[][] rootCancel;
        internal int[][] outputList;

        internal int[] valuesInstance;
        internal BookmarkConverter[] reasonCollection;
        internal ViewTree[] activeNode;
        internal int[] outputToken;
        /// <summary>
        /// Component count read from containerAvailable.FreeSymbol. DetachTextFile allocates every
        /// per-component array with this length.
        /// </summary>
        internal int dataEnabled;
        internal TreeNodeStream reasonList;

        internal int[] pathMap;
        internal ClientType containerAvailable;
        internal FormToken[] lineToken;
        internal double[][] firstNames;
        internal int[][] keywordsID;
        internal BookmarkConverter[] windowCount;
        internal ViewTree[] messageSet;
        /// <summary>
        /// Constructs ProjectList.
        /// </summary>
        protected internal ProjectList(ClientType firstWindow, AspectDictionary currentSession)
            : base(firstWindow)
        {
            // SortOutline needs only this instance, so it can run first. DetachTextFile must run
            // after both fields are stored, because it reads rootUri and containerAvailable.
            SortOutline();

            this.containerAvailable = firstWindow;
            this.rootUri = currentSession;

            DetachTextFile();
        }

        /// <summary>
        /// Write-only property that makes sure a FormToken's CloneClient buffer holds at least
        /// propStoreHeader × queryInitialized samples: an int[] for kind 3 and a double[] for kind
        /// 4. An existing buffer is kept when it is large enough and replaced otherwise. For
        /// example, 8 × 8 needs 64 entries, so a 48-entry array is replaced and a 100-entry array
        /// is kept. Any other kind throws an ArgumentException, and an existing buffer of the other
        /// element type makes the cast throw.
        /// </summary>
        protected internal static FormToken HideNode
        {
            set
            {
                switch (value.EnablePackage)
                {
                    case 3:
                        {
                            if (value.CloneClient == null || ((int[])value.CloneClient).Length < value.propStoreHeader * value.queryInitialized)
                                value.CloneClient = new int[value.propStoreHeader * value.queryInitialized];

                            break;
                        }
                    case 4:
                        {
                            if (value.CloneClient == null || ((double[])value.CloneClient).Length < value.propStoreHeader * value.queryInitialized)
                                value.CloneClient = new double[value.propStoreHeader * value.queryInitialized];

                            break;
                        }
                    default:
                        {
                            throw new System.ArgumentException(ReferenceTable.OpenDisk(518921));
                        }
                }
            }
        }

        /// <summary>
        /// Chooses the wrapper for a ClientType. A zero CloneClient on the dictionary goes to
        /// ServerDesigner. Otherwise the BookmarkType from ExtractBuilder selects LineContext for
        /// Unknown and currentSession, DeploymentSet for valuesMap, or RegistryLoader for
        /// valuesToken. The propStoreHeader kind returns null, and any other kind throws.
        /// </summary>
        internal static ClientType RemoveXmlFile(ClientType firstWindow, AspectDictionary currentSession)
        {
            if (currentSession.CloneClient == 0)
                return ServerDesigner.RemoveXmlFile(firstWindow, currentSession);

            BookmarkType kind = currentSession.ExtractBuilder();

            if (kind == BookmarkType.Unknown)
                return LineContext.RemoveXmlFile(firstWindow, currentSession);

            if (kind == BookmarkType.currentSession)
                return LineContext.RemoveXmlFile(firstWindow, currentSession);

            if (kind == BookmarkType.valuesMap)
                return DeploymentSet.RemoveXmlFile(firstWindow, currentSession);

            if (kind == BookmarkType.valuesToken)
                return RegistryLoader.RemoveXmlFile(firstWindow, currentSession);

            if (kind == BookmarkType.propStoreHeader)
                return null;

            throw new System.Exception();
        }

        /// <summary>
        /// These overrides only forward. RegistryLoader replaces Register and ReplaceConfig to
        /// adjust values after the wrapped call.
        /// </summary>
        internal override int BatchBuildFunction(int firstWindow)
        {
            return containerAvailable.BatchBuildFunction(firstWindow);
        }

        internal override FormToken Register(FormToken firstWindow, int currentSession)
        {
            return containerAvailable.Register(firstWindow, currentSession);
        }

        internal override FormToken ReplaceConfig(FormToken firstWindow, int currentSession)
        {
            return containerAvailable.ReplaceConfig(firstWindow, currentSession);
        }

        /// <summary>
        /// Gives firstWindow the shape of currentSession. childWrapper is reset to 0, four size
        /// fields are copied, and nameEnabled is taken from the source's propStoreHeader rather
        /// than from its nameEnabled. Assigning HideNode last grows the sample buffer to fit the
        /// copied sizes.
        /// </summary>
        protected internal static void PublishCondition(FormToken firstWindow, FormToken currentSession)
        {
            firstWindow.childWrapper = 0;
            firstWindow.queryInitialized = currentSession.queryInitialized;
            firstWindow.propStoreHeader = currentSession.propStoreHeader;
            firstWindow.managerHeader = currentSession.managerHeader;
            firstWindow.previousUrl = currentSession.previousUrl;
            firstWindow.nameEnabled = currentSession.propStoreHeader;
            HideNode = firstWindow;
        }

		private void SortOutline()
        {
            uriAvailable = new ProjectList.ToolboxToken(this);
        }

		/// <summary>
		/// Allocates the per-component arrays. The jagged arrays get only their outer array here,
		/// so each of their rows starts as null.
		/// </summary>
		private void DetachTextFile()
        {
            reasonList = rootUri.valuesMap;
            dataEnabled = containerAvailable.FreeSymbol;

            pathMap = new int[dataEnabled];
            outputToken = new int[dataEnabled];
            valuesInstance = new int[dataEnabled];

            lineToken = new FormToken[dataEnabled];

            activeNode = new ViewTree[dataEnabled];
            reasonCollection = new BookmarkConverter[dataEnabled];

            messageSet = new ViewTree[dataEnabled];
            windowCount = new BookmarkConverter[dataEnabled];

            outputList = new int[dataEnabled][];
            rootCancel = new double[dataEnabled][];

            keywordsID = new int[dataEnabled][];
            firstNames = new double[dataEnabled][];
            outputList = new int[dataEnabled][];
            rootCancel = new double[dataEnabled][];

            for (int i = 0; i < dataEnabled; i++)
            {
                // For the component's bit depth b = CheckXmlFile(i), pathMap holds the top bit
                // 2^(b-1) and outputToken holds the all-ones mask 2^b − 1. For b = 8 these are 128
                // and 255. Because C# masks shift counts to five bits, b = 0 makes the first shift
                // give int.MinValue and the mask 0.
                pathMap[i] = 1 << (containerAvailable.CheckXmlFile(i) - 1);
                outputToken[i] = (1 << containerAvailable.CheckXmlFile(i)) - 1;
                valuesInstance[i] = containerAvailable.BatchBuildFunction(i);

                activeNode[i] = new ViewTree();
                reasonCollection[i] = new BookmarkConverter();

                messageSet[i] = new ViewTree();
                // Each second ViewTree and BookmarkConverter takes its childColor from the
                // matching first object.
                messageSet[i].childColor = activeNode[i].childColor;
                windowCount[i] = new BookmarkConverter();
                windowCount[i].childColor = reasonCollection[i].childColor;
            }
        }

        /// <summary>
        /// Snapshot of six integer fields of a FormToken, bound to one ProjectList. A value of -1
        /// in every slot marks an empty snapshot, which the one-argument constructor produces. The
        /// two-argument constructor copies the values immediately.
        /// </summary>
        protected internal sealed class ToolboxToken
        {
            private ProjectList firstWindow;
            private int currentSession = -1;
            private int valuesMap = -1;
            private int valuesToken = -1;
            private int queryInitialized = -1;
            private int propStoreHeader = -1;
            private int childWrapper = -1;

            /// <summary>
            /// Constructs ToolboxToken.
            /// </summary>
            /// <param name="firstWindow">ProjectList.</param>
			internal ToolboxToken(ProjectList firstWindow)
            {
                PrintFile(firstWindow);
                HidePackage();
            }

            /// <summary>
            /// Constructs ToolboxToken.
            /// </summary>
            /// <param name="firstWindow">ProjectList.</param>
            /// <param name="currentSession">FormToken whose values are copied.</param>
			internal ToolboxToken(ProjectList firstWindow, FormToken currentSession)
            {
                PrintFile(firstWindow);
                OpenTextFile(currentSession);
            }

            /// <summary>
            /// Gets reference to ProjectList.
            /// </summary>
			internal ProjectList TogglePane
            {
                get
                {
                    return firstWindow;
                }
            }

            /// <summary>
            /// Copies values to the buffer.
            /// </summary>
            /// <param name="firstWindow">FormToken which should be copied.</param>
			internal void OpenTextFile(FormToken firstWindow)
            {
                // The slots do not share names with the source fields. Comparisons stay meaningful
                // because DisconnectBookmark checks the same slots that this method fills.
                this.currentSession = firstWindow.queryInitialized;
                this.childWrapper = firstWindow.propStoreHeader;
                this.queryInitialized = firstWindow.managerHeader;
                this.propStoreHeader = firstWindow.previousUrl;
                this.valuesMap = firstWindow.childWrapper;
                this.valuesToken = firstWindow.nameEnabled;
            }

			internal void HidePackage()
            {
                this.currentSession = this.childWrapper = this.queryInitialized = this.propStoreHeader =
                    this.valuesMap = this.valuesToken = -1;
            }

            /// <summary>
            /// Compares this object to another ToolboxToken values.
            /// </summary>
            /// <param name="firstWindow">Buffer to compare with.</param>
			internal bool DisconnectBookmark(ProjectList.ToolboxToken firstWindow)
            {
                // True only when all six slots match. Two empty snapshots compare equal, and an
                // empty snapshot also equals one whose copied values were all -1.
                return this.currentSession == firstWindow.currentSession && this.childWrapper == firstWindow.childWrapper &&
                    this.queryInitialized == firstWindow.queryInitialized && this.propStoreHeader == firstWindow.propStoreHeader &&
                        this.valuesMap == firstWindow.valuesMap && this.valuesToken == firstWindow.valuesToken;
            }

			private void PrintFile(ProjectList firstWindow)
            {
                this.firstWindow = firstWindow;
            }
        }
    }
}
