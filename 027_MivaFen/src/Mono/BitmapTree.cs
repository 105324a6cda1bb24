/*
 * Holds four bytes and writes them to a stream one after another.
 */
using System.IO;

namespace MivaFen.Mono
{
    internal class BitmapTree
    {
        /// <summary>
        /// The value 4 matches the number of bytes SearchTemplate writes.
        /// </summary>
        internal static readonly int activeUserData = 4;

        private readonly byte generatorHandle;
        private readonly byte filterList;

        internal byte optionsToken;
        internal byte uriMap;

        /// <summary>
        /// Arguments map in order to optionsToken, uriMap, generatorHandle and filterList, so
        /// SearchTemplate writes them back in argument order.
        /// </summary>
        internal BitmapTree(byte activeUserData, byte generatorHandle, byte filterList, byte optionsToken)
        {
            this.optionsToken = activeUserData;
            uriMap = generatorHandle;
            this.generatorHandle = filterList;
            this.filterList = optionsToken;
        }

        internal virtual void SearchTemplate(Stream activeUserData)
        {
            activeUserData.WriteByte(optionsToken);
            activeUserData.WriteByte(uriMap);
            activeUserData.WriteByte(generatorHandle);
            activeUserData.WriteByte(filterList);
        }
    }
}
