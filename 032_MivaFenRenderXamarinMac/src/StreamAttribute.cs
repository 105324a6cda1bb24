/*
 * A plain data holder of internal double arrays and numeric scalar fields with an empty
 * constructor, so every array starts null and every number starts at zero until assigned.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal class StreamAttribute
	{
		internal double[] addressInstance;

		internal double[] queryHeader;

		internal double[] currentCategory;

		internal double[] urlHandle;

		internal double lockHeader;

		internal int parentManager;

		internal int logHandle;

		internal int activeUrl;

		internal int namesCount;

		internal double[] nextWindow;

		internal double[] variableCount;

		internal double timerSet;

		internal double queryList;

		internal int uriToken;

		internal int pathPosition;

		internal double variableCollection;

		internal int namesToken;

		internal uint managerCount;

		internal int sessionPosition;

		internal int nodeToken;

		internal StreamAttribute()
		{
		}
	}
}
