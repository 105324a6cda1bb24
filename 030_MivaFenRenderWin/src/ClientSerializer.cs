/*
 * Looks up ushort entries of lineList, bounded by valuesHandle.
 */
namespace MivaFen.Render.Win
{
    internal class ClientSerializer
    {
        internal uint dataSet;
        internal ushort[] keywordsList;
        internal ushort[] lineList;
        internal uint valuesHandle;

        public ClientSerializer()
        {
        }

        internal ushort DisconnectComponent(ushort dataSet)
        {
            ushort managerCache = 0;
            // The bound is inclusive, so lineList needs valuesHandle + 1 entries; a larger index
            // returns 0.
            if (dataSet <= valuesHandle)
                managerCache = lineList[dataSet];
            return managerCache;
        }
    }
}
