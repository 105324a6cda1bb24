/*
 * Holds the state for one window: a ReferenceCollection read from a stream, several flags, and
 * double, LineList and int arrays. BuildFile creates an instance, tries to build its
 * ReferenceCollection, then stores a flag. InsertBookmark works on a copy of the stored double
 * array.
 */
namespace MivaFen.Inspector
{
    internal class WindowSet
    {
        /// <summary>
        /// Each field backs one property whose name differs from it, so match them by the getter
        /// and setter. For example, addressSet backs CleanEditor.
        /// </summary>
        private ReferenceCollection firstContainer;
        private bool activeAddress;
        private bool userDataDisposed;
        private bool currentNode;
        private double[] addressSet;
        private bool queryHeader;
        private LineList[] addressMap;
        private int[] timer;
        public WindowSet()
        {
        }
        internal ReferenceCollection ToggleResource
        {
            get
            {
                return firstContainer;
            }
            set
            {
                firstContainer = value;
            }
        }
        internal bool ReplaceConnection
        {
            get
            {
                return activeAddress;
            }
            set
            {
                activeAddress = value;
            }
        }
        internal bool DetachControl
        {
            get
            {
                return userDataDisposed;
            }
            set
            {
                userDataDisposed = value;
            }
        }
        internal bool FormatPackage
        {
            get
            {
                return currentNode;
            }
            set
            {
                currentNode = value;
            }
        }
        internal double[] CleanEditor
        {
            get
            {
                return addressSet;
            }
            set
            {
                addressSet = value;
            }
        }
        internal bool UncheckEmulator
        {
            get
            {
                return queryHeader;
            }
            set
            {
                queryHeader = value;
            }
        }
        internal LineList[] IncreaseDatabase
        {
            get
            {
                return addressMap;
            }
            set
            {
                addressMap = value;
            }
        }
        internal int[] DeployProject
        {
            get
            {
                return timer;
            }
            set
            {
                timer = value;
            }
        }
        internal double[] InsertBookmark(int firstContainer, ProjectLayout activeAddress, double[] userDataDisposed)
        {
            // Inside this method the parameter names hide the field names, but addressSet is not a
            // parameter, so it still means the field. Clone makes a new array, so CopyConfig gets
            // a copy and not the stored array. The incoming userDataDisposed argument is replaced.
            // A null CleanEditor throws here.
            userDataDisposed = (double[])addressSet.Clone();
            activeAddress.CopyConfig(userDataDisposed);
            return userDataDisposed;
        }
        internal static WindowSet BuildFile(System.IO.Stream firstContainer, string activeAddress, string userDataDisposed, int currentNode, bool addressSet, bool queryHeader, bool addressMap)
        {
            WindowSet windowSet = new WindowSet();
            try
            {
                // The bool parameter addressSet is not passed on here. It goes to UncheckEmulator
                // below.
                windowSet.ToggleResource = ReferenceCollection.UpdateCondition(firstContainer, activeAddress, userDataDisposed, currentNode, queryHeader, addressMap);
            }
            catch
            {
            }
            windowSet.UncheckEmulator = addressSet;
            return windowSet;
        }
    }
}
