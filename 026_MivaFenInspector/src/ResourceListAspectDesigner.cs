/*
 * Holds four int counters, a few more values and an array of BitmapSerializerAspectDesigner, and
 * tests the counters with firstContainer.
 */
namespace MivaFen.Inspector
{
    internal class ResourceListAspectDesigner
    {
        public int startOffset;
        public int activeAddress;
        public int userDataDisposed;
        public int currentNode;
        public uint addressSet;
        public BitmapSerializerAspectDesigner[] queryHeader;
        public uint addressMap;
        public int timer;
        public float managerInstance;

        public ResourceListAspectDesigner() { }

        /// <summary>
        /// When userDataDisposed differs from startOffset, the result is whether currentNode minus
        /// activeAddress equals a HideSolution value; otherwise it is a fixed flag from
        /// HideSolution. Example: startOffset 3, userDataDisposed 7, activeAddress 2, currentNode 5
        /// compares 3 against that value.
        /// </summary>
        public bool firstContainer()
        {
            if (userDataDisposed - startOffset != 0)
                return currentNode - activeAddress == PaneScopeAspectDesigner.HideSolution(2723858);
            return PaneScopeAspectDesigner.HideSolution(2723862) != 0;
        }
    }
}
