/*
 * Holds six unsigned integers and a reset method that sets all of them from SaveLine values;
 * SelectionFactoryContextEditor calls that method on each non-null entry when it reinitializes.
 */
namespace MivaFen.Inspector
{

    internal class DriveTokenContextEditor
    {

        public uint @oj;
        public uint @managerInitialized;
        public uint @activeMessage;
        public uint @lastPropStore;
        public uint @childVariable;
        public uint @messageCollection;

        /// <summary>
        /// Assigns every field a fresh value, so earlier state is discarded; the casts to uint turn
        /// any negative result into a large unsigned number.
        /// </summary>
        public void @lineAvailable()
        {
            this.@managerInitialized = (uint)PaneManagerContextEditor.SaveLine(2725567);
            this.@activeMessage = (uint)PaneManagerContextEditor.SaveLine(2725571);
            this.@oj = (uint)PaneManagerContextEditor.SaveLine(2725575);
            this.@lastPropStore = (uint)PaneManagerContextEditor.SaveLine(2725579);
            this.@childVariable = (uint)PaneManagerContextEditor.SaveLine(2725583);
            this.@messageCollection = (uint)PaneManagerContextEditor.SaveLine(2725587);
        }
    }
}
