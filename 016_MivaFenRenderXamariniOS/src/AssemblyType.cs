/*
 * Holds a flat set of internal numeric fields with no behaviour: six double arrays, four doubles,
 * nine ints and one uint. Since there is no constructor or initializer, the arrays start null and
 * the numbers start at zero.
 */
namespace MivaFen.Render.Xamarin.iOS {
	internal class AssemblyType {
		internal double[] optionsToken;
		internal double[] variableHandle;
		internal double[] nodeSet;
		internal double[] reasonPosition;
		internal double idHeader;
		internal int managerCollection;
		internal int nodeCount;
		internal int nodeAvailable;
		internal int sessionEnabled;
		internal double[] versionCount;
		internal double[] queryCollection;
		internal double userDataInitialized;
		internal double nameToken;
		internal int urlAvailable;
		internal int firstFilter;
		internal double activeWindow;
		internal int lineCount;
		internal uint address;
		internal int reasonInstance;
		internal int logSet;
	}
}
