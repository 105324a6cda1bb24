/*
 * Describes an inclusive index range over an array of ServerContext entries, along with a link to
 * another WindowTable, adjustable counters and two BitmapInvoker slots. The constructor fixes the
 * start and end indexes, and they have no setters. The array itself can be replaced through
 * BatchBuildWindow. InsertDisk and ViewVector turn the two ends into entries, and
 * GenerateDeployment gives the length of the range.
 */
namespace MivaFen.Win
{
    internal class WindowTable
    {
        private WindowTable previousMessage;
        /// <summary>
        /// Arguments are not stored under matching names. The first goes to IncreaseSymbol, the
        /// third and fourth become the fixed start and end indexes, and the fifth goes to
        /// EditDialog. SaveToolbox starts at 0 and both BitmapInvoker slots start at
        /// BitmapInvoker.wrapperInitialized, while CloseMemory and TestEditor start null.
        /// </summary>
        internal WindowTable(int previousMessage, ServerContext[] wrapperInitialized, int fontCollection, int handlerDisposed, int windowCollection, int uriLength)
        {
            this.uriLength = previousMessage;
            this.wrapperInitialized = wrapperInitialized;
            this.fontCollection = fontCollection;
            this.handlerDisposed = handlerDisposed;
            dataInitialized = windowCollection;
            this.windowCollection = uriLength;
            captionEnabled = 0;
            namesMap = BitmapInvoker.wrapperInitialized;
            uriInstance = BitmapInvoker.wrapperInitialized;
            activeSession = null;
            this.previousMessage = null;
        }
        internal WindowTable TestEditor
        {
            get
            {
                return previousMessage;
            }

            set
            {
                previousMessage = value;
            }
        }
        internal ServerContext[] BatchBuildWindow
        {
            get
            {
                return wrapperInitialized;
            }

            set
            {
                // Replacing the array leaves the fixed start and end indexes as they were, so
                // InsertDisk and ViewVector then index the new array with the old bounds.
                wrapperInitialized = value;
            }
        }
        internal int ClearStub
        {
            get
            {
                return fontCollection;
            }
        }
        internal ServerContext InsertDisk
        {
            get
            {
                // A missing array gives null rather than an exception. When an array is present,
                // an index outside its bounds throws IndexOutOfRangeException, and a null element
                // is returned unchanged.
                if (wrapperInitialized == null)
                {
                    return null;
                }

                return wrapperInitialized[fontCollection];
            }
        }
        internal int ListMethod
        {
            get
            {
                return handlerDisposed;
            }
        }
        internal ServerContext ViewVector
        {
            get
            {
                if (wrapperInitialized == null)
                {
                    return null;
                }

                // Same null-array guard as InsertDisk, but using the end index instead of the
                // start.
                return wrapperInitialized[handlerDisposed];
            }
        }
        internal int GenerateDeployment
        {
            get
            {
                // Counts the range inclusively. Start 2 and end 5 give 5 - 2 + 1 = 4 entries (2,
                // 3, 4, 5), equal ends give 1, and an end below the start gives 0 or less.
                return handlerDisposed - fontCollection + 1;
            }
        }
        internal int IncreaseSymbol
        {
            get
            {
                return uriLength;
            }

            set
            {
                uriLength = value;
            }
        }
        internal int SaveToolbox
        {
            get
            {
                return captionEnabled;
            }

            set
            {
                captionEnabled = value;
            }
        }
        internal int EditDialog
        {
            get
            {
                return dataInitialized;
            }

            set
            {
                dataInitialized = value;
            }
        }
        internal BitmapInvoker ToggleRegistry
        {
            get
            {
                return namesMap;
            }

            set
            {
                namesMap = value;
            }
        }
        internal BitmapInvoker UnregisterEmulator
        {
            get
            {
                return uriInstance;
            }

            set
            {
                uriInstance = value;
            }
        }
        /// <summary>
        /// A second ServerContext array, separate from BatchBuildWindow and not read by the range
        /// properties.
        /// </summary>
        internal ServerContext[] CloseMemory
        {
            get
            {
                return activeSession;
            }

            set
            {
                activeSession = value;
            }
        }
        private int uriLength;
        private ServerContext[] wrapperInitialized;
        private int fontCollection;
        private int handlerDisposed;
        private int windowCollection;
        private int captionEnabled;
        private int dataInitialized;
        private BitmapInvoker namesMap;
        private BitmapInvoker uriInstance;
        private ServerContext[] activeSession;
    }
}
