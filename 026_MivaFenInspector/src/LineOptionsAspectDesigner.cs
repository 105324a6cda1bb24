/*
 * Holds int and uint counters plus an array of ResourceListAspectDesigner that the constructor
 * fills.
 */
namespace MivaFen.Inspector
{
    internal class LineOptionsAspectDesigner
    {
        public int firstContainer;
        public int activeAddress;
        public int userDataDisposed;
        public int currentNode;
        public uint addressSet;
        public uint queryHeader;
        public uint addressMap;
        public ResourceListAspectDesigner[] timer;
        public uint managerInstance;
        public uint previousContainer;
        public uint generatorCache;
        public uint userDataID;

        /// <summary>
        /// Array size, loop start and step all come from HideSolution; each slot the loop reaches
        /// gets its own new instance, and any slot it skips stays null.
        /// </summary>
        public LineOptionsAspectDesigner()
        {
            timer = new ResourceListAspectDesigner[PaneScopeAspectDesigner.HideSolution(2723994)];
            for (int index = PaneScopeAspectDesigner.HideSolution(2723998); index < timer.Length; index += PaneScopeAspectDesigner.HideSolution(2724002))
                timer[index] = new ResourceListAspectDesigner();
        }
    }
}
