/*
 * Keeps a lazily filled table of OutlineLayoutAspectDesigner entries plus a set of counters, and
 * resets both for reuse. firstContainer hands out the entry at an index, creating it on first
 * request. activeAddress allocates the table on its first call; on later calls it resets the
 * counters, drops valuesPosition and resets each existing entry below lockAvailable.
 * BitmapSerializerAspectDesigner.firstContainer nulls the arrays when tearing down.
 */
namespace MivaFen.Inspector
{
    internal class NodeHelperAspectDesigner
    {
        private const uint InitialSize = 8192;
        public const uint Step = 10;
        public OutlineLayoutAspectDesigner[] userDataDisposed;
        public SymbolServiceAspectDesigner[] currentNode;
        public int addressSet;
        public int queryHeader;
        public int addressMap;
        public int timer;
        public uint managerInstance;
        public uint previousContainer;
        public uint generatorCache;
        public uint userDataID;
        public uint handler;
        public uint lockAvailable;
        public uint lastColor;
        public uint managerLength;
        public int[] valuesPosition;

        public NodeHelperAspectDesigner() { }

        /// <summary>
        /// Repeated calls for one index return the same instance; the table must already exist
        /// through activeAddress and the index must be in range, or the array access throws.
        /// </summary>
        public OutlineLayoutAspectDesigner firstContainer(int firstContainer)
        {
            OutlineLayoutAspectDesigner layout = userDataDisposed[firstContainer];
            if (layout == null)
            {
                layout = new OutlineLayoutAspectDesigner();
                userDataDisposed[firstContainer] = layout;
            }
            return layout;
        }

        /// <summary>
        /// The first call only sizes the table and sets the reset bound in lockAvailable, leaving
        /// the counters at their defaults. Later calls keep the table and its entries, resetting
        /// them in place rather than reallocating.
        /// </summary>
        public void activeAddress()
        {
            if (userDataDisposed == null)
            {
                userDataDisposed = new OutlineLayoutAspectDesigner[PaneScopeAspectDesigner.HideSolution(2723866)];
                lockAvailable = (uint)PaneScopeAspectDesigner.HideSolution(2723870);
            }
            else
            {
                addressSet = PaneScopeAspectDesigner.HideSolution(2723874);
                queryHeader = PaneScopeAspectDesigner.HideSolution(2723878);
                addressMap = PaneScopeAspectDesigner.HideSolution(2723882);
                timer = PaneScopeAspectDesigner.HideSolution(2723886);
                managerInstance = (uint)PaneScopeAspectDesigner.HideSolution(2723890);
                previousContainer = (uint)PaneScopeAspectDesigner.HideSolution(2723894);
                generatorCache = (uint)PaneScopeAspectDesigner.HideSolution(2723898);
                userDataID = (uint)PaneScopeAspectDesigner.HideSolution(2723902);
                handler = (uint)PaneScopeAspectDesigner.HideSolution(2723906);
                lastColor = (uint)PaneScopeAspectDesigner.HideSolution(2723910);
                valuesPosition = null;
                // Only slots below lockAvailable are reset, and slots that firstContainer has not
                // yet filled are skipped by the null check.
                for (uint index = (uint)PaneScopeAspectDesigner.HideSolution(2723914); index < lockAvailable; index += (uint)PaneScopeAspectDesigner.HideSolution(2723918))
                {
                    OutlineLayoutAspectDesigner layoutAspectDesigner = userDataDisposed[(int)index];
                    if (layoutAspectDesigner != null)
                        layoutAspectDesigner.firstContainer();
                }
            }
        }
    }
}
