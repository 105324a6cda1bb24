/*
 * A plain holder of internal numeric fields (double arrays, doubles, ints and one uint) with no
 * behaviour of its own; the empty constructor leaves every array null and every number zero until
 * other code assigns them.
 */
namespace MivaFen.Render.Mono
{
	class ControlInfo
	{
		internal double[] activeNode;
		internal double[] sessionEnabled;
		internal double[] syncObjectID;
		internal double[] currentWrapper;
		internal double firstTimer;
		internal int lockInstance;
		internal int firstWrapper;
		internal int containerAvailable;
		internal int urlToken;
		internal double[] parentAddress;
		internal double[] containerList;
		internal double lastHandler;
		internal double propStoreEnabled;
		internal int parentMessage;
		internal int managerID;
		internal double firstData;
		internal int firstVersion;
		internal uint currentManager;
		internal int nextLog;
		internal int wrapperID;

		internal ControlInfo()
		{
		}
	}
}
