/*
 * AddinProvider stores a name string, nine numbers and a ResourceTree built from four entries of a
 * passed array, and exposes them through read-only properties. Its copy constructor copies every
 * field and shares the same ResourceTree instance. Three virtual members (PublishReference,
 * ProcessMenu, SelectMenuItem) give fixed default answers. EmulatorTable overrides them with
 * dictionary lookups that fall back to a default number or a default array. OutlineLayout
 * overrides ProcessMenu with a bounds-checked lookup into an int array.
 */
using System.Collections.Generic;

namespace MivaFen.Inspector
{
    public class AddinProvider
    {
        /// <summary>
        /// These private fields are set only by the two constructors, and the get-only properties
        /// below return them unchanged.
        /// </summary>
        private string lineAvailable;

        private double managerInitialized;

        private double activeMessage;

        private double lastPropStore;

        private double childVariable;

        private double messageCollection;

        private double activeManager;

        private double addressAvailable;

        private double lockMap;

        private double rootUri;

        private double currentName;

        /// <summary>
        /// The copy constructor passes this reference on, so copies share the same ResourceTree
        /// instead of building a new one.
        /// </summary>
        private ResourceTree categoryEnabled;

        internal AddinProvider(string lineAvailable, double managerInitialized, double activeMessage, double lastPropStore, double childVariable, double messageCollection, double activeManager, double addressAvailable, double lockMap, double rootUri, double[] currentName)
        {
            this.lineAvailable = lineAvailable;
            this.managerInitialized = managerInitialized;
            this.activeMessage = activeMessage;
            this.lastPropStore = lastPropStore;
            this.childVariable = childVariable;
            this.messageCollection = messageCollection;
            this.activeManager = activeManager;
            this.addressAvailable = addressAvailable;
            this.lockMap = lockMap;
            this.rootUri = rootUri;
            // Four entries of currentName are picked by positions from SaveLine, so the array must
            // reach every one of those positions or the constructor throws
            // IndexOutOfRangeException.
            categoryEnabled = new ResourceTree(currentName[PaneManagerContextEditor.SaveLine(1349905)], currentName[PaneManagerContextEditor.SaveLine(1349909)], currentName[PaneManagerContextEditor.SaveLine(1349913)], currentName[PaneManagerContextEditor.SaveLine(1349917)]);
        }

        internal AddinProvider(AddinProvider lineAvailable)
        {
            this.lineAvailable = lineAvailable.lineAvailable;
            managerInitialized = lineAvailable.managerInitialized;
            activeMessage = lineAvailable.activeMessage;
            lastPropStore = lineAvailable.lastPropStore;
            childVariable = lineAvailable.childVariable;
            messageCollection = lineAvailable.messageCollection;
            activeManager = lineAvailable.activeManager;
            addressAvailable = lineAvailable.addressAvailable;
            lockMap = lineAvailable.lockMap;
            rootUri = lineAvailable.rootUri;
            categoryEnabled = lineAvailable.categoryEnabled;
        }

        public string DisableAssistant
        {
            get
            {
                return lineAvailable;
            }
        }

        public double AddAssembly
        {
            get
            {
                return managerInitialized;
            }
        }

        public double CopyMethod
        {
            get
            {
                return activeMessage;
            }
        }

        public double DisposeGroup
        {
            get
            {
                return lastPropStore;
            }
        }

        public double SaveAspect
        {
            get
            {
                return childVariable;
            }
        }

        public double OrderComponent
        {
            get
            {
                return messageCollection;
            }
        }

        public double ExitToolbar
        {
            get
            {
                return activeManager;
            }
        }

        public double EditBuilder
        {
            get
            {
                return addressAvailable;
            }
        }

        public double FreeView
        {
            get
            {
                return lockMap;
            }
        }

        public double RemoveGroup
        {
            get
            {
                return rootUri;
            }
        }

        public double ShowConnection
        {
            get
            {
                return currentName;
            }
        }

        public ResourceTree SelectProcess
        {
            get
            {
                return categoryEnabled;
            }
        }

        /// <summary>
        /// The base value comes from a SaveLine constant; EmulatorTable replaces it with whether
        /// CloneMenuItem has been assigned.
        /// </summary>
        internal virtual bool PublishReference
        {
            get
            {
                return PaneManagerContextEditor.SaveLine(1349205) != 0;
            }
        }

        /// <summary>
        /// The base version ignores the key and returns the same constant for every input.
        /// </summary>
        internal virtual int ProcessMenu(int lineAvailable)
        {
            return PaneManagerContextEditor.SaveLine(1349209);
        }

        /// <summary>
        /// The base version returns null for any key, so callers must handle null here.
        /// </summary>
        internal virtual double[] SelectMenuItem(int lineAvailable)
        {
            return null;
        }
    }

    /// <summary>
    /// Maps integer keys to a number (childAddress) and to an array (logHeader). When a key is
    /// missing, categorySet or nextWrapper serves as the default.
    /// </summary>
    internal class EmulatorTable : AddinProvider
    {
        private Dictionary<int, double> childAddress;

        /// <summary>
        /// The constructor never creates this dictionary, so it stays null until CloneMenuItem is
        /// set. SelectMenuItem depends on that assignment happening first.
        /// </summary>
        private Dictionary<int, double[]> logHeader;

        /// <summary>
        /// Starts from a constant and is recomputed every time DetachRegistry is assigned.
        /// </summary>
        private bool sessionEnabled;

        private ServerContext dataHeader;

        private double categorySet;

        private double[] nextWrapper;

        internal EmulatorTable(string lineAvailable, double managerInitialized, double activeMessage, double lastPropStore, double childVariable, double messageCollection, double activeManager, double addressAvailable, double lockMap, double rootUri, double[] currentName) : base(lineAvailable, managerInitialized, activeMessage, lastPropStore, childVariable, messageCollection, activeManager, addressAvailable, lockMap, rootUri, currentName)
        {
            childAddress = new Dictionary<int, double>();
            sessionEnabled = PaneManagerContextEditor.SaveLine(1349969) != 0;
            nextWrapper = new double[PaneManagerContextEditor.SaveLine(1349973)];
            // The default array is sized by one constant and then handed to ToggleDatabase with
            // another constant, before any lookup can return it.
            PaneManagerContextEditor.ToggleDatabase(nextWrapper, 1349977);
        }

        internal override bool PublishReference
        {
            get
            {
                return logHeader != null;
            }
        }

        /// <summary>
        /// Returns the live dictionary, so callers' changes affect later ProcessMenu results
        /// directly.
        /// </summary>
        internal Dictionary<int, double> BuildBitmap
        {
            get
            {
                return childAddress;
            }

            set
            {
                childAddress = value;
            }
        }

        internal Dictionary<int, double[]> CloneMenuItem
        {
            get
            {
                return logHeader;
            }

            set
            {
                logHeader = value;
            }
        }

        internal ServerContext DetachRegistry
        {
            get
            {
                return dataHeader;
            }

            set
            {
                dataHeader = value;
                // This is true only when the new context is a ViewList; assigning null makes it
                // false, because "is" fails on null.
                sessionEnabled = (object)dataHeader is ViewList;
            }
        }

        internal double ResolveNetwork
        {
            get
            {
                return categorySet;
            }

            set
            {
                categorySet = value;
            }
        }

        internal double[] ViewVector
        {
            get
            {
                return nextWrapper;
            }

            set
            {
                nextWrapper = value;
            }
        }

        internal override int ProcessMenu(int lineAvailable)
        {
            double result = PaneManagerContextEditor.AttachDrive(1349921);
            // TryGetValue always overwrites result through its out parameter, even on a miss,
            // where it writes 0. On a miss the AttachDrive start value is therefore never used.
            // When the found flag (1 or 0) matches the constant, result is replaced by the
            // categorySet default.
            if ((childAddress.TryGetValue(lineAvailable, out result) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1349929))
            {
                result = categorySet;
                if (sessionEnabled)
                {
                    // This chained condition picks a constant for keys below the first bound,
                    // another constant for keys below the second bound, and otherwise compares
                    // "key above the third bound" with a fourth constant. A non-zero outcome
                    // divides the default by an AttachDrive constant. The check runs only on the
                    // default path and only while sessionEnabled is true.
                    if ((byte)(lineAvailable < PaneManagerContextEditor.SaveLine(1349933) ? PaneManagerContextEditor.SaveLine(1349953) : lineAvailable < PaneManagerContextEditor.SaveLine(1349937) ? PaneManagerContextEditor.SaveLine(1349949) : (lineAvailable > PaneManagerContextEditor.SaveLine(1349941) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1349945) ? 1 : 0) != 0)
                    {
                        result /= PaneManagerContextEditor.AttachDrive(1349957);
                    }
                }
            }

            // The cast truncates toward zero, so a value of 12.9 is returned as 12.
            return (int)result;
        }

        internal override double[] SelectMenuItem(int lineAvailable)
        {
            double[] result = null;
            // On the default path the single nextWrapper instance itself is returned. Writing into
            // it changes the default that every unmatched key receives.
            if ((logHeader.TryGetValue(lineAvailable, out result) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1349965))
            {
                result = nextWrapper;
            }

            return result;
        }
    }

    /// <summary>
    /// Holds per-key integers in a plain array that is read by position.
    /// </summary>
    internal class OutlineLayout : AddinProvider
    {
        private int[] childAddress;

        internal OutlineLayout(string lineAvailable, double managerInitialized, double activeMessage, double lastPropStore, double childVariable, double messageCollection, double activeManager, double addressAvailable, double lockMap, double rootUri, double[] currentName) : base(lineAvailable, managerInitialized, activeMessage, lastPropStore, childVariable, messageCollection, activeManager, addressAvailable, lockMap, rootUri, currentName)
        {
            // The length comes from a constant, and the BuildBitmap setter can replace the array
            // with one of any size.
            childAddress = new int[PaneManagerContextEditor.SaveLine(1350014)];
        }

        internal int[] BuildBitmap
        {
            get
            {
                return childAddress;
            }

            set
            {
                childAddress = value;
            }
        }

        internal override int ProcessMenu(int lineAvailable)
        {
            int result = PaneManagerContextEditor.SaveLine(1350002);
            // The array is read only when this test is non-zero, so keys outside the array return
            // the starting constant instead of throwing. For example, with a length of 5 and key
            // 7, the test "7 < 5" fails and the default is returned.
            if ((byte)(lineAvailable < PaneManagerContextEditor.SaveLine(1350006) ? PaneManagerContextEditor.SaveLine(1350010) : lineAvailable < childAddress.Length ? 1 : 0) != 0)
            {
                result = childAddress[lineAvailable];
            }

            return result;
        }
    }
}
