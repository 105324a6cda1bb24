/*
 * Plain data holder with no methods: unsigned and signed 16-bit fields plus one byte array, all
 * starting at zero or null.
 */
namespace MivaFen.Inspector
{
	internal class MemoryOptions
	{
		internal System.UInt16	firstContainer;

        /// <summary>
        /// Null until assigned; readers must check it before indexing.
        /// </summary>
        internal byte[]	activeAddress;

        internal System.UInt16	userDataDisposed;

        internal System.UInt16	currentNode;

        internal System.UInt16	addressSet;

        internal System.UInt16	queryHeader;
	    internal System.Int16	addressMap;

        internal System.Int16	timer;

        internal System.Int16	managerInstance;

        internal System.Int16	previousContainer;

        internal System.Int16	generatorCache;

        internal System.Int16	userDataID;

        internal System.Int16	handler;
	} // End structure MemoryOptions
}
