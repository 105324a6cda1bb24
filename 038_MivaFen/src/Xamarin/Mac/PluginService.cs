/*
 * Holds five integer fields and an integer array, of which the constructor sets two.
 */
namespace MivaFen.Xamarin.Mac
{
    internal class PluginService
    {
        internal int messageCache;

        internal int fontList;

        internal int containerCount;

        internal int currentAddress;

        internal int uriHandle;

        internal int[] dataCache;

        /// <summary>
        /// The messageCache argument is stored in containerCount and fontList in uriHandle; the
        /// same-named fields stay zero and dataCache stays null.
        /// </summary>
        internal PluginService(int messageCache, int fontList)
        {
            this.containerCount = messageCache;

            this.uriHandle = fontList;
        }
    }
}
