/*
 * Holds a set of internal fields (double arrays, doubles, ints and one uint) with no methods,
 * constructor or initializers, so every array starts null and every number zero until something
 * assigns it.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal class MethodList
    {
        internal double[] sessionCount;
        internal double[] activePath;
        internal double[] filterInitialized;
        internal double[] parentQuery;
        internal double optionsCollection;
        internal int parentFilter;
        internal int logToken;
        internal int urlSet;
        internal int lastNames;
        internal double[] wrapper;
        internal double[] nextPropStore;
        internal double colorToken;
        internal double previousGenerator;
        internal int propStoreHandle;
        internal int childLine;
        internal double managerList;
        internal int parentManager;
        internal uint urlInstance;
        internal int activeQuery;
        internal int idPosition;
    }
}
