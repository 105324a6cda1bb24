namespace MivaFen.NetCore
{
	internal class DeploymentStream
	{
		internal ushort syncObjectToken;
		internal ulong optionsList;
		internal byte[] lockToken;
		internal ushort timerSet;
		internal ushort wrapperToken;
		internal ushort windowToken;
		internal ushort sessionCollection;
		internal ushort nodeToken;
		internal ushort previousColor;
		internal ushort valuesInstance;
		internal byte childMessage;
		internal byte activeGenerator;
		internal byte filterCollection;
		internal ushort currentPath;
		internal byte propStoreSet;
		internal ushort parentSyncObject;
		internal ushort reasonPosition;
		internal byte syncObjectID;
		internal ushort syncObjectCache;
		internal ushort lastNode;
		internal byte outputMap;
		internal byte propStoreCount;
		internal byte nodeList;
		internal byte currentNames;
		internal ushort sessionAvailable;
		internal ulong userData;
		internal ulong wrapperCount;
		internal ulong lineMap;
		internal ulong previousUrl;
		internal ushort handlerPosition;
		internal ulong nodeSet;
		internal ulong valuesList;
		internal ulong sessionHandle;
		internal ulong firstLog;
		internal ulong childLog;
		internal ulong lastWrapper;
	}
}
