/*
 * Plain state holder without methods: single int fields alongside three four-element arrays,
 * created with each instance.
 */
namespace MivaFen.Xamarin.iOS
{
    internal class SelectionSet
    {
        internal bool[] sessionCount = new bool[4];
        internal int activePath;
        internal int[] filterInitialized = new int[4];
        internal int[] parentQuery = new int[4];
        internal int optionsCollection;
        internal int parentFilter;
        internal int logToken;
        internal int urlSet;
    }
}
