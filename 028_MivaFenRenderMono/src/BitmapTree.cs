/*
 * Groups numeric state as plain internal fields with no behaviour of its own: double arrays,
 * scalar doubles, ints and one uint. A new instance starts with every array null and every number
 * zero.
 */
namespace MivaFen.Render.Mono
{
	internal class BitmapTree
	{
		internal double[] categoryList;

		internal double[] parentValues;

		internal double[] nodeCache;

		internal double[] variableID;

		internal double syncObjectEnabled;

		internal int pathCache;

		internal int childAddress;

		internal int reasonInitialized;

		internal int handlerMap;

		internal double[] syncObjectToken;

		internal double[] addressInstance;

		internal double propStore;

		internal double syncObjectDisposed;

		internal int variableCollection;

		internal int versionCount;

		internal double parentData;

		internal int namesPosition;

		internal uint managerSet;

		internal int handlerInitialized;

		internal int syncObjectHeader;

		internal BitmapTree()
		{
		}
	}
}
