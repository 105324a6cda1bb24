/*
 * Holds data in internal fields and has no behaviour of its own. The empty constructor leaves
 * every array null and every number zero, so whichever code fills it decides the array sizes.
 */
namespace MivaFen.Render.Win
{
	internal class MenuItemScope
	{
		internal double[] userDataCollection;

		internal double[] urlDisposed;

		internal double[] valuesAvailable;

		internal double[] captionSet;

		internal double parentWrapper;

		internal int variableHeader;

		internal int outputDisposed;

		internal int dataList;

		internal int nodeAvailable;

		internal double[] parentMessage;

		internal double[] firstKeywords;

		internal double activeManager;

		internal double previousNode;

		internal int urlHandle;

		internal int keywords;

		internal double syncObjectLength;

		internal int syncObjectAvailable;

		internal uint logInstance;

		internal int activeNames;

		internal int currentVersion;

		internal MenuItemScope()
		{
		}
	}
}
