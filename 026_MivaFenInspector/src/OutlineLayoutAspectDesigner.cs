/*
 * Holds six uint fields for one entry that NodeHelperAspectDesigner hands out per index and resets
 * through firstContainer when its table is reused.
 */
namespace MivaFen.Inspector
{
    internal class OutlineLayoutAspectDesigner
    {
        public uint baseValue;
        public uint activeAddress;
        public uint userDataDisposed;
        public uint currentNode;
        public uint addressSet;
        public uint queryHeader;

        public OutlineLayoutAspectDesigner() { }

        /// <summary>
        /// Assigns all six fields from HideSolution values, so a reused instance starts from the
        /// same state each time instead of keeping earlier counts.
        /// </summary>
        public void firstContainer()
        {
            activeAddress = (uint)PaneScopeAspectDesigner.HideSolution(2724006);
            userDataDisposed = (uint)PaneScopeAspectDesigner.HideSolution(2724010);
            baseValue = (uint)PaneScopeAspectDesigner.HideSolution(2724014);
            currentNode = (uint)PaneScopeAspectDesigner.HideSolution(2724018);
            addressSet = (uint)PaneScopeAspectDesigner.HideSolution(2724022);
            queryHeader = (uint)PaneScopeAspectDesigner.HideSolution(2724026);
        }
    }
}
