/*
 * Bundles public mutable fields with no logic of its own; callers read and write them directly,
 * with no checks on ranges or order.
 */
namespace MivaFen.Inspector
{
    internal class AspectQueueAspectDesigner
    {
        public uint firstContainer;
        public ImageEventArgsAspectDesigner activeAddress;
        public byte[] userDataDisposed;
        public uint currentNode;
        public uint addressSet;
        public uint queryHeader;
        public uint addressMap;
        public uint timer;
        public uint managerInstance;
        public int previousContainer;
        public long generatorCache;
        public bool userDataID;
        public uint handler;
        public uint[] lockAvailable;
        public uint lastColor;
        public uint managerLength;
        public uint valuesPosition;
        public uint nameSet;
        public uint outputLength;
        /// <summary>
        /// Leaves every field at its default: numeric fields zero, userDataID false, and
        /// activeAddress and both arrays null.
        /// </summary>
        public AspectQueueAspectDesigner()
        {
        }
    }
}
