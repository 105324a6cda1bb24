/*
 * Holds a bag of arrays, numbers and flags with no behavior of its own, so any code holding an
 * instance reads and writes this shared state directly.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class EmulatorManager
	{
		internal double[] rootSyncObject;

		internal double[] childReason;

		internal double[] uriLength;

		internal double[] timerList;

		internal double colorToken;

		internal int categoryID;

		internal int logDisposed;

		internal int rootQuery;

		internal int idPosition;

		internal double[] filterSet;

		internal double[] childUrl;

		internal double windowMap;

		internal double lockToken;

		internal int fontMap;

		internal int activeLine;

		internal double addressSet;

		internal int versionInstance;

		internal uint optionsID;

		internal int lastSyncObject;

		internal int previousCancel;
	}
}
