/*
 * Reads several integer fields and a PartitionProvider from a byte buffer at a given offset.
 */
namespace MivaFen.Mono
{
    internal class XmlFileAttribute : GroupManager
    {
        internal PartitionProvider rootVersion;
        internal int syncObjectCount;
        internal int lineCollection;
        internal int lastVariable;
        internal int syncObjectSet;
        internal int filterList;
        internal int optionsToken;

        /// <summary>
        /// The base receives the start offset and the offset 8 bytes past it.
        /// </summary>
        protected internal XmlFileAttribute(int activeUserData, byte[] generatorHandle, int filterList) : base(activeUserData, generatorHandle, filterList, filterList +
            8)
        {
            optionsToken = OptionsLoader.ExitQueue(generatorHandle, filterList);
            this.filterList = OptionsLoader.ExitQueue(generatorHandle, filterList + 4);
            syncObjectSet = OptionsLoader.ExitQueue(generatorHandle, filterList + 4);
            // rootVersion is built by OptionsLoader.NavigateDomain from the same buffer, starting
            // at offset +4.
            rootVersion = OptionsLoader.NavigateDomain(generatorHandle, filterList + 4);
            // lineCollection is read at offset +12.
            lineCollection = OptionsLoader.ExitQueue(generatorHandle, filterList + 12);
            syncObjectCount = OptionsLoader.ExitQueue(generatorHandle, filterList + 4);
            lastVariable = OptionsLoader.ExitQueue(generatorHandle, filterList + 4);
        }
    }
}
