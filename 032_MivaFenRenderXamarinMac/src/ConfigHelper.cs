/*
 * Holds a plain set of internal fields: six double arrays, several doubles, ints and one uint.
 * There is no constructor logic, so every field starts at its C# default (null arrays, zeros)
 * until other code assigns it directly.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal class ConfigHelper
	{
		internal double[] nextData;

		internal double[] pathCache;

		internal double[] managerAvailable;

		internal double[] namesAvailable;

		internal double messageToken;

		internal int parentFilter;

		internal int nextMessage;

		internal int lastTimer;

		internal int childPropStore;

		internal double[] timerHandle;

		internal double[] idHeader;

		internal double filterHeader;

		internal double parentCancel;

		internal int pathList;

		internal int activeFont;

		internal double userDataEnabled;

		internal int variableSet;

		internal uint timerList;

		internal int parentPath;

		internal int activeId;
	}
}
