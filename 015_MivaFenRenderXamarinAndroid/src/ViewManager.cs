/*
 * Bundles several double arrays and double, int and uint scalars into one internal object that has
 * no behavior of its own.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal class ViewManager
    {
        internal double[] currentWindow;
        internal double[] managerLength;
        internal double[] currentMessage;
        internal double[] caption;
        internal double colorSet;
        internal int generatorCount;
        internal int keywords;
        internal int idCollection;
        internal int versionCount;
        internal double[] rootSyncObject;
        internal double[] activeValues;
        internal double categoryCollection;
        internal double urlInstance;
        internal int generatorMap;
        internal int lastSyncObject;
        internal double valuesCollection;
        internal int logToken;
        internal uint optionsAvailable;
        internal int timerAvailable;
        internal int handlerList;

        /// <summary>
        /// The constructor is empty, so the array fields start null and the scalar fields start at
        /// zero until something assigns them.
        /// </summary>
        internal ViewManager()
        {
        }
    }
}
