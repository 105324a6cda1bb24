/*
 * Holds a set of state built from an array of integer codes and a PageToken, with each field
 * exposed through a plain internal property. The static DeleteMenu is the factory: it calls
 * LoadPackage to turn each code into an EditorService, then gives the remaining fields fixed
 * starting values. LoadPackage reads one byte per code from StubResolver.JoinFile and unpacks its
 * bits into a kind, an optional signed offset and two flags.
 */
namespace MivaFen.Xamarin.Android
{
    internal class ActionManager
    {
        /// <summary>
        /// Each field below is read and written only through its matching internal property, which
        /// stores and returns the value with no checks, so callers share any array or object kept
        /// here.
        /// </summary>
        private ConnectionTable currentWindow;
        private int managerLength;
        private long currentMessage;
        private PageToken caption;
        private int colorSet;
        private int generatorCount;
        private EditorService[] keywords;
        private FunctionEventArgs idCollection;
        private FunctionEventArgs versionCount;
        private AddinHelper rootSyncObject;
        private AddinHelper activeValues;
        private int categoryCollection;
        private string urlInstance;
        private int generatorMap;

        public ActionManager()
        {
        }

        internal ConnectionTable TestDisk
        {
            get
            {
                return currentWindow;
            }

            set
            {
                currentWindow = value;
            }
        }

        internal int NavigateTextFile
        {
            get
            {
                return managerLength;
            }

            set
            {
                managerLength = value;
            }
        }

        internal long JoinFile
        {
            get
            {
                return currentMessage;
            }

            set
            {
                currentMessage = value;
            }
        }

        internal PageToken ProcessXmlFile
        {
            get
            {
                return caption;
            }

            set
            {
                caption = value;
            }
        }

        internal int ToggleDisk
        {
            get
            {
                return colorSet;
            }

            set
            {
                colorSet = value;
            }
        }

        internal int SelectNode
        {
            get
            {
                return generatorCount;
            }

            set
            {
                generatorCount = value;
            }
        }

        internal EditorService[] SelectForm
        {
            get
            {
                return keywords;
            }

            set
            {
                keywords = value;
            }
        }

        internal FunctionEventArgs NavigateClient
        {
            get
            {
                return idCollection;
            }

            set
            {
                idCollection = value;
            }
        }

        internal FunctionEventArgs SaveSelection
        {
            get
            {
                return versionCount;
            }

            set
            {
                versionCount = value;
            }
        }

        internal AddinHelper OpenContext
        {
            get
            {
                return rootSyncObject;
            }

            set
            {
                rootSyncObject = value;
            }
        }

        internal AddinHelper ListPartition
        {
            get
            {
                return activeValues;
            }

            set
            {
                activeValues = value;
            }
        }

        internal int OrderQueue
        {
            get
            {
                return categoryCollection;
            }

            set
            {
                categoryCollection = value;
            }
        }

        internal string SearchFile
        {
            get
            {
                return urlInstance;
            }

            set
            {
                urlInstance = value;
            }
        }

        internal int ChangeDomain
        {
            get
            {
                return generatorMap;
            }

            set
            {
                generatorMap = value;
            }
        }

        /// <summary>
        /// Builds a fresh manager for the codes in currentWindow. SelectNode gets the code count,
        /// SelectForm gets the per-code EditorService array, ProcessXmlFile gets the given token,
        /// and OrderQueue starts at -1, while the counters start at zero and the other references
        /// at null. ChangeDomain is not assigned here and keeps its default of zero. A null
        /// currentWindow fails inside LoadPackage before anything is returned.
        /// </summary>
        internal static ActionManager DeleteMenu(int[] currentWindow, PageToken managerLength)
        {
            ActionManager currentMessage = new ActionManager();
            EditorService[] generatorCount = LoadPackage(currentWindow);

            currentMessage.currentWindow = ConnectionTable.managerLength;
            currentMessage.currentMessage = 0;
            currentMessage.managerLength = 0;
            currentMessage.caption = managerLength;
            currentMessage.colorSet = 0;
            currentMessage.generatorCount = currentWindow.Length;
            currentMessage.keywords = generatorCount;
            currentMessage.idCollection = null;
            currentMessage.versionCount = null;
            currentMessage.rootSyncObject = null;
            currentMessage.activeValues = null;
            currentMessage.categoryCollection = -1;
            currentMessage.urlInstance = null;

            return currentMessage;
        }

        /// <summary>
        /// Builds one EditorService per code, in the same order, so entry i describes
        /// currentWindow[i] and records i in both NavigateClient and SaveSelection. An empty array
        /// yields an empty result.
        /// </summary>
        private static EditorService[] LoadPackage(int[] currentWindow)
        {
            EditorService[] managerLength = new EditorService[currentWindow.Length];
            for (int currentMessage = 0; currentMessage < managerLength.Length; currentMessage++)
            {
                managerLength[currentMessage] = new EditorService();
                managerLength[currentMessage].SplitDomain = currentWindow[currentMessage];
                // The byte is packed: bits 0-4 give the kind stored in ToggleStore, bits 5-6 give
                // a magnitude, and bit 7 gives a sign.
                byte caption = StubResolver.JoinFile(currentWindow[currentMessage]);
                managerLength[currentMessage].ToggleStore = (BookmarkFactory)(caption & 31);
                int colorSet = (caption >> 5) & 3;
                // A zero magnitude leaves ProcessXmlFile and ToggleDisk unset. Otherwise the
                // magnitude is negated when bit 7 is set and then added to the code. For example,
                // a byte of 227 gives kind 3, magnitude 3 and bit 7 set, so code 100 yields
                // ProcessXmlFile 97 and ToggleDisk BookmarkStack.managerLength.
                if (colorSet != 0)
                {
                    int generatorCount = (caption >> 7) & 1;
                    int keywords = 1;
                    BookmarkStack idCollection = BookmarkStack.currentWindow;
                    if (generatorCount == 1)
                    {
                        keywords = -1;
                        idCollection = BookmarkStack.managerLength;
                    }

                    colorSet = keywords * colorSet;
                    managerLength[currentMessage].ProcessXmlFile = currentWindow[currentMessage] + colorSet;
                    managerLength[currentMessage].ToggleDisk = idCollection;
                }

                // TestDisk starts as a copy of the kind. The two flags are then set from the kind,
                // and at most one of them is true because the branches exclude each other.
                managerLength[currentMessage].TestDisk = managerLength[currentMessage].ToggleStore;
                managerLength[currentMessage].NavigateTextFile = false;
                managerLength[currentMessage].JoinFile = false;
                if (managerLength[currentMessage].ToggleStore == BookmarkFactory.versionCount || managerLength[currentMessage].ToggleStore == BookmarkFactory.generatorCount)
                {
                    managerLength[currentMessage].NavigateTextFile = true;
                }
                else if (managerLength[currentMessage].ToggleStore == BookmarkFactory.cancelCollection || managerLength[currentMessage].ToggleStore == BookmarkFactory.previousMessage || managerLength[currentMessage].ToggleStore == BookmarkFactory.nodeCache)
                {
                    managerLength[currentMessage].JoinFile = true;
                }

                // The counters start at zero, and both index fields hold the entry's position in
                // the array.
                managerLength[currentMessage].SelectNode = 0;
                managerLength[currentMessage].SelectForm = 0;
                managerLength[currentMessage].NavigateClient = currentMessage;
                managerLength[currentMessage].SaveSelection = currentMessage;
            }

            return managerLength;
        }
    }
}
