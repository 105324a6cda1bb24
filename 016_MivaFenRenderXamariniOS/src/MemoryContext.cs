/*
 * Groups numeric arrays and scalar values as internal fields, with no logic of its own.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	class MemoryContext
	{
        internal double[] activeValues;
        internal double[] urlDisposed;
        internal double[] keywordsMap;
        internal double[] versionSet;
        internal double valuesLength;
        internal int nextData;
        internal int variable;
        internal int handlerInstance;
        internal int namesSet;
        internal double[] lastUrl;
        internal double[] variableAvailable;
        internal double addressCount;
        internal double filterHandle;
        internal int idCollection;
        internal int childReason;
        internal double queryInstance;
        internal int timerID;
        internal uint userDataCache;
        internal int keywordsID;
        internal int previousReason;

        /// <summary>
        /// Assigns nothing, so every array starts null and every number starts at zero until a
        /// caller sets it.
        /// </summary>
        internal MemoryContext()
        {
        }
	}
}
