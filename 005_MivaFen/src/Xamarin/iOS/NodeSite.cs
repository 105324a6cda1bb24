/*
 * Plain data holder; the constructor assigns its nine integer arguments to fields and sizes
 * wrapperMap and windowPosition.
 */
namespace MivaFen.Xamarin.iOS
{
	internal class NodeSite
	{
		internal PackageStream[][][] wrapperMap;
		internal int rootLog;
		internal int nextPath;
		internal int[] windowPosition;
		internal int managerPosition;
		internal int nextCaption;
		internal int containerToken;
		internal int previousTimer;
		internal int rootName;
		internal int activeKeywords;
		internal int previousName;
		internal NodeSite(int mode, int first, int second, int third, int fourth, int fifth, int sixth, int seventh, int eighth)
		{
			managerPosition = mode;
			activeKeywords = first;
			previousName = second;
			nextPath = third;
			rootLog = fourth;
			containerToken = fifth;
			previousTimer = sixth;
			rootName = seventh;
			nextCaption = eighth;
			// Mode 0 gives one slot in each array, any other mode four; the inner arrays of
			// wrapperMap stay null.
			if (mode == 0)
			{
				wrapperMap = new PackageStream[1][][];
				windowPosition = new int[1];
			}
			else
			{
				wrapperMap = new PackageStream[4][][];
				windowPosition = new int[4];
			}
		}
	}
}
