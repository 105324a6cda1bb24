/*
 * Reads integer fields from a byte buffer at a given offset.
 */
namespace MivaFen.Mono
{
    internal class TemplateProvider : GroupManager
    {
        internal int uriMap;
        internal int filterList;
        internal int optionsToken;

        /// <summary>
        /// The base receives the start offset and the offset 8 bytes past it.
        /// </summary>
        protected internal TemplateProvider(int activeUserData, byte[] generatorHandle, int filterList) : base(activeUserData, generatorHandle, filterList, filterList +
            8)
        {
            optionsToken = OptionsLoader.ExitQueue(generatorHandle, filterList);
            this.filterList = OptionsLoader.ExitQueue(generatorHandle, filterList + 4);
            uriMap = OptionsLoader.ExitQueue(generatorHandle, filterList + 4);
        }
    }
}
