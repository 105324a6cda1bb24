/*
 * Holds eight integers and treats two pairs as a total and a unit, deriving from each pair a count
 * of whole units and the extent those units cover.
 */
namespace MivaFen.Inspector
{
    internal class ToolboxEditor
    {
        private int firstContainer;
        private int activeAddress;
        private int userDataDisposed;
        private int currentNode;
        private int addressSet;
        private int queryHeader;
        private int addressMap;
        private int timer;

        internal ToolboxEditor(int firstContainer, int activeAddress, int userDataDisposed, int currentNode, int addressSet, int queryHeader, int addressMap, int timer)
        {
            this.firstContainer = firstContainer;
            this.activeAddress = activeAddress;
            this.userDataDisposed = userDataDisposed;
            this.currentNode = currentNode;
            this.addressSet = addressSet;
            this.queryHeader = queryHeader;
            this.addressMap = addressMap;
            this.timer = timer;
        }

        internal int ToggleResource
        {
            get { return firstContainer; }
        }

        internal int ReplaceConnection
        {
            get { return activeAddress; }
        }

        /// <summary>
        /// Integer division truncates toward zero: total 100 and unit 30 give (100 − 30) / 30 = 2,
        /// while total 5 and unit 10 give −5 / 10 = 0. A unit of 0 throws DivideByZeroException.
        /// </summary>
        internal int DetachControl
        {
            get { return ((firstContainer) - 1 * currentNode) / currentNode; }
        }

        /// <summary>
        /// Same rule, with activeAddress as the total and userDataDisposed as the unit.
        /// </summary>
        internal int FormatPackage
        {
            get { return ((activeAddress) - 1 * userDataDisposed) / userDataDisposed; }
        }

        internal int CleanEditor
        {
            get { return userDataDisposed; }
        }

        internal int UncheckEmulator
        {
            get { return currentNode; }
        }

        /// <summary>
        /// The unit count times the unit: total 90 and unit 30 give 2 × 30 = 60, one unit short of
        /// the total when it divides evenly.
        /// </summary>
        internal int IncreaseDatabase
        {
            get { return DetachControl * currentNode; }
        }

        internal int DeployProject
        {
            get { return FormatPackage * userDataDisposed; }
        }

        internal int InsertBookmark
        {
            get { return addressSet; }
        }

        internal int BuildFile
        {
            get { return queryHeader; }
        }

        internal int GenerateForm
        {
            get { return addressMap; }
        }

        internal int QuoteReference
        {
            get { return timer; }
        }
    }

}
