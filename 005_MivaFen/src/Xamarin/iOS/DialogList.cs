/*
 * Plain data holder with no methods: five integers plus three arrays, each allocated at four
 * elements.
 */
namespace MivaFen.Xamarin.iOS
{
	internal class DialogList
	{
		internal int urlDisposed;
		internal int valuesLength;
		internal int nextData;
		internal int variable;
		internal int handlerInstance;
		internal int[] keywordsMap = new int[4];
		internal int[] versionSet = new int[4];
        internal bool[] activeValues = new bool[4];
	}
}
