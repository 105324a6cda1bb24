/*
 * Declares a settable property holder and the integer chunk-type codes that ViewHelper compares
 * with each chunk identifier it reads.
 */
namespace MivaFen.Mono
{
    internal class DomainInfo
    {
        internal TreeNodeLoader ListPage { get; set; }
        internal PartitionDictionary DisconnectFile { get; set; }
        internal uint DisposeMethod { get; set; }
        internal double SelectTreeNode { get; set; }
        internal int UncheckNode { get; set; }
    }

    internal class Activity
    {
        /// <summary>
        /// Each value is compared with the identifier integer ViewHelper reads per chunk; handlerID
        /// ends its chunk loop.
        /// </summary>
        internal const int syncObjectHandle = 0x49484452;   //IHDR
        internal const int firstNode = 0x504C5445;          //PLTE
        internal const int nodeInstance = 0x49444154;       //IDAT
        internal const int handlerID = 0x49454E44;          //IEND
        internal const int nodeID = 0x74524E53;             //tRNS
    }
}
