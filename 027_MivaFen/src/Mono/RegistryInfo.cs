/*
 * Reads a record whose fields are present or absent according to a flags bitmask.
 * NavigateCondition tests the eight bits from 1 through 128 in ascending order and reads one
 * 16-bit field per set bit, so the byte layout follows the bit order. The four low bits give
 * signed values through EnableContext, and the four high bits give unsigned values through
 * SaveImage. Fields whose bit is clear stay zero, and the flags themselves are kept for ShowView.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Mono
{
    internal class RegistryInfo : OtfTable
    {
        private short uriHeader;
        internal const short nextVariable = 1;
        internal const short nodeDisposed = 2;
        internal const short logHeader = 4;
        internal const short propStoreList = 8;
        internal const short sessionDisposed = 16;
        internal const short idAvailable = 32;
        internal const short messageSet = 64;
        internal const short lineMap = 128;
        private short handlerMap;
        private short containerID;
        private short currentQuery;
        private short parentHandler;
        private ushort nextSyncObject;
        private ushort managerMap;
        private ushort messageInitialized;
        private ushort colorSet;
        public RegistryInfo() { }
        internal short ShowView => uriHeader;
        internal short SearchToolbar => handlerMap;
        internal short TestActivator => containerID;
        internal short CleanStub => currentQuery;
        internal short PrintAspect => parentHandler;
        /// <summary>
        /// Example: flags 0x05 reads two signed shorts, the first into handlerMap and the second
        /// into currentQuery, consuming four bytes; flags 0 reads nothing.
        /// </summary>
        internal static RegistryInfo NavigateCondition(Stream data, short flags)
        {
            RegistryInfo registryInfo = new RegistryInfo();
            registryInfo.uriHeader = flags;
            if ((flags & 1) == 1)
            {
                registryInfo.handlerMap = OtfTable.EnableContext(data, ref registryInfo.isValid);
            }
            if ((flags & 2) == 2)
            {
                registryInfo.containerID = OtfTable.EnableContext(data, ref registryInfo.isValid);
            }
            if ((flags & 4) == 4)
            {
                registryInfo.currentQuery = OtfTable.EnableContext(data, ref registryInfo.isValid);
            }
            if ((flags & 8) == 8)
            {
                registryInfo.parentHandler = OtfTable.EnableContext(data, ref registryInfo.isValid);
            }
            // The four unsigned fields are read and stored, but no accessor in this class exposes
            // them.
            if ((flags & 0x10) == 16)
            {
                registryInfo.nextSyncObject = OtfTable.SaveImage(data, ref registryInfo.isValid);
            }
            if ((flags & 0x20) == 32)
            {
                registryInfo.managerMap = OtfTable.SaveImage(data, ref registryInfo.isValid);
            }
            if ((flags & 0x40) == 64)
            {
                registryInfo.messageInitialized = OtfTable.SaveImage(data, ref registryInfo.isValid);
            }
            if ((flags & 0x80) == 128)
            {
                registryInfo.colorSet = OtfTable.SaveImage(data, ref registryInfo.isValid);
            }
            return registryInfo;
        }
    }
}
