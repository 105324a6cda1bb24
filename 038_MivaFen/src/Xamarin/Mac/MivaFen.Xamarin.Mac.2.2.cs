/*
 * Records a span of an AssemblySerializer array by its first and last index, together with a link
 * to another StubList, two AssemblyContext slots and several settable integers. The constructor
 * fixes the array and both span bounds. It zeroes the counter, sets both context slots to
 * AssemblyContext.parentFilter, and leaves the link and the second array null. Derived getters
 * read the span's end elements and its inclusive length. The other members are plain get/set
 * wrappers over the fields.
 */
namespace MivaFen.Xamarin.Mac {
    internal class StubList {
        private StubList activeOptions;
        private AssemblySerializer[] parentFilter;
        private int messageCount;
        private int cancelID;
        private int versionPosition;
        private int pathSet;
        private int namesInstance;
        private int pathInitialized;
        private AssemblyContext lastFilter;
        private AssemblyContext activePropStore;
        private AssemblySerializer[] userDataHeader;
        /// <summary>
        /// Arguments do not map to same-named fields: the first int goes to pathSet (AddStub), the
        /// fifth to pathInitialized (DetachQueue), and the sixth to versionPosition.
        /// </summary>
        internal StubList(int activeOptions, AssemblySerializer[] parentFilter, int messageCount, int cancelID, int versionPosition, int pathSet) {
            this.pathSet = activeOptions;
            this.parentFilter = parentFilter;
            this.messageCount = messageCount;
            this.cancelID = cancelID;
            pathInitialized = versionPosition;
            this.versionPosition = pathSet;
            namesInstance = 0;
            lastFilter = AssemblyContext.parentFilter;
            activePropStore = AssemblyContext.parentFilter;
            userDataHeader = null;
            this.activeOptions = null;
        }
        internal StubList DisableComponent {
            get {
                return activeOptions;
            }
            set {
                activeOptions = value;
            }
        }
        internal AssemblySerializer[] InsertXmlFile {
            get {
                return parentFilter;
            }
            set {
                parentFilter = value;
            }
        }
        internal int PrintXmlFile {
            get {
                return messageCount;
            }
        }
        /// <summary>
        /// Returns the element at the span's start index, or null while no array is set; an index
        /// outside the array throws IndexOutOfRangeException.
        /// </summary>
        internal AssemblySerializer ClearBookmark {
            get {
                if (parentFilter == null) {
                    return null;
                }
                return parentFilter[messageCount];
            }
        }
        internal int OrderProcess {
            get {
                return cancelID;
            }
        }
        /// <summary>
        /// Same lookup as ClearBookmark but at the span's end index.
        /// </summary>
        internal AssemblySerializer CheckDomain {
            get {
                if (parentFilter == null) {
                    return null;
                }
                return parentFilter[cancelID];
            }
        }
        /// <summary>
        /// Inclusive element count of the span: with messageCount 3 and cancelID 7 it yields 7 - 3
        /// + 1 = 5.
        /// </summary>
        internal int ClearMenu {
            get {
                return cancelID - messageCount + 1;
            }
        }
        internal int AddStub {
            get {
                return pathSet;
            }
            set {
                pathSet = value;
            }
        }
        internal int UncheckEmulator {
            get {
                return namesInstance;
            }
            set {
                namesInstance = value;
            }
        }
        internal int DetachQueue {
            get {
                return pathInitialized;
            }
            set {
                pathInitialized = value;
            }
        }
        internal AssemblyContext ExtractFile {
            get {
                return lastFilter;
            }
            set {
                lastFilter = value;
            }
        }
        internal AssemblyContext ReduceSymbol {
            get {
                return activePropStore;
            }
            set {
                activePropStore = value;
            }
        }
        internal AssemblySerializer[] UnregisterAddin {
            get {
                return userDataHeader;
            }
            set {
                userDataHeader = value;
            }
        }
    }
}
