/*
 * Plain data holder with five integer fields and three four-element arrays (one bool, two int),
 * and no behaviour of its own.
 */
namespace MivaFen.Mono
{
    internal class BookmarkStream
    {
        internal int generatorHandle;

        internal int uriMap;

        internal int rootVersion;

        internal int syncObjectCount;

        internal int lineCollection;

        internal bool[] activeUserData = new bool[4];

        internal int[] filterList = new int[4];

        internal int[] optionsToken = new int[4];
    }

}
