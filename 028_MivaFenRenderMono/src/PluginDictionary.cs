/*
 * Holds double arrays, doubles and integer counters as assembly-internal fields with no methods,
 * so each array starts null and each number starts at zero until set.
 */
namespace MivaFen.Render.Mono
{
	internal class PluginDictionary
	{
		internal double[] fontMap;
		internal double[] namesMap;
		internal double[] pathPosition;
		internal double[] filterDisposed;
		internal double previousOutput;
		internal int fontHeader;
		internal int rootReason;
		internal int pathCount;
		internal int reasonEnabled;
		internal double[] activeCategory;
		internal double[] messageInitialized;
		internal double idHandle;
		internal double idToken;
		internal int querySet;
		internal int lineCache;
		internal double queryEnabled;
		internal int currentLog;
		/// <summary>
		/// Unlike the other integer fields this one is unsigned, so it never holds a negative
		/// value.
		/// </summary>
		internal uint versionPosition;
		internal int namesHeader;
		internal int addressList;
	}
}
