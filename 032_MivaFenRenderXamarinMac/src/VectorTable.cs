/*
 * Plain data record of internal array, double, integer and unsigned fields with no logic of its
 * own; callers read and write the fields directly, and construction leaves arrays null and numbers
 * zero.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal class VectorTable
	{
		internal double[] firstGenerator;

		internal double[] childData;

		internal double[] addressDisposed;

		internal double[] sessionList;

		internal double nextOptions;

		internal int currentNames;

		internal int childManager;

		internal int rootMessage;

		internal int nextVariable;

		internal double[] captionID;

		internal double[] lineToken;

		internal double parentOutput;

		internal double address;

		internal int rootSession;

		internal int categoryAvailable;

		internal double lineCount;

		internal int windowSet;

		internal uint reasonSet;

		internal int rootOptions;

		internal int namesInitialized;

		internal VectorTable()
		{
		}
	}
}
